/*
 * Shows the two staff slots, left and right, for the room on the selected floor, and handles
 * taking staff out of them. UpdateRoomStatusStaffUI first sets both slots back to greyed
 * placeholder icons chosen by the room's required job titles. It then fills every slot whose staff
 * ID is not 0, with 0 meaning the slot is empty. What a filled slot shows depends on the room
 * name: case progress or fame text, an assign button, or a stamina bar. The X buttons remove staff
 * right away in most rooms. In teaching-type rooms they first open a confirm canvas and store the
 * chosen slot in leftOrRightStaffIndex_teachingRoom, and the removal happens in
 * ConfirmRemoveStaffFromTeachingRoom. Removal goes through the room's StaffSpawnerHandler and the
 * StaffDataHandler, then refreshes the slot UI and, for some rooms, the fame stats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StaffDisplayControlHandler : MonoBehaviour
{
    [SerializeField] SaveLoadData saveLoadData;
    [SerializeField] StaffSaveLoadData staffSaveLoadData;
    [SerializeField] GameObject staffSelectionCanvas;
    [SerializeField] SoundManager soundManager;
    [SerializeField] GameObject teachingRoomRemoveStaffCanvas;
    [SerializeField] PopupCanvasManager popupCanvasManager;
    [SerializeField] FloorDataHandler floorDataHandler;
    [SerializeField] GameObject patientWardCanvas;
    [SerializeField] GameObject receptionWarningButton;
    [SerializeField] GameObject staffPairedEffect;
    [SerializeField] StaffDataHandler staffDataHandler;

    [Header("Left Staff")]
    [SerializeField] Image leftStaffIcon;
    [SerializeField] TextMeshProUGUI leftStaffName;
    [SerializeField] GameObject leftStaffStaminaHolder;
    [SerializeField] TextMeshProUGUI leftStaffCase;
    [SerializeField] GameObject leftStaffAssignButton;
    [SerializeField] GameObject leftStaffXButton;

    [Header("Right Staff")]
    [SerializeField] Image rightStaffIcon;
    [SerializeField] TextMeshProUGUI rightStaffName;
    [SerializeField] GameObject rightStaffStaminaHolder;
    [SerializeField] TextMeshProUGUI rightStaffCase;
    [SerializeField] GameObject rightStaffAssignButton;
    [SerializeField] GameObject rightStaffXButton;

    [Header("Sprites")]
    [SerializeField] Sprite doctorSprite;
    [SerializeField] Sprite nurseSprite;
    [SerializeField] Sprite surgeonSprite;
    [SerializeField] Sprite receptionSprite;
    [SerializeField] Sprite bakerSprite;
    [SerializeField] Sprite forHireSprite;
    [SerializeField] Sprite janitorSprite;
    [SerializeField] Sprite securitySprite;

    /// <summary>
    /// Slot picked by an X button in a teaching-type room, where 0 is left and 1 is right. It is
    /// kept until the player confirms, and ConfirmRemoveStaffFromTeachingRoom reads it.
    /// </summary>
    private int leftOrRightStaffIndex_teachingRoom;

    /// <summary>
    /// staffIDs[0] and staffIDs[1] are the left and right slots. There are three cases: only left
    /// filled, only right filled, or both filled. When both are empty, only the reset runs. The
    /// paired effect shows only when both slots are filled and the room is not one of the listed
    /// names. isUpdating is passed down. When it is false, the staff selection canvas closes after
    /// the slot has been filled.
    /// </summary>
    public void UpdateRoomStatusStaffUI(bool isUpdating)
    {
        int floorNumber = FloorDataHandler.currentFloorSelected;
        Room currentRoom = saveLoadData.playerData.floors[floorNumber].room;
        int[] staffIDs = currentRoom.staffID;

        RectTransform leftStaffStaminaBar = leftStaffStaminaHolder.transform.GetChild(1).GetComponent<RectTransform>();
        TextMeshProUGUI leftStaffStaminaText = leftStaffStaminaHolder.transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        RectTransform rightStaffStaminaBar = rightStaffStaminaHolder.transform.GetChild(1).GetComponent<RectTransform>();
        TextMeshProUGUI rightStaffStaminaText = rightStaffStaminaHolder.transform.GetChild(2).GetComponent<TextMeshProUGUI>();

        ResetStaffUI();
        if (staffIDs[0] != 0 && staffIDs[1] == 0)
        {
            UpdateStaffUIValue(staffIDs[0], leftStaffIcon, leftStaffName, leftStaffStaminaHolder, leftStaffStaminaBar, leftStaffStaminaText, leftStaffCase, leftStaffAssignButton, isUpdating);
            leftStaffXButton.SetActive(true);
        }
        else if (staffIDs[0] == 0 && staffIDs[1] != 0)
        {
            UpdateStaffUIValue(staffIDs[1], rightStaffIcon, rightStaffName, rightStaffStaminaHolder, rightStaffStaminaBar, rightStaffStaminaText, rightStaffCase, rightStaffAssignButton, isUpdating);
            rightStaffXButton.SetActive(true);
        }
        else if(staffIDs[0] != 0 && staffIDs[1] != 0)
        {
            UpdateStaffUIValue(staffIDs[0], leftStaffIcon, leftStaffName, leftStaffStaminaHolder, leftStaffStaminaBar, leftStaffStaminaText, leftStaffCase, leftStaffAssignButton, isUpdating);
            UpdateStaffUIValue(staffIDs[1], rightStaffIcon, rightStaffName, rightStaffStaminaHolder, rightStaffStaminaBar, rightStaffStaminaText, rightStaffCase, rightStaffAssignButton, isUpdating);
            
            if(currentRoom.roomName == "Break Room" ||
                currentRoom.roomName == "Meeting Room" ||
                currentRoom.roomName == "Janitors Room" ||
                currentRoom.roomName == "Nurse Station" ||
                currentRoom.roomName == "Doctors Lounge" ||
                currentRoom.roomName == "Teaching Room" ||
                currentRoom.roomName == "Teaching Room 2" ||
                currentRoom.roomName == "Library" ||
                currentRoom.roomName == "Ultimate Break Room" ||
                currentRoom.roomName == "Computer Room")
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
    }

    /// <summary>
    /// Resets both slots at once. All per-slot widgets and the paired effect are hidden, names are
    /// cleared, and each icon returns to the placeholder for the job title the room needs in that
    /// slot.
    /// </summary>
    private void ResetStaffUI()
    {
        staffPairedEffect.SetActive(false);
        
        leftStaffName.text = string.Empty;
        rightStaffName.text = string.Empty;

        leftStaffXButton.SetActive(false);
        rightStaffXButton.SetActive(false);

        leftStaffStaminaHolder.SetActive(false);
        rightStaffStaminaHolder.SetActive(false);

        leftStaffCase.gameObject.SetActive(false);
        rightStaffCase.gameObject.SetActive(false);

        leftStaffAssignButton.SetActive(false);
        rightStaffAssignButton.SetActive(false);

        RoomDataHandler roomDataHandler = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>();
        UpdateStaffUIDefaultValue(leftStaffIcon, roomDataHandler.staffRequired[0]);
        UpdateStaffUIDefaultValue(rightStaffIcon, roomDataHandler.staffRequired[1]);
    }

    /// <summary>
    /// Resets a single slot. 0 resets the left slot and 1 the right. Any other value only hides the
    /// paired effect.
    /// </summary>
    private void ResetStaffUI(int leftOrRightStaffIndex)
    {
        staffPairedEffect.SetActive(false);
        RoomDataHandler roomDataHandler = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>();
        if (leftOrRightStaffIndex == 0)
        {
            leftStaffName.text = string.Empty;
            leftStaffXButton.SetActive(false);

            leftStaffStaminaHolder.SetActive(false);

            leftStaffCase.gameObject.SetActive(false);
            
            leftStaffAssignButton.SetActive(false);
            UpdateStaffUIDefaultValue(leftStaffIcon, roomDataHandler.staffRequired[0]);

        }
        else if (leftOrRightStaffIndex == 1)
        {
            rightStaffName.text = string.Empty;
            rightStaffXButton.SetActive(false);

            rightStaffStaminaHolder.SetActive(false);

            rightStaffCase.gameObject.SetActive(false);
 
            rightStaffAssignButton.SetActive(false);
            UpdateStaffUIDefaultValue(rightStaffIcon, roomDataHandler.staffRequired[1]);
        }
    }

    /// <summary>
    /// Finds the staff record whose staffID matches. Its icon is loaded from Resources at the path
    /// built from the employee constant, job type and staff name. The icon is given a taller,
    /// untinted layout than the placeholder's grey 34x34 layout. If no record matches, stamina
    /// stays at 1/1, which draws a full bar. Which widget shows is decided afterwards from the
    /// current room, not from the staff record.
    /// </summary>
    private void UpdateStaffUIValue(int newStaffID, Image staffIcon, TextMeshProUGUI staffNameText, GameObject staffStaminaHolder, RectTransform staffStaminaBar, TextMeshProUGUI staminaValue, TextMeshProUGUI staffCase, GameObject staffAssignButton, bool isUpdating)
    {
        int staffStamina = 1, maxStaffStamina = 1;
        List<Staff> staffData = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffData.Count; i++)
        {
            Staff currentStaff = staffData[i];
            if(currentStaff.staffID == newStaffID)
            {
                staffIcon.sprite = Resources.Load<StaffSO>(ConstVariable._scriptableObjectPathForEmployee + "/" + currentStaff.jobType.ToString() + "/" + currentStaff.staffName).sprite;
                staffIcon.GetComponent<RectTransform>().localPosition = new Vector2(0f, -8f);
                staffIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(32f, 50f);
                staffIcon.color = new Color(1f, 1f, 1f, 1f);

                staffNameText.text = currentStaff.staffName;
                staffStamina = currentStaff.stamina;
                maxStaffStamina = currentStaff.staffStats.maxStamina;

                // Progress is the absolute gap between caseAmount and caseRequired. For example,
                // caseAmount 7 and caseRequired 10 show "Progress: 3/10". Outside these rooms and
                // Meeting Room, staffCase keeps whatever text it had before, but the reset has
                // hidden it.
                if (currentStaff.roomName == "Teaching Room" ||
                    currentStaff.roomName == "Teaching Room 2" ||
                    currentStaff.roomName == "Library" ||
                    currentStaff.roomName == "Computer Room")
                {
                    int caseRequired = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomStats.caseRequired;
                    int caseProgress = Mathf.Abs(currentStaff.caseAmount - caseRequired);
                    staffCase.text = "Progress: " + caseProgress + "/" + caseRequired;
                }
                else if (currentStaff.roomName == "Meeting Room")
                {
                    staffCase.text = "Fame: " + currentStaff.staffStats.fame.ToString();
                }
                break;
            }
        }

        if (!isUpdating)
        {
            staffSelectionCanvas.SetActive(false);
        }

        // Exactly one widget is shown. Case or fame text shows only for the listed utility rooms
        // in a MiniHospital. The assign button shows for the four service rooms. Every other room
        // gets the stamina bar.
        Room currentRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
        if (currentRoom.roomType == RoomType.UtilityRoom &&
                FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital &&
                (currentRoom.roomName == "Teaching Room" ||
                currentRoom.roomName == "Teaching Room 2" ||
                currentRoom.roomName == "Library" ||
                currentRoom.roomName == "Meeting Room" ||
                currentRoom.roomName == "Computer Room"))
        {
            staffCase.gameObject.SetActive(true);
        }
        else if(currentRoom.roomName == "Security Room" ||
                currentRoom.roomName == "Accounting Room" ||
                currentRoom.roomName == "Janitors Room" ||
                currentRoom.roomName == "Laundry Room")
        {
            staffAssignButton.SetActive(true);
        }
        else
        {
            staffStaminaHolder.SetActive(true);
            UpdateStaffStaminaBarUI(staffStaminaHolder, staffStaminaBar, staminaValue, staffStamina, maxStaffStamina);
        }
    }

    /// <summary>
    /// The bar's right edge is pulled in by the share of stamina that is missing. For example, a
    /// holder 100 wide with max 50 and stamina 30 gives a ratio of 2 and an inset of 40, so the bar
    /// covers the left 60. When max stamina is 999, the text shows 0 instead of a fraction.
    /// </summary>
    private void UpdateStaffStaminaBarUI(GameObject staffStaminaHolder, RectTransform staffStaminaBar, TextMeshProUGUI staminaValue, int staffStamina, int maxStaffStamina)
    {
        staffStaminaHolder.SetActive(true);
        float containerWidth = staffStaminaHolder.GetComponent<RectTransform>().sizeDelta.x;
        float staminaPixelRatio = containerWidth / maxStaffStamina;
        float staminaToBarWidth = staminaPixelRatio * (maxStaffStamina - staffStamina);
        staffStaminaBar.offsetMax = new Vector2(-staminaToBarWidth, staffStaminaBar.offsetMax.y);
        if(maxStaffStamina == 999)
        {
            staminaValue.text = 0.ToString();
        }
        else
        {
            staminaValue.text = staffStamina.ToString() + "/" + maxStaffStamina.ToString();
        }
    }

    /// <summary>
    /// Puts the icon back into the placeholder layout and grey tint that mark an empty slot, then
    /// picks a sprite by job title. Assistants use the reception sprite and Chefs the baker sprite.
    /// Any title not listed uses the for-hire sprite.
    /// </summary>
    private void UpdateStaffUIDefaultValue(Image staffIcon, JobTitle newJobTitle)
    {
        RectTransform staffIconRect = staffIcon.GetComponent<RectTransform>();
        staffIconRect.localPosition = new Vector2(0f, -2f);
        staffIconRect.sizeDelta = new Vector2(34f, 34f);
        staffIcon.GetComponent<Image>().color = new Color(0.75f, 0.75f, 0.75f);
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
            case JobTitle.Janitors:
                staffIcon.sprite = janitorSprite;
                break;
            case JobTitle.Securities:
                staffIcon.sprite = securitySprite;
                break;
            default:
                staffIcon.sprite = forHireSprite;
                break;
        }
    }

    /// <summary>
    /// Only does something in a MiniHospital. In other hospital types, only the cancel sound plays.
    /// In teaching-type rooms, the confirm canvas opens and slot 0 is stored. In other rooms, the
    /// staff member is removed and the room's staff icon refreshed. On floor 0, a sound plays when
    /// both slots are empty at the time of the check.
    /// </summary>
    public void LeftStaffXButton()
    {
        soundManager.PlayCancelMenuSFX();
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            Floor currentFloor = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected];
            if (currentFloor.room.roomName == "Teaching Room" ||
                currentFloor.room.roomName == "Teaching Room 2" ||
                currentFloor.room.roomName == "Library" ||
                currentFloor.room.roomName == "Computer Room")
            {
                teachingRoomRemoveStaffCanvas.SetActive(true);
                leftOrRightStaffIndex_teachingRoom = 0;
            }
            else
            {
                RemoveStaffonFloorAndUpdateIcon(0);
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
                leftStaffXButton.SetActive(false);
            }
            if (FloorDataHandler.currentFloorSelected == 0)
            {
                if (saveLoadData.playerData.floors[0].room.staffID[0] == 0 && saveLoadData.playerData.floors[0].room.staffID[1] == 0)
                {
                    soundManager.PlayReceptionEmptySFX();
                }
            }
        }
        
    }

    /// <summary>
    /// Mirrors LeftStaffXButton for slot 1. When the removal happens right away, it also hides the
    /// paired effect here.
    /// </summary>
    public void RightStaffXButton()
    {
        soundManager.PlayCancelMenuSFX();
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            Floor currentFloor = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected];
            if (currentFloor.room.roomName == "Teaching Room" ||
                currentFloor.room.roomName == "Teaching Room 2" ||
                currentFloor.room.roomName == "Library" ||
                currentFloor.room.roomName == "Computer Room")
            {
                teachingRoomRemoveStaffCanvas.SetActive(true);
                leftOrRightStaffIndex_teachingRoom = 1;
            }
            else
            {
                RemoveStaffonFloorAndUpdateIcon(1);
                floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
                staffPairedEffect.SetActive(false);
                rightStaffXButton.SetActive(false);
            }
            if (FloorDataHandler.currentFloorSelected == 0)
            {
                if (saveLoadData.playerData.floors[0].room.staffID[0] == 0 && saveLoadData.playerData.floors[0].room.staffID[1] == 0)
                {
                    soundManager.PlayReceptionEmptySFX();
                }
            }
        }
        
    }

    /// <summary>
    /// The staff ID is read once and the same value goes to every removal call. The spawner handler
    /// is child 2 of the room object. Removal runs in this order: the employee on the floor, then
    /// the player and staff data (with the final argument true), then the maintained ID in floor
    /// data. The reception warning appears when floor 0 is left with both slots empty, and the four
    /// service rooms then recompute fame stats.
    /// </summary>
    private void RemoveStaffonFloorAndUpdateIcon(int leftOrRightStaffIndex)
    {
        int staffID = 0;
        StaffSpawnerHandler staffSpawnerHandlerScript = null;
        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            staffID = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.staffID[leftOrRightStaffIndex];
            staffSpawnerHandlerScript = floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].transform.GetChild(2).GetComponent<StaffSpawnerHandler>();
        }
        
        staffSpawnerHandlerScript.RemoveEmployeeOnFloor(staffID);
        staffSpawnerHandlerScript.ProcessPlayerDataAndStaffData(staffID, leftOrRightStaffIndex, FloorDataHandler.currentFloorSelected, true);
        staffDataHandler.ResetStaffMaintainedIDInFloorData(staffID);

        if (FloorDataHandler.currentFloorSelected == 0 && FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            Room roomFloor0 = saveLoadData.playerData.floors[0].room;
            if (roomFloor0.staffID[0] == 0 && roomFloor0.staffID[1] == 0)
            {
                receptionWarningButton.SetActive(true);
            }
        }

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            if (leftOrRightStaffIndex == 0)
            {
                ResetStaffUI(0);
            }
            else if (leftOrRightStaffIndex == 1)
            {
                ResetStaffUI(1);
            }
        }

        string currentRoomName = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;
        if (currentRoomName == "Accounting Room" ||
            currentRoomName == "Janitors Room" ||
            currentRoomName == "Laundry Room" ||
            currentRoomName == "Security Room")
        {
            floorDataHandler.AdjustFameStats();
        }
    }

    /// <summary>
    /// Carries out the removal the X button put off, using the stored slot index. It then refreshes
    /// the room object's staff icon and closes the confirm canvas.
    /// </summary>
    public void ConfirmRemoveStaffFromTeachingRoom()
    {
        soundManager.PlaySelectMenuSFX();
        ResetStaffUI(leftOrRightStaffIndex_teachingRoom);
        RemoveStaffonFloorAndUpdateIcon(leftOrRightStaffIndex_teachingRoom);
        floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().EnableOrDisableStaffIcon();
        teachingRoomRemoveStaffCanvas.SetActive(false);
    }

    /// <summary>
    /// Closes the confirm canvas without removing anyone. The stored slot index stays until an X
    /// button overwrites it.
    /// </summary>
    public void CloseTeachingRoomRemoveStaffCanvas()
    {
        soundManager.PlayCancelMenuSFX();
        teachingRoomRemoveStaffCanvas.SetActive(false);
    }
}
