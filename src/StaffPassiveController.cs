/*
 * Creates random staff passives and keeps the staff notification state current. A new passive
 * boosts one stat, either as a percentage or as a raw amount. On Start, and whenever
 * CheckForUnequipPassive is called, the saved staff list is scanned for anyone whose star rating
 * allows more equipped passives than they have and who still owns an unequipped one. A match
 * lights the notification icon and, once per save, opens the equip tooltip.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaffPassiveController : MonoBehaviour
{
    [SerializeField]
    MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField]
    GameObject equipStaffPassiveTooltip;
    [SerializeField]
    OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField]
    StaffSaveLoadData staffSaveLoadData;
    [SerializeField]
    StaffDataHandler staffDataHandler;

    void Start()
    {
        CheckForUnequipPassive();
    }

    public StaffPassive GenerateStaffPassive()
    {
        // 0 picks a percentage bonus and 1 a raw-stat bonus; each starts from a passive with every
        // value at zero.
        int passiveNumber = Random.Range(0, 2);

        StaffPassive newStaffPassive = new StaffPassive();
        switch(passiveNumber)
        {
            case 0:
                return GenerateRandomStatsPercentage(newStaffPassive);
            case 1:
                return GenerateRandomRawStats(newStaffPassive);
            case 2:
                return GenerateRandomRoomTypePercentage();
        }

        return null;
    }

    StaffPassive GenerateRandomStatsPercentage(StaffPassive newStaffPassive)
    {
        // Integer Random.Range excludes its max, so one of three stats is chosen: knowledge 5 to
        // 10 percent, fame 10 to 29 percent or max stamina 5 to 10 percent.
        switch(Random.Range(0,3))
        {
            case 0:
                newStaffPassive.staffStatsPercentage.knowledge = Random.Range(5, 11);
                return newStaffPassive;
            case 1:
                newStaffPassive.staffStatsPercentage.fame = Random.Range(10, 30);
                return newStaffPassive;
            case 2:
                newStaffPassive.staffStatsPercentage.maxStamina = Random.Range(5, 11);
                return newStaffPassive;
        }

        return newStaffPassive;
    }

    StaffPassive GenerateRandomRawStats(StaffPassive newStaffPassive)
    {
        // Same stat choice as the percentage version but with flat amounts: knowledge 5 to 10,
        // fame 2 to 5, max stamina 5 to 10.
        switch (Random.Range(0,3))
        {
            case 0:
                newStaffPassive.staffStatsRawAmount.knowledge = Random.Range(5, 11);
                return newStaffPassive;
            case 1:
                newStaffPassive.staffStatsRawAmount.fame = Random.Range(2, 6);
                return newStaffPassive;
            case 2:
                newStaffPassive.staffStatsRawAmount.maxStamina = Random.Range(5, 11);
                return newStaffPassive;
        }

        return newStaffPassive;
    }

    StaffPassive GenerateRandomRoomTypePercentage()
    {
        return new StaffPassive();
    }

    public void CheckForUnequipPassive()
    {
        List<Staff> allStaff = staffSaveLoadData.staffData.staff;
        
        for(int i = 0; i < allStaff.Count; i++)
        {
            List<StaffPassive> listOfPassive = allStaff[i].staffPassives;
            int equippedCount = 0;
            int unequippedCount = 0;
            for (int j = 0; j < listOfPassive.Count; j++)
            {
                if (listOfPassive[j].isEquipped)
                {
                    equippedCount++;
                }
                else if (!listOfPassive[j].isEquipped)
                {
                    unequippedCount++;
                }
            }

            // Example: a 3-star staff with 1 equipped and 2 unequipped passives qualifies; with 3
            // equipped, or with no unequipped passive left, it does not.
            int stars = staffDataHandler.GetStaffStar(allStaff[i]);

            if (stars > equippedCount && unequippedCount > 0)
            {
                overallMenuControlHandler.EnableStaffNotificationIcon();

                //If First Time Show UI
                if (!milestoneSaveLoadData.milestoneData.isFirstTimePassiveTooltip)
                {
                    equipStaffPassiveTooltip.SetActive(true);

                    // The flag is saved at once so the tooltip appears only the first time.
                    milestoneSaveLoadData.milestoneData.isFirstTimePassiveTooltip = true;
                    milestoneSaveLoadData.SaveMilestoneData();
                }

                // Stops at the first qualifying staff, so the disable call below runs only when
                // nobody qualifies.
                return;
            }
        }

        overallMenuControlHandler.DisableStaffNotification();
    }
}
