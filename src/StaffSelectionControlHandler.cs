using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StaffSelectionControlHandler : MonoBehaviour
{
    #region variables
    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private GameObject staffSelectionCanvas;
    [SerializeField] private StaffDataHandler staffDataHandler;
    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private FloorSelectionMenuHandler floorSelectionMenuHandler;
    [SerializeField] private TextMeshProUGUI staffTypeTitle;
    [SerializeField] private GameObject staffSlotHolder;
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private SOCacheLoader soCacheLoader;
    /// <summary>
    /// Filled in Start from the children of the first child of staffSlotHolder; slot index i is
    /// both the argument its button passes and the position in staffDataList it displays, so the
    /// list is expected to start empty for the two to line up.
    /// </summary>
    public List<GameObject> staffPanelSlots;
    [SerializeField] private GameObject noStaffAvailableHolder;
    [SerializeField] private ScrollRect staffSelectionScrollRect;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private TutorialControlHandler tutorialControlHandler;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private RoomStatusControlHandler roomStatusControlHandler;

    /// <summary>
    /// Header icon of the picker, set from the job title the open slot requires.
    /// </summary>
    [SerializeField] private Image staffIcon;
    /// <summary>
    /// 0 for the room's left staff slot, 1 for the right; set by LeftStaffButton and
    /// RighStaffButton and used to index both room.staffID and RoomDataHandler.staffRequired.
    /// </summary>
    private int staffLeftOrRightIndex;
    /// <summary>
    /// Sort picked in the sort menu; the buttons set it, ConfirmStaffSortButton acts on it, and
    /// opening a slot resets it to All.
    /// </summary>
    private StaffSortType staffSortType;
    /// <summary>
    /// Job title the open slot requires; JobTitle.Any makes every filter accept any job title. Only
    /// assigned when the MiniHospital is selected.
    /// </summary>
    private JobTitle staffJobTitle;
    /// <summary>
    /// Staff currently shown in the panel, in display order; each filter assigns a new list rather
    /// than clearing this one, and TaskOnClick indexes it by the tapped slot number.
    /// </summary>
    private List<Staff> staffDataList = new List<Staff>();
    [SerializeField] private SalesControlHandler salesControlHandler;
    #endregion
    #region Staff Sort
    [Header("Staff sort")]

    [SerializeField] private GameObject sortButton;
    [SerializeField] private GameObject sortCanvas;
    [SerializeField] private TextMeshProUGUI sortButtonText;
    [SerializeField] private Image allSortButton, star1SortButton, star2SortButton, star3SortButton,
                                   knowledgeSortButton, fameSortButton, highestStaminaSortButton, lowestStaminaSortButton, doctorSortButton,
                                   nurseSortButton, surgeonSortButton, assistantSortButton, janitorSortButton,
                                   idleSortButton;
    [Header("Sprites")]
    [SerializeField] private Sprite oneStar, twoStar, threeStar, staffNotWorkingIconSprite, staffRestingIconSprite, staffWorkingIconSprite, 
                                    staffSortButton, staffSortButtonPressed, smallStaffSortButton, smallStaffSortButtonPressed;
    [SerializeField] private Sprite allStaffIconSprite, assistantIconSprite, doctorIconSprite, nurseIconSprite, surgeonIconSprite,
                                    janitorIconSprite, securityIconSprite, chefIconSprite;
    #endregion
    void Start()
    {
        // Runs once; calling the wiring again would append the slots to staffPanelSlots a second
        // time and add a second listener to each button.
        AddStaffSlotButtonToAListener();
    }
    private void AddStaffSlotButtonToAListener()
    {
        // Only the first child of the holder is scanned; its direct children are taken as the
        // panel slots, in display order.
        Transform staffPanelGroup = staffSlotHolder.transform.GetChild(0);
        for (int i = 0; i < staffPanelGroup.childCount; i++)
        {
            GameObject staffPanelSlotsGameObject = staffPanelGroup.GetChild(i).gameObject;
            staffPanelSlots.Add(staffPanelSlotsGameObject);
            // Copy of the loop counter for the lambda: a for-loop variable is shared across
            // iterations, so capturing i directly would make every button pass the final count.
            int temp = i;
            staffPanelSlots[i].GetComponent<Button>().onClick.AddListener(() => TaskOnClick(temp));
        }
    }
    /// <summary>
    /// i is the tapped slot index, which equals the staffDataList index because UpdateStaffSlot
    /// fills slots 0 to Count-1 in list order.
    /// </summary>
    private void TaskOnClick(int i)
    {
        List<Staff> staffDataSO = staffSaveLoadData.staffData.staff;

        // Finds the tapped staff member in the saved list by ID and publishes that ID through the
        // static StaffIDSelected for the confirmation step; if no ID matches, the previous value
        // stays.
        for (int k = 0; k < staffDataSO.Count; k++)
        {
            if (staffDataList[i].staffID == staffDataSO[k].staffID)
            {
                FloorSelectionMenuHandler.StaffIDSelected = staffDataSO[k].staffID;
                break;
            }
        }

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

        #region ROOM CONTROLLER
        string currentRoomName = room.roomName;

        // Room-specific checks apply only in the MiniHospital; with any other hospital type every
        // room falls through to the stamina check in ProcessAssignRoomToNonConditionalRoom.
        if((currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
            && FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            // Ultimate Break Room is grouped with the rest rooms here, the same way the filters
            // group it when listing staff.
            ProcessStaffAssignToRestingRoom(i);
        }
        else if ((currentRoomName == "Teaching Room" || currentRoomName == "Teaching Room 2"|| currentRoomName == "Library" || currentRoomName == "Computer Room")
            && FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            ProcessStaffAssignToTrainingRoom(i);
        }
        else
        {
            ProcessAssignRoomToNonConditionalRoom(i);
        }
        #endregion
        // Runs after whichever branch was taken, whether it opened the confirmation or showed an
        // error.
        tutorialControlHandler.EnableFingerTapOnFloorSelectionCanvas();
    }

    private void ProcessAssignRoomToNonConditionalRoom(int i)
    {
        //this is for consultation & surgery rooms
        bool isStaffStaminaEmpty = CheckStaffStaminaEmpty(i);
        // A staff member with zero stamina is refused before the slot is looked at, so this error
        // wins even when the slot is also taken.
        if (isStaffStaminaEmpty == true)
        {
            popupCanvasManager.ActivatePopupError("Staff is tired. Assign staff to rest");
        }
        else
        {
            Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
            // A staffID of 0 in the open slot is read as free; any other value means someone
            // already holds it and must be removed first.
            if (room.staffID[staffLeftOrRightIndex] == 0)
            {
                // The confirmation popup is opened with MiniHospital whatever the current hospital
                // type; the chosen ID was already stored in StaffIDSelected by TaskOnClick.
                floorSelectionMenuHandler.ActivateConfirmationAndSetPopupText(HospitalType.MiniHospital);
                soundManager.PlayOpenMailSFX();
            }
            else
            {
                popupCanvasManager.ActivatePopupError("Remove staff on this slot");
            }
        }
    }

    private void ProcessStaffAssignToTrainingRoom(int i)
    {
        //this is for: Teaching Room, Library, Computer Room, Teaching Room 2

        if (CheckStaffPassiveFull(i) == true)
        {
            popupCanvasManager.ActivatePopupError("Staff passive slot is full");
        }
        else
        {
            // Slot occupancy is only checked after the passive check passes, so a staff member
            // with no free passive slot gets that message even if the slot is taken.
            Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
            if (room.staffID[staffLeftOrRightIndex] == 0)
            {
                floorSelectionMenuHandler.ActivateConfirmationAndSetPopupText(HospitalType.MiniHospital);
                soundManager.PlayOpenMailSFX();
            }
            else
            {
                popupCanvasManager.ActivatePopupError("Remove current staff learning");
            }
        }
    }
    private void ProcessStaffAssignToRestingRoom(int i)
    {
        //this is for: Break Room, Doctors Lounge, Nurse Station
        if (CheckStaffStaminaFull(i) == true)
        {
            popupCanvasManager.ActivatePopupError("Staff is fully rested");
        }
        else
        {
            // The stamina check runs first, so a fully rested staff member gets that message even
            // if the slot is occupied.
            Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
            if (room.staffID[staffLeftOrRightIndex] == 0)
            {
                floorSelectionMenuHandler.ActivateConfirmationAndSetPopupText(HospitalType.MiniHospital);
                soundManager.PlayOpenMailSFX();
            }
            else
            {
                popupCanvasManager.ActivatePopupError("Remove current staff resting");
            }
        }
    }
    /// <summary>
    /// Reports full once the passive count reaches star level plus 2: for a 2-star staff member,
    /// counts 0 to 3 leave a free slot and 4 or more report full. The star level comes from
    /// StaffDataHandler.GetStaffStar.
    /// </summary>
    private bool CheckStaffPassiveFull(int i)
    {
        //number of passives cannot exceed staff star number + 1
        int staffStarLevel = staffDataHandler.GetStaffStar(staffDataList[i]);
        int currentStaffPassives = staffDataList[i].staffPassives.Count;
        if (currentStaffPassives < (staffStarLevel + 2))
        {
            //available slot
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Only an exact stamina of 0 counts as empty; any other value, including a negative one,
    /// returns false.
    /// </summary>
    private bool CheckStaffStaminaEmpty(int i)
    {
        //staff cannot work if the staff stamina is empty
        if (staffDataList[i].stamina == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Full only when stamina equals maxStamina exactly; this is the opposite of the stamina &lt;
    /// maxStamina test the filters use to list staff for rest rooms.
    /// </summary>
    private bool CheckStaffStaminaFull(int i)
    {
        //staff cannot rest if the staff stamina is full
        if (staffDataList[i].stamina == staffDataList[i].staffStats.maxStamina)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Opens the picker for the room's left slot. Hides the sales tooltip and room status UI while
    /// the canvas is up; CloseStaffSelectionCanvasButton brings them back.
    /// </summary>
    public void LeftStaffButton()
    {
        salesControlHandler.DisableConsumerRoomSalesTooltip();
        roomStatusControlHandler.DisableRoomStatusUI();
        staffSelectionCanvas.SetActive(true);
        staffLeftOrRightIndex = 0;

        // The sort menu button stays hidden until the basic tutorial milestone is done, so during
        // the tutorial only the default list is reachable.
        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            sortButton.SetActive(false);
        }
        else
        {
            sortButton.SetActive(true);
        }
        
        // Outside the MiniHospital nothing below runs, so the title, icon and staffDataList keep
        // whatever the previous opening left.
        if(FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            // Index 0 of staffRequired belongs to the left slot; RighStaffButton reads index 1.
            JobTitle currentStaffRequired = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().staffRequired[0];

            UpdateStaffIconInStaffSelectionCanvas(currentStaffRequired);

            if (currentStaffRequired == JobTitle.Any)
            {
                staffTypeTitle.text = "All";
            }
            else
            {
                staffTypeTitle.text = currentStaffRequired.ToString();
            }

            // Order matters: the sort is reset to All and its button highlighted, then
            // staffJobTitle is set, and only then does ConfirmStaffSortButton build the list,
            // because every filter reads staffJobTitle.
            staffSortType = StaffSortType.All;
            JoinedSortButton();
            staffJobTitle = currentStaffRequired;
            ConfirmStaffSortButton();
        }
        tutorialControlHandler.EnableFingerTapBasedOnStaffSlectionFloorNumberTapped();
    }
    /// <summary>
    /// Same steps as LeftStaffButton for the right slot, with staffLeftOrRightIndex 1 and
    /// staffRequired[1].
    /// </summary>
    public void RighStaffButton()
    {
        salesControlHandler.DisableConsumerRoomSalesTooltip();
        roomStatusControlHandler.DisableRoomStatusUI();
        staffSelectionCanvas.SetActive(true);
        staffLeftOrRightIndex = 1;

        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
        {
            sortButton.SetActive(false);
        }
        else
        {
            sortButton.SetActive(true);
        }
        
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            JobTitle currentStaffRequired = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().staffRequired[1];

            UpdateStaffIconInStaffSelectionCanvas(currentStaffRequired);

            if (currentStaffRequired == JobTitle.Any)
            {
                staffTypeTitle.text = "All";
            }
            else
            {
                staffTypeTitle.text = currentStaffRequired.ToString();
            }

            staffSortType = StaffSortType.All;
            JoinedSortButton();
            staffJobTitle = currentStaffRequired;
            ConfirmStaffSortButton();
        }
        tutorialControlHandler.EnableFingerTapBasedOnStaffSlectionFloorNumberTapped();
    }

    /// <summary>
    /// None and Any both show the all-staff icon; a title with no case leaves the previous sprite
    /// in place.
    /// </summary>
    private void UpdateStaffIconInStaffSelectionCanvas(JobTitle newJobTitle)
    {
        switch (newJobTitle)
        {
            case JobTitle.None:
                staffIcon.sprite = allStaffIconSprite;
                break;
            case JobTitle.Any:
                staffIcon.sprite = allStaffIconSprite;
                break;
            case JobTitle.Doctors:
                staffIcon.sprite = doctorIconSprite;
                break;
            case JobTitle.Surgeons:
                staffIcon.sprite = surgeonIconSprite;
                break;
            case JobTitle.Nurses:
                staffIcon.sprite = nurseIconSprite;
                break;
            case JobTitle.Assistants:
                staffIcon.sprite = assistantIconSprite;
                break;
            case JobTitle.Securities:
                staffIcon.sprite = securityIconSprite;
                break;
            case JobTitle.Chefs:
                staffIcon.sprite = chefIconSprite;
                break;
            case JobTitle.Janitors:
                staffIcon.sprite = janitorIconSprite;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Hides every pooled slot so entries left from a longer earlier list do not stay visible.
    /// </summary>
    private void ResetStaffSlots()
    {
        for(int i=0; i<staffPanelSlots.Count; i++)
        {
            staffPanelSlots[i].SetActive(false);
        }
    }
    #region STAFF SORT
    /// <summary>
    /// Runs the filter for the recorded staffSortType, labels the sort button, lays the result out,
    /// and closes the sort canvas. A value with no case leaves staffDataList unchanged but still
    /// re-lays it out.
    /// </summary>
    public void ConfirmStaffSortButton()
    {
        switch (staffSortType)
        {
            case StaffSortType.All:
                DefaultStaffSort();
                sortButtonText.text = "All";
                break;
            case StaffSortType.Star1:
                Star1Sort();
                sortButtonText.text = "1 star";
                break;
            case StaffSortType.Star2:
                Star2Sort();
                sortButtonText.text = "2 stars";
                break;
            case StaffSortType.Star3:
                Star3Sort();
                sortButtonText.text = "3 stars";
                break;
            case StaffSortType.Knowledge:
                KnowledgeSort();
                sortButtonText.text = "Knowledge";
                break;
            case StaffSortType.Fame:
                FameSort();
                sortButtonText.text = "Fame";
                break;
            case StaffSortType.HighestStamina:
                HighestStaminaSort();
                sortButtonText.text = "Highest stamina";
                break;
            case StaffSortType.LowestStamina:
                LowestStaminaSort();
                sortButtonText.text = "Lowest stamina";
                break;
            case StaffSortType.Doctor:
                // Job-title sorts narrow by that title on top of the slot's required title,
                // through StaffSort.
                StaffSort(JobTitle.Doctors);
                sortButtonText.text = "Doctors";
                break;
            case StaffSortType.Nurse:
                StaffSort(JobTitle.Nurses);
                sortButtonText.text = "Nurses";
                break;
            case StaffSortType.Surgeon:
                StaffSort(JobTitle.Surgeons);
                sortButtonText.text = "Surgeons";
                break;
            case StaffSortType.Assistant:
                StaffSort(JobTitle.Assistants);
                sortButtonText.text = "Assistants";
                break;
            case StaffSortType.Janitor:
                StaffSort(JobTitle.Janitors);
                sortButtonText.text = "Janitors";
                break;
            case StaffSortType.Idle:
                IdleSort();
                sortButtonText.text = "Idle";
                break;
        }
        UpdateStaffSlot();
        sortCanvas.SetActive(false);
        soundManager.PlaySelectMenuSFX();
    }
    /// <summary>
    /// Like every sort button below, this only records the choice and highlights its button; the
    /// list is rebuilt only when ConfirmStaffSortButton runs.
    /// </summary>
    public void JoinedSortButton()
    {
        staffSortType = StaffSortType.All;
        AnimateSortButtonSprite(allSortButton);
    }
    /// <summary>
    /// The three star buttons use the small sprite pair and play the select sound at once; the
    /// full-size buttons make no sound until confirmation.
    /// </summary>
    public void Star1SortButton()
    {
        staffSortType = StaffSortType.Star1;
        AnimateSmallSortButtonSprite(star1SortButton);
    }
    public void Star2SortButton()
    {
        staffSortType = StaffSortType.Star2;
        AnimateSmallSortButtonSprite(star2SortButton);
    }
    public void Star3SortButton()
    {
        staffSortType = StaffSortType.Star3;
        AnimateSmallSortButtonSprite(star3SortButton);
    }
    public void KnowledgeSortButton()
    {
        staffSortType = StaffSortType.Knowledge;
        AnimateSortButtonSprite(knowledgeSortButton);
    }
    public void FameSortButton()
    {
        staffSortType = StaffSortType.Fame;
        AnimateSortButtonSprite(fameSortButton);
    }
    public void HighestStaminaButton()
    {
        staffSortType = StaffSortType.HighestStamina;
        AnimateSortButtonSprite(highestStaminaSortButton);
    }
    public void LowestStaminaButton()
    {
        staffSortType = StaffSortType.LowestStamina;
        AnimateSortButtonSprite(lowestStaminaSortButton);
    }
    public void DoctorButton()
    {
        staffSortType = StaffSortType.Doctor;
        AnimateSortButtonSprite(doctorSortButton);
    }
    public void NurseButton()
    {
        staffSortType = StaffSortType.Nurse;
        AnimateSortButtonSprite(nurseSortButton);
    }
    public void SurgeonButton()
    {
        staffSortType = StaffSortType.Surgeon;
        AnimateSortButtonSprite(surgeonSortButton);
    }
    public void AssistantButton()
    {
        staffSortType = StaffSortType.Assistant;
        AnimateSortButtonSprite(assistantSortButton);
    }
    public void JanitorButton()
    {
        staffSortType = StaffSortType.Janitor;
        AnimateSortButtonSprite(janitorSortButton);
    }
    public void IdleButton()
    {
        staffSortType = StaffSortType.Idle;
        AnimateSortButtonSprite(idleSortButton);
    }
    /// <summary>
    /// Shows the sort menu; the choice already recorded in staffSortType stays highlighted from the
    /// last selection.
    /// </summary>
    public void OpenStaffSortCanvasButton()
    {
        soundManager.PlayStaffSortSFX();
        sortCanvas.SetActive(true);
    }
    /// <summary>
    /// Closes the sort menu without applying anything; a button pressed but not confirmed stays
    /// recorded in staffSortType.
    /// </summary>
    public void CloseStaffSortCanvasButton()
    {
        soundManager.PlayCloseMailSFX();
        sortCanvas.SetActive(false);
    }
    /// <summary>
    /// Keeps exactly one sort button looking pressed: all are reset first, then the chosen one gets
    /// the pressed sprite.
    /// </summary>
    private void AnimateSortButtonSprite(Image newButtonImage)
    {
        ResetSortButtonImage();
        newButtonImage.sprite = staffSortButtonPressed;
    }
    private void AnimateSmallSortButtonSprite(Image newButtonImage)
    {
        ResetSortButtonImage();
        newButtonImage.sprite = smallStaffSortButtonPressed;
        soundManager.PlaySelectMenuSFX();
    }
    /// <summary>
    /// Star buttons revert to the small unpressed sprite, every other button to the full-size one.
    /// </summary>
    private void ResetSortButtonImage()
    {
        allSortButton.sprite = staffSortButton;
        star1SortButton.sprite = smallStaffSortButton;
        star2SortButton.sprite = smallStaffSortButton;
        star3SortButton.sprite = smallStaffSortButton;
        knowledgeSortButton.sprite = staffSortButton;
        fameSortButton.sprite = staffSortButton;
        highestStaminaSortButton.sprite = staffSortButton;
        lowestStaminaSortButton.sprite = staffSortButton;
        doctorSortButton.sprite = staffSortButton;
        nurseSortButton.sprite = staffSortButton;
        surgeonSortButton.sprite = staffSortButton;
        assistantSortButton.sprite = staffSortButton;
        janitorSortButton.sprite = staffSortButton;
        idleSortButton.sprite = staffSortButton;
    }
    /// <summary>
    /// Builds the list in saved order. Unlike TaskOnClick, the rest-room test here goes by room
    /// name alone, without checking the hospital type.
    /// </summary>
    private void DefaultStaffSort()
    {
        staffDataList = new List<Staff>();
        staffSortType = StaffSortType.All;
        List<Staff> staff = staffSaveLoadData.staffData.staff;

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        // Rest rooms list only staff below max stamina who also match the required title; for
        // example a nurse at 80/80 is left out and one at 79/80 is listed.
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for(int i = 0; i < staff.Count; i ++)
            {
                if(staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    if(staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any)
                    {
                        staffDataList.Add(staff[i]);
                    }
                }
            }
        }
        else if (staffJobTitle == JobTitle.Any)
        {
            //list all staff
            for (int i = 0; i < staff.Count; i++)
            {
                staffDataList.Add(staff[i]);
            }
        }
        else if (staffJobTitle != JobTitle.Any)
        {
            for (int i = 0; i < staff.Count; i++)
            {
                if(staff[i].jobTitle == staffJobTitle)
                {
                    staffDataList.Add(staff[i]);
                }
            }
        }
    }
    /// <summary>
    /// Same three-way filter as DefaultStaffSort, narrowed to staff that GetStaffStar rates at
    /// exactly 1; Star2Sort and Star3Sort differ only in the star value.
    /// </summary>
    private void Star1Sort()
    {
        staffDataList = new List<Staff>();

        List<Staff> staff = staffSaveLoadData.staffData.staff;

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    if(staffDataHandler.GetStaffStar(staff[i]) == 1)
                    {
                        if (staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any)
                        {
                            staffDataList.Add(staff[i]);
                        }
                    }
                }
            }
        }
        else if (staffJobTitle != JobTitle.Any)
        {
            //list all staff of specific job title
            for (int i = 0; i < staff.Count; i++)
            {
                if (staffJobTitle == staff[i].jobTitle)
                {
                    if (staffDataHandler.GetStaffStar(staff[i]) == 1)
                    {
                        staffDataList.Add(staff[i]);
                    }
                }
            }
        }
        else if (staffJobTitle == JobTitle.Any)
        {
            //list all staff
            for (int i = 0; i < staff.Count; i++)
            {
                if (staffDataHandler.GetStaffStar(staff[i]) == 1)
                {
                    staffDataList.Add(staff[i]);
                }
            }
        }
    }
    /// <summary>
    /// Same filter as Star1Sort with the star value 2.
    /// </summary>
    private void Star2Sort()
    {
        staffDataList = new List<Staff>();

        List<Staff> staff = staffSaveLoadData.staffData.staff;

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    if (staffDataHandler.GetStaffStar(staff[i]) == 2)
                    {
                        if (staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any)
                        {
                            staffDataList.Add(staff[i]);
                        }
                    }
                }
            }
        }
        else if (staffJobTitle != JobTitle.Any)
        {
            //list all staff of specific job title
            for (int i = 0; i < staff.Count; i++)
            {
                if (staffJobTitle == staff[i].jobTitle)
                {
                    if (staffDataHandler.GetStaffStar(staff[i]) == 2)
                    {
                        staffDataList.Add(staff[i]);
                    }
                }
            }
        }
        else if (staffJobTitle == JobTitle.Any)
        {
            //list all staff
            for (int i = 0; i < staff.Count; i++)
            {
                if (staffDataHandler.GetStaffStar(staff[i]) == 2)
                {
                    staffDataList.Add(staff[i]);
                }
            }
        }
    }
    /// <summary>
    /// Same filter as Star1Sort with the star value 3.
    /// </summary>
    private void Star3Sort()
    {
        staffDataList = new List<Staff>();

        List<Staff> staff = staffSaveLoadData.staffData.staff;

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    if (staffDataHandler.GetStaffStar(staff[i]) == 3)
                    {
                        if (staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any)
                        {
                            staffDataList.Add(staff[i]);
                        }
                    }
                }
            }
        }
        else if (staffJobTitle != JobTitle.Any)
        {
            //list all staff of specific job title
            for (int i = 0; i < staff.Count; i++)
            {
                if (staffJobTitle == staff[i].jobTitle)
                {
                    if (staffDataHandler.GetStaffStar(staff[i]) == 3)
                    {
                        staffDataList.Add(staff[i]);
                    }
                }
            }
        }
        else if (staffJobTitle == JobTitle.Any)
        {
            //list all staff
            for (int i = 0; i < staff.Count; i++)
            {
                if (staffDataHandler.GetStaffStar(staff[i]) == 3)
                {
                    staffDataList.Add(staff[i]);
                }
            }
        }
    }
    /// <summary>
    /// Filters like DefaultStaffSort into a temporary list, then orders it by knowledge from
    /// highest down by repeatedly moving the maximum out.
    /// </summary>
    private void KnowledgeSort()
    {
        staffDataList = new List<Staff>();

        List<Staff> staff = staffSaveLoadData.staffData.staff;
        List<Staff> tempStaffList = new List<Staff>();

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    if (staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any)
                    {
                        tempStaffList.Add(staff[i]);
                    }
                }
            }
        }
        else if (staffJobTitle == JobTitle.Any)
        {
            //list all staff
            for (int i = 0; i < staff.Count; i++)
            {
                tempStaffList.Add(staff[i]);
            }
        }
        else if (staffJobTitle != JobTitle.Any)
        {
            //list all staff of specific job title
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].jobTitle == staffJobTitle)
                {
                    tempStaffList.Add(staff[i]);
                }
            }
        }
        // Selection sort: each pass finds the highest remaining knowledge with a strict >, so ties
        // keep saved order, and it ends once the temporary list is empty. Example: knowledge 5, 8,
        // 5 yields 8, then the first 5, then the second.
        while (tempStaffList.Count > 0)
        {
            int highestKnowledgeIndexUsed = 0;
            // Starting from 0 at index 0 means that if every remaining value is 0 or lower, the
            // first remaining entry is taken.
            int highestKnowledge = 0;
            for (int i = 0; i < tempStaffList.Count; i++)
            {
                if (tempStaffList[i].staffStats.knowledge > highestKnowledge)
                {
                    highestKnowledge = tempStaffList[i].staffStats.knowledge;
                    highestKnowledgeIndexUsed = i;
                }
            }
            staffDataList.Add(tempStaffList[highestKnowledgeIndexUsed]);
            tempStaffList.RemoveAt(highestKnowledgeIndexUsed);
        }
    }
    /// <summary>
    /// Same filter and ordering as KnowledgeSort, keyed on fame instead.
    /// </summary>
    private void FameSort()
    {
        staffDataList = new List<Staff>();

        List<Staff> staff = staffSaveLoadData.staffData.staff;
        List<Staff> tempStaffList = new List<Staff>();

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    if (staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any)
                    {
                        tempStaffList.Add(staff[i]);
                    }
                }
            }
        }
        else if (staffJobTitle == JobTitle.Any)
        {
            //list all staff
            for (int i = 0; i < staff.Count; i++)
            {
                tempStaffList.Add(staff[i]);
            }
        }
        else if (staffJobTitle != JobTitle.Any)
        {
            //list all staff of a specific job title
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].jobTitle == staffJobTitle)
                {
                    tempStaffList.Add(staff[i]);
                }
            }
        }
        // Same descending selection as KnowledgeSort; with fame 3, 3, 7 the order is 7, then the
        // two 3s in saved order.
        while (tempStaffList.Count > 0)
        {
            int highestFameIndexUsed = 0;
            int highestFame = 0;
            for (int i = 0; i < tempStaffList.Count; i++)
            {
                if (tempStaffList[i].staffStats.fame > highestFame)
                {
                    highestFame = tempStaffList[i].staffStats.fame;
                    highestFameIndexUsed = i;
                }
            }
            staffDataList.Add(tempStaffList[highestFameIndexUsed]);
            tempStaffList.RemoveAt(highestFameIndexUsed);
        }
    }
    /// <summary>
    /// Same filter and descending ordering as KnowledgeSort, keyed on current stamina rather than
    /// maxStamina.
    /// </summary>
    private void HighestStaminaSort()
    {
        staffDataList = new List<Staff>();

        List<Staff> staff = staffSaveLoadData.staffData.staff;
        List<Staff> tempStaffList = new List<Staff>();

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    if (staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any)
                    {
                        tempStaffList.Add(staff[i]);
                    }
                }
            }
        }
        else if (staffJobTitle == JobTitle.Any)
        {
            //list all staff
            for (int i = 0; i < staff.Count; i++)
            {
                tempStaffList.Add(staff[i]);
            }
        }
        else if (staffJobTitle != JobTitle.Any)
        {
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].jobTitle == staffJobTitle)
                {
                    tempStaffList.Add(staff[i]);
                }
            }
        }
        // With stamina 20, 50, 20 this yields 50, then the two 20s in saved order; all-zero
        // remaining entries come out first to last.
        while (tempStaffList.Count > 0)
        {
            int highestStaminaIndexUsed = 0;
            int highestStamina = 0;
            for (int i = 0; i < tempStaffList.Count; i++)
            {
                if (tempStaffList[i].stamina > highestStamina)
                {
                    highestStamina = tempStaffList[i].stamina;
                    highestStaminaIndexUsed = i;
                }
            }
            staffDataList.Add(tempStaffList[highestStaminaIndexUsed]);
            tempStaffList.RemoveAt(highestStaminaIndexUsed);
        }
    }
    /// <summary>
    /// Same filter as HighestStaminaSort, ordered from lowest current stamina up.
    /// </summary>
    private void LowestStaminaSort()
    {
        staffDataList = new List<Staff>();

        List<Staff> staff = staffSaveLoadData.staffData.staff;
        List<Staff> tempStaffList = new List<Staff>();

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    if (staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any)
                    {
                        tempStaffList.Add(staff[i]);
                    }
                }
            }
        }
        else if (staffJobTitle == JobTitle.Any)
        {
            //list all staff
            for (int i = 0; i < staff.Count; i++)
            {
                tempStaffList.Add(staff[i]);
            }
        }
        else if (staffJobTitle != JobTitle.Any)
        {
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].jobTitle == staffJobTitle)
                {
                    tempStaffList.Add(staff[i]);
                }
            }
        }
        while (tempStaffList.Count > 0)
        {
            int lowestStaminaIndexUsed = 0;
            // 1000 is the starting bound: any stamina below it replaces it, and if every remaining
            // value is 1000 or more, the first remaining entry is taken. Example: stamina 30, 10,
            // 30 yields 10, then the two 30s in saved order.
            int lowestStamina = 1000;
            for (int i = 0; i < tempStaffList.Count; i++)
            {
                if (tempStaffList[i].stamina < lowestStamina)
                {
                    lowestStamina = tempStaffList[i].stamina;
                    lowestStaminaIndexUsed = i;
                }
            }
            staffDataList.Add(tempStaffList[lowestStaminaIndexUsed]);
            tempStaffList.RemoveAt(lowestStaminaIndexUsed);
        }
    }
    /// <summary>
    /// Keeps only staff of newJobTitle whom the open slot also accepts. If the slot requires a
    /// specific different title the result is always empty; for example a Nurses slot with the
    /// Doctors filter lists nobody.
    /// </summary>
    private void StaffSort(JobTitle newJobTitle)
    {
        staffDataList = new List<Staff>();

        List<Staff> staff = staffSaveLoadData.staffData.staff;

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    // In rest rooms both the title match and the below-max stamina test must hold.
                    if (staff[i].jobTitle == newJobTitle && (staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any))
                    {
                        staffDataList.Add(staff[i]);
                    }
                }
            }
        }
        else 
        {
            if (staffJobTitle != JobTitle.Any)
            {
                for (int i = 0; i < staff.Count; i++)
                {
                    if (staffJobTitle == staff[i].jobTitle && staff[i].jobTitle == newJobTitle)
                    {
                        staffDataList.Add(staff[i]);
                    }
                }
            }
            else if (staffJobTitle == JobTitle.Any)
            {
                for (int i = 0; i < staff.Count; i++)
                {
                    if(staff[i].jobTitle == newJobTitle)
                    {
                        staffDataList.Add(staff[i]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Keeps staff whose floorNumber is 999, the value for which UpdateStaffRoomName hides the room
    /// label and UpdateStaffWorkIcon shows the not-working icon, combined with the usual rest-room
    /// and job-title tests.
    /// </summary>
    private void IdleSort()
    {
        staffDataList = new List<Staff>();

        List<Staff> staff = staffSaveLoadData.staffData.staff;

        Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        string currentRoomName = room.roomName;
        if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
        {
            //list only staff that are not fully rested
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].stamina < staff[i].staffStats.maxStamina)
                {
                    if (staff[i].floorNumber == 999)
                    {
                        if (staffJobTitle == staff[i].jobTitle || staffJobTitle == JobTitle.Any)
                        {
                            staffDataList.Add(staff[i]);
                        }
                    }
                }
            }
        }
        else if (staffJobTitle != JobTitle.Any)
        {
            for (int i = 0; i < staff.Count; i++)
            {
                if (staffJobTitle == staff[i].jobTitle && staff[i].floorNumber == 999)
                {
                    staffDataList.Add(staff[i]);
                }
            }
        }
        else if (staffJobTitle == JobTitle.Any)
        {
            for (int i = 0; i < staff.Count; i++)
            {
                if (staff[i].floorNumber == 999)
                {
                    staffDataList.Add(staff[i]);
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Lays staffDataList onto the pooled slots, slot i showing entry i; it relies on
    /// staffPanelSlots having at least as many entries as staffDataList.
    /// </summary>
    private void UpdateStaffSlot()
    {
        ResetStaffSlots();

        // The empty-state holder is shown only when the filter returned nobody.
        if(staffDataList.Count > 0)
        {
            noStaffAvailableHolder.gameObject.SetActive(false);
        }
        else
        {
            Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
            string currentRoomName = room.roomName;

            noStaffAvailableHolder.gameObject.SetActive(true);
            // The empty message names the job title the open slot requires, read from
            // RoomDataHandler for the current floor, not the sort in use; a Doctors slot reads No
            // Doctors available.
            noStaffAvailableHolder.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "No " + floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().staffRequired[staffLeftOrRightIndex].ToString() + " available";
            noStaffAvailableHolder.transform.GetChild(1).gameObject.SetActive(true);
            noStaffAvailableHolder.transform.GetChild(2).gameObject.SetActive(false);

            // In rest rooms an empty list is reported as everyone being well rested, and the
            // holder swaps which of its children 1 and 2 is visible.
            if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
            {
                noStaffAvailableHolder.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "All Staff well rested";
                noStaffAvailableHolder.transform.GetChild(1).gameObject.SetActive(false);
                noStaffAvailableHolder.transform.GetChild(2).gameObject.SetActive(true);
            }
        }

        List<Staff> staff = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffDataList.Count; i++)
        {
            // Child layout of each slot used here and in the helpers: 0 portrait, 1 stars, 2
            // stamina holder, 4 knowledge text, 5 fame text, 6 work icon, 7 room label, 8 marker
            // for the staff already in this room slot.
            staffPanelSlots[i].SetActive(true);

            //this is to assign staff sprite if the staff count is more than 0
            staffPanelSlots[i].transform.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // The portrait is made opaque white before its sprite is set; GetStaffSprite returns
            // null when no cache entry matches the name.
            staffPanelSlots[i].transform.GetChild(0).GetComponent<Image>().sprite = GetStaffSprite(staffDataList[i].jobTitle, staffDataList[i].staffName);

            //this is to compare the staff panel slot with the staff assigned to the current slot.. if they are the same then activate the myStaffIcon
            if (staffDataList[i].staffID == saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.staffID[staffLeftOrRightIndex])
            {
                // Child 8 is shown only for the staff whose ID equals the one already stored in
                // the room's open slot.
                staffPanelSlots[i].transform.GetChild(8).gameObject.SetActive(true);
            }
            else
            {
                staffPanelSlots[i].transform.GetChild(8).gameObject.SetActive(false);
            }

            // Each helper reads staffDataList[i] and writes into staffPanelSlots[i], so they share
            // this loop's index.
            UpdateStaffRoomName(i);
            UpdateStaffStats(i);
            UpdateStaffStars(i);
            UpdateStaffWorkIcon(i);
        }
        // Resets the slot group's local position to the origin so each new list is viewed from its
        // start.
        staffSlotHolder.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
    }
    
    /// <summary>
    /// Stars 1 to 3 pick a sprite; any other value leaves whatever sprite the pooled slot showed
    /// before.
    /// </summary>
    private void UpdateStaffStars(int i)
    {
        switch (staffDataHandler.GetStaffStar(staffDataList[i]))
        {
            case 1:
                staffPanelSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = oneStar;
                break;
            case 2:
                staffPanelSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = twoStar;
                break;
            case 3:
                staffPanelSlots[i].transform.GetChild(1).GetComponent<Image>().sprite = threeStar;
                break;
        }
    }
    private void UpdateStaffRoomName(int i)
    {
        // A floorNumber other than 999 is used as an index into playerData.floors to show the name
        // of the room on that floor.
        if (staffDataList[i].floorNumber != 999)
        {
            Floor currentFloor = saveLoadData.playerData.floors[staffDataList[i].floorNumber];
            staffPanelSlots[i].transform.GetChild(7).gameObject.SetActive(true);
            staffPanelSlots[i].transform.GetChild(7).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = currentFloor.room.roomName;
        }
        else
        {
            staffPanelSlots[i].transform.GetChild(7).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Writes knowledge and fame as plain numbers, then hands the stamina bar parts (children 1 and
    /// 2 of the holder) to UpdateStaffStaminaBarUI.
    /// </summary>
    private void UpdateStaffStats(int i)
    {
        staffPanelSlots[i].transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = staffDataList[i].staffStats.knowledge.ToString();
        staffPanelSlots[i].transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = staffDataList[i].staffStats.fame.ToString();

        //this is the stamina bar portion
        GameObject staffStaminaHolder = staffPanelSlots[i].transform.GetChild(2).gameObject;
        RectTransform staffStaminaBar = staffPanelSlots[i].transform.GetChild(2).transform.GetChild(1).GetComponent<RectTransform>();
        TextMeshProUGUI staffStaminaValue = staffPanelSlots[i].transform.GetChild(2).transform.GetChild(2).GetComponent<TextMeshProUGUI>();

        int staffStamina = staffDataList[i].stamina, maxStaffStamina = staffDataList[i].staffStats.maxStamina;
        UpdateStaffStaminaBarUI(staffStaminaHolder, staffStaminaBar, staffStaminaValue, staffStamina, maxStaffStamina);
    }
    private void UpdateStaffStaminaBarUI(GameObject staffStaminaHolder, RectTransform staffStaminaBar, TextMeshProUGUI staminaValue, int staffStamina, int maxStaffStamina)
    {
        staffStaminaHolder.SetActive(true);

        // The bar shrinks from the right: unit is holder width per stamina point, and the right
        // offset is pulled in by the missing points. Example: width 200, max 100, stamina 40 gives
        // unit 2 and an offset of -120, leaving 80 of the bar.
        float unit = staffStaminaHolder.GetComponent<RectTransform>().sizeDelta.x / maxStaffStamina;
        float finalPosition = unit * (maxStaffStamina - staffStamina);
        staffStaminaBar.offsetMax = new Vector2(-finalPosition, staffStaminaBar.offsetMax.y);

        // A max of 999 shows the text 0 instead of a fraction; any other max shows current/max,
        // such as 40/100.
        if (maxStaffStamina == 999)
        {
            staminaValue.text = 0.ToString();
        }
        else
        {
            staminaValue.text = staffStamina.ToString() + "/" + maxStaffStamina.ToString();
        }
    }
    /// <summary>
    /// Picks one of three icons, each with its own fixed size: not working for floorNumber 999,
    /// resting for a MiniHospital staff member on a rest-room floor, working otherwise.
    /// </summary>
    private void UpdateStaffWorkIcon(int i)
    {
        int currentStaffFloorNumber = staffDataList[i].floorNumber;
        if (currentStaffFloorNumber == 999)
        {
            staffPanelSlots[i].transform.GetChild(6).GetComponent<Image>().sprite = staffNotWorkingIconSprite;
            staffPanelSlots[i].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta = new Vector2(19, 24);
        }
        else if (staffDataList[i].floorNumber != 999)
        {
            // Reads the room on the staff member's own floor, not the floor being edited.
            string currentRoomName = saveLoadData.playerData.floors[currentStaffFloorNumber].room.roomName;
            if (currentRoomName == "Break Room" || currentRoomName == "Nurse Station" || currentRoomName == "Doctors Lounge" || currentRoomName == "Ultimate Break Room")
            {
                // A rest-room name only counts as resting when the staff member's hospitalType is
                // MiniHospital; otherwise the working icon is used.
                if (staffDataList[i].hospitalType == HospitalType.MiniHospital)
                {
                    staffPanelSlots[i].transform.GetChild(6).GetComponent<Image>().sprite = staffRestingIconSprite;
                    staffPanelSlots[i].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta = new Vector2(16, 25);
                }
                else
                {
                    staffPanelSlots[i].transform.GetChild(6).GetComponent<Image>().sprite = staffWorkingIconSprite;
                    staffPanelSlots[i].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta = new Vector2(21, 18);
                }
            }
            else
            {
                staffPanelSlots[i].transform.GetChild(6).GetComponent<Image>().sprite = staffWorkingIconSprite;
                staffPanelSlots[i].transform.GetChild(6).GetComponent<RectTransform>().sizeDelta = new Vector2(21, 18);
            }
        }
    }

    /// <summary>
    /// Finds a portrait by staff name in the cache that belongs to the job title, returning the
    /// first match or null.
    /// </summary>
    private Sprite GetStaffSprite(JobTitle newJobTitle, string staffName)
    {
        // One specific assistant name is looked up in the special-staff cache first; if it is not
        // there, the lookup falls through to the misc cache below.
        if(staffName == "Venus" && (newJobTitle == JobTitle.Assistants))
        {
            for (int i = 0; i < soCacheLoader.specialStaffSOCache.Length; i++)
            {
                if (staffName == soCacheLoader.specialStaffSOCache[i].staffName)
                {
                    return soCacheLoader.specialStaffSOCache[i].sprite;
                }
            }
        }

        switch (newJobTitle)
        {
            case JobTitle.None:
                return null;
            case JobTitle.Any:
                for(int i=0; i < soCacheLoader.allSoCache.Length; i ++)
                {
                    if(staffName == soCacheLoader.allSoCache[i].staffName)
                    {
                        return soCacheLoader.allSoCache[i].sprite;
                    }
                }
                return null;
            case JobTitle.Doctors:
                for (int i = 0; i < soCacheLoader.doctorSOCache.Length; i++)
                {
                    if (staffName == soCacheLoader.doctorSOCache[i].staffName)
                    {
                        return soCacheLoader.doctorSOCache[i].sprite;
                    }
                }
                return null;
            case JobTitle.Surgeons:
                for (int i = 0; i < soCacheLoader.surgeonSOCache.Length; i++)
                {
                    if (staffName == soCacheLoader.surgeonSOCache[i].staffName)
                    {
                        return soCacheLoader.surgeonSOCache[i].sprite;
                    }
                }
                return null;
            case JobTitle.Nurses:
                for (int i = 0; i < soCacheLoader.nurseSOCache.Length; i++)
                {
                    if (staffName == soCacheLoader.nurseSOCache[i].staffName)
                    {
                        return soCacheLoader.nurseSOCache[i].sprite;
                    }
                }
                return null;
            // Assistants, Securities, Chefs and Janitors share the misc cache, so the first name
            // match there wins whichever of these titles is asked for.
            case JobTitle.Assistants:
            case JobTitle.Securities:
            case JobTitle.Chefs:
            case JobTitle.Janitors:
                for (int i = 0; i < soCacheLoader.miscSoCache.Length; i++)
                {
                    if (staffName == soCacheLoader.miscSoCache[i].staffName)
                    {
                        return soCacheLoader.miscSoCache[i].sprite;
                    }
                }
                return null;
            default:
                return null;
        }
        
    }
    /// <summary>
    /// Returns 0 or 1 as last set by LeftStaffButton or RighStaffButton; 0 before either has run.
    /// </summary>
    public int GetLeftOrRightStaffIndex()
    {
        return staffLeftOrRightIndex;
    }
    /// <summary>
    /// Undoes what opening did: hides the canvas, restores the room status UI and reinitialises the
    /// sales handler, while the tutorial hint moves back to the room.
    /// </summary>
    public void CloseStaffSelectionCanvasButton()
    {
        soundManager.PlayCloseMailSFX();
        tutorialControlHandler.EnableFingerTapBasedOnRoomTapped();
        staffSelectionCanvas.SetActive(false);
        roomStatusControlHandler.EnableRoomStatusUI();
        salesControlHandler.InitSalesControlHandler();
    }
}
