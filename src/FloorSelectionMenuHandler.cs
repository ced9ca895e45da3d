/*
 * Runs the floor-selection menu that assigns the staff member in StaffIDSelected to the room on
 * FloorDataHandler.currentFloorSelected. CheckFloorOccupancy shows one button per occupied floor,
 * enables it only when that staff can fill a slot there, and lights the required-staff icons.
 * ActivateConfirmationAndSetPopupText opens the confirmation popup. YesButton then calls
 * AssignStaffToFloorMiniHospital for mini-hospital floors. That method clears the staff's old slot
 * in the player floors or the ward data and writes the staff into the chosen slot through
 * AssignStaffToFloor. Afterwards it saves, then refreshes lighting, icons, milestones and room
 * counters on both the old and new floors. Both static selections must be set before any of these
 * calls. State is persisted through three stores: saveLoadData (floors), wardSaveLoadData (wards)
 * and staffSaveLoadData (staff records).
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FloorSelectionMenuHandler : MonoBehaviour
{
    [SerializeField] private StaffSaveLoadData staffSaveLoadData;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private StaffDataHandler staffDataHandler;

    [SerializeField] private List<Button> floorButtons;
    [SerializeField] private GameObject floorSelectionHolder;
    [SerializeField] private ScrollRect floorScrollRect;
    [SerializeField] private GameObject scrollBar;

    [SerializeField] private SaveLoadData saveLoadData;
    [SerializeField] private WardSaveLoadData wardSaveLoadData;

    [SerializeField] private GameObject floorSelectionCanvas;
    [SerializeField] private GameObject staffStatusCanvas;

    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private WardDataHandler wardDataHandler;
    [SerializeField] private MasterPatientSpawnerHandler masterPatientSpawnerHandler;
    [SerializeField] private SoundManager soundManager;
    [SerializeField] private MilestoneDataHandler milestoneDataHandler;
    [SerializeField] private GameObject receptionWarningButton;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler;
    [SerializeField] private TutorialControlHandler tutorialControlHandler;
    [SerializeField] private RoomStatusControlHandler roomStatusControlHandler;
    [SerializeField] private GameObject hoomanArrow;

    [Header("Confirmation Popup")]
    [SerializeField] private GameObject confirmationPopupCanvas;
    [SerializeField] private TextMeshProUGUI roomNameText;
    [SerializeField] private TextMeshProUGUI confirmationPopupText;
    [SerializeField] private Image roomImage;

    [Header("Error Status")]
    [SerializeField] private PopupCanvasManager popupCanvasManager;
    [SerializeField] private GameObject errorStatusCanvas;
    [SerializeField] private TextMeshProUGUI errorText;

    [Header("Floor")]
    [SerializeField] private StaffSelectionControlHandler staffSelectionControlHandler;
    [SerializeField] private StaffDisplayControlHandler staffDisplayControlHandler;
    [SerializeField] private GameObject floors;
    [SerializeField] private GameObject patientWardFloors;

    [SerializeField] private Sprite staffOn;
    [SerializeField] private Sprite staffOff;

    [Header("Staff Icon")]
    [SerializeField] private Sprite doctorIcon;
    [SerializeField] private Sprite nurseIcon;
    [SerializeField] private Sprite surgeonIcon;
    [SerializeField] private Sprite receptionIcon;

    /// <summary>
    /// Static, so other scripts can set which staff is being placed. Every lookup here matches
    /// staff records by this ID, and 0 in a room or ward staffID array means an empty slot.
    /// </summary>
    public static int StaffIDSelected;

    int floorNumberSelected;
    /// <summary>
    /// Set in AssignStaffToFloor to the spawner of the floor being assigned to.
    /// </summary>
    StaffSpawnerHandler staffSpawnerHandler;

    /// <summary>
    /// Staff is only reassigned when the selected hospital type is MiniHospital. The tutorial hints
    /// are updated in every case afterwards.
    /// </summary>
    public void YesButton()
    {
        soundManager.PlaySelectMenuSFX();
        
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            AssignStaffToFloorMiniHospital();
        }

        tutorialControlHandler.EnableFingerTapBasedOnMilestoneForRoomBuilt();
        tutorialControlHandler.DisableFingerTapUI();

        if (FloorDataHandler.currentFloorSelected == 1)
        {
            tutorialControlHandler.EnableFingerTapBasedOnRoomTapped();
        }
    }

    /// <summary>
    /// Goes ahead only if at least one of the target room's two slots is 0, and otherwise shows the
    /// room-full error. The slot that is actually written is the left or right index from
    /// staffSelectionControlHandler, which AssignStaffToFloor checks again.
    /// </summary>
    private void AssignStaffToFloorMiniHospital()
    {
        roomStatusControlHandler.EnableRoomStatusUI();
        int[] roomStaffID = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.staffID;
        // Read before AssignStaffToFloor sets the record's hospitalType to MiniHospital, so it
        // still reflects where the staff worked before.
        HospitalType hospitalType = CheckStaffWardLocation();

        if (roomStaffID[0] == 0 || roomStaffID[1] == 0)
        {
            // If the staff is found in no slot, this stays 0, and the lighting and icon refreshes
            // below then run on floor 0.
            int oldDutyFloor = 0;

            // Clears every slot in every floor that holds this staff ID. oldDutyFloor ends up as
            // the last floor where the ID was found, and the player data is saved before the new
            // slot is written.
            if (hospitalType == HospitalType.MiniHospital)
            {
                for (int i = 0; i < saveLoadData.playerData.floors.Count; i++)
                {
                    for (int j = 0; j < saveLoadData.playerData.floors[i].room.staffID.Length; j++)
                    {
                        if (StaffIDSelected == saveLoadData.playerData.floors[i].room.staffID[j])
                        {
                            saveLoadData.playerData.floors[i].room.staffID[j] = 0;
                            oldDutyFloor = i;
                        }
                    }
                }
                saveLoadData.SaveData();
            }
            else if (hospitalType == HospitalType.PatientsWard)
            {
                List<Ward> wards = wardSaveLoadData.wardData.wards;

                for (int i = 0; i < wards.Count; i++)
                {
                    for (int j = 0; j < wards[i].staffID.Length; j++)
                    {
                        if (StaffIDSelected == wards[i].staffID[j])
                        {
                            if (wards[i].patientID[0] == 0 && wards[i].patientID[1] == 0)
                            {
                                wards[i].staffID[j] = 0;
                                oldDutyFloor = i;
                            }
                            else
                            {
                                // Returns before any saving or assignment; the message names the
                                // ward's list index as the floor.
                                popupCanvasManager.ActivatePopupError("Staff is currently taking care of patient in floor " + i + " Patients' ward");
                                return;
                            }
                        }
                    }
                }
                wardSaveLoadData.SaveWardData();
            }

            Room room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;

            List<Staff> staffList = staffSaveLoadData.staffData.staff;

            // Stays 0 if no staff record matches, and is later passed to
            // ResetStaffFloorMaintainedData.
            int staffDataIndex = 0;

            for (int i = 0; i < staffList.Count; i++)
            {
                if (staffList[i].staffID == StaffIDSelected)
                {
                    AssignStaffToFloor(room, staffList[i], FloorDataHandler.currentFloorSelected);
                    staffDataIndex = i;

                    //Milestones
                    if (milestoneSaveLoadData.milestoneData.staffLevel == 0
                        && FloorDataHandler.currentFloorSelected == 0)
                    {
                        milestoneDataHandler.ProcessMilestone("New Hire");

                        overallMenuControlHandler.CloseRoomStatusButton();
                        GameObject hoomanArrow1 = Instantiate(hoomanArrow);
                        // Parents the arrow under the object named by the left-slot staff ID,
                        // found beneath the first child of the floor-0 room.
                        hoomanArrow1.transform.SetParent(floorDataHandler.rooms[0].transform.GetChild(0).Find(room.staffID[0].ToString()).transform);
                    }
                    else if(milestoneSaveLoadData.milestoneData.staffLevel == 1 && FloorDataHandler.currentFloorSelected == 1)
                    {
                        milestoneDataHandler.ProcessMilestone("The Doctor");
                    }
                    break;
                }
            }

            // The old and new floors are both refreshed, because one just lost staff and the other
            // gained staff.
            floorDataHandler.CheckRoomOccupancyForLightingSwitches(oldDutyFloor);

            // Ward handlers are only touched when the index is within the ward list, since there
            // can be fewer wards than floors.
            if (oldDutyFloor < wardSaveLoadData.wardData.wards.Count)
            {
                wardDataHandler.CheckRoomOccupancyForLightingSwitches(oldDutyFloor);
            }

            floorDataHandler.rooms[oldDutyFloor].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();

            if (oldDutyFloor < wardSaveLoadData.wardData.wards.Count)
            {
                wardDataHandler.rooms[oldDutyFloor].GetComponent<WardRoomDataHandler>().EnableOrDisableStaffIcon();
            }

            floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
            
            if (FloorDataHandler.currentFloorSelected < wardSaveLoadData.wardData.wards.Count)
            {
                wardDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<WardRoomDataHandler>().EnableOrDisableStaffIcon();
            }

            staffDisplayControlHandler.UpdateRoomStatusStaffUI(false);

            // Plays the two-staff bonus sound once both slots are filled in any room that is not a
            // utility room.
            if (room.roomType != RoomType.UtilityRoom && room.staffID[0] != 0 && room.staffID[1] != 0)
            {
                soundManager.PlayStaff2BonusSFX();
            }

            // Rooms are identified by literal name strings, so a renamed room no longer gets its
            // stamina or case-timer counter reset.
            if (room.roomName == "Break Room"
                || room.roomName == "Nurse Station"
                || room.roomName == "Doctors Lounge"
                || room.roomName == "Ultimate Break Room")
            {
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomStaminaCounterHandler>().ResetRoomStaminaCounter();
            }
            else if (room.roomName == "Teaching Room"
                || room.roomName == "Teaching Room 2"
                || room.roomName == "Library"
                || room.roomName == "Computer Room")
            {
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<TeachingRoomDataHandler>().ResetRoomCaseTimerCounter();
            }

            soundManager.PlayCloseStaffSelectionSFX();

            // Fame is recalculated after the staff change, and the staff's per-floor data is reset
            // using the new room's rank.
            floorDataHandler.AdjustFameStats();
            staffDataHandler.ResetStaffFloorMaintainedData(staffDataIndex, room.rank);
        }
        else
        {
            errorStatusCanvas.SetActive(true);
            errorText.text = "Room is full. Please unassign staff working on the floor and reassign.";
        }
    }

    /// <summary>
    /// Returns the hospital type of the first matching staff record that is MiniHospital or
    /// PatientsWard. It returns None when no record with the ID has either type.
    /// </summary>
    private HospitalType CheckStaffWardLocation()
    {
        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffList[i].staffID == StaffIDSelected)
            {
                if (staffList[i].hospitalType == HospitalType.MiniHospital)
                {
                    return HospitalType.MiniHospital;
                }
                else if (staffList[i].hospitalType == HospitalType.PatientsWard)
                {
                    return HospitalType.PatientsWard;
                }
            }
        }
        return HospitalType.None;
    }

    /// <summary>
    /// Linear search by milestone name; it returns null when no name matches.
    /// </summary>
    private Milestone GetMilestoneData(string newMilestone)
    {
        List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

        for (int i = 0; i < milestones.Count; i++)
        {
            if (milestones[i].milestoneName == newMilestone)
            {
                return milestones[i];
            }
        }

        return null;
    }

    public void NoButton()
    {
        soundManager.PlayCancelMenuSFX();

        confirmationPopupCanvas.SetActive(false);
        // Returns the tutorial hint to the floor-number tap step.
        tutorialControlHandler.EnableFingerTapBasedOnStaffSlectionFloorNumberTapped();
    }

    public void CloseFloorSelectionCanvasButton()
    {
        floorSelectionCanvas.SetActive(false);
    }

    /// <summary>
    /// Floor index i maps to the child at index i in floorSelectionHolder. Only occupied floors are
    /// shown and updated here; other buttons keep whatever state they already had.
    /// </summary>
    internal void CheckFloorOccupancy()
    {
        List<Floor> floors = saveLoadData.playerData.floors;

        int numFloorsOccupied = 0;
        for (int i = 0; i < floors.Count; i++)
        {
            if (floors[i].room.isOccupied)
            {
                EnableOccupiedFloorSelectionButton(i);

                // A button that is shown but not assignable is greyed out instead of hidden.
                if (IsStaffAssignable(i))
                {
                    UpdateFloorSelectionUI(i);
                }
                else if (!IsStaffAssignable(i))
                {
                    DisableFloorSelectionButton(floors, i);
                }

                EnableOrDisableStaffIcon(i);
                numFloorsOccupied++;
            }
        }

        // The scroll view and scroll bar are switched on at six or more occupied floors, and
        // nothing here switches them off again. For example, five occupied floors leaves them as
        // they were.
        if (numFloorsOccupied >= 6)
        {
            floorScrollRect.enabled = true;
            scrollBar.SetActive(true);
        }
    }

    /// <summary>
    /// Has three outcomes for the chosen slot. If it is empty, the staff is moved in. If it already
    /// holds this staff, or holds someone else, the popup and status canvas are simply closed.
    /// </summary>
    private void AssignStaffToFloor(Room roomData, Staff staffData, int newFloorNumber)
    {
        if (roomData.staffID[staffSelectionControlHandler.GetLeftOrRightStaffIndex()] == 0)
        {
            // Each floor's staff spawner is the child at index 2 of that floor object.
            staffSpawnerHandler = floors.transform.GetChild(newFloorNumber).GetChild(2).GetComponent<StaffSpawnerHandler>();
            HospitalType oldHospitalType = CheckStaffWardLocation();

            if (oldHospitalType == HospitalType.MiniHospital)
            {
                staffSpawnerHandler.RemoveEmployeeOnFloor(StaffIDSelected);
            }
            else if (oldHospitalType == HospitalType.PatientsWard)
            {

                // Uses staffData.floorNumber before it is overwritten below, so the old ward
                // floor's spawner removes the staff.
                StaffSpawnerHandler oldstaffSpawnerHandler = patientWardFloors.transform.GetChild(staffData.floorNumber).GetChild(2).GetComponent<StaffSpawnerHandler>();
                oldstaffSpawnerHandler.RemoveEmployeeOnFloor(StaffIDSelected);
            }

            // Writes the slot and saves the player data before the staff record is updated and
            // saved separately.
            roomData.staffID[staffSelectionControlHandler.GetLeftOrRightStaffIndex()] = StaffIDSelected;

            saveLoadData.SaveData();

            staffData.floorNumber = newFloorNumber;
            staffData.roomName = saveLoadData.playerData.floors[newFloorNumber].room.roomName;
            // The staff's case amount is taken from the new room's caseRequired.
            staffData.caseAmount = saveLoadData.playerData.floors[newFloorNumber].room.roomStats.caseRequired;

            staffData.hospitalType = HospitalType.MiniHospital;

            staffSaveLoadData.SaveEmployeeData();

            confirmationPopupCanvas.SetActive(false);
            staffStatusCanvas.SetActive(false);

            // Spawns the staff, then refreshes lighting and lets the patient spawner re-check
            // staff availability.
            staffSpawnerHandler.InstantiateStaffOnFloor(staffData.staffID);
            floorDataHandler.CheckRoomOccupancyForLightingSwitches(newFloorNumber);
            masterPatientSpawnerHandler.CheckStaffAvailabilityAtPatientRoom();

            // Assigning to floor 0 always hides the reception warning; any other floor lets the
            // top menu decide.
            if (newFloorNumber == 0)
            {
                receptionWarningButton.SetActive(false);
            }
            else
            {
                topMenuControlHandler.EnableOrDisableReceptionWarningButton();
            }
        }
        else if (staffData.staffID == roomData.staffID[staffSelectionControlHandler.GetLeftOrRightStaffIndex()])
        {
            print("Employee already working on current floor");
            confirmationPopupCanvas.SetActive(false);
            staffStatusCanvas.SetActive(false);
        }
        else
        {
            confirmationPopupCanvas.SetActive(false);
            staffStatusCanvas.SetActive(false);
        }
    }

    /// <summary>
    /// Child 4 of a floor button is the overlay shown while the button is disabled.
    /// </summary>
    private void DisableFloorSelectionButton(List<Floor> floors, int i)
    {
        GameObject floorSelectionButton = floorSelectionHolder.transform.GetChild(i).gameObject;
        floorSelectionButton.transform.GetChild(4).gameObject.SetActive(true);
        floorSelectionButton.GetComponent<Button>().interactable = false;
    }

    private void EnableOccupiedFloorSelectionButton(int i)
    {
        // The floor button layout is: child 0 room name, child 1 floor number, child 2 left icon,
        // child 3 right icon, child 4 disabled overlay.
        GameObject floorSelectionButton = floorSelectionHolder.transform.GetChild(i).gameObject;
        floorSelectionButton.SetActive(true);

        List<Floor> floors = saveLoadData.playerData.floors;
        floorSelectionButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = floors[i].room.roomName;
        floorSelectionButton.transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = i.ToString();
    }

    private void UpdateFloorSelectionUI(int i)
    {
        GameObject floorSelectionButton = floorSelectionHolder.transform.GetChild(i).gameObject;
        floorSelectionButton.GetComponent<Button>().interactable = true;
        floorSelectionButton.transform.GetChild(4).gameObject.SetActive(false);
    }

    /// <summary>
    /// Both icons start grey (0.75) and are turned white for each requirement that is filled.
    /// </summary>
    private void EnableOrDisableStaffIcon(int floorIndex)
    {
        var staffRequiredList = floorDataHandler.rooms[floorIndex].GetComponent<RoomDataHandler>().staffRequired;
        var floors = saveLoadData.playerData.floors;

        GameObject floorSelectionButton = floorSelectionHolder.transform.GetChild(floorIndex).gameObject;
        var floorSelectionButtonTransform = floorSelectionButton.transform;
        var leftIcon = floorSelectionButtonTransform.GetChild(2).GetComponent<Image>();
        var rightIcon = floorSelectionButtonTransform.GetChild(3).GetComponent<Image>();

        //Set icon to default which is off
        leftIcon.color = new Color(0.75f, 0.75f, 0.75f);
        rightIcon.color = new Color(0.75f, 0.75f, 0.75f);

        //Set correct icon
        if (staffRequiredList[0] == JobTitle.Doctors)
        {
            leftIcon.sprite = doctorIcon;
        }
        else if (staffRequiredList[0] == JobTitle.Assistants)
        {
            leftIcon.sprite = receptionIcon;
        }
        else if (staffRequiredList[0] == JobTitle.Nurses)
        {
            leftIcon.sprite = nurseIcon;
        }

        if (staffRequiredList[1] == JobTitle.Doctors)
        {
            rightIcon.sprite = doctorIcon;
        }
        else if (staffRequiredList[1] == JobTitle.Assistants)
        {
            rightIcon.sprite = receptionIcon;
        }
        else if (staffRequiredList[1] == JobTitle.Nurses)
        {
            rightIcon.sprite = nurseIcon;
        }

        //Check which icon should be on or off
        if (staffRequiredList[0] == staffRequiredList[1])
        {
            int[] employeeID = floors[floorIndex].room.staffID;
            if (employeeID[0] != 0)
            {
                leftIcon.color = new Color(1f, 1f, 1f);
            }

            if (employeeID[1] != 0)
            {
                rightIcon.color = new Color(1f, 1f, 1f);
            }
        }
        else
        {
            // When the jobs differ, any mini-hospital staff on this floor whose job matches
            // requirement 0 lights the left icon, otherwise the right. For example, in a room
            // needing Doctors and Nurses, a nurse on the floor lights only the right icon.
            for (int i = 0; i < staffSaveLoadData.staffData.staff.Count; i++)
            {
                if (staffSaveLoadData.staffData.staff[i].floorNumber == floorIndex && staffSaveLoadData.staffData.staff[i].hospitalType == HospitalType.MiniHospital)
                {
                    var staffJob = staffSaveLoadData.staffData.staff[i].jobTitle;
                    if (staffJob == staffRequiredList[0])
                    {
                        leftIcon.color = new Color(1f, 1f, 1f);
                    }
                    else if (staffJob == staffRequiredList[1])
                    {
                        rightIcon.color = new Color(1f, 1f, 1f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The room name and image are only refreshed for MiniHospital; for other types they keep their
    /// previous values.
    /// </summary>
    public void ActivateConfirmationAndSetPopupText(HospitalType newHospitalType)
    {
        confirmationPopupCanvas.SetActive(true);
        confirmationPopupText.text = "Assign to floor " + FloorDataHandler.currentFloorSelected + "?";

        if (newHospitalType == HospitalType.MiniHospital)
        {
            Room currentRoomData = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
            roomNameText.text = currentRoomData.roomName;
            roomImage.sprite = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().room.roomPotrait;
        }
    }

    /// <summary>
    /// Decides whether the selected staff can take a slot on this floor. If no record has
    /// StaffIDSelected, the job stays None, which matches no requirement.
    /// </summary>
    private bool IsStaffAssignable(int floorIndex)
    {
        var staffRequired = floorDataHandler.rooms[floorIndex].GetComponent<RoomDataHandler>().staffRequired;
        JobTitle selectedStaffJob = JobTitle.None;

        List<Staff> staffList = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < staffList.Count; i++)
        {
            if (staffList[i].staffID == StaffIDSelected)
            {
                selectedStaffJob = staffList[i].jobTitle;
            }
        }

        // In a same-job room, the staff is rejected if both slots are taken, and otherwise
        // accepted when the job matches.
        if (staffRequired[1] == staffRequired[0])
        {
            int[] employeeID = saveLoadData.playerData.floors[floorIndex].room.staffID;
            if (employeeID[0] != 0 && employeeID[1] != 0)
            {
                return false;
            }
            else if (selectedStaffJob == staffRequired[0] || selectedStaffJob == staffRequired[1])
            {
                return true;
            }
            return false;
        }
        else if (staffRequired[1] != staffRequired[0])
        {
            // In a mixed-job room, the staff is rejected if any mini-hospital staff on this floor
            // already has the same job, including the selected staff itself. For example, in a
            // Doctors and Nurses room that already has a doctor, a selected doctor gets false and
            // a selected nurse gets true.
            for (int i = 0; i < staffList.Count; i++)
            {
                if (staffList[i].floorNumber == floorIndex && staffList[i].hospitalType == HospitalType.MiniHospital)
                {
                    if (staffList[i].jobTitle == selectedStaffJob)
                    {
                        return false;
                    }
                }
            }

            if (selectedStaffJob == staffRequired[0] || selectedStaffJob == staffRequired[1])
            {
                return true;
            }
            return false;
        }
        return false;
    }
}
