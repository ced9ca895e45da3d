using UnityEngine;

public class CurrencyManager : MonoBehaviour
{
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private PerksControlHandler perksControlHandler;

    #region Add
    public void AddMoney(int amount)
    {
        saveLoadData.playerData.money += amount;
        SaveAndUpdateTopUI();
    }

    public void AddGem(int amount)
    {
        saveLoadData.playerData.gem += amount;
        SaveAndUpdateTopUI();
    }

    public void AddStaffTicket(int amount)
    {
        saveLoadData.playerData.staffTicket += amount;
        SaveAndUpdateTopUI();
    }

    public void AddBlueprintTicket(int amount)
    {
        saveLoadData.playerData.blueprintTicket += amount;
        SaveAndUpdateTopUI();
    }

    public void AddVIPCard(int amount)
    {
        saveLoadData.playerData.vipCard += amount;
        SaveAndUpdateTopUI();
    }
    #endregion

    #region Deduct
    // Callers check the balance before deducting
    public void DeductMoney(int amount)
    {
        saveLoadData.playerData.money -= amount;
        SaveAndUpdateTopUI();
    }

    public void DeductGem(int amount)
    {
        saveLoadData.playerData.gem -= amount;
        SaveAndUpdateTopUI();
    }

    public void DeductStaffTicket(int amount)
    {
        saveLoadData.playerData.staffTicket -= amount;
        SaveAndUpdateTopUI();
    }

    public void DeductVIPCard(int amount)
    {
        saveLoadData.playerData.vipCard -= amount;
        SaveAndUpdateTopUI();
    }
    #endregion

    #region Patient Income
    // Pays a patient's visit to the room on floorNumber and returns the amount.
    // Same sum as the room info's average income, with the room income rolled between min and max.
    public int AddMoneyAfterVisitng(int floorNumber, bool isVIP)
    {
        PlayerData playerData = saveLoadData.playerData;
        Room room = playerData.floors[floorNumber].room;

        // Room income plus the knowledge of each staff working in the room
        int income = Random.Range(room.roomStats.minIncome, room.roomStats.maxIncome + 1);
        int staffWorking = 0;
        for (int i = 0; i < room.staffID.Length; i++)
        {
            if (room.staffID[i] != 0)
            {
                income += GetStaffKnowledge(room.staffID[i]);
                staffWorking++;
            }
        }

        // Both staff working: half again
        if (staffWorking == 2)
        {
            income += income / 2;
        }

        // Maintenance staff and the hospital's own income
        income += GetStaffKnowledge(room.staffID_MaintenanceRoom);
        income += playerData.miniHospitalIncome;

        // Income perks
        income = Mathf.RoundToInt(income * perksControlHandler.GetIncomeI() * perksControlHandler.GetIncomeII());

        // A VIP pays the room's percentage income on top
        if (isVIP)
        {
            income += Mathf.RoundToInt(income * room.roomStats.percentageIncome / 100f * perksControlHandler.GetVIPI());
        }

        // Patient booster: double income, one booster spent per paying patient
        if (playerData.patientBoosterCounter > 0)
        {
            income *= 2;
            playerData.patientBoosterCounter--;
            topMenuControlHandler.UpdatePatientBoosterCanvasCounter();
        }

        AddMoney(income);

        return income;
    }

    private int GetStaffKnowledge(int staffID)
    {
        var staffs = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffs.Count; i++)
        {
            if (staffs[i].staffID == staffID)
            {
                return staffs[i].staffStats.knowledge;
            }
        }
        return 0;
    }
    #endregion

    private void SaveAndUpdateTopUI()
    {
        saveLoadData.SaveData();
        topMenuControlHandler.UpdateTopUIValueText();
    }
}
