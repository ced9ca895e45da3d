/*
 * Manages a panel of room buttons, one per floor, where a chosen staff member claims or releases
 * rooms to maintain. The left or right assign button picks a staff ID from the current floor's
 * room, and UpdateRoomSlotPanels redraws every slot from saved floor data. It also counts the free
 * entries (value 999) in that staff's floorMaintained list as rooms left. A slot click toggles the
 * assignment by writing or clearing both the room's staffID_MaintenanceRoom and the matching
 * floorMaintained entry, then saves player and staff data. Slot child index i is used as floor
 * index i throughout, so slots must be created in floor order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StaffMaintenanceRoomHandler : MonoBehaviour
{
    [SerializeField]
    private SaveLoadData saveLoadData = null;
    [SerializeField]
    private StaffSaveLoadData staffSaveLoadData = null;
    [SerializeField]
    private GameObject staffMaintenanceCanvas = null;
    [SerializeField]
    private GameObject roomSlotPanel = null;
    [SerializeField]
    private GameObject roomMaintenanceSlotPrefab = null;
    [SerializeField]
    private TextMeshProUGUI roomsLeftText = null;
    [SerializeField]
    private SOCacheLoader cacheLoader = null;
    [SerializeField]
    private SoundManager soundManager = null;

    /// <summary>
    /// Index i holds the slot for floor i; TaskOnClick and AddStaffMaintenanceRoomSlotPanel index
    /// it by floor index.
    /// </summary>
    public List<GameObject> roomPanelSlots = null;

    [Header("Sprites")]
    [SerializeField]
    private Sprite roomSlotButton = null;
    [SerializeField]
    private Sprite roomSlotButtonPressed = null;
    [SerializeField]
    private Sprite roomSlotButtonPressedGreen = null;

    /// <summary>
    /// Staff whose assignments are being edited; set by SetStaffIDOnSlot and resolved to a list
    /// position by GetStaffDataIndex.
    /// </summary>
    private int staffIDSelected = 0;
    private int roomSlotCount = 0;

    /// <summary>
    /// Count of 999 entries left in the selected staff's floorMaintained list; recomputed on
    /// opening, then moved by one per click.
    /// </summary>
    private int roomLeftCounter = 0;

    void Start()
    {
    }

    /// <summary>
    /// Hidden room types still get a slot (deactivated rather than skipped) so child index keeps
    /// matching floor index.
    /// </summary>
    public void InitializeRoomSlots()
    {
        List<Floor> floorData = saveLoadData.playerData.floors;

        for (int i = 0; i < floorData.Count; i++)
        {
            GameObject newRoom = Instantiate(roomMaintenanceSlotPrefab);
            newRoom.transform.parent = roomSlotPanel.transform;
            newRoom.name = floorData[i].room.roomName;

            // Assigning transform.parent keeps the world scale, so the local scale is reset to 1
            // to match the panel.
            newRoom.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            if (floorData[i].room.roomType == RoomType.None || floorData[i].room.roomType == RoomType.UtilityRoom)
            {
                newRoom.SetActive(false);
            }
        }
        AddRoomSlotButtonToAListener();
    }

    private void AddRoomSlotButtonToAListener()
    {
        for (int i = 0; i < roomSlotPanel.transform.childCount; i++)
        {
            GameObject newSlot = roomSlotPanel.transform.GetChild(i).gameObject;
            roomPanelSlots.Add(newSlot);

            // Per-iteration copy; a C# for-loop variable is shared by all closures, so capturing i
            // would give every button the final value.
            int tempi = i;
            roomPanelSlots[i].GetComponent<Button>().onClick.AddListener(delegate { TaskOnClick(tempi); });
        }
    }

    /// <summary>
    /// Example: floorMaintained [999, 999], counter 2, click slot 3 gives [3, 999], counter 1, and
    /// floor 3 gets this staff's ID. Clicking slot 3 again restores [999, 999] and counter 2. With
    /// counter 0 and an unowned slot, neither branch runs and only the saves happen.
    /// </summary>
    private void TaskOnClick(int roomSlotIndex)
    {
        // GetStaffDataIndex returns 0 when no ID matches, so an unknown selection edits the first
        // staff entry.
        Staff staffData = staffSaveLoadData.staffData.staff[GetStaffDataIndex()];
        List<Floor> floorData = saveLoadData.playerData.floors;

        if (staffData.staffID == floorData[roomSlotIndex].room.staffID_MaintenanceRoom)
        {
            soundManager.PlayLikeOrRetweetSFX();

            roomLeftCounter++;
            roomsLeftText.text = "Rooms left: " + roomLeftCounter;

            roomPanelSlots[roomSlotIndex].GetComponent<Image>().sprite = roomSlotButton;

            List<int> floorMaintained = staffData.floorMaintained;
            for (int i = 0; i < floorMaintained.Count; i++)
            {
                if (floorMaintained[i] == roomSlotIndex)
                {
                    floorMaintained[i] = 999;
                    floorData[roomSlotIndex].room.staffID_MaintenanceRoom = 0;
                    ResetStaffPotraitRoomSlot(roomSlotIndex);
                    break;
                }
            }
            // The counter is at least 1 here, so unassigned slots get full brightness again.
            EnableRoomSlotsNotSelected();
        }
        else if(roomLeftCounter > 0)
        {
            soundManager.PlayLikeOrRetweetSFX();

            roomLeftCounter--;
            roomsLeftText.text = "Rooms left: " + roomLeftCounter;

            roomPanelSlots[roomSlotIndex].GetComponent<Image>().sprite = roomSlotButtonPressedGreen;

            List<int> floorMaintained = staffData.floorMaintained;
            for (int i = 0; i < floorMaintained.Count; i++)
            {
                // 999 marks a free entry; only the first one is filled.
                if (floorMaintained[i] == 999)
                {
                    floorMaintained[i] = roomSlotIndex;
                    floorData[roomSlotIndex].room.staffID_MaintenanceRoom = staffData.staffID;
                    EnableStaffPotraitRoomSlot(roomSlotIndex);
                    break;
                }
            }
            // Dimmed slots stay interactable; further clicks on them fall through both branches.
            if (roomLeftCounter == 0)
            {
                DisableRoomSlotsNotSelected();
            }
        }
        // Both saves run on every click, even one that changed nothing.
        saveLoadData.SaveData();
        staffSaveLoadData.SaveEmployeeData();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            print(roomLeftCounter);
        }
    }

    public void LeftStaffMaintenanceAssignButton()
    {
        soundManager.PlaySelectMenuSFX();
        staffMaintenanceCanvas.SetActive(true);
        // Must run before UpdateRoomSlotPanels, which reads the staff found through
        // staffIDSelected.
        SetStaffIDOnSlot(0);

        UpdateRoomSlotPanels();
    }

    public void RightStaffMaintenanceAssignButton()
    {
        soundManager.PlaySelectMenuSFX();
        staffMaintenanceCanvas.SetActive(true);
        SetStaffIDOnSlot(1);

        UpdateRoomSlotPanels();
    }

    /// <summary>
    /// Undoes the greying and disabling left from the previously shown staff member.
    /// </summary>
    private void ResetRoomSlotPanel()
    {
        for (int i = 0; i < roomSlotPanel.transform.childCount; i++)
        {
            Transform roomSlot = roomSlotPanel.transform.GetChild(i);
            roomSlot.GetComponent<Button>().interactable = true;
            roomSlot.GetComponent<Image>().sprite = roomSlotButton;
            roomSlot.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Assigned rooms owned by the selected staff get the green border. Rooms owned by anyone else
    /// turn grey and non-interactable, so they cannot be taken. Unassigned rooms keep the reset
    /// look.
    /// </summary>
    private void EnableOrDisableRoomSlot()
    {
        List<Floor> floorData = saveLoadData.playerData.floors;
        int staffIDToCheck = staffSaveLoadData.staffData.staff[GetStaffDataIndex()].staffID;

        for (int i = 0; i < floorData.Count; i++)
        {
            if (floorData[i].room.staffID_MaintenanceRoom != 0)
            {
                Transform roomSlot = roomSlotPanel.transform.GetChild(i);

                if (staffIDToCheck == floorData[i].room.staffID_MaintenanceRoom)
                {
                    SetRoomButtonToNormalPressedGreenBorderButton(i);
                }
                else
                {
                    SetRoomButtonToDarkGrey(i);
                }
            }
        }
    }

    /// <summary>
    /// Order matters: reset, owner styling, visibility, names and portraits, then the rooms-left
    /// count and tint. floorData is indexed by child index, so there must be at least as many
    /// floors as slots.
    /// </summary>
    private void UpdateRoomSlotPanels()
    {
        List<Floor> floorData = saveLoadData.playerData.floors;
        Staff staffData = staffSaveLoadData.staffData.staff[GetStaffDataIndex()];

        ResetRoomSlotPanel();
        EnableOrDisableRoomSlot();

        for (int i = 0; i < roomSlotPanel.transform.childCount; i++)
        {
            Transform roomSlot = roomSlotPanel.transform.GetChild(i);
            if (floorData[i].room.roomType == RoomType.None || floorData[i].room.roomType == RoomType.UtilityRoom)
            {
                roomSlot.gameObject.SetActive(false);
            }
            else
            {
                roomSlot.gameObject.SetActive(true);

                roomSlot.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = floorData[i].room.roomName;
                roomSlot.name = floorData[i].room.roomName;

                if(floorData[i].room.staffID_MaintenanceRoom != 0)
                {
                    EnableStaffPotraitRoomSlot(i);
                }
                else
                {
                    ResetStaffPotraitRoomSlot(i);
                }
            }
        }

        // Example: floorMaintained [4, 999, 999] gives 2 rooms left.
        roomLeftCounter = 0;
        for (int i = 0; i < staffData.floorMaintained.Count; i++)
        {
            if(staffData.floorMaintained[i] == 999)
            {
                roomLeftCounter++;
            }
        }

        roomsLeftText.text = "Rooms left: " + roomLeftCounter;

        if(roomLeftCounter == 0)
        {
            DisableRoomSlotsNotSelected();
        }
        else
        {
            EnableRoomSlotsNotSelected();
        }
    }

    public void CloseStaffMaintenanceCanvasButton()
    {
        soundManager.PlayCancelMenuSFX();
        staffMaintenanceCanvas.SetActive(false);
    }

    /// <summary>
    /// Builds the slot for the last floor in the list, so it must be called once right after a
    /// floor is appended. Visibility by room type is left to UpdateRoomSlotPanels on the next
    /// opening.
    /// </summary>
    public void AddStaffMaintenanceRoomSlotPanel()
    {
        List<Floor> floorData = saveLoadData.playerData.floors;

        GameObject newRoom = Instantiate(roomMaintenanceSlotPrefab);
        newRoom.transform.parent = roomSlotPanel.transform;
        // Declared per call, so each listener keeps its own value.
        int slotIndex = floorData.Count - 1;
        newRoom.name = floorData[slotIndex].room.roomName;

        roomPanelSlots.Add(newRoom);
        // roomPanelSlots[slotIndex] is newRoom only when the list held exactly one slot per
        // earlier floor.
        roomPanelSlots[slotIndex].GetComponent<Button>().onClick.AddListener(delegate { TaskOnClick(slotIndex); });

        newRoom.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
    }

    private void SetStaffIDOnSlot(int LeftOrRight)
    {
        List<Floor> floorData = saveLoadData.playerData.floors;
        // LeftOrRight (0 or 1) picks one of the two staff IDs on the currently selected floor's
        // room.
        staffIDSelected = floorData[FloorDataHandler.currentFloorSelected].room.staffID[LeftOrRight];
    }

    /// <summary>
    /// Linear search by staff ID; returns 0 on no match rather than failing.
    /// </summary>
    private int GetStaffDataIndex()
    {
        List<Staff> staffData = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffData.Count; i++)
        {
            if (staffData[i].staffID == staffIDSelected)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns an empty string when no staff has the ID, for example for an unassigned room's ID of
    /// 0.
    /// </summary>
    private string GetStaffName(int newStaffID)
    {
        List<Staff> staffData = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffData.Count; i++)
        {
            if (staffData[i].staffID == newStaffID)
            {
                return staffData[i].staffName;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// The sprite is matched by staff name against the misc cache, not by ID; returns null when no
    /// name matches.
    /// </summary>
    private Sprite GetMiscStaffSprite(int floorIndex)
    {
        int staffID = saveLoadData.playerData.floors[floorIndex].room.staffID_MaintenanceRoom;
        string staffName = GetStaffName(staffID);
        for (int i = 0; i < cacheLoader.miscSoCache.Length; i++)
        {
            if (cacheLoader.miscSoCache[i].staffName == staffName)
            {
                return cacheLoader.miscSoCache[i].sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// The portrait is the first child of the first child of the slot's second child; alpha 0 hides
    /// it and leaves the sprite unchanged.
    /// </summary>
    private void ResetStaffPotraitRoomSlot(int floorIndex)
    {
        Transform roomSlot = roomSlotPanel.transform.GetChild(floorIndex);

        roomSlot.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().color = new
        Color(1f, 1f, 1f, 0f);
    }

    /// <summary>
    /// Alpha is set to 1 even when GetMiscStaffSprite returns null.
    /// </summary>
    private void EnableStaffPotraitRoomSlot(int floorIndex)
    {
        Transform roomSlot = roomSlotPanel.transform.GetChild(floorIndex);

        roomSlot.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().color = new
        Color(1f, 1f, 1f, 1f);

        roomSlot.transform.GetChild(1).transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().sprite =
            GetMiscStaffSprite(floorIndex);
    }

    /// <summary>
    /// The 0.7 grey tint, pressed sprite and disabled button mark a room taken by another staff
    /// member.
    /// </summary>
    private void SetRoomButtonToDarkGrey(int slotIndex)
    {
        Transform slot = roomSlotPanel.transform.GetChild(slotIndex);
        slot.GetComponent<Button>().interactable = false;
        slot.GetComponent<Image>().sprite = roomSlotButtonPressed;
        slot.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
    }

    /// <summary>
    /// Leaves interactable unchanged; ResetRoomSlotPanel has already enabled it.
    /// </summary>
    private void SetRoomButtonToNormalPressedGreenBorderButton(int slotIndex)
    {
        Transform slot = roomSlotPanel.transform.GetChild(slotIndex);
        slot.GetComponent<Image>().sprite = roomSlotButtonPressedGreen;
        slot.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// Only unassigned rooms are dimmed; the green-bordered and other-owner slots keep their
    /// styling.
    /// </summary>
    private void DisableRoomSlotsNotSelected()
    {
        List<Floor> floorData = saveLoadData.playerData.floors;

        for (int i = 0; i < floorData.Count; i++)
        {
            if(floorData[i].room.staffID_MaintenanceRoom == 0)
            {
                Transform roomSlot = roomSlotPanel.transform.GetChild(i);
                roomSlot.GetComponent<Image>().color = new Color(0.7f, 0.7f, 0.7f, 1f);
            }
        }
    }

    /// <summary>
    /// Rooms owned by other staff are skipped by the zero check, so they stay grey.
    /// </summary>
    private void EnableRoomSlotsNotSelected()
    {
        List<Floor> floorData = saveLoadData.playerData.floors;

        for (int i = 0; i < floorData.Count; i++)
        {
            if (floorData[i].room.staffID_MaintenanceRoom == 0)
            {
                Transform roomSlot = roomSlotPanel.transform.GetChild(i);
                roomSlot.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }
}
