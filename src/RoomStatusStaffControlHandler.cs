/*
 * Runs the room status panel for the floor or ward chosen through FloorDataHandler's static
 * currentFloorSelected and currentHospitalTypeSelected, and reads rooms, wards and staff from
 * their save data objects. A side button resets the staff picker and then fills one slot per
 * matching staff member, while matchingStaffIndices records which staff list entry each slot
 * shows. The two room-slot views treat a staff ID of 0 as empty and draw either the staff or a job
 * placeholder. Upgrades, stamina refills, teaching-room removals and room destruction take two
 * presses: the first opens a confirmation canvas, and its confirm handler acts on the floor and
 * side chosen at that point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// No save data is held here; each method reads the shared save objects when it runs, so a panel
/// drawn earlier shows old values after those objects change until the matching Update method runs
/// again. Slot state written by one button handler (RoomStatusStaffIndex, staffStaminaSlotSelected,
/// questItemSlotIndex) is read by a later confirm handler, so the two must run in that order.
/// </summary>
public class RoomStatusStaffControlHandler : MonoBehaviour
{
    [SerializeField] private GameObject staffSelectionCanvas;

    // Staff Selection UI
    [SerializeField] private ScrollRect staffSelectionScrollRect;
    [SerializeField] private SOCacheLoader soCacheLoader;
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private TextMeshProUGUI noStaffAvailableText;
    [SerializeField] private FloorSelectionMenuHandler floorSelectionMenuHandler;
    [SerializeField] private MasterPatientSpawnerHandler masterPatientSpawnerHandler;
    [SerializeField] private WardsMenuControlHandler wardsMenuControlHandler;
    [SerializeField] private Sprite staffWorkingIconSprite;
    [SerializeField] private Sprite staffNotWorkingIconSprite;
    [SerializeField] private Sprite staffRestingIconSprite;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private CurrencyManager currencyManager;
    [SerializeField] private GameObject receptionWarningButton;
    [SerializeField] private RoomStatusControlHandler roomStatusControlHandler;

    // Patient's Ward
    [Header("Patients Ward")]
    [SerializeField]
    private WardSaveLoadData wardSaveLoadData;

    [SerializeField] private WardDataHandler wardDataHandler;
    [SerializeField] private GameObject patientWardCanvas;
    [SerializeField] private WardRoomUpgradeHandler wardRoomUpgradeHandler;
    [SerializeField] private PatientSelectionControlHandler patientSelectionControlHandler;

    // UI
    [Header("UI")]
    [SerializeField]
    private OverallMenuControlHandler overallMenuControlHandler;

    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private GameObject roomStatusCanvas;
    [SerializeField] private RectTransform staffSelectionHolderRectTransform;
    [SerializeField] private TextMeshProUGUI upgradeRoomPriceText;
    [SerializeField] private TextMeshProUGUI upgradeRoomBlueprintText;
    [SerializeField] private TextMeshProUGUI upgradeRoomInstructionText;
    [SerializeField] private GameObject staffPairedEffect;
    [SerializeField] private TextMeshProUGUI staffTypeText;
    [SerializeField] private Sprite forHireSprite;
    [SerializeField] private Sprite doctorSprite;
    [SerializeField] private Sprite nurseSprite;
    [SerializeField] private Sprite surgeonSprite;
    [SerializeField] private Sprite receptionSprite;
    [SerializeField] private Sprite bakerSprite;
    [SerializeField] private TextMeshProUGUI leftStaffName;
    [SerializeField] private TextMeshProUGUI rightStaffName;
    [SerializeField] private Image leftStaffIcon;
    [SerializeField] private Image rightStaffIcon;
    public GameObject leftStaffXButton;
    public GameObject rightStaffXButton;
    [SerializeField] private GameObject popupErrorCanvas;
    [SerializeField] private TextMeshProUGUI errorMessage;
    [SerializeField] private Sprite staffOneStarIcon;
    [SerializeField] private Sprite staffTwoStarIcon;
    [SerializeField] private Sprite staffThreeStarIcon;
    [SerializeField] private GameObject upgradeButton;

    // Info UI
    [Header("Room Info")]
    [SerializeField]
    private GameObject roomInfoCanvas;

    [SerializeField] private ScrollRect roomInfoScrollRect;
    [SerializeField] private GameObject incomeCanvas;
    [SerializeField] private TextMeshProUGUI staff0IncomeTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff0IncomeText_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1IncomeTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1IncomeText_roomInfo;
    [SerializeField] private TextMeshProUGUI roomIncomeTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI roomIncomeText_roomInfo;
    [SerializeField] private TextMeshProUGUI roomIncomeBonusText_roomInfo;
    [SerializeField] private TextMeshProUGUI averageRoomIncome_roomInfo;
    [SerializeField] private GameObject fameCanvas;
    [SerializeField] private TextMeshProUGUI staff0FameTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff0FameText_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1FameTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1FameText_roomInfo;
    [SerializeField] private TextMeshProUGUI staff0ReceptionFameTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff0ReceptionFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1ReceptionFameTextName_roomInfo;
    [SerializeField] private TextMeshProUGUI staff1ReceptionFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI roomFameNameText_roomInfo;
    [SerializeField] private TextMeshProUGUI roomFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI miniHospitalFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI enhancementFameText_roomInfo;
    [SerializeField] private TextMeshProUGUI totalFameText_roomInfo;
    [SerializeField] private GameObject descriptionCanvas;
    [SerializeField] private TextMeshProUGUI descriptionText_roomInfo;

    //Stamina 
    [Header("Stamina")]
    [SerializeField]
    private GameObject refillStaffStaminaCanvas;

    [SerializeField] private GameObject leftStaffStaminaHolder;
    [SerializeField] private RectTransform leftStaffStaminaBar;
    [SerializeField] private TextMeshProUGUI leftStaminaText;
    [SerializeField] private GameObject rightStaffStaminaHolder;
    [SerializeField] private RectTransform rightStaffStaminaBar;
    [SerializeField] private TextMeshProUGUI rightStaminaText;

    // Staff(s) assigned to room
    [Header("Staff Data")]
    public List<GameObject> staffPanelSlots;

    [SerializeField] private GameObject staffSlotHolder;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private StaffDataHandler staffDataHandler;
    /// <summary>
    /// Static, so it is shared by every instance and readable without a reference. The side buttons
    /// and X buttons write it, and ConfirmRemoveStaffFromTeachingRoom and
    /// RemoveStaffonFloorAndUpdateIcon read it to pick the left or right widgets.
    /// </summary>
    public static int RoomStatusStaffIndex = 0; // (0) : Left Staff/ (1) : Right Staff
    [SerializeField] private GameObject leftStaffCaseText;
    [SerializeField] private GameObject rightStaffCaseText;

    // Data 
    [Header("Room Data")]
    [SerializeField] private Variables variables;

    [SerializeField] private RoomUpgradeHandler roomUpgradeHandler;
    [SerializeField] private GameObject roomStatsUpgradeHolder;
    [SerializeField] private FloorBuilderHandler floorBuilderHandler;
    [Header("Current")]
    [SerializeField]
    private TextMeshProUGUI currentStarText;

    [SerializeField] private TextMeshProUGUI currentIncomeText;
    [SerializeField] private TextMeshProUGUI currentFameText;
    [SerializeField] private RectTransform currentRoomStatsRect;
    [Header("Upgrade")]
    [SerializeField]
    private TextMeshProUGUI upgradeStarText;

    [SerializeField] private TextMeshProUGUI upgradeIncomeText;
    [SerializeField] private TextMeshProUGUI upgradeFameText;

    // Milestone
    [Header("Milestone")]
    [SerializeField]
    private MilestoneSaveLoadData milestoneSaveLoadData;

    [SerializeField] private MilestoneDataHandler milestoneDataHandler;
    // Popup
    [Header("Popup")]
    [SerializeField]
    private PopupCanvasManager popupCanvasManager;
    [SerializeField] private GameObject destroyRoomCanvas;
    [SerializeField] private GameObject upgradeRoomCanvas;
    [SerializeField] private GameObject teachingRoomRemoveStaffCanvas;

    // Quest Item
    [Header("Quest Item")]
    [SerializeField]
    private GameObject questItemSelectedButton;

    [SerializeField] private QuestDataHandler questDataHandler;
    [SerializeField] private GameObject leftQuestGO;
    [SerializeField] private GameObject rightQuestGO;
    [SerializeField] private Sprite questItemBoxSprite;
    [SerializeField] private Sprite questItemSelectedBoxSprite;
    /// <summary>
    /// Set by LeftQuestItemButton or RightQuestItemButton and passed to CollectQuestItem. It starts
    /// at 0, so collecting before a slot is picked takes the left item.
    /// </summary>
    private int questItemSlotIndex;

    // Component
    private int slotIndex;

    private int staffSlotSelected;
    /// <summary>
    /// Remembers which side (0 left, 1 right) opened the refill confirmation, so that
    /// ConfirmRefillStamina refills that same slot after the dialog.
    /// </summary>
    private int staffStaminaSlotSelected;
    /// <summary>
    /// Set to 0 by LeftStaffButton and to 1 by RightStaffButton each time the picker opens.
    /// </summary>
    private int staffButtonPressedIndex;
    /// <summary>
    /// Maps a picker slot position to an index in staffSaveLoadData.staffData.staff: entry k is the
    /// list position of the k-th staff whose job title matched. AddStaffSpriteToSlot builds it, and
    /// the JobTitle.Any path leaves it as it was.
    /// </summary>
    private List<int> matchingStaffIndices;

    #region Staff Selection

    /// <summary>
    /// Check if staff stamina is full or not,
    /// </summary>
    /// <param name="staffSlotSelected"></param>
    /// <returns></returns>
    private bool CheckStaffStaminaFull(string roomName, int staffSlotSelected)
    {
        // Every branch works on FloorSelectionMenuHandler.StaffIDSelected. A Break Room checks
        // that staff directly. The three job-specific resting rooms first collect the IDs of staff
        // with that job, in list order, treat staffSlotSelected as a position in that list, and
        // write the chosen ID back to StaffIDSelected before comparing. Example: Nurse IDs [4, 9,
        // 12] with staffSlotSelected 1 select ID 9. staffSlotSelected must be below that job's
        // staff count, or the list index throws.
        List<Staff> staffListInfo = staffSaveLoadData.staffData.staff;
        // Room names are compared as exact strings, so any other name falls through to the final
        // false.
        if (roomName == "Break Room")
        {
            for (int i = 0; i < staffSaveLoadData.staffData.staff.Count; i++)
            {
                if (staffListInfo[i].staffID == FloorSelectionMenuHandler.StaffIDSelected)
                {
                    if (staffSaveLoadData.staffData.staff[i].stamina == staffSaveLoadData.staffData.staff[i].staffStats.maxStamina)
                    {
                        return true;
                    }
                }
            }
        }
        else if (roomName == "Janitors Room")
        {
            List<int> staffSlotList = new List<int>();

            for (int i = 0; i < staffListInfo.Count; i++)
            {
                if (staffListInfo[i].jobTitle == JobTitle.Janitors)
                {
                    staffSlotList.Add(staffListInfo[i].staffID);
                }
            }

            for (int i = 0; i < staffListInfo.Count; i++)
            {
                if (staffListInfo[i].staffID == staffSlotList[staffSlotSelected])
                {
                    FloorSelectionMenuHandler.StaffIDSelected = staffListInfo[i].staffID;

                    // Full means stamina equals maxStamina exactly. A match below full keeps
                    // scanning, and if no entry with that ID is full the method ends with false.
                    if (staffListInfo[i].stamina == staffListInfo[i].staffStats.maxStamina)
                    {
                        return true;
                    }
                }
            }
        }
        else if (roomName == "Nurse Station")
        {
            List<int> staffSlotList = new List<int>();

            for (int i = 0; i < staffListInfo.Count; i++)
            {
                if (staffListInfo[i].jobTitle == JobTitle.Nurses)
                {
                    staffSlotList.Add(staffListInfo[i].staffID);
                }
            }

            for (int i = 0; i < staffListInfo.Count; i++)
            {
                if (staffListInfo[i].staffID == staffSlotList[staffSlotSelected])
                {
                    FloorSelectionMenuHandler.StaffIDSelected = staffListInfo[i].staffID;

                    if (staffListInfo[i].stamina == staffListInfo[i].staffStats.maxStamina)
                    {
                        return true;
                    }
                }
            }
        }
        else if (roomName == "Doctors Lounge")
        {
            List<int> staffSlotList = new List<int>();

            for (int i = 0; i < staffListInfo.Count; i++)
            {
                if (staffListInfo[i].jobTitle == JobTitle.Doctors)
                {
                    staffSlotList.Add(staffListInfo[i].staffID);
                }
            }

            for (int i = 0; i < staffListInfo.Count; i++)
            {
                if (staffListInfo[i].staffID == staffSlotList[staffSlotSelected])
                {
                    FloorSelectionMenuHandler.StaffIDSelected = staffListInfo[i].staffID;

                    if (staffListInfo[i].stamina == staffListInfo[i].staffStats.maxStamina)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private bool CheckStaffStaminaEmpty()
    {
        // Looks up FloorSelectionMenuHandler.StaffIDSelected in the staff list and returns true
        // when that staff's stamina is exactly 0. An ID not found in the list gives false.
        for (int i = 0; i < staffSaveLoadData.staffData.staff.Count; i++)
        {
            if (staffSaveLoadData.staffData.staff[i].staffID == FloorSelectionMenuHandler.StaffIDSelected)
            {
                if (staffSaveLoadData.staffData.staff[i].stamina == 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool CheckIfStaffPassiveIsFull(int newStaffID)
    {
        // A staff member has room for star + 2 passives. With 2 stars, 3 passives return false and
        // 4 or more return true. An ID that is not in the staff list also returns true, so an
        // unknown staff reads as having no room for more.
        List<Staff> listOfStaffInfo = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < listOfStaffInfo.Count; i++)
        {
            if (listOfStaffInfo[i].staffID == newStaffID)
            {
                int staffStar = staffDataHandler.GetStaffStar(listOfStaffInfo[i]);
                int staffPassivelength = listOfStaffInfo[i].staffPassives.Count;
                if (staffPassivelength < staffStar + 2)
                {
                    return false;
                }
                return true;
            }
        }
        return true;
    }

    /// <summary>
    /// Called from RoomStatusStaffUI to process Staff Selection Slot.
    /// </summary>
    public void UpdateStaffSelectionSlotDuringGameScene(JobTitle newJobTitle)
    {
        // The slots must be cleared first: the add methods fill a slot only when its portrait
        // sprite is null, and slotIndex restarts at 0 here.
        ResetSlotIndexAndStaffImageIcon(newJobTitle);
        List<Staff> staffListInfo = staffSaveLoadData.staffData.staff;
        // listCount counts staff in the data, not slots actually filled. A staff whose name has no
        // entry in the cache still adds to it, which can make the scroll area larger than the
        // visible slots need.
        int listCount = 0;

        if (newJobTitle != JobTitle.Any)
        {
            for (int i = 0; i < staffListInfo.Count; i++)
            {
                if (staffListInfo[i].jobTitle == newJobTitle)
                {
                    // Called once per matching staff. Each call rebuilds matchingStaffIndices and
                    // scans the cache for this one name.
                    AddStaffSpriteToSlot(staffListInfo[i].staffName, newJobTitle);

                    listCount++;
                }
            }
        }
        else if (newJobTitle == JobTitle.Any)
        {
            for (int i = 0; i < staffListInfo.Count; i++)
            {
                AddStaffSpriteToSlotForAllJobs(staffListInfo[i].staffName);

                listCount++;
            }
        }

        // Example: 8 matching staff go to SetStaffSelectionScrollRectArea and fall in the 7 to 9
        // band. With none, the holder is moved to x = 6, scrolling is turned off, and the "No ...
        // available" text from the reset stays visible.
        if (listCount > 0)
        {
            SetStaffSelectionScrollRectArea(listCount);
        }
        else if (listCount == 0)
        {
            staffSelectionHolderRectTransform.GetComponent<RectTransform>().localPosition = new Vector2(6f, 0);
            staffSelectionScrollRect.vertical = false;
        }
    }

    /// <summary>
    /// To Show all staff sprite in Staff Selection UI.
    /// </summary>
    /// <param name="staffName"></param>
    private void AddStaffSpriteToSlotForAllJobs(string staffName)
    {
        // The empty-list message is hidden on every call, even when staffName has no entry in the
        // cache.
        noStaffAvailableText.gameObject.SetActive(false);

        StaffSO[] cacheList = CheckForCacheType(JobTitle.Any);

        // Each cache entry whose name equals staffName is tried. The first one fills the current
        // empty slot and advances slotIndex, so a name listed twice in the cache fills two slots.
        for (int i = 0; i < cacheList.Length; i++)
        {
            if (cacheList[i].name == staffName)
            {
                if (staffPanelSlots[slotIndex].transform.GetChild(0).GetComponent<Image>().sprite == null)
                {
                    // The work icon and the stamina and stats are drawn before slotIndex advances,
                    // so both helpers get the position being filled. Each helper maps that
                    // position to a staff entry by its own room-name rules.
                    UpdateStaffWorkIcon(slotIndex);
                    UpdateStaffStaminaAndStatsUIStaffSelection(slotIndex);
                    staffPanelSlots[slotIndex].SetActive(true);
                    staffPanelSlots[slotIndex].transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    staffPanelSlots[slotIndex].transform.GetChild(0).GetComponent<Image>().sprite = cacheList[i].sprite;
                    slotIndex++;
                }
            }
        }
    }

    /// <summary>
    /// To show all staff sprite in Staff Selection UI, with matching newJobTitle only.
    /// </summary>
    /// <param name="staffName"></param>
    /// <param name="newJobTitle"></param>
    private void AddStaffSpriteToSlot(string staffName, JobTitle newJobTitle)
    {
        noStaffAvailableText.gameObject.SetActive(false);
        List<Staff> staffListInfo = staffSaveLoadData.staffData.staff;
        // Rebuilt from scratch on each call; with an unchanged staff list every call gives the
        // same mapping, in list order. Example: Doctors at list positions 1, 3 and 6 give [1, 3,
        // 6], so picker slot 2 stands for position 6.
        matchingStaffIndices = new List<int>(); // For Matching with the Staff ID;

        for (int i = 0; i < staffListInfo.Count; i++)
        {
            if (staffListInfo[i].jobTitle == newJobTitle)
            {
                matchingStaffIndices.Add(i);
            }
        }

        // The cache is chosen by job title. Assistants, Chefs, Janitors and any title not listed
        // share miscSoCache.
        StaffSO[] cacheList = CheckForCacheType(newJobTitle);

        for (int i = 0; i < cacheList.Length; i++)
        {
            if (cacheList[i].name == staffName)
            {
                // The null-sprite test stops a slot from being written twice.
                // ResetSlotIndexAndStaffImageIcon is what sets every portrait back to null.
                if (staffPanelSlots[slotIndex].transform.GetChild(0).GetComponent<Image>().sprite == null)
                {
                    UpdateStaffWorkIcon(slotIndex);
                    UpdateStaffStaminaAndStatsUIStaffSelection(slotIndex);
                    staffPanelSlots[slotIndex].SetActive(true);
                    staffPanelSlots[slotIndex].transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    staffPanelSlots[slotIndex].transform.GetChild(0).GetComponent<Image>().sprite = cacheList[i].sprite;
                    slotIndex++;
                }
            }
        }
    }

    /// <summary>
    /// To set the area of staff selection scroll rect.
    /// </summary>
    /// <param name="staffSlotCount"></param>
    private void SetStaffSelectionScrollRectArea(int staffSlotCount)
    {
        // Sizes the picker content in bands of three slots. Each band adds about 124 units of
        // height, and each y position is close to minus half the height. Example: 10 slots fall in
        // the 10 to 12 band, giving y = -250 and height 500. Six or fewer slots leave the size
        // unchanged and turn scrolling off.
        if (staffSlotCount > 0 && staffSlotCount <= 6)
        {
            staffSelectionScrollRect.vertical = false;
        }
        else if (staffSlotCount > 6 && staffSlotCount <= 9)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-188, 376f);
        }
        else if (staffSlotCount > 9 && staffSlotCount <= 12)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-250, 500f);
        }
        else if (staffSlotCount > 12 && staffSlotCount <= 15)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-312, 624f);
        }
        else if (staffSlotCount > 15 && staffSlotCount <= 18)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-373, 747f);
        }
        else if (staffSlotCount > 18 && staffSlotCount <= 21)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-435, 871f);
        }
        else if (staffSlotCount > 21 && staffSlotCount <= 24)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-499, 998f);
        }
        else if (staffSlotCount > 24 && staffSlotCount <= 27)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-561, 1121.6f);
        }
        else if (staffSlotCount > 27 && staffSlotCount <= 30)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-622.75f, 1245.5f);
        }
        else if (staffSlotCount > 30 && staffSlotCount <= 33)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-684.5f, 1369f);
        }
        else if (staffSlotCount > 33 && staffSlotCount <= 36)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-745.7f, 1491.4f);
        }
        else if (staffSlotCount > 36 && staffSlotCount <= 39)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-807.7f, 1615.5f);
        }
        else if (staffSlotCount > 39 && staffSlotCount <= 42)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-871.25f, 1742.5f);
        }
        else if (staffSlotCount > 42 && staffSlotCount <= 45)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-931f, 1862f);
        }
        else if (staffSlotCount > 45 && staffSlotCount <= 48)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-995.65f, 1991.3f);
        }
        else if (staffSlotCount > 48 && staffSlotCount <= 51)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-1057.8f, 2115.6f);
        }
        else if (staffSlotCount > 51 && staffSlotCount <= 54)
        {
            SetStaffSelectionScrollRectYpositionAndHeight(-1119.1f, 2238.2f);
        }
        else
        {
            // Counts above 54 turn scrolling on without resizing, so the content keeps the size it
            // last had. A count of 0 would also land here, which is why the caller handles 0
            // itself.
            staffSelectionScrollRect.vertical = true;
        }

        // Scrolls back to the top (a vertical normalized position of 1) so a refilled list starts
        // at its first slot.
        staffSlotHolder.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
    }

    private void SetStaffSelectionScrollRectYpositionAndHeight(float yPosition, float height)
    {
        // Moves the holder back to the origin, undoing the x = 6 offset used for an empty list,
        // then sets the content's y and height. The width stays fixed at 237.5.
        staffSelectionHolderRectTransform.GetComponent<RectTransform>().localPosition = new Vector2(0f, 0f);
        staffSelectionScrollRect.vertical = true;
        staffSlotHolder.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0f, yPosition);
        staffSlotHolder.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(237.5f, height);
    }

    /// <summary>
    /// Returns the array held by soCacheLoader. The add methods read only each entry's name and
    /// sprite from it.
    /// </summary>
    private StaffSO[] CheckForCacheType(JobTitle newJobTitle)
    {
        switch (newJobTitle)
        {
            case JobTitle.Any:
                return soCacheLoader.allSoCache;

            case JobTitle.Doctors:
                return soCacheLoader.doctorSOCache;

            case JobTitle.Nurses:
                return soCacheLoader.nurseSOCache;

            case JobTitle.Surgeons:
                return soCacheLoader.surgeonSOCache;

            case JobTitle.Assistants:
                return soCacheLoader.miscSoCache;

            case JobTitle.Chefs:
                return soCacheLoader.miscSoCache;

            case JobTitle.Janitors:
                return soCacheLoader.miscSoCache;

            default:
                return soCacheLoader.miscSoCache;
        }
    }

    /// <summary>
    /// For FloorSelectionMenuHandler.cs to update staff working icon for selected staff id.
    /// </summary>
    /// <param name="staffIndex"></param>
    public void UpdateStaffFloorTextFromFloorSelectionMenu(int staffIndex)
    {
        print(staffIndex);
        // staffIndex is a position in the staff list, not a picker slot. The loop finds the slot
        // whose matchingStaffIndices entry equals it and redraws that slot's work icon. Example:
        // mapping [2, 5, 7] and staffIndex 5 redraw slot 1.
        string roomName = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;

        // This condition matches the rooms for which UpdateStaffWorkIcon maps slots straight to
        // staff positions in the Mini Hospital, so no lookup through matchingStaffIndices is done
        // for them.
        if ((roomName == "Break Room" || roomName == "Teaching Room" || roomName == "Teaching Room 2" || roomName == "Library") &&
            FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            // No need to change, since no need to remove from hospital employee list
        }
        else
        {
            for (int i = 0; i < matchingStaffIndices.Count; i++)
            {
                if (matchingStaffIndices[i] == staffIndex)
                {
                    UpdateStaffWorkIcon(i);
                }
            }
        }
    }

    /// <summary>
    /// Update staff floor text for Staff Selection UI.
    /// </summary>
    /// <param name="slotIndex"></param>
    private void UpdateStaffWorkIcon(int slotIndex)
    {
        string roomName;
        Staff staff;

        // Picks the staff entry for a slot. In the Mini Hospital, for Break Room, Teaching Room,
        // Teaching Room 2 and Library, slot k is staff list position k. In every other case slot k
        // goes through matchingStaffIndices, which must then hold at least k + 1 entries.
        roomName = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;
        if (roomName == "Break Room" || roomName == "Teaching Room" || roomName == "Teaching Room 2" || roomName == "Library")
        {
            if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
            {
                staff = staffSaveLoadData.staffData.staff[slotIndex];
            }
            else
            {
                staff = staffSaveLoadData.staffData.staff[matchingStaffIndices[slotIndex]];
            }
        }
        else
        {
            staff = staffSaveLoadData.staffData.staff[matchingStaffIndices[slotIndex]];
        }

        int floorNumber = staff.floorNumber;

        // A floorNumber of 999 selects the not-working icon. Any other value is used as an index
        // into the floors list to read the staff's room, so it must be a valid floor index.
        if (floorNumber == 999)
        {
            staffPanelSlots[slotIndex].transform.GetChild(6).GetComponent<Image>().sprite =
staffNotWorkingIconSprite;
            staffPanelSlots[slotIndex].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta =
new Vector2(19, 22f);
        }
        else if (floorNumber != 999)
        {
            string newRoomName = saveLoadData.playerData.floors[floorNumber].room.roomName;

            // Mini Hospital staff whose floor holds a resting room (Break Room, Janitors Room,
            // Nurse Station or Doctors Lounge) get the resting icon, and all other placements get
            // the working icon. Each sprite gets its own size within child 6.
            if ((newRoomName == "Break Room" || newRoomName == "Janitors Room" || newRoomName == "Nurse Station" ||
newRoomName == "Doctors Lounge") && staff.hospitalType == HospitalType.MiniHospital)
            {
                staffPanelSlots[slotIndex].transform.GetChild(6).GetComponent<Image>().sprite = staffRestingIconSprite;
                staffPanelSlots[slotIndex].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta = new Vector2(16, 22f);
            }
            else
            {
                staffPanelSlots[slotIndex].transform.GetChild(6).GetComponent<Image>().sprite =
    staffWorkingIconSprite;
                staffPanelSlots[slotIndex].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta =
            new Vector2(14.25f, 14.5f);
            }
        }

        UpdateStaffStar(staff, slotIndex);
    }

    private void UpdateStaffStar(Staff newStaff, int slotIndex)
    {
        // GetStaffStar is called again for each comparison, up to three times. A result outside 1
        // to 3 leaves the badge sprite unchanged, so the slot keeps whatever badge it showed
        // before.
        if (staffDataHandler.GetStaffStar(newStaff) == 3)
        {
            staffPanelSlots[slotIndex].transform.GetChild(1).GetComponent<Image>().sprite =
staffThreeStarIcon;
        }
        else if (staffDataHandler.GetStaffStar(newStaff) == 2)
        {
            staffPanelSlots[slotIndex].transform.GetChild(1).GetComponent<Image>().sprite =
staffTwoStarIcon;
        }
        else if (staffDataHandler.GetStaffStar(newStaff) == 1)
        {
            staffPanelSlots[slotIndex].transform.GetChild(1).GetComponent<Image>().sprite =
staffOneStarIcon;
        }
    }

    /// <summary>
    /// For resetting staff selection ui data.
    /// </summary>
    internal void ResetSlotIndexAndStaffImageIcon(JobTitle newJobTitle)
    {
        // Slots are hidden, and their portraits are made transparent and set to null. The message
        // is built from the enum name, for example "No Nurses available", or "No Any available"
        // for JobTitle.Any, and it stays visible until a slot is filled.
        slotIndex = 0;

        for (int i = 0; i < staffPanelSlots.Count; i++)
        {
            staffPanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite = null;
            staffPanelSlots[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            staffPanelSlots[i].SetActive(false);
        }

        noStaffAvailableText.text = "No " + newJobTitle.ToString() + " available";
        noStaffAvailableText.gameObject.SetActive(true);
        staffSelectionScrollRect.vertical = false;
    }

    #endregion Staff Selection

    #region Update Room Status

    public void UpdateRoomStatusStaffUI(int floorNumber, bool isUpdating)
    {
        // The room's staffID array holds the left and right staff IDs, with 0 marking an empty
        // slot. Each of the four filled/empty combinations draws an occupied side with
        // UpdateStaffUIValue and an empty side with the placeholder for the job that side
        // requires.
        Room newRoom = saveLoadData.playerData.floors[floorNumber].room;
        int[] staffEmployeeIDSlot = newRoom.staffID;
        RoomDataHandler newRoomDataHandler = floorDataHandler.rooms[floorNumber].GetComponent<RoomDataHandler>();

        // The paired effect and both X buttons are switched off first, so each branch only turns
        // on what applies to it.
        staffPairedEffect.SetActive(false);

        //Patient's ward
        patientWardCanvas.SetActive(false);

        leftStaffXButton.SetActive(false);
        rightStaffXButton.SetActive(false);

        if (staffEmployeeIDSlot[0] != 0 && staffEmployeeIDSlot[1] == 0)
        {
            // When isUpdating is false, UpdateStaffUIValue also closes the staff picker.
            UpdateStaffUIValue(staffEmployeeIDSlot[0],
                leftStaffIcon,
                leftStaffName,
                leftStaffStaminaHolder,
                leftStaffStaminaBar,
                leftStaminaText,
                leftStaffCaseText,
                isUpdating);

            UpdateStaffUIDefaultValue(rightStaffName,
                rightStaffIcon,
                newRoomDataHandler.staffRequired[1],
                rightStaffStaminaHolder,
                rightStaffCaseText);

            leftStaffXButton.SetActive(true);
        }
        else if (staffEmployeeIDSlot[0] == 0 && staffEmployeeIDSlot[1] != 0)
        {
            UpdateStaffUIDefaultValue(leftStaffName,
                leftStaffIcon, newRoomDataHandler.staffRequired[0],
                leftStaffStaminaHolder,
                leftStaffCaseText);

            UpdateStaffUIValue(staffEmployeeIDSlot[1],
                rightStaffIcon,
                rightStaffName,
                rightStaffStaminaHolder,
                rightStaffStaminaBar,
                rightStaminaText,
                rightStaffCaseText,
                isUpdating);

            rightStaffXButton.SetActive(true);
        }
        else if (staffEmployeeIDSlot[0] != 0 && staffEmployeeIDSlot[1] != 0)
        {
            UpdateStaffUIValue(staffEmployeeIDSlot[0],
                leftStaffIcon,
                leftStaffName,
                leftStaffStaminaHolder,
                leftStaffStaminaBar,
                leftStaminaText,
                leftStaffCaseText,
                isUpdating);

            UpdateStaffUIValue(staffEmployeeIDSlot[1],
                rightStaffIcon,
                rightStaffName,
                rightStaffStaminaHolder,
                rightStaffStaminaBar,
                rightStaminaText,
                rightStaffCaseText,
                isUpdating);

            // The paired effect shows only when both slots are filled and the room is not one of
            // these utility or resting rooms.
            if (newRoom.roomName == "Break Room" || newRoom.roomName == "Meeting Room" || newRoom.roomName == "Janitors Room" || newRoom.roomName == "Nurse Station" || newRoom.roomName == "Doctors Lounge" || newRoom.roomName == "Teaching Room" || newRoom.roomName == "Teaching Room 2" || newRoom.roomName == "Library")
            {
                staffPairedEffect.SetActive(false);
            }
            else
            {
                staffPairedEffect.SetActive(true);
            }

            leftStaffXButton.SetActive(true);
            rightStaffXButton.SetActive(true);
        }
        else
        {
            UpdateStaffUIDefaultValue(leftStaffName,
                leftStaffIcon,
                newRoomDataHandler.staffRequired[0],
                leftStaffStaminaHolder,
                leftStaffCaseText);

            UpdateStaffUIDefaultValue(rightStaffName,
                rightStaffIcon,
                newRoomDataHandler.staffRequired[1],
                rightStaffStaminaHolder,
                rightStaffCaseText);
        }
    }

    public void UpdateRoomStatusStaffUIPatientsWard(int floorNumber, bool isUpdating)
    {
        // Follows the same slot rules as UpdateRoomStatusStaffUI, but reads the ward's staffID and
        // the WardRoomDataHandler requirements, shows the patient ward canvas, and leaves the
        // paired effect off in every branch.
        Ward newWard = wardSaveLoadData.wardData.wards[floorNumber];
        int[] staffEmployeeIDSlot = newWard.staffID;
        WardRoomDataHandler newRoomDataHandler = wardDataHandler.rooms[floorNumber].GetComponent<WardRoomDataHandler>();

        staffPairedEffect.SetActive(false);

        //Patient's ward
        patientWardCanvas.SetActive(true);

        leftStaffXButton.SetActive(false);
        rightStaffXButton.SetActive(false);

        if (staffEmployeeIDSlot[0] != 0 && staffEmployeeIDSlot[1] == 0)
        {
            UpdateStaffUIDefaultValue(rightStaffName,
                rightStaffIcon,
                newRoomDataHandler.staffRequired[1],
                rightStaffStaminaHolder,
                rightStaffCaseText);

            UpdateStaffUIValue(staffEmployeeIDSlot[0],
                leftStaffIcon,
                leftStaffName,
                leftStaffStaminaHolder,
                leftStaffStaminaBar,
                leftStaminaText,
                leftStaffCaseText,
                isUpdating);

            leftStaffXButton.SetActive(true);
        }
        else if (staffEmployeeIDSlot[0] == 0 && staffEmployeeIDSlot[1] != 0)
        {
            UpdateStaffUIDefaultValue(leftStaffName,
                leftStaffIcon,
                newRoomDataHandler.staffRequired[0],
                leftStaffStaminaHolder,
                leftStaffCaseText);

            UpdateStaffUIValue(staffEmployeeIDSlot[1],
                rightStaffIcon,
                rightStaffName,
                rightStaffStaminaHolder,
                rightStaffStaminaBar,
                rightStaminaText,
                rightStaffCaseText,
                isUpdating);

            rightStaffXButton.SetActive(true);
        }
        else if (staffEmployeeIDSlot[0] != 0 && staffEmployeeIDSlot[1] != 0)
        {
            UpdateStaffUIValue(staffEmployeeIDSlot[0],
                leftStaffIcon,
                leftStaffName,
                leftStaffStaminaHolder,
                leftStaffStaminaBar,
                leftStaminaText,
                leftStaffCaseText,
                isUpdating);

            UpdateStaffUIValue(staffEmployeeIDSlot[1],
                rightStaffIcon,
                rightStaffName,
                rightStaffStaminaHolder,
                rightStaffStaminaBar,
                rightStaminaText,
                rightStaffCaseText,
                isUpdating);

            leftStaffXButton.SetActive(true);
            rightStaffXButton.SetActive(true);
        }
        else
        {
            UpdateStaffUIDefaultValue(leftStaffName,
                leftStaffIcon,
                newRoomDataHandler.staffRequired[0],
                leftStaffStaminaHolder,
                leftStaffCaseText);

            UpdateStaffUIDefaultValue(rightStaffName,
                rightStaffIcon,
                newRoomDataHandler.staffRequired[1],
                rightStaffStaminaHolder,
                rightStaffCaseText);
        }

        // Runs after both slots are drawn, on every path through this method.
        patientSelectionControlHandler.ProcessTotalKnowledgeValueUI();
    }

    public void UpdateRoomStatusRoomUI()
    {
        // Reads the Mini Hospital room for the selected floor. The quest-item highlight is hidden
        // here, but the ward version does not touch it.
        Room newRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        RoomStats roomStats = newRoom.roomStats;
        int roomRank = newRoom.rank;
        string roomName = newRoom.roomName;

        ResetQuestItemUI();
        ProcessCurrentRoomStatsValue(roomStats, roomRank);

        // Rank 5 is the cap: the upgrade column is hidden and the current stats shift to x = 60.
        // Below the cap, the price is the floor price times the current rank, and the blueprint
        // count equals the rank. Example: a floor price of 500 at rank 2 shows "$1000" and "2 X ".
        if (roomRank >= 5)
        {
            currentRoomStatsRect.localPosition = new Vector2(60, 0);
            roomStatsUpgradeHolder.SetActive(false);
        }
        else if (roomRank < 5)
        {
            upgradeRoomPriceText.text = "$" + (variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * roomRank).ToString();
            upgradeRoomBlueprintText.text = roomRank.ToString() + " X ";

            currentRoomStatsRect.localPosition = new Vector2(0, 0);
            roomStatsUpgradeHolder.SetActive(true);

            ProcessUpgradeRoomStatsValue(roomRank, roomName);
        }
    }

    public void UpdateRoomStatusRoomUIPatientsWard()
    {
        // Ward version with the same cap, price and preview rules, taking rank and name from
        // wardSaveLoadData. The price still comes from CheckFloorPrice with the selected index.
        Ward newWard = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected];
        RoomStats roomStats = newWard.roomStats;
        int roomRank = newWard.rank;
        string roomName = newWard.roomName;

        ProcessCurrentRoomStatsValue(roomStats, roomRank);

        if (roomRank >= 5)
        {
            currentRoomStatsRect.localPosition = new Vector2(60, 0);
            roomStatsUpgradeHolder.SetActive(false);
        }
        else if (roomRank < 5)
        {
            upgradeRoomPriceText.text = "$" + (variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * roomRank).ToString();
            upgradeRoomBlueprintText.text = roomRank.ToString() + " X ";

            currentRoomStatsRect.localPosition = new Vector2(0, 0);
            roomStatsUpgradeHolder.SetActive(true);

            ProcessUpgradeRoomStatsValue(roomRank, roomName);
        }
    }

    private void ResetQuestItemUI()
    {
        questItemSelectedButton.SetActive(false);
    }

    private void ProcessCurrentRoomStatsValue(RoomStats roomStats, int roomRank)
    {
        // The star text is set for every hospital type. The income and fame labels are written
        // only for the Mini Hospital and patient wards.
        currentStarText.text = roomRank.ToString();

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            Room newRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

            // Income shows when both bounds are non-zero, as their integer average: min 10 and max
            // 15 give "Income $12/p". The cases are tried in order, so a room with income never
            // reaches the name checks below.
            if (roomStats.minIncome != 0 && roomStats.maxIncome != 0)
            {
                currentIncomeText.text = "Income $" + ((roomStats.minIncome + roomStats.maxIncome) / 2).ToString() + "/p";
            }
            else if (newRoom.roomName == "Meeting Room")
            {
                currentIncomeText.text = "Fame Enhancer";
            }
            else if (newRoom.roomName == "Break Room" || newRoom.roomName == "Janitors Room" ||
                newRoom.roomName == "Nurse Station" || newRoom.roomName == "Doctors Lounge")
            {
                currentIncomeText.text = "+1 stamina /" + roomStats.plusStaminaCounter + "s";
            }
            else if (newRoom.roomName == "Security Room" && roomRank == 5)
            {
                // Bird's Eye shows at rank 5 only. A Security Room below 5 with no income falls
                // through to the empty text.
                currentIncomeText.text = "Bird's Eye";
            }
            else if (newRoom.roomName == "Teaching Room" || newRoom.roomName == "Teaching Room 2" || newRoom.roomName == "Library")
            {
                currentIncomeText.text = "Enhance staff Lv " + roomRank;
            }
            else
            {
                currentIncomeText.text = string.Empty;
            }

            // A non-zero fame takes priority. Teaching rooms and the Library with no fame show
            // their required case count instead.
            if (roomStats.fame != 0)
            {
                currentFameText.text = "Fame +" + roomStats.fame;
            }
            else if (newRoom.roomName == "Teaching Room" || newRoom.roomName == "Teaching Room 2" || newRoom.roomName == "Library")
            {
                currentFameText.text = roomStats.caseRequired + " cases";
            }
            else
            {
                currentFameText.text = string.Empty;
            }
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            // Patient wards show no income and put the health regeneration interval in the fame
            // label.
            currentIncomeText.text = string.Empty;
            currentFameText.text = "+1 health/" + roomStats.plusHealthCounter + "s";
        }
    }

    private void ProcessUpgradeRoomStatsValue(int roomRank, string roomName)
    {
        // Finds the room's ScriptableObject by name and reads roomStats[roomRank] as the preview
        // for rank roomRank + 1, so that array needs at least roomRank + 1 entries. The loop does
        // not stop at a match, so if names repeat the last match sets the labels.
        for (int i = 0; i < soCacheLoader.roomSoCache.Length; i++)
        {
            if (soCacheLoader.roomSoCache[i].name == roomName)
            {
                RoomStats newRoomStats = soCacheLoader.roomSoCache[i].roomStats[roomRank];

                if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
                {
                    Room newRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

                    if (newRoomStats.minIncome != 0 && newRoomStats.maxIncome != 0)
                    {
                        upgradeIncomeText.text = "Income $" + ((newRoomStats.minIncome + newRoomStats.maxIncome) / 2).ToString() + "/p";
                    }
                    else if (newRoom.roomName == "Meeting Room")
                    {
                        upgradeIncomeText.text = "Fame Enhancer";
                    }
                    else if (newRoom.roomName == "Break Room" || newRoom.roomName == "Janitors Room" ||
                        newRoom.roomName == "Nurse Station" || newRoom.roomName == "Doctors Lounge")
                    {
                        upgradeIncomeText.text = "+1 stamina /" + newRoomStats.plusStaminaCounter + "s";
                    }
                    else if (newRoom.roomName == "Security Room" && roomRank == 4)
                    {
                        // The test here is rank 4, the rank whose next upgrade reaches 5, matching
                        // the rank 5 test on the current-stats side.
                        upgradeIncomeText.text = "Bird's Eye";
                    }
                    else if (newRoom.roomName == "Teaching Room" || newRoom.roomName == "Teaching Room 2" || newRoom.roomName == "Library")
                    {
                        // Shows the level after the upgrade; for example, rank 3 previews "Enhance
                        // staff Lv 4".
                        int newRank = roomRank + 1;
                        upgradeIncomeText.text = "Enhance staff Lv " + newRank;
                    }
                    else
                    {
                        upgradeIncomeText.text = string.Empty;
                    }

                    if (newRoomStats.fame != 0)
                    {
                        upgradeFameText.text = "Fame +" + newRoomStats.fame;
                    }
                    else if (newRoom.roomName == "Teaching Room" || newRoom.roomName == "Teaching Room 2" || newRoom.roomName == "Library")
                    {
                        upgradeFameText.text = newRoomStats.caseRequired + " cases";
                    }
                    else
                    {
                        upgradeFameText.text = string.Empty;
                    }
                }
                else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
                {
                    upgradeIncomeText.text = string.Empty;
                    upgradeFameText.text = "+1 health/" + newRoomStats.plusHealthCounter + "s";
                }
            }
        }

        // Set after the loop, so the next-rank star shows even when no cache entry matches. In
        // that case the income and fame previews keep their previous text.
        upgradeStarText.text = (roomRank + 1).ToString();
    }

    /// <summary>
    /// To update staff data and UI on the selected floor.
    /// </summary>
    private void UpdateStaffUIValue(int newStaffID, Image staffIcon, TextMeshProUGUI staffNameText,
                                    GameObject staffStaminaHolder, RectTransform staffStaminaBar,
                                    TextMeshProUGUI staminaValue, GameObject staffCase, bool isUpdating)
    {
        // Starts at 1/1 so that, when no staff has this ID, the bar draws as a full 1/1 and the
        // width division has a non-zero divisor.
        int staffStamina = 1;
        int maxStaffStamina = 1;

        for (int i = 0; i < staffSaveLoadData.staffData.staff.Count; i++)
        {
            Staff newStaff = staffSaveLoadData.staffData.staff[i];
            if (newStaff.staffID == newStaffID)
            {
                // The portrait is loaded with Resources.Load from the employee folder path, then
                // the staff's jobType, then staffName, so a StaffSO asset must exist at that path.
                // A missing asset returns null and the .sprite read throws.
                staffIcon.sprite = Resources.Load<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/" + newStaff.jobType + "/" + newStaff.staffName).sprite;
                staffIcon.GetComponent<RectTransform>().localPosition = new Vector2(0, -8f);
                staffIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(32, 50f);
                staffIcon.color = new Color(1f, 1f, 1f, 1f);

                staffNameText.text = newStaff.staffName;

                staffStamina = newStaff.stamina;
                maxStaffStamina = newStaff.staffStats.maxStamina;

                // The case label is written only for staff whose own roomName is a teaching room,
                // the Library or the Meeting Room. It shows the books left, or the staff's fame
                // for the Meeting Room.
                if (newStaff.roomName == "Teaching Room" || newStaff.roomName == "Teaching Room 2" || newStaff.roomName == "Library")
                {
                    staffCase.GetComponent<TextMeshProUGUI>().text = "Books remaining: " + newStaff.caseAmount;
                }
                else if (newStaff.roomName == "Meeting Room")
                {
                    staffCase.GetComponent<TextMeshProUGUI>().text = "Fame: " + newStaff.staffStats.fame;
                }

                break;
            }
        }

        // A false isUpdating closes the staff picker; true leaves it as it is.
        if (!isUpdating)
        {
            staffSelectionCanvas.SetActive(false);
        }

        // This call activates the holder passed in. The branch below then sets the final
        // visibility of both holders from the room data, overriding that.
        UpdateStaffStaminaBarUI(staffStaminaHolder, staffStaminaBar, staminaValue, staffStamina, maxStaffStamina);

        Room newRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        // For Mini Hospital teaching rooms, the Library and the Meeting Room, both stamina bars
        // are hidden and this side's case label is shown.
        if (newRoom.roomType == RoomType.UtilityRoom && FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital &&
            (newRoom.roomName == "Teaching Room" || newRoom.roomName == "Teaching Room 2" || newRoom.roomName == "Library" || newRoom.roomName == "Meeting Room"))
        {
            leftStaffStaminaHolder.SetActive(false);
            rightStaffStaminaHolder.SetActive(false);
            staffCase.SetActive(true);
        }
        else
        {
            leftStaffCaseText.SetActive(false);
            rightStaffCaseText.SetActive(false);

            // Holder visibility follows the saved staff IDs of the ward or room rather than the
            // arguments, so both sides come out right whichever side is being drawn. Example: IDs
            // [7, 0] show the left bar and hide the right.
            int[] staffID = FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard ? wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].staffID
                : saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.staffID;
            if (staffID[0] != 0 && staffID[1] != 0)
            {
                leftStaffStaminaHolder.SetActive(true);
                rightStaffStaminaHolder.SetActive(true);
            }
            else if (staffID[0] != 0 && staffID[1] == 0)
            {
                leftStaffStaminaHolder.SetActive(true);
                rightStaffStaminaHolder.SetActive(false);
            }
            else if (staffID[0] == 0 && staffID[1] == 0)
            {
                leftStaffStaminaHolder.SetActive(false);
                rightStaffStaminaHolder.SetActive(false);
            }
            else if (staffID[0] == 0 && staffID[1] != 0)
            {
                leftStaffStaminaHolder.SetActive(false);
                rightStaffStaminaHolder.SetActive(true);
            }
        }
    }

    private void UpdateStaffStaminaBarUI(GameObject staffStaminaHolder, RectTransform staffStaminaBar, TextMeshProUGUI staminaValue, int staffStamina, int maxStaffStamina)
    {
        staffStaminaHolder.SetActive(true);

        // The bar is shortened from the right by the empty share of the holder width. Example:
        // width 120, max 10 and stamina 7 give a step of 12 and an empty width of 36, so
        // offsetMax.x becomes -36 and the text reads 7/10. The y offset is copied from
        // leftStaffStaminaBar for every bar.
        var stepSize = (staffStaminaHolder.GetComponent<RectTransform>().sizeDelta.x) / maxStaffStamina;
        var emptyWidth = stepSize * (maxStaffStamina - staffStamina);

        staffStaminaBar.offsetMax = new Vector2(-emptyWidth, leftStaffStaminaBar.offsetMax.y);
        staminaValue.text = staffStamina + "/" + maxStaffStamina;
    }

    private void UpdateStaffStaminaAndStatsUIStaffSelection(int slotIndex)
    {
        string roomName;
        Staff staff;

        // For these four room names slot k is staff position k whatever the hospital type. For
        // other rooms the slot goes through matchingStaffIndices.
        roomName = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;
        if (roomName == "Break Room" || roomName == "Teaching Room" || roomName == "Teaching Room 2" || roomName == "Library")
        {
            staff = staffSaveLoadData.staffData.staff[slotIndex];
        }
        else
        {
            staff = staffSaveLoadData.staffData.staff[matchingStaffIndices[slotIndex]];
        }

        int floorNumber = staff.floorNumber;

        // Child 7 holds the room label. It is shown with the staff's roomName unless floorNumber
        // is 999.
        if (staff.floorNumber != 999)
        {
            staffPanelSlots[slotIndex].transform.GetChild(7).gameObject.SetActive(true);
            staffPanelSlots[slotIndex].transform.GetChild(7).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = staff.roomName;
        }
        else if (staff.floorNumber == 999)
        {
            staffPanelSlots[slotIndex].transform.GetChild(7).gameObject.SetActive(false);
        }

        // Slot children used here: 2 is the stamina holder (its child 1 is the bar and child 2 the
        // text), 4 is the knowledge text and 5 the fame text. Elsewhere in this class, child 0 is
        // the portrait, 1 the star badge and 6 the work icon. Reordering a slot prefab's children
        // breaks these lookups.
        GameObject staffStaminaHolder = staffPanelSlots[slotIndex].transform.GetChild(2).gameObject;
        RectTransform staffStaminaBar = staffStaminaHolder.transform.GetChild(1).GetComponent<RectTransform>();
        TextMeshProUGUI staffStaminaText = staffStaminaHolder.transform.GetChild(2).GetComponent<TextMeshProUGUI>();

        int staffStamina = staff.stamina;
        int maxStaffStamina = staff.staffStats.maxStamina;

        staffPanelSlots[slotIndex].transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = staff.staffStats.knowledge.ToString();

        staffPanelSlots[slotIndex].transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = staff.staffStats.fame.ToString();

        UpdateStaffStaminaBarUI(staffStaminaHolder, staffStaminaBar, staffStaminaText, staffStamina, maxStaffStamina);
    }

    private void UpdateStaffUIDefaultValue(TextMeshProUGUI staffNameText, Image staffIcon, JobTitle newJobTitle,
        GameObject staminaHolder, GameObject staffCase)
    {
        // Draws an empty side: the stamina holder and case label are hidden, the name is cleared,
        // and the icon is greyed to 0.75, resized to 34 by 34 and given a job placeholder.
        // Assistants use the reception sprite and Chefs the baker sprite; Any, Janitors and other
        // titles use the for-hire sprite.
        staminaHolder.SetActive(false);
        staffCase.SetActive(false);

        RectTransform rect = staffIcon.GetComponent<RectTransform>();
        rect.localPosition = new Vector2(0, -2f);
        rect.sizeDelta = new Vector2(34, 34f);

        staffIcon.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
        staffNameText.text = string.Empty;

        switch (newJobTitle)
        {
            case JobTitle.Doctors:
                staffIcon.sprite = doctorSprite;
                break;

            case JobTitle.Nurses:
                staffIcon.sprite = nurseSprite;
                break;

            case JobTitle.Surgeons:
                staffIcon.sprite = surgeonSprite;
                break;

            case JobTitle.Assistants:
                staffIcon.sprite = receptionSprite;
                break;

            case JobTitle.Chefs:
                staffIcon.sprite = bakerSprite;
                break;

            default:
                staffIcon.sprite = forHireSprite;
                break;
        }
    }

    #endregion Update Room Status

    #region Info

    public void RoomInfoButton()
    {
        // Builds the info popup after ResetRoomInfoUIValue. Income is the room's average income
        // plus each assigned staff's knowledge, plus a bonus of half that sum when two staff are
        // present. Example: room bounds 16 and 24 average 20, and staff knowledge 10 and 14 bring
        // the sum to 44; the bonus is 22 and the total 66.
        List<Staff> staffListInfo = staffSaveLoadData.staffData.staff;
        Room newRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        int currentFloorSelected = FloorDataHandler.currentFloorSelected;
        int staffCounter = 0;
        int receptionStaffCounter = 0;
        int averageIncome = 0;

        ResetRoomInfoUIValue();

        // A room with both income bounds set adds its integer average. Any other room leaves its
        // row blank and the sum starts at 0.
        if (newRoom.roomStats.minIncome != 0 && newRoom.roomStats.maxIncome != 0)
        {
            roomIncomeTextName_roomInfo.text = newRoom.roomName;
            int newIncome = (newRoom.roomStats.minIncome + newRoom.roomStats.maxIncome) / 2;
            roomIncomeText_roomInfo.text = newIncome.ToString();
            averageIncome += newIncome;
        }

        for (int i = 0; i < staffListInfo.Count; i++)
        {
            // Staff on floor 0 are listed as assistants, up to two, in the fame section of other
            // floors. On floor 0 itself these rows keep their placeholders, and the fame canvas is
            // hidden further down.
            if (staffListInfo[i].floorNumber == 0)
            {
                // The ==1 test comes before the ==0 test so that one staff member moves the
                // counter once per iteration. With 0 checked first, the same staff would fill both
                // rows.
                if (receptionStaffCounter == 1 && currentFloorSelected != 0)
                {
                    staff1ReceptionFameTextName_roomInfo.text = staffListInfo[i].staffName + " (Assistant) ";
                    staff1ReceptionFameText_roomInfo.text = staffListInfo[i].staffStats.fame.ToString();

                    receptionStaffCounter++;
                }
                if (receptionStaffCounter == 0 && currentFloorSelected != 0)
                {
                    staff0ReceptionFameTextName_roomInfo.text = staffListInfo[i].staffName + " (Assistant) ";
                    staff0ReceptionFameText_roomInfo.text = staffListInfo[i].staffStats.fame.ToString();

                    receptionStaffCounter++;
                }
            }

            if (staffListInfo[i].floorNumber == FloorDataHandler.currentFloorSelected)
            {
                // Uses the same ordering for staff on the selected floor. A third staff on the
                // floor is ignored.
                if (staffCounter == 1)
                {
                    staff1IncomeTextName_roomInfo.text = staffListInfo[i].staffName;
                    var newKnowledgeValue = staffListInfo[i].staffStats.knowledge;
                    staff1IncomeText_roomInfo.text = newKnowledgeValue.ToString();
                    averageIncome += newKnowledgeValue;

                    if (currentFloorSelected != 0)
                    {
                        staff1FameTextName_roomInfo.text = staffListInfo[i].staffName;
                        staff1FameText_roomInfo.text = staffListInfo[i].staffStats.fame.ToString();
                    }

                    staffCounter++;
                }
                if (staffCounter == 0)
                {
                    staff0IncomeTextName_roomInfo.text = staffListInfo[i].staffName;
                    var newKnowledgeValue = staffListInfo[i].staffStats.knowledge;
                    staff0IncomeText_roomInfo.text = newKnowledgeValue.ToString();
                    averageIncome += newKnowledgeValue;

                    if (currentFloorSelected != 0)
                    {
                        staff0FameTextName_roomInfo.text = staffListInfo[i].staffName;
                        staff0FameText_roomInfo.text = staffListInfo[i].staffStats.fame.ToString();
                    }
                    staffCounter++;
                }
            }
        }

        if (staffCounter == 2)
        {
            // averageIncome / 2 is integer division, so RoundToInt receives an already truncated
            // value: a sum of 45 gives a bonus of 22.
            int bonusPointResult = Mathf.RoundToInt(averageIncome / 2);
            roomIncomeBonusText_roomInfo.text = bonusPointResult.ToString();
            averageIncome += bonusPointResult;
        }

        averageRoomIncome_roomInfo.text = averageIncome.ToString();

        roomFameNameText_roomInfo.text = newRoom.roomName;
        roomFameText_roomInfo.text = newRoom.roomStats.fame.ToString();
        // The fame rows combine the room's own fame, the Mini Hospital fame and the enhancement
        // fame from masterPatientSpawnerHandler. The total row shows
        // CalculateTotalVIPSpawnPercentage for the floor.
        miniHospitalFameText_roomInfo.text = saveLoadData.playerData.miniHospitalFame.ToString();

        enhancementFameText_roomInfo.text = masterPatientSpawnerHandler.CalculateEnhancementRoomFame(currentFloorSelected).ToString();
        totalFameText_roomInfo.text = masterPatientSpawnerHandler.CalculateTotalVIPSpawnPercentage(currentFloorSelected).ToString();

        staffCounter = 0;
        receptionStaffCounter = 0;

        // Floor 0 hides the fame section and locks scrolling.
        if (currentFloorSelected == 0)
        {
            fameCanvas.SetActive(false);
            roomInfoScrollRect.vertical = false;
        }

        // Utility rooms replace both sections with a fixed description chosen by room name. Names
        // without a text of their own, such as Teaching Room 2, show the empty description set by
        // the reset.
        if (newRoom.roomType == RoomType.UtilityRoom)
        {
            fameCanvas.SetActive(false);
            incomeCanvas.SetActive(false);
            descriptionCanvas.SetActive(true);
            roomInfoScrollRect.vertical = false;
            if (newRoom.roomName == "Meeting Room")
            {
                descriptionText_roomInfo.text = "Add both top and bottom floor room's fame with staff fame in meeting room.\n\nStaff in meeting room will help the top and bottom room to analyze the business' strategy.";
            }
            else if (newRoom.roomName == "Break Room")
            {
                descriptionText_roomInfo.text = "Provide place to rest for your staff. " +
                    "\n\nIt is believed that providing a room for your staff to rest will increase the hospital fame among the locals.";
            }
            else if (newRoom.roomName == "Janitors Room")
            {
                descriptionText_roomInfo.text = "Provide place to rest for your janitors. Treat your janitors well in order to keep your toilets clean.";
            }
            else if (newRoom.roomName == "Nurse Station")
            {
                descriptionText_roomInfo.text = "Provide place to rest for your Nurse. Treat your nurse well in order to keep your patients' happy.";
            }
            else if (newRoom.roomName == "Doctors Lounge")
            {
                descriptionText_roomInfo.text = "Provide place to rest for your doctor. Treat your doctor well in order to keep your patient treated.";
            }
            else if (newRoom.roomName == "Security Room")
            {
                descriptionText_roomInfo.text = "- Bird's Eye ability \n\n Able to view all your hospital at once using security camera at rank 5. " +
                    "\n\n Need to have 2 security guard working in security room.";
            }
            else if (newRoom.roomName == "Teaching Room")
            {
                descriptionText_roomInfo.text = "Provide training for your staff. Read the books required and staff will earn random stats.";
            }
            else if (newRoom.roomName == "Library")
            {
                descriptionText_roomInfo.text = "Reading books increase your staff stats. Read the number of books required and staff will earn random stats.";
            }
        }

        roomInfoCanvas.SetActive(true);
    }

    public void CloseRoomInfoButton()
    {
        roomInfoCanvas.SetActive(false);
    }

    /// <summary>
    /// Restores every label and section so values from the previously viewed room do not carry
    /// over. RoomInfoButton then overwrites only what applies.
    /// </summary>
    private void ResetRoomInfoUIValue()
    {
        incomeCanvas.SetActive(true);

        staff0IncomeTextName_roomInfo.text = "(No Staff)";
        staff0IncomeText_roomInfo.text = "0";
        staff1IncomeTextName_roomInfo.text = "(No Staff)";
        staff1IncomeText_roomInfo.text = "0";
        roomIncomeTextName_roomInfo.text = string.Empty;
        roomIncomeText_roomInfo.text = string.Empty;
        roomIncomeBonusText_roomInfo.text = "0";
        averageRoomIncome_roomInfo.text = string.Empty;
        fameCanvas.SetActive(true);

        staff0FameTextName_roomInfo.text = "(No Staff)";
        staff0FameText_roomInfo.text = "0";
        staff1FameTextName_roomInfo.text = "(No Staff)";
        staff1FameText_roomInfo.text = "0";
        staff0ReceptionFameTextName_roomInfo.text = "(No Staff)(Assistant)";
        staff0ReceptionFameText_roomInfo.text = "0";
        staff1ReceptionFameTextName_roomInfo.text = "(No Staff)(Assistant)";
        staff1ReceptionFameText_roomInfo.text = "0";

        descriptionText_roomInfo.text = string.Empty;
        descriptionCanvas.SetActive(false);
        roomInfoScrollRect.vertical = true;
    }

    #endregion Info

    #region Buttons

    public void LeftStaffButton()
    {
        soundManager.PlayOpenStaffSelectionSFX();
        staffSelectionCanvas.SetActive(true);

        // The required job title for side 0 comes from the scene room's RoomDataHandler in the
        // Mini Hospital, or from WardRoomDataHandler in a patient ward, and decides which staff
        // the picker lists. JobTitle.Any lists every staff and is labelled "All". For any other
        // hospital type the picker opens with its previous contents.
        staffButtonPressedIndex = 0;

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            JobTitle newJobTitle = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().staffRequired[0];
            RoomStatusStaffIndex = 0;

            UpdateStaffSelectionSlotDuringGameScene(newJobTitle);

            if (newJobTitle == JobTitle.Any)
            {
                staffTypeText.text = "All";
            }
            else
            {
                staffTypeText.text = newJobTitle.ToString();
            }
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            JobTitle newJobTitle = wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().staffRequired[0];
            RoomStatusStaffIndex = 0;

            UpdateStaffSelectionSlotDuringGameScene(newJobTitle);

            if (newJobTitle == JobTitle.Any)
            {
                staffTypeText.text = "All";
            }
            else
            {
                staffTypeText.text = newJobTitle.ToString();
            }
        }
    }

    public void RightStaffButton()
    {
        soundManager.PlayOpenStaffSelectionSFX();
        staffSelectionCanvas.SetActive(true);

        // Mirror of LeftStaffButton for side 1.
        staffButtonPressedIndex = 1;

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            JobTitle newJobTitle = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().staffRequired[1];
            RoomStatusStaffIndex = 1;

            UpdateStaffSelectionSlotDuringGameScene(newJobTitle);

            if (newJobTitle == JobTitle.Any)
            {
                staffTypeText.text = "All";
            }
            else
            {
                staffTypeText.text = newJobTitle.ToString();
            }
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            JobTitle newJobTitle = wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().staffRequired[1];
            RoomStatusStaffIndex = 1;

            UpdateStaffSelectionSlotDuringGameScene(newJobTitle);

            if (newJobTitle == JobTitle.Any)
            {
                staffTypeText.text = "All";
            }
            else
            {
                staffTypeText.text = newJobTitle.ToString();
            }
        }
    }

    public void LeftStaffXButton()
    {
        // In the Mini Hospital, teaching rooms and the Library ask for confirmation first;
        // ConfirmRemoveStaffFromTeachingRoom later reads the RoomStatusStaffIndex of 0 set here.
        // Other rooms remove the staff at once, refresh the staff icon in the scene and hide this
        // X button.
        RoomStatusStaffIndex = 0;

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            Floor selectedFloor = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected];
            if (selectedFloor.room.roomName == "Teaching Room" || selectedFloor.room.roomName == "Teaching Room 2" || selectedFloor.room.roomName == "Library")
            {
                teachingRoomRemoveStaffCanvas.SetActive(true);
            }
            else
            {
                soundManager.PlaySelectMenuSFX();
                RemoveStaffonFloorAndUpdateIcon(0, leftStaffName, leftStaffIcon, leftStaffStaminaHolder);
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
                staffPairedEffect.SetActive(false);
                leftStaffXButton.SetActive(false);
            }
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            Ward newWard = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected];
            soundManager.PlaySelectMenuSFX();
            RemoveStaffonFloorAndUpdateIcon(0, leftStaffName, leftStaffIcon, leftStaffStaminaHolder);
            wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().EnableOrDisableStaffIcon();
            staffPairedEffect.SetActive(false);
            // Ward removal also refreshes the knowledge total once the staff has been removed.
            patientSelectionControlHandler.ProcessTotalKnowledgeValueUI();

            leftStaffXButton.SetActive(false);
        }
    }

    public void RightStaffXButton()
    {
        // Mirror of LeftStaffXButton for the right slot.
        RoomStatusStaffIndex = 1;

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            Floor selectedFloor = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected];
            if (selectedFloor.room.roomName == "Teaching Room" || selectedFloor.room.roomName == "Teaching Room 2" || selectedFloor.room.roomName == "Library")
            {
                teachingRoomRemoveStaffCanvas.SetActive(true);
            }
            else
            {
                soundManager.PlaySelectMenuSFX();
                RemoveStaffonFloorAndUpdateIcon(1, rightStaffName, rightStaffIcon, rightStaffStaminaHolder);
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
                staffPairedEffect.SetActive(false);
                rightStaffXButton.SetActive(false);
            }
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            soundManager.PlaySelectMenuSFX();
            RemoveStaffonFloorAndUpdateIcon(1, rightStaffName, rightStaffIcon, rightStaffStaminaHolder);
            wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().EnableOrDisableStaffIcon();
            staffPairedEffect.SetActive(false);
            patientSelectionControlHandler.ProcessTotalKnowledgeValueUI();

            rightStaffXButton.SetActive(false);
        }
    }

    public void ConfirmRemoveStaffFromTeachingRoom()
    {
        soundManager.PlaySelectMenuSFX();
        // The side removed depends on the RoomStatusStaffIndex stored by the X button that opened
        // this dialog. The scene refresh goes through floorDataHandler because the X buttons open
        // this dialog from their Mini Hospital branch.
        if (RoomStatusStaffIndex == 0)
        {
            RemoveStaffonFloorAndUpdateIcon(0, leftStaffName, leftStaffIcon, leftStaffStaminaHolder);
            leftStaffXButton.SetActive(false);
        }
        else if (RoomStatusStaffIndex == 1)
        {
            RemoveStaffonFloorAndUpdateIcon(1, rightStaffName, rightStaffIcon, rightStaffStaminaHolder);
            rightStaffXButton.SetActive(false);
        }

        floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
        teachingRoomRemoveStaffCanvas.SetActive(false);
    }

    public void CloseTeachingRoomRemoveStaffCanvas()
    {
        teachingRoomRemoveStaffCanvas.SetActive(false);
    }

    public void LeftStaffStaminaButton()
    {
        CheckIfAllowedToRefillStamina(0);
    }

    public void RightStaffStaminaButton()
    {
        CheckIfAllowedToRefillStamina(1);
    }

    public void StaffSelectionBackButton()
    {
        soundManager.PlayCloseStaffSelectionSFX();
        EnableRoomStatusXButton();
        staffSelectionCanvas.SetActive(false);
    }

    public void EnableRoomStatusXButton()
    {
    }

    #endregion Buttons

    #region Staff Stamina Refill

    private void CheckIfAllowedToRefillStamina(int staffSlotIndex)
    {
        // Reads the Mini Hospital room's staffID for this side; the staff counts as full when
        // stamina equals maxStamina. With at least 1 gem and stamina below full, the side is
        // stored and the confirmation opens. With 0 gems the gem error shows even when stamina is
        // also full.
        Room newRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        int staffEmployeeID = newRoom.staffID[staffSlotIndex];
        List<Staff> staffListInfo = staffSaveLoadData.staffData.staff;
        bool isStaffStaminaFull = false;

        for (int i = 0; i < staffListInfo.Count; i++)
        {
            if (staffListInfo[i].staffID == staffEmployeeID)
            {
                if (staffListInfo[i].stamina == staffListInfo[i].staffStats.maxStamina)
                {
                    isStaffStaminaFull = true;
                }
                break;
            }
        }

        if (saveLoadData.playerData.gem >= 1 && isStaffStaminaFull == false)
        {
            staffStaminaSlotSelected = staffSlotIndex;
            refillStaffStaminaCanvas.SetActive(true);
        }
        else if (saveLoadData.playerData.gem <= 0)
        {
            popupCanvasManager.ActivatePopupError("Not enough gem");
        }
        else if (isStaffStaminaFull == true)
        {
            popupCanvasManager.ActivatePopupError("Staff Stamina is full");
        }
    }

    private void RefillStaffStamina(int staffSlotIndex)
    {
        Room newRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        int staffEmployeeID = newRoom.staffID[staffSlotIndex];
        List<Staff> staffListInfo = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffListInfo.Count; i++)
        {
            if (staffListInfo[i].staffID == staffEmployeeID)
            {
                // Stamina is set to the maximum and saved before the panel redraws, so the redraw
                // shows the new value. The 1-gem cost is taken after the redraw.
                staffListInfo[i].stamina = staffListInfo[i].staffStats.maxStamina;
                staffSaveLoadData.SaveEmployeeData();

                UpdateRoomStatusStaffUI(FloorDataHandler.currentFloorSelected, false);
                currencyManager.DeductGem(1);

                // For resting rooms the scene's RoomStaminaCounterHandler is also told through
                // AddStaffStaminaInARestingRoom, after the refill.
                if (newRoom.roomName == "Break Room" || newRoom.roomName == "Janitors Room" || newRoom.roomName == "Nurse Station" || newRoom.roomName == "Doctors Lounge")
                {
                    floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomStaminaCounterHandler>().AddStaffStaminaInARestingRoom();
                }
                break;
            }
        }
    }

    public void ConfirmRefillStamina()
    {
        // Uses the side stored by CheckIfAllowedToRefillStamina, then closes the dialog.
        RefillStaffStamina(staffStaminaSlotSelected);
        refillStaffStaminaCanvas.SetActive(false);
    }

    public void CancelRefillStamina()
    {
        refillStaffStaminaCanvas.SetActive(false);
    }

    #endregion Staff Stamina Refill

    #region Upgrade

    /// <summary>
    /// Called by UpgradeButton, for player to upgrade the room if player has sufficient money.
    /// </summary>
    public void UpgradeRoomButton()
    {
        // Price and blueprint count both scale with the current rank: at rank 3 the cost is three
        // times the floor price plus three blueprints named after the room. For any other hospital
        // type the rank stays 0, so both price and blueprint need are 0.
        int currentRank = 0;

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            currentRank = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.rank;
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            currentRank = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].rank;
        }

        int totalPrice = variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * currentRank; //currentRank is a blueprint required.
        int blueprintRequired = currentRank;
        string roomName = FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard ? wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].roomName
            : saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;


        // Errors are tried in order: both short, then blueprints, then money, so the message names
        // everything that is missing.
        if (saveLoadData.playerData.money >= totalPrice && CheckBlueprintAmount(blueprintRequired)) // include checking blueprint amount
        {
            upgradeRoomInstructionText.text = "Upgrade room for $" + totalPrice + " and " + currentRank + "     ?";
            upgradeRoomCanvas.SetActive(true);
            // The status panel stays hidden while the dialog is open; CancelUpgradeRoomButton
            // shows it again.
            roomStatusCanvas.SetActive(false);
        }
        else if (saveLoadData.playerData.money < totalPrice && CheckBlueprintAmount(blueprintRequired) == false)
        {
            popupCanvasManager.ActivatePopupError("Need $" + totalPrice + " and " + blueprintRequired + " " + roomName + " blueprint");
        }
        else if (CheckBlueprintAmount(blueprintRequired) == false)
        {
            popupCanvasManager.ActivatePopupError("Need " + blueprintRequired + " " + roomName + " blueprint");
        }
        else if (saveLoadData.playerData.money < totalPrice)
        {
            popupCanvasManager.ActivatePopupError("Need $" + totalPrice);
        }
    }

    private bool CheckBlueprintAmount(int blueprintRequired)
    {
        // Looks for the first blueprint entry whose blueprintName equals the room name and returns
        // true only if that entry holds at least the required amount. When no entry has that name,
        // it returns false.
        string roomName = string.Empty;

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            roomName = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            roomName = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].roomName;
        }

        List<RoomBlueprint> roomBlueprintInfo = saveLoadData.playerData.roomBlueprint;
        for (int i = 0; i < roomBlueprintInfo.Count; i++)
        {
            if (roomName == roomBlueprintInfo[i].blueprintName)
            {
                if (roomBlueprintInfo[i].blueprintAmount >= blueprintRequired)
                {
                    return true;
                }
                break;
            }
        }

        return false;
    }

    public void ConfirmUpgradeRoomButton()
    {
        soundManager.PlayUpgradeRoomSFX();
        string roomName = string.Empty;

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            roomName = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            roomName = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].roomName;
        }

        // Empty floors and rooms under construction skip UpgradeRoom, but the dialog and status
        // panel still close below.
        if (roomName == "EmptyFloor" || roomName == "Construction")
        {
        }
        else
        {
            UpgradeRoom(roomName);
        }

        // The rank is read again after the upgrade so that reaching 5 hides the upgrade column at
        // once.
        int roomRank = FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard ? wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].rank
            : saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.rank;

        if (roomRank >= 5)
        {
            roomStatsUpgradeHolder.SetActive(false);
        }

        upgradeRoomCanvas.SetActive(false);
        overallMenuControlHandler.CloseRoomStatusButton();
    }

    private void UpgradeRoom(string roomName)
    {
        int currentRank = 0;

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            currentRank = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.rank;
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            currentRank = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].rank;
        }
        int totalPrice = variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * currentRank;
        int blueprintRequired = currentRank;

        // Money is checked again here; blueprints were checked by UpgradeRoomButton before this
        // dialog opened. The steps are: pay, show the deduction, refresh the top bar, take the
        // blueprints, raise the level, reload the stats and redraw, then save.
        if (saveLoadData.playerData.money >= totalPrice)
        {
            saveLoadData.playerData.money -= totalPrice;
            popupCanvasManager.ActivateDeductMoneyPopup(totalPrice);
            topMenuControlHandler.UpdateTopUIValueText();

            MinusBlueprintAmountFromSaveData(roomName, blueprintRequired);

            if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
            {
                roomUpgradeHandler.UpgradeRoomLevel();
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().UpdateRoomStatsData(FloorDataHandler.currentFloorSelected, roomName);
                UpdateRoomStatusRoomUI();
            }
            else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
            {
                wardRoomUpgradeHandler.UpgradeRoomLevel();
                wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().UpdateRoomStatsData(FloorDataHandler.currentFloorSelected, roomName, wardSaveLoadData, saveLoadData);
                UpdateRoomStatusRoomUIPatientsWard();
            }

            // Saving comes after the rank and stats change, so the saved player data includes the
            // upgrade.
            saveLoadData.SaveData();
            overallMenuControlHandler.CloseRoomStatusButton();

            // The "Improvement" milestone is processed only while the player level is 0.
            if (milestoneSaveLoadData.milestoneData.playerLevel == 0)
            {
                milestoneDataHandler.ProcessMilestone("Improvement");
            }
        }
        else
        {
            print("Not enough money");
        }
    }

    private void MinusBlueprintAmountFromSaveData(string newRoomName, int blueprintAmount)
    {
        // Subtracts from the first entry whose name matches and does not clamp at zero, relying on
        // the earlier blueprint check. UpgradeRoom calls SaveData after this.
        List<RoomBlueprint> roomBlueprintInfo = saveLoadData.playerData.roomBlueprint;

        for (int i = 0; i < roomBlueprintInfo.Count; i++)
        {
            if (newRoomName == roomBlueprintInfo[i].blueprintName)
            {
                roomBlueprintInfo[i].blueprintAmount -= blueprintAmount;
                break;
            }
        }
    }

    public void CancelUpgradeRoomButton()
    {
        upgradeRoomCanvas.SetActive(false);
        roomStatusCanvas.SetActive(true);
    }

    #endregion Upgrade

    #region Destroy Room

    public void DestroyRoomButton()
    {
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            int selectedFloor = FloorDataHandler.currentFloorSelected;
            int[] staffSlot = saveLoadData.playerData.floors[selectedFloor].room.staffID;
            // Floors 0 to 3 cannot be destroyed. Any other floor needs both staff slots empty (ID
            // 0) before the confirmation opens, and patient wards get an error instead.
            if (selectedFloor == 0 || selectedFloor == 1 || selectedFloor == 2 || selectedFloor == 3)
            {
                popupCanvasManager.ActivatePopupError("Unable to destroy room");
            }
            else if (staffSlot[0] == 0 && staffSlot[1] == 0)
            {
                soundManager.PlaySelectMenuSFX();
                destroyRoomCanvas.SetActive(true);
                roomStatusCanvas.SetActive(false);
            }
            else
            {
                popupCanvasManager.ActivatePopupError("Please empty the room");
            }
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            popupCanvasManager.ActivatePopupError("Function not available yet");
        }
    }

    public void ConfirmDestroyRoomButton()
    {
        int selectedFloor = FloorDataHandler.currentFloorSelected;
        // Checks the floor index and the empty slots again before destroying, then deletes that
        // floor's quest. The dialog and status panel close whether or not anything was destroyed.
        if (selectedFloor > 2)
        {
            int[] staffSlot = saveLoadData.playerData.floors[selectedFloor].room.staffID;
            if (staffSlot[0] == 0 && staffSlot[1] == 0)
            {
                floorBuilderHandler.DestroyRoomOnFloor();
                questDataHandler.DeleteQuest(selectedFloor);
                soundManager.PlayDestroyRoomSFX();
            }
        }

        destroyRoomCanvas.SetActive(false);
        overallMenuControlHandler.CloseRoomStatusButton();
    }

    public void CancelDestroyRoomButton()
    {
        soundManager.PlayCancelMenuSFX();
        destroyRoomCanvas.SetActive(false);
        roomStatusCanvas.SetActive(true);
    }

    #endregion Destroy Room

    #region Quest Item

    public void LeftQuestItemButton()
    {
        // Moves the highlight to the left item's position; questItemSlotIndex then tells
        // CollectQuestItem which item to take.
        AnimateQuestItemSelectedButton(new Vector2(-51.2f, -159.1f));
        questItemSlotIndex = 0;
    }

    public void RightQuestItemButton()
    {
        AnimateQuestItemSelectedButton(new Vector2(48.91f, -159.1f));
        questItemSlotIndex = 1;
    }

    public void CollectQuestItemButton()
    {
        // After collecting, the quest slot images on the room status panel are redrawn through
        // roomStatusControlHandler.
        questDataHandler.CollectQuestItem(questItemSlotIndex);
        soundManager.PlayCollectQuestItemSFX();
        roomStatusControlHandler.UpdateQuestSlotImageRoomStatus();
    }

    private void AnimateQuestItemSelectedButton(Vector2 buttonPosition)
    {
        soundManager.PlayItemSelectSFX();
        // Turning the highlight off, moving it and turning it on again re-runs its enable
        // behaviour each time a slot is picked, even when it was already showing.
        questItemSelectedButton.SetActive(false);
        questItemSelectedButton.GetComponent<RectTransform>().localPosition = buttonPosition;
        questItemSelectedButton.SetActive(true);
    }

    #endregion Quest Item

    #region Patients Selection UI Ward

    public void LeftPatientButton()
    {
        // Opens the patient picker for slot 0 and fills its entries.
        patientSelectionControlHandler.ActivatePatientSelectionCanvas(0);
        patientSelectionControlHandler.UpdatePatientSelectionSlotUI();
    }

    public void RightPatientButton()
    {
        patientSelectionControlHandler.ActivatePatientSelectionCanvas(1);
        patientSelectionControlHandler.UpdatePatientSelectionSlotUI();
    }

    public void ClosePatientSelectionCanvas()
    {
        patientSelectionControlHandler.DeactivatePatientSelectionCanvas();
    }

    #endregion Patients Selection UI Ward

    // Methods
    private void RemoveStaffonFloorAndUpdateIcon(int newStaffIndex, TextMeshProUGUI staffNameText, Image staffIcon, GameObject staminaHolder)
    {
        // The staff ID and the StaffSpawnerHandler on the room's child 2 come from the room or
        // ward for the current hospital type. The spawner removes the employee from the floor,
        // then ProcessPlayerDataAndStaffData handles that ID, side and floor with the final flag
        // set to true.
        int staffIDToRemove = 0;
        StaffSpawnerHandler staffSpawnerHandler = null;

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            staffIDToRemove = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.staffID[newStaffIndex];
            staffSpawnerHandler = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].transform.GetChild(2).GetComponent<StaffSpawnerHandler>();
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            staffIDToRemove = wardSaveLoadData.wardData.wards[FloorDataHandler.currentFloorSelected].staffID[newStaffIndex];
            staffSpawnerHandler = wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].transform.GetChild(2).GetComponent<StaffSpawnerHandler>();
        }

        staffSpawnerHandler.RemoveEmployeeOnFloor(staffIDToRemove);
        staffSpawnerHandler.ProcessPlayerDataAndStaffData(staffIDToRemove, newStaffIndex, FloorDataHandler.currentFloorSelected, true);

        // Checking for reception
        if (FloorDataHandler.currentFloorSelected == 0 && FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            // Read after the spawner calls, so it sees the reception IDs as those calls leave
            // them. When both are empty, the reception warning button appears.
            Room newRoom = saveLoadData.playerData.floors[0].room;
            if (newRoom.staffID[0] == 0 && newRoom.staffID[1] == 0)
            {
                receptionWarningButton.SetActive(true);
            }
        }

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            RoomDataHandler newRoomDataHandler = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>();
            // The case label follows RoomStatusStaffIndex while the job comes from newStaffIndex.
            // The X and confirm handlers set both to the same side before calling.
            if (RoomStatusStaffIndex == 0)
            {
                UpdateStaffUIDefaultValue(staffNameText, staffIcon, newRoomDataHandler.staffRequired[newStaffIndex], staminaHolder, leftStaffCaseText);
            }
            else
            {
                UpdateStaffUIDefaultValue(staffNameText, staffIcon, newRoomDataHandler.staffRequired[newStaffIndex], staminaHolder, rightStaffCaseText);
            }
        }
        else if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.PatientsWard)
        {
            WardRoomDataHandler newRoomDataHandler = wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>();
            // In wards the left case label is passed for either side.
            UpdateStaffUIDefaultValue(staffNameText, staffIcon, newRoomDataHandler.staffRequired[newStaffIndex], staminaHolder, leftStaffCaseText);
        }
    }

    public void RemoveLeftStaffSlotUI()
    {
        // Resets only the left slot's display to its placeholder and hides the paired effect; no
        // saved data is changed here.
        RoomDataHandler newRoomDataHandler = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>();

        UpdateStaffUIDefaultValue(leftStaffName,
        leftStaffIcon,
        newRoomDataHandler.staffRequired[0],
        leftStaffStaminaHolder,
        leftStaffCaseText);

        staffPairedEffect.SetActive(false);
    }

    public void RemoveRightStaffSlotUI()
    {
        // Right-side counterpart of RemoveLeftStaffSlotUI.
        RoomDataHandler newRoomDataHandler = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>();

        UpdateStaffUIDefaultValue(rightStaffName,
        rightStaffIcon,
        newRoomDataHandler.staffRequired[1],
        rightStaffStaminaHolder,
        rightStaffCaseText);

        staffPairedEffect.SetActive(false);
    }
}
