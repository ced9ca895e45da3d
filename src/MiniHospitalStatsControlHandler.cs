/*
 * Fills the hospital statistics screen from saved player and staff data. UpdateStats is the entry
 * point: it runs five panel updaters, and each one switches its panel on and writes labels built
 * from counts over the floor list or the staff list. The counting helpers walk those lists on
 * every call with no caching, so the labels always match the data at the moment UpdateStats runs.
 * Income adds a per-room estimate from staffed rooms to a stored hospital income, and large
 * numbers are shortened by FormatNumber.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;

public class MiniHospitalStatsControlHandler : MonoBehaviour
{

    #region Stats Canvas Serialized Fields

    [SerializeField]
    private SaveLoadData saveLoadData;

    [SerializeField]
    private StaffSaveLoadData staffSaveLoadData;

    [SerializeField]
    private GameObject noAccountingRoomText;

    [SerializeField]
    private GameObject cubicleBG;

    [SerializeField]
    private GameObject floorStats;
    [SerializeField]
    private TextMeshProUGUI totalFloors;
    [SerializeField]
    private TextMeshProUGUI totalFame;

    [SerializeField]
    private GameObject roomStats;
    [SerializeField]
    private TextMeshProUGUI medicalFacility;
    [SerializeField]
    private TextMeshProUGUI consumerRoom;
    [SerializeField]
    private TextMeshProUGUI utilityRoom;

    [SerializeField]
    private GameObject staffStats;
    [SerializeField]
    private TextMeshProUGUI totalStaff;
    [SerializeField]
    private TextMeshProUGUI staffIdle;
    [SerializeField]
    private TextMeshProUGUI staffWorking;
    [SerializeField]
    private TextMeshProUGUI totalDoctors;
    [SerializeField]
    private TextMeshProUGUI totalNurses;
    [SerializeField]
    private TextMeshProUGUI totalSurgeons;

    [SerializeField]
    private GameObject resourcesStats;
    [SerializeField]
    private TextMeshProUGUI staffTickets;
    [SerializeField]
    private TextMeshProUGUI blueprintTickets;
    [SerializeField]
    private TextMeshProUGUI gems;
    [SerializeField]
    private TextMeshProUGUI vipCards;

    [SerializeField]
    private GameObject financesStats;
    [SerializeField]
    private TextMeshProUGUI averageIncome;
    [SerializeField]
    private TextMeshProUGUI cashBalance;

    #endregion

    /// <summary>
    /// Each updater reads the saved data fresh, so calling this again after the data changes is all
    /// it takes to refresh the screen.
    /// </summary>
    public void UpdateStats()
    {
        UpdateFloorStats();
        UpdateRoomStats();
        UpdateStaffStats();
        UpdateResourcesStats();
        UpdateFinancesStats();
    }

    /// <summary>
    /// Returns the highest rank among rooms named exactly "Accounting Room" whose two staff slots
    /// are both filled. It returns 0 when no such room exists, because the running maximum starts
    /// at 0 and only a strictly larger rank replaces it.
    /// </summary>
    private int GetAccountingRoomRank()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        int rankNumber = 0;
        for (int i = 0; i < floors.Count; i++)
        {
            // Both staffID[0] and staffID[1] are read, so every room's staffID must hold at least
            // two entries.
            if (floors[i].room.roomName == "Accounting Room" && floors[i].room.staffID[0] != 0 && floors[i].room.staffID[1] != 0 && floors[i].room.rank > rankNumber)
            {
                rankNumber = floors[i].room.rank;
            }
        }
        return rankNumber;
    }

    /// <summary>
    /// Hides every stats panel and the no-accounting-room notice, then moves cubicleBG back to (0,
    /// 140). Assigning a Vector2 to localPosition also sets z to 0.
    /// </summary>
    private void ResetStatsCanvas()
    {
        noAccountingRoomText.SetActive(false);
        cubicleBG.GetComponent<RectTransform>().localPosition = new Vector2(0, 140);
        floorStats.SetActive(false);
        roomStats.SetActive(false);
        staffStats.SetActive(false);
        resourcesStats.SetActive(false);
        financesStats.SetActive(false);
    }

    private void UpdateFloorStats()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        floorStats.SetActive(true);
        totalFloors.text = "Total floors: " + floors.Count;
        totalFame.text = "Hospital fame: " + saveLoadData.playerData.miniHospitalFame;
    }

    private void UpdateRoomStats()
    {
        roomStats.SetActive(true);
        medicalFacility.text = "Medical: " + GetRoomTypeCount(RoomType.MedicalFacility);
        consumerRoom.text = "Consumer: " + GetRoomTypeCount(RoomType.ConsumerRoom);
        utilityRoom.text = "Utility: " + GetRoomTypeCount(RoomType.UtilityRoom);
    }

    private void UpdateStaffStats()
    {
        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        staffStats.SetActive(true);
        totalStaff.text = "Total staff: " + staffs.Count;
        staffIdle.text = "Staff idle: " + GetStaffIdleOrWorkingCount(false);
        staffWorking.text = "Staff working: " + GetStaffIdleOrWorkingCount(true);
        totalDoctors.text = "Doctors: " + GetStaffTypeCount(JobTitle.Doctors);
        totalNurses.text = "Nurses: " + GetStaffTypeCount(JobTitle.Nurses);
        totalSurgeons.text = "Surgeons: " + GetStaffTypeCount(JobTitle.Surgeons);
    }

    private void UpdateResourcesStats()
    {
        PlayerData playerData = saveLoadData.playerData;
        resourcesStats.SetActive(true);
        staffTickets.text = "Staff tickets: " + playerData.staffTicket;
        blueprintTickets.text = "Blueprint tickets: " + playerData.blueprintTicket;
        gems.text = "Gems: " + FormatNumber(playerData.gem);
        vipCards.text = "VIP cards: " + playerData.vipCard;
    }

    private void UpdateFinancesStats()
    {
        PlayerData playerData = saveLoadData.playerData;
        financesStats.SetActive(true);
        // The stored miniHospitalIncome is added on top of the estimate from staffed rooms, so the
        // label shows their sum.
        int hospitalIncome = GetHospitalAverageIncome() + saveLoadData.playerData.miniHospitalIncome;
        averageIncome.text = "Avg. income: $" + FormatNumber(hospitalIncome) + "/p";
        cashBalance.text = "Cash balance: $" + FormatNumber(playerData.money);
    }

    /// <summary>
    /// Estimates income room by room from staffing. A room with both slots filled earns the
    /// midpoint of its min and max income times 1.5, a room with one slot filled earns the plain
    /// midpoint, and a room with no staff adds nothing. Example: min 10 and max 15 give 25 / 2 = 12
    /// with integer division, so the room adds 18 with two staff and 12 with one.
    /// </summary>
    public int GetHospitalAverageIncome()
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        int floorIncome = 0;
        for (int i = 0; i < floors.Count; i++)
        {
            //If the 2 staffID are not 0 (Empty)
            int[] staffId = floors[i].room.staffID;
            if (staffId[0] != 0 && staffId[1] != 0)
            {
                // The midpoint is divided as integers before the float multiply, so any half is
                // dropped first. RoundToInt then turns the product back into an int.
                float roomIncome = ((floors[i].room.roomStats.minIncome + floors[i].room.roomStats.maxIncome) / 2) * 1.5f;
                floorIncome += Mathf.RoundToInt(roomIncome);
            }

            //If there is 1 staff
            else if (staffId[0] != 0 || staffId[1] != 0)
            {
                floorIncome += (floors[i].room.roomStats.minIncome + floors[i].room.roomStats.maxIncome) / 2;
            }
        }

        return floorIncome;
    }


    private int GetStaffIdleOrWorkingCount(bool isWorking)
    {
        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        int staffNumber = 0;
        for (int i = 0; i < staffs.Count; i++)
        {
            // Staff whose floorNumber equals 999 are counted as idle and every other value counts
            // as working, so idle plus working always equals the size of the staff list.
            if (!isWorking && staffs[i].floorNumber == 999)
            {
                staffNumber++;
            }
            else if (isWorking && staffs[i].floorNumber != 999)
            {
                staffNumber++;
            }
        }
        return staffNumber;
    }

    private int GetStaffTypeCount(JobTitle newJobTitle)
    {
        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        int staffNumber = 0;
        for (int i = 0; i < staffs.Count; i++)
        {
            if (staffs[i].jobTitle == newJobTitle)
            {
                staffNumber++;
            }
        }
        return staffNumber;
    }

    private int GetRoomTypeCount(RoomType newRoomType)
    {
        List<Floor> floors = saveLoadData.playerData.floors;
        int roomNumber = 0;
        for (int i = 0; i < floors.Count; i++)
        {
            if (floors[i].room.roomType == newRoomType)
            {
                roomNumber++;
            }
        }
        return roomNumber;
    }

    /// <summary>
    /// Values of 100,000 or more are divided by 1000 with integer division, formatted by a
    /// recursive call on the quotient, and given a K suffix. Smaller values are printed with the
    /// current culture's group separators. Example: 1,234,567 becomes 1234 and then "1,234K", while
    /// 99,999 stays "99,999".
    /// </summary>
    private string FormatNumber(int num)
    {
        if (num >= 100000)
            return FormatNumber(num / 1000) + "K";

        return num.ToString("#,0");
    }
}
