/*
 * Fills the staff detail canvas for a clicked roster slot. UpdateEmployeeStatusUI copies the
 * slot's portrait, turns the slot index into an index in the saved staff list according to the
 * active tab, and publishes the chosen staffID to FloorSelectionMenuHandler. UpdateStaffUI then
 * writes name, base stats, rarity stars and star rating, and UpdateBuffStatsUI sums equipped
 * passives into buff labels and refreshes the passive buttons. Stat colours, rarity and star
 * counts come from a StaffDataHandler fetched from the same GameObject, which must therefore carry
 * one.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class StaffStatusHandler : MonoBehaviour
{
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private SaveLoadData saveLoadData;

    /// <summary>
    /// Static, so the staffID last shown here is readable without a reference to this component;
    /// UpdateStaffUI sets it.
    /// </summary>
    public static int staffIDSelectedInStaffCanvas;

    [Header("Staff Status Canvas")]
    public GameObject staffStatusCanvas;
    [SerializeField] private Image staffStatusIcon;
    [SerializeField] private TextMeshProUGUI staffStatusNameText;
    /// <summary>
    /// Needs at least three entries, because the pressed-sprite reset indexes buttons 0 to 2. It
    /// also needs at least as many entries as any staff's equipped passives.
    /// </summary>
    [SerializeField] private List<GameObject> staffPassiveButtons;
    [SerializeField] private Sprite staffPassiveButtonSprite;
    [SerializeField] private Sprite staffPassiveButtonPressedSprite;
    [SerializeField] private Sprite staffPassiveEquippedButtonSprite;
    [SerializeField] private Sprite staffPassiveEquippedButtonPressedSprite;

    [Header("Stats")]
    [SerializeField] private TextMeshProUGUI knowledegeText;
    [SerializeField] private TextMeshProUGUI fameText;
    [SerializeField] private TextMeshProUGUI maxStaminaText;
    [SerializeField] private TextMeshProUGUI knowledgeBuffText;
    [SerializeField] private TextMeshProUGUI fameBuffText;
    [SerializeField] private TextMeshProUGUI maxStaminaBuffText;
    [SerializeField] private GameObject knowledgeStar;
    [SerializeField] private GameObject fameStar;
    [SerializeField] private GameObject maxStaminaStar;
    [SerializeField] private Image starHolder;

    //================================================================================================================ Updating staff status UI============================================================================================== 
    #region
    public void UpdateEmployeeStatusUI(int staffIndex, List<GameObject> staffSlots, SoCacheloader jobType)
    {
        // staffIndex is the slot position in the current tab. The slot's portrait is copied rather
        // than looked up again, so StaffPanelHandler must have filled the slot first.
        staffStatusCanvas.SetActive(true);
        List<Staff> newStaffList = staffSaveLoadData.staffData.staff;

        staffStatusIcon.sprite = staffSlots[staffIndex].transform.GetChild(0).GetComponent<Image>().sprite;

        switch (jobType)
        {
            // Covers None (the All tab), whose slots follow the saved list one to one.
            default:
                UpdateStaffUI(staffIndex);
                FloorSelectionMenuHandler.StaffIDSelected = newStaffList[staffIndex].staffID;
                break;
            case SoCacheloader.Doctor:
                LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(staffIndex, newStaffList, SoCacheloader.Doctor);
                break;

            case SoCacheloader.Surgeon:
                LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(staffIndex, newStaffList, SoCacheloader.Surgeon);
                break;

            case SoCacheloader.Nurse:
                LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(staffIndex, newStaffList, SoCacheloader.Nurse);
                break;

            case SoCacheloader.Misc:
                LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(staffIndex, newStaffList, SoCacheloader.Misc);
                break;
        }        
    }

    /// <summary>
    /// Maps the n-th staff of jobType to its saved-list index by counting the other-type staff
    /// passed so far. With saved order Nurse, Doctor, Nurse, Doctor and slot 1 on the Doctor tab,
    /// the count is 2 when index 3 is reached, and 3 equals 1 + 2, so entry 3 is shown. This needs
    /// each staff's jobType to agree with the job-title filter StaffPanelHandler used; if no entry
    /// matches, nothing is updated.
    /// </summary>
    private void LoopThroughDifferentJobtypeStaffDataAndUpdateStaffStatusUI(int staffIndex, List<Staff> staffData, SoCacheloader jobType)
    {
        int totalCount = 0;

        for (int index = 0; index < staffData.Count; index++)
        {
            Staff staff = staffData[index];

            if (staff.jobType == jobType)
            {
                if (index == staffIndex + totalCount)
                {
                    UpdateStaffUI(staffIndex + totalCount);
                    FloorSelectionMenuHandler.StaffIDSelected = staffData[staffIndex+totalCount].staffID;
                    return;
                }
            }

            else if (staff.jobType != jobType)
            {
                totalCount++;
            }
        }
    }

    private void UpdateStaffUI(int staffIndex)
    {
        List<Staff> newStaffList = staffSaveLoadData.staffData.staff;

        // Updating the value of staff main stats
        staffStatusNameText.text = newStaffList[staffIndex].staffName;
        // Set on every refresh, so the static field tracks the staffID last drawn on the canvas.
        staffIDSelectedInStaffCanvas = newStaffList[staffIndex].staffID;

        StaffStats mainStats = newStaffList[staffIndex].staffMainStats;
        StaffDataHandler staffDataHandler = this.GetComponent<StaffDataHandler>();

        knowledegeText.text = mainStats.knowledge.ToString();
        knowledegeText.color = staffDataHandler.ChangeStaffStatsTextColor(mainStats.knowledge, StaffStatsType.Knowledge, true);

        // A rare stat lights its star. The star is set either way, so a previous staff's state
        // never lingers.
        if (staffDataHandler.GetStaffStatsRarity(mainStats.knowledge, StaffStatsType.Knowledge))
        {
            knowledgeStar.SetActive(true);
        }

        else
        {
            knowledgeStar.SetActive(false);
        }        

        fameText.text = mainStats.fame.ToString();
        fameText.color = staffDataHandler.ChangeStaffStatsTextColor(mainStats.fame, StaffStatsType.Fame, true);

        if (staffDataHandler.GetStaffStatsRarity(mainStats.fame, StaffStatsType.Fame))
        {
            fameStar.SetActive(true);
        }

        else
        {
            fameStar.SetActive(false);
        }

        // A maxStamina of 999 shows "0" instead of the stamina pair; the colour and star below
        // still receive 999.
        if (newStaffList[staffIndex].staffMainStats.maxStamina == 999)
        {
            maxStaminaText.text = 0.ToString();
        }
        else
        {
            // Otherwise shows current over max, e.g. "30 / 50".
            maxStaminaText.text = newStaffList[staffIndex].stamina.ToString() + " / " + mainStats.maxStamina.ToString();
        }

        maxStaminaText.color = staffDataHandler.ChangeStaffStatsTextColor(mainStats.maxStamina, StaffStatsType.MaxStamina, true);

        if (staffDataHandler.GetStaffStatsRarity(mainStats.maxStamina, StaffStatsType.MaxStamina))
        {
            maxStaminaStar.SetActive(true);
        }
        else
        {
            maxStaminaStar.SetActive(false);
        }

        // Draws the buff labels and, inside that call, the passive buttons as well.
        UpdateBuffStatsUI(newStaffList[staffIndex]);
        

        // Update staff star rating
        if (this.GetComponent<StaffDataHandler>().GetStaffStar(newStaffList[staffIndex]) == 3)
        {
            starHolder.sprite = this.GetComponent<StaffDataHandler>().threeStar;
        }

        else if (this.GetComponent<StaffDataHandler>().GetStaffStar(newStaffList[staffIndex]) == 2)
        {
            starHolder.sprite = this.GetComponent<StaffDataHandler>().twoStar;
        }

        else if (this.GetComponent<StaffDataHandler>().GetStaffStar(newStaffList[staffIndex]) == 1)
        {
            starHolder.sprite = this.GetComponent<StaffDataHandler>().oneStar;
        }

        UpdatePassiveEquippedTextAndButtonUI(newStaffList[staffIndex]);
    }

    private void UpdatePassiveEquippedTextAndButtonUI(Staff staffData)
    {
        // Every button is cleared to hidden, plain sprite and empty text, and the pressed sprite
        // is reset on the first three, so no equipped look carries over from the previous staff.
        for (int index = 0; index < staffPassiveButtons.Count; index++)
        {
            staffPassiveButtons[index].SetActive(false);
            staffPassiveButtons[index].GetComponent<Image>().sprite = staffPassiveButtonSprite;
            staffPassiveButtons[index].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text =string.Empty;
        }

        for (int index = 0; index < 3; index++)
        {
            SpriteState newPressedIcon = staffPassiveButtons[index].GetComponent<Button>().spriteState;
            newPressedIcon.pressedSprite = staffPassiveButtonPressedSprite;
            staffPassiveButtons[index].GetComponent<Button>().spriteState = newPressedIcon;
        }

        int staffStar = this.GetComponent<StaffDataHandler>().GetStaffStar(staffData);
        // One button is shown per star, so a staff with 2 stars gets buttons 0 and 1.
        for (int index = 0; index < staffStar; index++)
        {
            staffPassiveButtons[index].SetActive(true);
        }

        // Equipped passives fill buttons from 0 in list order, skipping unequipped ones. For
        // example, passives [unequipped, equipped 10% knowledge, equipped +5 fame] label button 0
        // "Knowledge + 10 %" and button 1 "Fame + 5". A button filled beyond the star count keeps
        // its label but stays hidden.
        int arrayIndex = 0;
        for (int index = 0; index < staffData.staffPassives.Count; index++)
        {
            if (staffData.staffPassives[index].isEquipped)
            {
                SpriteState newPressedIcon = staffPassiveButtons[arrayIndex].GetComponent<Button>().spriteState;
                newPressedIcon.pressedSprite = staffPassiveEquippedButtonPressedSprite;
                staffPassiveButtons[arrayIndex].GetComponent<Button>().spriteState = newPressedIcon;

                staffPassiveButtons[arrayIndex].GetComponent<Image>().sprite = staffPassiveEquippedButtonSprite;

                staffPassiveButtons[arrayIndex].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = CheckForStaffPassive(staffData.staffPassives[index]);

                arrayIndex++;
            }
        }
    }

    /// <summary>
    /// Describes a passive by its first non-zero field, checking percentages before raw amounts and
    /// knowledge, fame, max stamina within each. A passive carrying several bonuses shows only that
    /// one, and a passive with none gives an empty string.
    /// </summary>
    private string CheckForStaffPassive(StaffPassive newStaffPassives)
    {
        if (newStaffPassives.staffStatsPercentage.knowledge != 0)
        {
            return "Knowledge + " + newStaffPassives.staffStatsPercentage.knowledge + " %";   
        }
        else if (newStaffPassives.staffStatsPercentage.fame != 0)
        {
            return "Fame + " + newStaffPassives.staffStatsPercentage.fame + " %";
        }
        else if (newStaffPassives.staffStatsPercentage.maxStamina != 0)
        {
            return "Max stamina + " + newStaffPassives.staffStatsPercentage.maxStamina + " %";
        }
        else if (newStaffPassives.staffStatsRawAmount.knowledge != 0)
        {
            return "Knowledge + " + newStaffPassives.staffStatsRawAmount.knowledge;
        }
        else if (newStaffPassives.staffStatsRawAmount.fame != 0)
        {
            return "Fame + " + newStaffPassives.staffStatsRawAmount.fame;
        }
        else if (newStaffPassives.staffStatsRawAmount.maxStamina != 0)
        {
            return "Max stamina + " + newStaffPassives.staffStatsRawAmount.maxStamina;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Each equipped passive adds at most one percentage and one raw amount. The percentage and raw
    /// groups are checked separately, and within each only the first non-zero stat counts, in
    /// knowledge, fame, max stamina order.
    /// </summary>
    public void UpdateBuffStatsUI(Staff newStaffData)
    {
        UpdatePassiveEquippedTextAndButtonUI(newStaffData);
        UpdatePassiveEquippedTextAndButtonUI(newStaffData);

        knowledgeBuffText.text = string.Empty;
        fameBuffText.text = string.Empty;
        maxStaminaBuffText.text = string.Empty;

        float knowledgePercentage = 0f;
        float famePercentage = 0f;
        float maxStaminaPercentage = 0f;

        int knowledgeAmount = 0;
        int fameAmount = 0;
        int maxStaminaAmount = 0;

        for (int index = 0; index < newStaffData.staffPassives.Count; index++)
        {
            StaffPassive staffPassives = newStaffData.staffPassives[index];

            if (staffPassives.isEquipped)
            {
                if (staffPassives.staffStatsPercentage.knowledge != 0)
                {
                    knowledgePercentage += staffPassives.staffStatsPercentage.knowledge;
                }

                else if (staffPassives.staffStatsPercentage.fame != 0)
                {
                    famePercentage += staffPassives.staffStatsPercentage.fame;
                }

                else if (staffPassives.staffStatsPercentage.maxStamina != 0)
                {   
                    // For a staff named Venus, a max-stamina passive sets the total to 0 instead
                    // of adding to it. This also discards any earlier max-stamina amount, so no
                    // stamina buff is shown.
                    if (newStaffData.staffName != "Venus")
                    {
                        maxStaminaPercentage += staffPassives.staffStatsPercentage.maxStamina;
                    }

                    else
                    {
                        maxStaminaPercentage = 0;
                    }
                }

                if (staffPassives.staffStatsRawAmount.knowledge != 0)
                {
                    knowledgeAmount += staffPassives.staffStatsRawAmount.knowledge;
                }

                else if (staffPassives.staffStatsRawAmount.fame != 0)
                {
                    fameAmount += staffPassives.staffStatsRawAmount.fame;
                }

                else if (staffPassives.staffStatsRawAmount.maxStamina != 0)
                {
                    if (newStaffData.staffName != "Venus")
                    {
                        maxStaminaAmount += staffPassives.staffStatsRawAmount.maxStamina;
                    }

                    else
                    {
                        maxStaminaAmount = 0;
                    }
                }
            }
        }

        // Display knowledge buff
        int knowledgeBuff = Mathf.RoundToInt(newStaffData.staffMainStats.knowledge * (knowledgePercentage / 100));
        // Buff equals base stat times summed percent divided by 100, rounded with Mathf.RoundToInt
        // (halves go to the even number), plus the raw amounts. Knowledge 50 with 10% and +3 gives
        // 5 + 3 = 8, shown as "+8"; knowledge 45 with 10% rounds 4.5 to 4.
        knowledgeBuff += knowledgeAmount;
        // The labels were emptied above and get text only for a positive result, so zero or
        // negative buffs show nothing and no previous staff's text remains.
        if (knowledgeBuff > 0)
        {
            knowledgeBuffText.text = "+" + knowledgeBuff;
        }

        // Display fame buff
        int fameBuff = Mathf.RoundToInt(newStaffData.staffMainStats.fame * (famePercentage / 100));
        fameBuff += fameAmount;
        if (fameBuff > 0)
        {
            fameBuffText.text = "+" + fameBuff;
        }

        // Display maximum stamina buff
        int maxStaminaBuff = Mathf.RoundToInt(newStaffData.staffMainStats.maxStamina * (maxStaminaPercentage / 100));
        maxStaminaBuff += maxStaminaAmount;
        if (maxStaminaBuff > 0)
        {
            maxStaminaBuffText.text = "+" + maxStaminaBuff;
        }
    }
    #endregion
}
