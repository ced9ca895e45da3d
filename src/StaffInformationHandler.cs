/*
 * Shows the passive slots of the staff member picked in the staff canvas, lets the player switch
 * each passive on or off, and rebuilds that staff's stats from the equipped passives. Opening the
 * canvas calls UpdateStaffPassiveSlotPanel, which reads the selected ID from StaffStatusHandler
 * and caches it in staffIDSelected. The Passive0 to Passive4 handlers pass a slot index to
 * EquipStaffPassive, which finds the staff by that cached ID, so the panel must be opened before
 * any slot is clicked. Each toggle saves, redraws the panel, then recomputes staffStats from
 * staffMainStats plus the equipped bonuses and saves again.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StaffInformationHandler : MonoBehaviour
{
    [SerializeField]
    StaffSaveLoadData staffSaveLoadData;

    [SerializeField]
    GameObject staffPassiveCanvas;

    [SerializeField]
    GameObject staffPassiveSlotPanel;

    [SerializeField]
    StaffDataHandler staffDataHandler;

    [SerializeField]
    PopupCanvasManager popupCanvasManager;

    [SerializeField]
    StaffStatusHandler staffStatusHandler;

    [SerializeField]
    StaffPanelHandler staffPanelHandler;

    [SerializeField]
    SoundManager soundManager;

    [SerializeField]
    GameObject staffPassiveTooltip;

    /// <summary>
    /// ID cached by UpdateStaffPassiveSlotPanel; EquipStaffPassive matches staff against this copy
    /// rather than reading the static field again.
    /// </summary>
    int staffIDSelected;
    /// <summary>
    /// Count of equipped passives found during the latest redraw, compared against staffStar to
    /// lock the remaining slots.
    /// </summary>
    int numberOfPassiveEquipped;
    /// <summary>
    /// Star value of the shown staff, used as the cap on equipped passives; it stays 0 if no staff
    /// matches the ID.
    /// </summary>
    int staffStar;

    [Header("Sprite")]
    [SerializeField]
    Sprite passiveButtonNormal;

    [SerializeField]
    Sprite passiveButtonEquipped;

    public void OpenStaffPassiveCanvasButton()
    {
        soundManager.PlaySelectMenuSFX();
        staffPassiveCanvas.SetActive(true);
        UpdateStaffPassiveSlotPanel();
    }

    public void CloseStaffPassiveCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        staffPassiveCanvas.SetActive(false);
    }

    public void DisableStaffPassiveCanvas()
    {
        staffPassiveCanvas.SetActive(false);
    }

    void UpdateStaffPassiveSlotPanel()
    {
        // Both values are reset on each redraw because the loop below counts equipped passives
        // from scratch.
        numberOfPassiveEquipped = 0;
        staffStar = 0;
        // Hide every slot first so slots left over from a staff with more passives don't stay
        // visible.
        for (int i = 0; i < staffPassiveSlotPanel.transform.childCount; i++)
        {
            staffPassiveSlotPanel.transform.GetChild(i).gameObject.SetActive(false);
        }

        List<Staff> staff = staffSaveLoadData.staffData.staff;

        staffIDSelected = StaffStatusHandler.staffIDSelectedInStaffCanvas;

        // Linear search by ID that stops at the first match; if nothing matches, all slots stay
        // hidden and the tooltip keeps its previous state.
        for (int i = 0; i < staff.Count; i++)
        {
            if (staff[i].staffID == staffIDSelected)
            {
                staffStar = staffDataHandler.GetStaffStar(staff[i]);

                if (staff[i].staffPassives.Count == 0)
                {
                    // Activate no passive tooltip
                    staffPassiveTooltip.SetActive(true);
                }
                else
                {
                    staffPassiveTooltip.SetActive(false);
                }

                // Slot child j shows passive j, so the panel needs at least as many children as
                // the staff has passives. Every shown slot is made clickable here, and the cap
                // check after the loop may disable some again.
                for (int j = 0; j < staff[i].staffPassives.Count; j++)
                {
                    // Turn the passive slot on
                    staffPassiveSlotPanel.transform.GetChild(j).gameObject.SetActive(true);

                    // Change passive text on the passive slot 
                    SetPassiveText(staffPassiveSlotPanel.transform.GetChild(j).transform.GetChild(0).GetComponent<TextMeshProUGUI>(), staff[i].staffPassives[j]);

                    // Enable the passive slot
                    staffPassiveSlotPanel.transform.GetChild(j).transform.GetComponent<Button>().interactable = true;

                    // Equipped slots get a grey tint and the equipped sprite and count toward the
                    // cap.
                    if (staff[i].staffPassives[j].isEquipped)
                    {
                        // change sprite and colour to selected 
                        staffPassiveSlotPanel.transform.GetChild(j).GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 1f);
                        staffPassiveSlotPanel.transform.GetChild(j).transform.GetComponent<Image>().sprite = passiveButtonEquipped;
                        numberOfPassiveEquipped++;
                    }
                    else
                    {
                        staffPassiveSlotPanel.transform.GetChild(j).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                        staffPassiveSlotPanel.transform.GetChild(j).transform.GetComponent<Image>().sprite = passiveButtonNormal;
                    }
                }

                // Must run after the loop, because it relies on numberOfPassiveEquipped being
                // fully counted.
                CheckPassiveEquippedAndUpdateSlotPanelButtons(staff[i]);

                // Show the staff stats on the staff status canvas
                staffStatusHandler.UpdateBuffStatsUI(staff[i]);

                break;
            }
        }
    }

    /// <summary>
    /// Each group writes only its first nonzero field, in knowledge, fame, max stamina order, and a
    /// nonzero raw amount overwrites any percentage text set just before. For example, percentage
    /// knowledge 10 with raw fame 5 ends as "Fame + 5". If every field is zero, the label keeps its
    /// old text.
    /// </summary>
    void SetPassiveText(TextMeshProUGUI newText, StaffPassive staffPassive)
    {
        if (staffPassive.staffStatsPercentage.knowledge != 0)
        {
            newText.text = "Knowledge + " + staffPassive.staffStatsPercentage.knowledge + "%";
        }
        else if (staffPassive.staffStatsPercentage.fame != 0)
        {
            newText.text = "Fame + " + staffPassive.staffStatsPercentage.fame + "%";
        }
        else if (staffPassive.staffStatsPercentage.maxStamina != 0)
        {
            newText.text = "Max stamina + " + staffPassive.staffStatsPercentage.maxStamina + "%";
        }

        if (staffPassive.staffStatsRawAmount.knowledge != 0)
        {
            newText.text = "Knowledge + " + staffPassive.staffStatsRawAmount.knowledge;
        }
        else if (staffPassive.staffStatsRawAmount.fame != 0)
        {
            newText.text = "Fame + " + staffPassive.staffStatsRawAmount.fame;
        }
        else if (staffPassive.staffStatsRawAmount.maxStamina != 0)
        {
            newText.text = "Max stamina + " + staffPassive.staffStatsRawAmount.maxStamina;
        }
    }

    /// <summary>
    /// Once the equipped count reaches the star cap, every shown slot is tinted grey and only
    /// equipped slots stay clickable, so the player can unequip but not equip more. Example: star 2
    /// with A and C equipped out of four gives four grey slots with B and D disabled. Below the cap
    /// nothing changes here.
    /// </summary>
    void CheckPassiveEquippedAndUpdateSlotPanelButtons(Staff newStaffData)
    {
        if (numberOfPassiveEquipped == staffStar)
        {
            for (int i = 0; i < newStaffData.staffPassives.Count; i++)
            {
                staffPassiveSlotPanel.transform.GetChild(i).GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f, 1f);

                if (newStaffData.staffPassives[i].isEquipped)
                {
                    staffPassiveSlotPanel.transform.GetChild(i).GetComponent<Button>().interactable = true;
                }
                else
                {
                    staffPassiveSlotPanel.transform.GetChild(i).GetComponent<Button>().interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Button handlers for the five slots; the number is both the slot child index and the passive
    /// index passed to EquipStaffPassive.
    /// </summary>
    public void Passive0()
    {
        EquipStaffPassive(0);
    }

    public void Passive1()
    {
        EquipStaffPassive(1);
    }

    public void Passive2()
    {
        EquipStaffPassive(2);
    }

    public void Passive3()
    {
        EquipStaffPassive(3);
    }

    public void Passive4()
    {
        EquipStaffPassive(4);
    }

    void EquipStaffPassive(int passiveIndex)
    {
        List<Staff> staff = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staff.Count; i++)
        {
            if (staff[i].staffID == staffIDSelected)
            {
                // Passives can only be toggled when floorNumber is 999; any other value shows the
                // error popup and leaves the equipped flags unchanged.
                if (staff[i].floorNumber == 999)
                {
                    if (staff[i].staffPassives[passiveIndex].isEquipped)
                    {
                        soundManager.PlayCancelMenuSFX();
                        staff[i].staffPassives[passiveIndex].isEquipped = false;
                        staffPassiveSlotPanel.transform.GetChild(passiveIndex).transform.GetComponent<Image>().sprite = passiveButtonNormal;
                    }
                    else if (!staff[i].staffPassives[passiveIndex].isEquipped)
                    {
                        soundManager.PlaySelectMenuSFX();
                        staff[i].staffPassives[passiveIndex].isEquipped = true;
                        staffPassiveSlotPanel.transform.GetChild(passiveIndex).transform.GetComponent<Image>().sprite = passiveButtonEquipped;
                    }
                    // Save before redrawing so stored data already holds the new flag; the redraw
                    // then recounts equipped passives and reapplies the cap lock, replacing the
                    // sprite set just above.
                    staffSaveLoadData.SaveEmployeeData();

                    // Update staff passive UI
                    UpdateStaffPassiveSlotPanel();

                    staffPanelHandler.EnableOrDisableStaffPssiveNotif(staff[i]);
                }
                else
                {
                    popupCanvasManager.ActivatePopupError("Please remove staff from room");
                }

                // Calculate staff stats to add or minus
                CalculateStaffStatsToAddOrMinus(staff[i]);

                // Only the first staff with the matching ID is handled.
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds staffStats from staffMainStats each time rather than adjusting the current values,
    /// so repeated toggling never stacks. Like SetPassiveText, each equipped passive adds only its
    /// first nonzero percentage field and its first nonzero raw field. EquipStaffPassive calls this
    /// after the floor check in both branches, so it also recomputes and saves when a toggle was
    /// refused.
    /// </summary>
    void CalculateStaffStatsToAddOrMinus(Staff staffData)
    {
        float knowledgePercentage = 0;
        float famePercentage = 0;
        float maxStaminaPercentage = 0;

        int knowledgeRaw = 0;
        int fameRaw = 0;
        int maxStaminaRaw = 0;

        for (int i = 0; i < staffData.staffPassives.Count; i++)
        {
            StaffPassive staffPassive = staffData.staffPassives[i];

            if (staffData.staffPassives[i].isEquipped)
            {
                if (staffPassive.staffStatsPercentage.knowledge != 0)
                {
                    knowledgePercentage += staffPassive.staffStatsPercentage.knowledge;
                }
                else if (staffPassive.staffStatsPercentage.fame != 0)
                {
                    famePercentage += staffPassive.staffStatsPercentage.fame;
                }
                else if (staffPassive.staffStatsPercentage.maxStamina != 0)
                {
                    maxStaminaPercentage += staffPassive.staffStatsPercentage.maxStamina;
                }

                if (staffPassive.staffStatsRawAmount.knowledge != 0)
                {
                    knowledgeRaw += staffPassive.staffStatsRawAmount.knowledge;
                }
                else if (staffPassive.staffStatsRawAmount.fame != 0)
                {
                    fameRaw += staffPassive.staffStatsRawAmount.fame;
                }
                else if (staffPassive.staffStatsRawAmount.maxStamina != 0)
                {
                    maxStaminaRaw += staffPassive.staffStatsRawAmount.maxStamina;
                }
            }
        }

        // The percentage applies to the main stat and is rounded before the raw bonus is added.
        // Example: main knowledge 40 with 15% and raw 3 gives RoundToInt(6) + 3 = 9, so knowledge
        // becomes 49.
        int knowledgeChanges = Mathf.RoundToInt(staffData.staffMainStats.knowledge * (knowledgePercentage / 100));
        knowledgeChanges += knowledgeRaw;
        staffData.staffStats.knowledge = staffData.staffMainStats.knowledge + knowledgeChanges;

        int fameChanges = Mathf.RoundToInt(staffData.staffMainStats.fame * (famePercentage / 100));
        fameChanges += fameRaw;
        staffData.staffStats.fame = staffData.staffMainStats.fame + fameChanges;

        // For the one staff name excluded here, maxStamina and stamina keep their existing values,
        // and max stamina passives have no effect.
        if (staffData.staffName != "Venus")
        {
            int maxStaminaChanges = Mathf.RoundToInt(staffData.staffMainStats.maxStamina * (maxStaminaPercentage / 100));
            maxStaminaChanges += maxStaminaRaw;
            staffData.staffStats.maxStamina = staffData.staffMainStats.maxStamina + maxStaminaChanges;

            // Clamp current stamina when the new cap is lower. For example, stamina 120 with max
            // dropping from 130 to 100 becomes 100.
            if (staffData.stamina > staffData.staffStats.maxStamina)
            {
                staffData.stamina = staffData.staffStats.maxStamina;
            }
        }
        // This second save, after the one in EquipStaffPassive, stores the recomputed stats.
        staffSaveLoadData.SaveEmployeeData();
    }
}
