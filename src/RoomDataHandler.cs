/*
 * Keeps one floor's room object in step with its saved Room data and its RoomSO asset: sprite,
 * light graphic, name and floor labels, staff portraits and star rank. The object's name is parsed
 * as its floor number, which indexes saveLoadData.playerData.floors.
 * UpdateRoomDataDuringGameRunning is the entry point when a room changes during play. It attaches
 * any special behaviour, refreshes stats and save data, reloads the RoomSO from Resources, then
 * redraws the visuals. Start only redraws the staff and star icons from the existing save.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class RoomDataHandler : MonoBehaviour
{
    [Header("Gamobject")]
    [SerializeField] private SpriteRenderer spriteRenderer; //This is a reference of the sprite renderer of this prefab (room)
    /// <summary>
    /// Overwritten in Start with the FloorDataHandler found in a parent.
    /// </summary>
    [SerializeField] private FloorDataHandler floorDataHandler;
    [SerializeField] private GameObject topLayerElevator;
    public TextMeshProUGUI roomNameText; // This is a reference of the text component in this prefab (room)
    public RoomSO room; //This is a reference of the scriptable object assigned to this prefab (room)
    private const string scriptableObjectPath = "ScriptableObjects/Rooms"; //This is the path to access all the scriptable object of the rooms

    [Header("Staff Icon")]
    [SerializeField] private GameObject staffInfo;
    [SerializeField] private UnityEngine.UI.Image leftPotrait;
    [SerializeField] private UnityEngine.UI.Image rightPotrait;

    [Header("Rank")]
    [SerializeField] private GameObject starHolder;
    public GameObject upgradeButton;

    [Header("Staff Requirement")]
    public List<JobTitle> staffRequired;

    private SaveLoadData saveLoadData;
    private void Start()
    {
        // Must run first: saveLoadData is read through floorDataHandler, and both icon methods
        // read saveLoadData.
        AttachComponentsToGameobject();
        saveLoadData = floorDataHandler.saveLoadData;
        EnableOrDisableStaffIcon(); //Check If Need Staff Icon Displayed
        EnableOrDisableStarIcon();
    }

    private void AttachComponentsToGameobject()
    {
        try
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        catch { }

        floorDataHandler = GetComponentInParent<FloorDataHandler>();
    }

    /// <summary>
    /// This Function is for  when the game is running (not at start) and used to [Update the data for each  room (double click on ap room) and if there is special logic attached for any of the rooms attach them into room as well if any]
    /// </summary>
    /// <param name="newRoomName">Room Name sent by Player</param>
    /// <param name="newRoomType">Room Type sent by Player</param>
    /// <param name="newIsOccupied">Flag to indicate whether or not the room is occuoied</param>
    public void UpdateRoomDataDuringGameRunning(string newRoomName, RoomType newRoomType, bool newIsOccupied)
    {
        // Order matters here. The stamina component is added before UpdateRoomStatsData looks it
        // up, and stats use the saved rank before SaveRoomData runs. The RoomSO reload must also
        // come before the sprite and UI redraw that reads it.
        CheckIfAttachingSpecialScript(newRoomName);
        UpdateRoomStatsData(FloorDataHandler.currentFloorSelected, newRoomName);
        SaveRoomData(newRoomName, newRoomType, newIsOccupied);
        UpdateRoomScriptableObject(newRoomName);
        UpdateRoomSpriteAndUI(newRoomName);
        EnableOrDisableStarIcon();
        floorDataHandler.AdjustFameStats();
    }

    private void CheckIfAttachingSpecialScript(string newRoomName)
    {
        // Break-style rooms get a periodic stamina refill and teaching-style rooms get a case
        // countdown; other names get neither. A component is added on every matching call.
        if (newRoomName == "Break Room" || newRoomName == "Nurse Station" || newRoomName == "Doctors Lounge" || newRoomName == "Ultimate Break Room")
        {
            gameObject.AddComponent<RoomStaminaCounterHandler>();
        }
        else if (newRoomName == "Teaching Room" || newRoomName == "Teaching Room 2" || newRoomName == "Library" || newRoomName == "Computer Room")
        {
            gameObject.AddComponent<TeachingRoomDataHandler>();
        }
    }

    /// <summary>
    /// Copies the RoomSO stats for the saved rank into the saved room; ranks are 1-based, so rank 3
    /// reads roomStats[2]. "Construction" leaves the stats untouched, and only built rooms also
    /// push the new stamina interval to the stamina handler.
    /// </summary>
    public void UpdateRoomStatsData(int floorNumber, string roomName)
    {
        var room = saveLoadData.playerData.floors[floorNumber].room;
        if (roomName != "EmptyFloor" && roomName != "Construction")
        {
            room.roomStats = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + roomName)
                                      .roomStats[room.rank - 1];
            UpdateStaminaCounterForBreakRoom(roomName, room.roomStats);
        }
        else if (roomName == "EmptyFloor")
        {
            room.roomStats = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + roomName)
                                      .roomStats[room.rank - 1];
        }
    }

    private void UpdateStaminaCounterForBreakRoom(string checkRoomName, RoomStats newRoomStats)
    {
        if (checkRoomName == "Break Room" || checkRoomName == "Nurse Station" || checkRoomName == "Doctors Lounge" || checkRoomName == "Ultimate Break Room")
        {
            // Only the cached interval changes; the running countdown picks it up the next time it
            // restarts.
            GetComponent<RoomStaminaCounterHandler>().staffStaminaCounterCache = newRoomStats.plusStaminaCounter;
        }
    }

    private void SaveRoomData(string roomName, RoomType newRoomType, bool newIsOccupied)
    {
        saveLoadData.SaveData(FloorDataHandler.currentFloorSelected, roomName, newRoomType, newIsOccupied);
    }

    private void UpdateRoomScriptableObject(string roomName)
    {
        // Replaces the room field with the asset named after the room, which the later staff,
        // sprite and light steps read.
        room = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + roomName);
        UpdateRoomJobRequired();
    }

    public void UpdateRoomJobRequired()
    {
        // staffRequired is written by index, not grown, so it must already hold at least as many
        // entries as the asset's array.
        for (int i = 0; i < room.staffRequired.Length; i++)
        {
            staffRequired[i] = room.staffRequired[i];
        }
    }

    /// <summary>
    /// Redraws the room from the RoomSO. For Reception, Ultimate Break Room and Computer Room it
    /// also forces the saved room to rank 5 with every furniture slot built, saves, and respawns
    /// built furniture across all saved floors. Reception always edits floor 0, while the other two
    /// edit the selected floor. The lighting check always uses this object's own floor number.
    /// </summary>
    public void UpdateRoomSpriteAndUI(string roomName)
    {
        spriteRenderer.sprite = room.sprite;
        AttachRoomLightGraphic();
        UpdateFloorUIValue(roomName);

        var displayFloorNumber = int.Parse(gameObject.name);
        if (roomName == "Reception")
        {
            // This local is the saved Room, not the RoomSO held in the room field.
            var room = saveLoadData.playerData.floors[0].room;
            room.rank = 5;
            for (int i = 0; i < room.furnitures.Length; i++)
            {
                room.furnitures[i].isBuild = true;
            }
            saveLoadData.SaveData();
            floorDataHandler.GetComponent<FurnitureBuilderHandler>().InstantiateFurnitureUponStartingGame();
        }
        else if (roomName == "Ultimate Break Room")
        {
            var room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
            room.rank = 5;
            for (int i = 0; i < room.furnitures.Length; i++)
            {
                room.furnitures[i].isBuild = true;
            }
            saveLoadData.SaveData();
            floorDataHandler.GetComponent<FurnitureBuilderHandler>().InstantiateFurnitureUponStartingGame();
        }
        else if (roomName == "Computer Room")
        {
            var room = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;
            room.rank = 5;
            for (int i = 0; i < room.furnitures.Length; i++)
            {
                room.furnitures[i].isBuild = true;
            }
            saveLoadData.SaveData();
            floorDataHandler.GetComponent<FurnitureBuilderHandler>().InstantiateFurnitureUponStartingGame();
        }
        floorDataHandler.CheckRoomOccupancyForLightingSwitches(displayFloorNumber);
    }

    /// <summary>
    /// This function is for Updating the Floor Room Text UI to display the current floor room's content
    /// </summary>
    /// <param name="roomName">The room name that is to be displayed</param>
    public void UpdateFloorUIValue(string roomName)
    {
        // Reads the floor price from whichever SaveLoadData is found in the scene, not from the
        // saveLoadData field.
        SaveLoadData dataController = FindObjectOfType<SaveLoadData>();
        int price = dataController.playerData.floorPrice;
        if (roomName == "Construction")
        {
            // Example: a price of 250000 shows as "Floor Cost $250K".
            roomNameText.text = "Floor Cost $" + FormatNumber(price);
            EnableOrDisableStaffInfo(false);
        }
        else if (roomName == "EmptyFloor")
        {
            roomNameText.text = string.Empty;
            EnableOrDisableStaffInfo(false);
        }
        else
        {
            EnableOrDisableStaffInfo(true);
            roomNameText.text = roomName;
            // Long names are shortened or spaced to fit the label. Branches that only change the
            // text leave fontSize at whatever an earlier call set, and the font-size branches keep
            // the full name.
            if (roomName == "Psychologist Room")
            {
                roomNameText.text = "Psych      Room";
            }
            else if (roomName == "Paediatrics")
            {
                roomNameText.text = "Paed";
            }
            else if (roomName == "Gynaecology")
            {
                roomNameText.text = "Gynae";
            }
            else if (roomName == "Physiotherapy")
            {
                roomNameText.text = "Physio";
            }
            else if (roomName == "Orthopaedic")
            {
                roomNameText.text = "Ortho";
            }
            else if (roomName == "XRay Room")
            {
                roomNameText.text = "X-Ray       Room";
            }
            else if (roomName == "Gastrocopy" || roomName == "Ultrasound Scan Room" || roomName == "Convenience Store")
            {
                roomNameText.GetComponent<TextMeshProUGUI>().fontSize = 5f;
            }
            else if (roomName == "Male Toilet")
            {
                roomNameText.text = "Male    Toilet";
            }
            else if (roomName == "Doctors Lounge")
            {
                roomNameText.text = "Doctor's Lounge";
            }
            else if (roomName == "Ophthalmology")
            {
                roomNameText.text = "Ophthal";
            }
            else if (roomName == "Nurse Station")
            {
                roomNameText.text = "Nurses Station";
            }
            else if (roomName == "Mammogram Room")
            {
                roomNameText.text = "Mammo Room";
            }
            else if (roomName == "Gastroscopy")
            {
                roomNameText.GetComponent<TextMeshProUGUI>().fontSize = 5.1f;
            }
            else if (roomName == "Accounting Room")
            {
                roomNameText.GetComponent<TextMeshProUGUI>().fontSize = 5.6f;
            }
            else if (roomName == "Audiometry")
            {
                roomNameText.GetComponent<TextMeshProUGUI>().fontSize = 5.5f;
            }
            else if (roomName == "Optometry")
            {
                roomNameText.GetComponent<TextMeshProUGUI>().fontSize = 5.8f;
            }
            else
            {
                // Any other name resets the label to the default size of 6.
                roomNameText.GetComponent<TextMeshProUGUI>().fontSize = 6f;
            }
        }
        UpdateFloorTextUI();
    }

    /// <summary>
    /// Writes the object name, which is the floor number, into the label at child 3 of child 4.
    /// </summary>
    private void UpdateFloorTextUI()
    {
        //Floor Number
        transform.GetChild(4).transform.GetChild(3).GetComponent<TextMeshProUGUI>().text = gameObject.name;
    }

    public void AttachRoomLightGraphic()
    {
        // Child 7 of the room object shows the light sprite of the current RoomSO.
        transform.GetChild(7).GetComponent<SpriteRenderer>().sprite = room.lightSprite;
    }

    /// <summary>
    /// A staff ID of 0 marks an empty slot. The two portraits mirror slots 0 and 1 of the saved
    /// staffID array, so that array needs at least two entries.
    /// </summary>
    public void EnableOrDisableStaffIcon()
    {
        var index = int.Parse(gameObject.name);
        var staffData = saveLoadData.playerData.floors[index].room.staffID;
        if (staffData[0] == 0)
        {
            leftPotrait.sprite = floorDataHandler.staffOff;
        }
        else if (staffData[0] != 0)
        {
            leftPotrait.sprite = floorDataHandler.staffOn;
        }

        if (staffData[1] == 0)
        {
            rightPotrait.sprite = floorDataHandler.staffOff;
        }
        else if (staffData[1] != 0)
        {
            rightPotrait.sprite = floorDataHandler.staffOn;
        }
    }

    /// <summary>
    /// Shows one to five stars for the saved rank on built rooms and hides the holder for
    /// "EmptyFloor" and "Construction". A rank outside 1 to 5 leaves the holder shown with its
    /// previous sprite.
    /// </summary>
    public void EnableOrDisableStarIcon()
    {
        var floorNumber = int.Parse(gameObject.name);
        var room = saveLoadData.playerData.floors[floorNumber].room;
        var roomName = room.roomName;
        var rank = room.rank;
        if (roomName != "EmptyFloor" && roomName != "Construction")
        {
            starHolder.gameObject.SetActive(true);
            switch (rank)
            {
                case 1:
                    starHolder.GetComponent<SpriteRenderer>().sprite = floorDataHandler.star1;
                    break;
                case 2:
                    starHolder.GetComponent<SpriteRenderer>().sprite = floorDataHandler.star2;
                    break;
                case 3:
                    starHolder.GetComponent<SpriteRenderer>().sprite = floorDataHandler.star3;
                    break;
                case 4:
                    starHolder.GetComponent<SpriteRenderer>().sprite = floorDataHandler.star4;
                    break;
                case 5:
                    starHolder.GetComponent<SpriteRenderer>().sprite = floorDataHandler.star5;
                    break;
                default:
                    break;
            }
        }
        else if (roomName == "EmptyFloor" || roomName == "Construction")
        {
            starHolder.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Grays out the upgrade button, makes it non-interactable and labels it MAX.
    /// </summary>
    private void DisableUpgradeButton()
    {
        upgradeButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
        Color newGrayColor = new Color(0.5f, 0.5f, 0.5f, 1);
        upgradeButton.GetComponent<UnityEngine.UI.Image>().color = newGrayColor;
        upgradeButton.GetComponentInChildren<TextMeshProUGUI>().text = "MAX";
    }

    public void DisableTopLayerElevator()
    {
        topLayerElevator.SetActive(false);
    }

    public void EnableTopLayerElevator()
    {
        topLayerElevator.SetActive(true);
    }

    public void EnableOrDisableStaffInfo(bool isActive)
    {
        staffInfo.SetActive(isActive);
    }

    #region Helper Function
    //This function formats the number given and make it read able in the game
    private string FormatNumber(int num)
    {
        // Values of 100000 or more are integer-divided by 1000 and tagged K, repeating while the
        // result is still that large. So 250000 becomes "250K" and 1234567 becomes "1,234K".
        // Smaller values only get group separators, so 99999 shows as "99,999".
        if (num >= 100000)
        {
            return FormatNumber(num / 1000) + "K";
        }

        return num.ToString("#,0");
    }
    #endregion
}
