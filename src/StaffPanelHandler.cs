/*
 * Builds and refreshes the staff roster grid. InitializeStaffPanelSlots collects the slot objects
 * under the holder and wires their clicks. Each tab button sets the filter, the cache type and the
 * background colour, then calls UpdateStaffSlot to rebuild the view. A rebuild clears
 * staffDataList and refills it from the saved staff list in save order, filtered by job title;
 * UpdateStaffSlotUI then dresses one slot per entry with portrait, assignment, star and passive
 * marker and passes the count to StaffPanelRectHandler. Clicks hand the slot index and current
 * cache type to StaffStatusHandler, which maps the index back to a saved staff entry, and the
 * panel also sells five more staff slots for gems.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StaffPanelHandler : MonoBehaviour
{
    [SerializeField] private StaffDataHandler staffDataHandler;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private GameObject staffSlotHolder;
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private StaffStatusHandler staffStatusHandler;
    [SerializeField] private GameObject staffPageBG;
    [SerializeField] private StaffPanelRectHandler staffPanelRectHandler;
    [SerializeField] private GameObject staffStatusCanvas;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private GameObject firstTimePassiveTooltip;
    [SerializeField] private GameObject firstTimePassiveTutorialCanvas;
    [SerializeField] private SoundManager soundManager;

    /// <summary>
    /// Filled by InitializeStaffPanelSlots. Its count caps how many staff slots can be bought, and
    /// UpdateStaffSlotUI indexes it once per shown staff, so it needs at least as many entries as
    /// any filtered list.
    /// </summary>
    public List<GameObject> staffPanelSlots;
    /// <summary>
    /// Current tab filter, read by UpdateStaffSlot; the tab buttons compare against it to decide
    /// whether to play the tab sound.
    /// </summary>
    private StaffPanelType staffPanelType;
    /// <summary>
    /// Passed with every slot click so StaffStatusHandler can translate a filtered slot index back
    /// to an index in the full saved list.
    /// </summary>
    private SoCacheloader staffCacheType;
    /// <summary>
    /// Staff shown in the current tab, in save order, so slot i displays entry i. It is replaced
    /// with a new list on each rebuild.
    /// </summary>
    private List<Staff> staffDataList = new List<Staff>();

    [Header("Staff slots")]
    [SerializeField] private GameObject addStaffSlotCanvas;
    [SerializeField] private TextMeshProUGUI staffSlotCountText;

    [Header("Buttons")]
    [SerializeField] private GameObject doctorTabButton;
    [SerializeField] private GameObject nurseTabButton;
    [SerializeField] private GameObject surgeonTabButton;
    [SerializeField] private GameObject miscTabButton;

    [Header("Sprites")]
    [SerializeField] private Sprite staffSlotSprite;
    [SerializeField] private Sprite staffSlotWorkingSprite;
    [SerializeField] private Sprite oneStarSprite;
    [SerializeField] private Sprite twoStarsSprite;
    [SerializeField] private Sprite threeStarsSprite;

    //=================================================================================================================Setting up staff button panel slots==============================================================================================
    #region
    public void InitializeStaffPanelSlots()
    {
        // Slots are the direct children of the holder's first child, and their sibling order
        // becomes their index.
        Transform staffPanelHolder = staffSlotHolder.transform.GetChild(0);

        for (int index = 0; index < staffPanelHolder.childCount; index++)
        {
            GameObject staffPanelSlot = staffPanelHolder.GetChild(index).gameObject;
            staffPanelSlots.Add(staffPanelSlot);

            // The loop variable is copied because a C# for-loop shares one index variable across
            // iterations, so capturing index directly would give every listener the final count.
            int j = index;
            staffPanelSlots[index].GetComponent<Button>().onClick.AddListener(() => TaskOnClick(j));
            // The rename makes each slot object's name match the number its listener passes.
            // Calling this method a second time would append every slot again and add a second
            // listener to each.
            staffPanelSlots[index].name = index.ToString();
        }
    }

    /// <summary>
    /// i is the position within the current filtered list, not within the saved list.
    /// </summary>
    private void TaskOnClick(int i)
    {
        staffStatusHandler.UpdateEmployeeStatusUI(i, staffPanelSlots, staffCacheType);
        soundManager.PlaySelectMenuSFX();
    }
    #endregion

    //=========================================================================================================================Methods that determine the display of all staff panel slots===============================================================================
    #region
    public void UpdateStaffSlot()
    {
        // One-time tutorial: it runs only when the passive tooltip flag is set and the tutorial
        // canvas has not been shown yet, then records and saves that it has been shown, so later
        // rebuilds skip it.
        if (milestoneSaveLoadData.milestoneData.isFirstTimePassiveTooltip && milestoneSaveLoadData.milestoneData.isFirstTimePassiveTutorialCanvas == false)
        {
            firstTimePassiveTooltip.SetActive(false);
            soundManager.PlayNewspaperFlipSFX();
            firstTimePassiveTutorialCanvas.SetActive(true);
            milestoneSaveLoadData.milestoneData.isFirstTimePassiveTutorialCanvas = true;
            milestoneSaveLoadData.SaveMilestoneData();
        }

        // Every slot is hidden and a fresh list is started first, so slots left over from a larger
        // previous tab don't stay visible.
        ResetStaffSlot();
        UpdateStaffSlotCountUI();
        // Reads the saved list directly. The filter below keeps its order, and StaffStatusHandler
        // relies on that order when it maps a slot back.
        List<Staff> newStaffList = staffSaveLoadData.staffData.staff;

        for (int index = 0; index < newStaffList.Count; index++)
        {
            switch (staffPanelType)
            {
                case StaffPanelType.All:
                    staffDataList.Add(newStaffList[index]);
                    break;
                case StaffPanelType.Doctor:
                    if (newStaffList[index].jobTitle == JobTitle.Doctors)
                    {
                        staffDataList.Add(newStaffList[index]);
                    }

                    break;
                case StaffPanelType.Nurse:
                    if (newStaffList[index].jobTitle == JobTitle.Nurses)
                    {
                        staffDataList.Add(newStaffList[index]);
                    }

                    break;
                case StaffPanelType.Surgeon:
                    if (newStaffList[index].jobTitle == JobTitle.Surgeons)
                    {
                        staffDataList.Add(newStaffList[index]);
                    }

                    break;
                case StaffPanelType.Misc:
                    // Misc groups four job titles; a title not tested in any case appears only
                    // under All.
                    if (newStaffList[index].jobTitle == JobTitle.Assistants || newStaffList[index].jobTitle == JobTitle.Chefs || newStaffList[index].jobTitle == JobTitle.Janitors || newStaffList[index].jobTitle == JobTitle.Securities)
                    {
                        staffDataList.Add(newStaffList[index]);
                    }

                    break;
                    default:
                    break;
            }
        }

        UpdateStaffSlotUI();
    }
    #endregion

    /// <summary>
    /// Counts the whole saved list, whatever tab is active, over the purchased capacity; 12 staff
    /// and 20 slots give "12/20".
    /// </summary>
    private void UpdateStaffSlotCountUI()
    {
        staffSlotCountText.text = staffSaveLoadData.staffData.staff.Count + "/" + saveLoadData.playerData.staffSlots;
    }

    private void ResetStaffSlot()
    {
        staffDataList = new List<Staff>();

        for (int index = 0; index < staffPanelSlots.Count; index++)
        {
            staffPanelSlots[index].gameObject.SetActive(false);
        }
    }

    private void UpdateStaffSlotUI()
    {
        RectTransform newRect = staffSlotHolder.GetComponent<RectTransform>();
        // Up to 16 entries the holder sits at x -7, and beyond that at -14, keeping y.
        // StaffPanelRectHandler turns vertical scrolling on at the same 16-entry boundary.
        if (staffDataList.Count <= 16)
        {
            newRect.localPosition = new Vector2(-7f, staffSlotHolder.transform.localPosition.y);
        }

        else
        {
            newRect.localPosition = new Vector2(-14f, staffSlotHolder.transform.localPosition.y);
        }
             
        

        for (int index = 0; index < staffDataList.Count; index++)
        {
            // Slots are reused between rebuilds, so every visual below must be overwritten here.
            staffPanelSlots[index].gameObject.SetActive(true);

            // Child 0 holds the portrait, and a null from GetStaffSprite leaves the Image without
            // a sprite. StaffStatusHandler later copies this sprite for its icon.
            staffPanelSlots[index].transform.GetChild(0).GetComponent<Image>().sprite = GetStaffSprite(staffDataList[index].jobTitle, staffDataList[index].staffName);

            // A floorNumber of 999 gets the plain slot sprite and empty child-1 text; any other
            // value gets the working sprite and the staff's roomName.
            if (staffDataList[index].floorNumber == 999)
            {
                staffPanelSlots[index].GetComponent<Image>().sprite = staffSlotSprite;
                staffPanelSlots[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = string.Empty;
            }

            else if (staffDataList[index].floorNumber != 999)
            {
                staffPanelSlots[index].GetComponent<Image>().sprite = staffSlotWorkingSprite;
                staffPanelSlots[index].transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = staffDataList[index].roomName;
            }

            // Child 2 shows the star rating. A value other than 1, 2 or 3 leaves whatever sprite
            // the slot held from its last use.
            switch (staffDataHandler.GetStaffStar(staffDataList[index]))
            {
                case 1:
                    staffPanelSlots[index].transform.GetChild(2).GetComponent<Image>().sprite = oneStarSprite;
                    break;
                case 2:
                    staffPanelSlots[index].transform.GetChild(2).GetComponent<Image>().sprite = twoStarsSprite;
                    break;
                case 3:
                    staffPanelSlots[index].transform.GetChild(2).GetComponent<Image>().sprite = threeStarsSprite;
                    break;
                    default:
                    break;
            }

            EnableOrDisableStaffPssiveNotif(staffDataList[index]);
        }

        // The rect handler uses the count to reset the scroll position and decide whether to
        // scroll.
        staffPanelRectHandler.UpdateStaffPanelRect(staffDataList.Count);
    }

    /// <summary>
    /// Returns the portrait by searching the cache for the job title by staffName. The first match
    /// wins, and no match returns null. Venus as an Assistant is looked up in the special-staff
    /// cache first and falls back to the misc cache if not found there.
    /// </summary>
    private Sprite GetStaffSprite(JobTitle newJobTitle, string staffName)
    {
        if (staffName == "Venus" && newJobTitle == JobTitle.Assistants)
        {
            for (int index = 0; index < soCacheLoader.specialStaffSOCache.Length; index++)
            {
                if (soCacheLoader.specialStaffSOCache[index].staffName == staffName)
                {
                    return soCacheLoader.specialStaffSOCache[index].sprite;
                }
            }
        }

        switch (newJobTitle)
        {
            case JobTitle.Doctors:
                for (int index = 0; index < soCacheLoader.doctorSOCache.Length; index++)
                {
                    if (staffName == soCacheLoader.doctorSOCache[index].staffName)
                    {
                        return soCacheLoader.doctorSOCache[index].sprite;
                    }
                }

                return null;

            case JobTitle.Surgeons:
                for (int index = 0; index < soCacheLoader.surgeonSOCache.Length; index++)
                {
                    if (staffName == soCacheLoader.surgeonSOCache[index].staffName)
                    {
                        return soCacheLoader.surgeonSOCache[index].sprite;
                    }
                }

                return null;

            case JobTitle.Nurses:
                for (int index = 0; index < soCacheLoader.nurseSOCache.Length; index++)
                {
                    if (staffName == soCacheLoader.nurseSOCache[index].staffName)
                    {
                        return soCacheLoader.nurseSOCache[index].sprite;
                    }
                }

                return null;

            case JobTitle.Assistants:
            case JobTitle.Securities:
            case JobTitle.Chefs:
            case JobTitle.Janitors:
                for (int index = 0; index < soCacheLoader.miscSoCache.Length; index++)
                {
                    if (staffName == soCacheLoader.miscSoCache[index].staffName)
                    {
                        return soCacheLoader.miscSoCache[index].sprite;
                    }
                }

                return null;

            default:
                return null;
        }

        
    }

    /// <summary>
    /// Toggles a slot's child-3 marker. It is shown only when the star rating exceeds the equipped
    /// passive count and at least one passive is unequipped. With 2 stars, 1 equipped and 2
    /// unequipped it shows; with 2 stars and 2 equipped it hides.
    /// </summary>
    public void EnableOrDisableStaffPssiveNotif(Staff staffData)
    {
        List<StaffPassive> newPassiveList = staffData.staffPassives;

        int currentEquippedPassive = 0;
        int currentNotEquippedPassive = 0;
        for (int i = 0; i < newPassiveList.Count; i++)
        {
            if (newPassiveList[i].isEquipped)
            {
                currentEquippedPassive++;
            }

            else if (!newPassiveList[i].isEquipped)
            {
                currentNotEquippedPassive++;
            }
        }

        // Locates the staff's slot by staffID in the current filtered list. If no ID matches,
        // staffIndex stays 0 and slot 0's marker is changed.
        int staffIndex = 0;
        for (int i = 0; i < staffDataList.Count; i++)
        {
            if (staffDataList[i].staffID == staffData.staffID)
            {
                staffIndex = i;
                break;
            }
        }

        int staffStar = staffDataHandler.GetStaffStar(staffData);

        if (staffStar > currentEquippedPassive)
        {
            if (currentNotEquippedPassive > 0)
            {
                staffPanelSlots[staffIndex].transform.GetChild(3).gameObject.SetActive(true);
            }

            else
            {
                staffPanelSlots[staffIndex].transform.GetChild(3).gameObject.SetActive(false);
            }
        }
        
        else
        {
            staffPanelSlots[staffIndex].transform.GetChild(3).gameObject.SetActive(false);
        }
    }

    #region
    /// <summary>
    /// Tab handlers share one pattern: the tab sound plays only when switching to a different tab,
    /// then filter, cache type and page colour are set and the grid is rebuilt. The All tab only
    /// resets the tab buttons, leaving none raised.
    /// </summary>
    public void AllStaffButton()
    {
        if (staffPanelType != StaffPanelType.All)
        {
            soundManager.PlayTabSelectSFX();
        }

        staffPanelType = StaffPanelType.All;
        // None routes clicks to StaffStatusHandler's default case, where slot index equals
        // saved-list index because All keeps every entry in order.
        staffCacheType = SoCacheloader.None;
        staffPageBG.GetComponent<Image>().color = new Color(1f, 0.89f, 0.713725f);
        ResetStaffTabButton();
        UpdateStaffSlot();
    }

    public void DoctorButton()
    {
        if (staffPanelType != StaffPanelType.Doctor)
        {
            soundManager.PlayTabSelectSFX();
        }

        staffPanelType = StaffPanelType.Doctor;
        staffCacheType = SoCacheloader.Doctor;
        staffPageBG.GetComponent<Image>().color = new Color(0.52157f, 0.69412f, 0.7333f);
        UpdateStaffTabButton(doctorTabButton);
        UpdateStaffSlot();
    }

    public void SurgeonButton()
    {
        if (staffPanelType != StaffPanelType.Surgeon)
        {
            soundManager.PlayTabSelectSFX();
        }

        staffPanelType = StaffPanelType.Surgeon;
        staffCacheType = SoCacheloader.Surgeon;
        staffPageBG.GetComponent<Image>().color = new Color(0.8745f, 0.8235f, 0.5686f);
        UpdateStaffTabButton(surgeonTabButton);
        UpdateStaffSlot();
    }

    public void NurseButton()
    {
        if (staffPanelType != StaffPanelType.Nurse)
        {
            soundManager.PlayTabSelectSFX();
        }

        staffPanelType = StaffPanelType.Nurse;
        staffCacheType = SoCacheloader.Nurse;
        staffPageBG.GetComponent<Image>().color = new Color(0.886f, 0.4784f, 0.3882f);
        UpdateStaffTabButton(nurseTabButton);
        UpdateStaffSlot();
    }

    public void MiscButton()
    {
        if (staffPanelType != StaffPanelType.Misc)
        {
            soundManager.PlayTabSelectSFX();
        }

        staffPanelType = StaffPanelType.Misc;
        staffCacheType = SoCacheloader.Misc;
        staffPageBG.GetComponent<Image>().color = new Color(0.9255f, 0.651f, 0.706f);
        UpdateStaffTabButton(miscTabButton);
        UpdateStaffSlot();
    }
    #endregion

    /// <summary>
    /// Only opens the confirmation canvas; the purchase happens in ConfirmAddStaffSlotButton.
    /// </summary>
    public void AddStaffSlotButton()
    {
        soundManager.PlaySelectMenuSFX();
        addStaffSlotCanvas.SetActive(true);
    }

    /// <summary>
    /// Costs 100 gems for 5 slots. Gems are checked first, then the cap: capacity after purchase
    /// may not exceed the number of slot objects. With 40 slot objects, 35 slots can be raised to
    /// 40, but 36 is refused. The canvas closes in every case.
    /// </summary>
    public void ConfirmAddStaffSlotButton()
    {
        if (saveLoadData.playerData.gem < 100)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("Not enough gems");
        }

        else if (saveLoadData.playerData.staffSlots + 5 > staffPanelSlots.Count)
        {
            popupCanvasManager.ActivatePopupErrorBoxCanvas("You have reached maximum number of staff slots");
        }

        else
        {
            // Capacity is raised before UpdateStaffSlotCountUI so the label shows the new total.
            saveLoadData.playerData.staffSlots += 5;
            currencyManager.DeductGem(100);
            UpdateStaffSlotCountUI();
            popupCanvasManager.ActivateInfoCanvas("Staff Slot", "Staff slot increased by 5 slots");
        }

        soundManager.PlaySelectMenuSFX();
        addStaffSlotCanvas.SetActive(false);
    }

    public void CancelAddStaffSlotButotn()
    {
        soundManager.PlayCancelMenuSFX();
        addStaffSlotCanvas.SetActive(false);
    }

    /// <summary>
    /// Lowers every tab's child 0 to its resting position, hides each tab's child 1 and closes the
    /// staff status canvas, so any tab change also dismisses an open detail view.
    /// </summary>
    private void ResetStaffTabButton()
    {
        staffStatusCanvas.SetActive(false);
        doctorTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(2f, -1f);
        nurseTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, -1f);
        surgeonTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, -1f);
        miscTabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, -1f);
        doctorTabButton.transform.GetChild(1).gameObject.SetActive(false);
        nurseTabButton.transform.GetChild(1).gameObject.SetActive(false);
        surgeonTabButton.transform.GetChild(1).gameObject.SetActive(false);
        miscTabButton.transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets all tabs, then raises the chosen tab's child 0 to y 16 and shows its child 1.
    /// </summary>
    private void UpdateStaffTabButton(GameObject tabButton)
    {
        ResetStaffTabButton();
        tabButton.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, 16f);
        tabButton.transform.GetChild(1).gameObject.SetActive(true);
    }
}
