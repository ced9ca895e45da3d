/*
 * Builds and maintains the hospital's stack of floor objects so they match the saved floor list,
 * and handles the popup flow for buying a new floor. On Start it gathers the scene's floor
 * children, adds construction placeholders for any extra saved floors, and gives each floor its
 * room asset and helper components. It then spawns the escalator characters between floors, sets
 * each floor's lighting, and recomputes fame and income. Buying a floor runs through
 * OpenBuildFloorPopupCanvas and then BuildFloorYesButton or BuildFloorNoButton, which set and
 * clear the shared isInMenu flags on CameraHandler and TouchInputController. Across the whole
 * class, the index in rooms, the index in saveLoadData.playerData.floors and the number in each
 * floor object's name all refer to the same floor.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using BitBenderGames;
using UnityEngine.UI;

public class FloorDataHandler : MonoBehaviour
{
    /// <summary>
    /// Floor GameObjects indexed by floor number. Start fills it, first from the scene's children
    /// and then from instantiated placeholders, so rooms[i] always pairs with playerData.floors[i].
    /// </summary>
    public List<GameObject> rooms;
    public GameObject wardRooms;

    [SerializeField] private GameObject constructionFloorPrefab;

    [SerializeField] private TopMenuControlHandler topMenuControlHandler;

    [SerializeField] private SoundManager soundManager;

    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData;
    [SerializeField] private MilestoneDataHandler milestoneDataHandler;

    [SerializeField] private SOCacheLoader soCacheLoader;

    [SerializeField] private TutorialControlHandler tutorialControlHandler;
    [SerializeField] private TextMeshProUGUI fameText;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler;

    [SerializeField] private GameObject floorPoof;

    public PerksControlHandler perksControlHandler;
    public StaffDisplayControlHandler staffDisplayControlHandler;
    public CurrencyManager moneyManager;
    public Variables variables;
    public StaffPassiveController staffPassiveController;

    [Header("Skins")]
    [SerializeField] private Sprite topFloorElevatorSprite;
    [SerializeField] private Sprite otherFloorElevatorSprite;
    [SerializeField] private SkinsControlHandler skinsControlHandler;

    [Header("Data")]
    public SaveLoadData saveLoadData;
    public WardSaveLoadData wardSaveLoadData;
    public StaffSaveLoadData staffSaveLoadData;
    public PatientSaveLoadData patientSaveLoadData;
    public MailSaveLoadData mailSaveLoadData;

    [Header("Constructor")]
    [SerializeField] private ConstructorHandler constructionHandler;

    [Header("Staff")]
    public Sprite staffOn;
    public Sprite staffOff;

    [Header("Popup")]
    [SerializeField] private GameObject buildFloorPopupCanvas;
    [SerializeField] private TextMeshProUGUI buildFloorCostText;
    [SerializeField] private GameObject errorPopupCanvas;
    [SerializeField] private TextMeshProUGUI errorPopupText;

    [Header("TBD")]
    public GameObject TBDPatientHolder;
    public GameObject TBDDeliveryManHolder;
    public GameObject TBDConsumerHolder;

    [Header("Mail")]
    public MailControlHandler mailControlHandler;

    /// <summary>
    /// Static, so every instance shares it. OpenBuildFloorPopupCanvas compares it against tutorial
    /// thresholds.
    /// </summary>
    public static int currentFloorSelected;

    public static HospitalType currentHospitalTypeSelected;

    public static int currentEmployeeTabSelected;

    [Header("Hooman Escalator")]
    [SerializeField] private GameObject escalatorHooman;
    [SerializeField] private GameObject escalatorHoomanParent;

    [Header("Sound")]
    [SerializeField] private AudioSource hospitalAmbientSound;
    [SerializeField] private AudioSource airAmbientSound;

    [Header("Emote Sprites")]
    public Sprite energeticEM;

    [Header("Room UI Sprites")]
    public Sprite star1;
    public Sprite star2;
    public Sprite star3;
    public Sprite star4;
    public Sprite star5;

    /// <summary>
    /// Order matters here. rooms must be filled before the room data pass indexes rooms[i].
    /// Lighting and fame both read the floors that the earlier steps set up.
    /// </summary>
    void Start()
    {
        AddRoomsIntoList();
        UpdateRoomDataAndDisplayUponStartingGame();
        GetComponent<FurnitureBuilderHandler>().InstantiateFurnitureUponStartingGame();
        UpdateRoomAndFurnitureSpriteLighting();
        AdjustFameStats();
    }

    public void ProcessAmbientSound()
    {
    }
    /// <summary>
    /// Renames each child to its index. Later lookups by floor number, such as the TBD holder name
    /// checks in TurnOnOrOffFloorLight, compare names against floorNumber.ToString().
    /// </summary>
    void AddRoomsIntoList()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            rooms.Add(transform.GetChild(i).gameObject);
            transform.GetChild(i).gameObject.name = i.ToString();
        }
    }

    /// <summary>
    /// Appends a construction floor to the saved list and saves it, then sets the elevator
    /// graphics. EditTopFloorElevatorGraphic treats the last entry of rooms as the top floor, so
    /// the new floor's object must already be in rooms before this call.
    /// </summary>
    public void CreateNewFloor()
    {
        Floor newFloor = new Floor(Floor.level, new Room("Construction", RoomType.None, false));

        EditTopFloorElevatorGraphic();
        EditBelowTopFloorElevatorGraphic();

        saveLoadData.playerData.floors.Add(newFloor);
        saveLoadData.SaveData();

        skinsControlHandler.UpdateNewFloorRooftopPosition();
        constructionHandler.UpdateAllConstructorPositionDuringGameScene();

        // The two calls extend the pattern that Start builds. Example: once the count reaches 5,
        // an up escalator goes on floor 3 and a down escalator on floor 2, which matches what
        // Start would spawn for 5 floors.
        SpawnHoomanEscalator(saveLoadData.playerData.floors.Count - 2, true);
        SpawnHoomanEscalator(saveLoadData.playerData.floors.Count - 3, false);
    }

    /// <summary>
    /// Creates one escalator character with a random sprite from soCacheLoader.allSoCache and names
    /// it after its floor index. Up escalators sit at y = -3.55 + i * offset and down escalators
    /// 2.4 units higher, at -1.15 + i * offset. Both are parented under escalatorHoomanParent.
    /// </summary>
    void SpawnHoomanEscalator(int i, bool isUp)
    {
        GameObject spawnedEscalator = Instantiate(escalatorHooman);
        spawnedEscalator.GetComponent<SpriteRenderer>().sprite = soCacheLoader.allSoCache[Random.Range(0, soCacheLoader.allSoCache.Length)].sprite;
        spawnedEscalator.name = i.ToString();

        if (isUp)
        {
            spawnedEscalator.transform.position = new Vector2(-1.9f, -3.55f + (i * ConstVariable._newFloorYOffset));
        }
        else if (!isUp)
        {
            spawnedEscalator.transform.position = new Vector2(-1.9f, -1.15f + (i * ConstVariable._newFloorYOffset));
            // The prefab's EscalatorMovementController is only changed for down escalators. Up
            // ones keep the prefab's isUp value.
            spawnedEscalator.GetComponent<EscalatorMovementController>().isUp = false;
        }

        spawnedEscalator.transform.parent = escalatorHoomanParent.transform;
    }

    /// <summary>
    /// The placeholders are added before the loop so rooms has an entry for every saved floor.
    /// </summary>
    void UpdateRoomDataAndDisplayUponStartingGame()
    {
        List<Floor> floors = saveLoadData.playerData.floors;

        AddPlaceholderFloorBasedOnLoadFile(floors);

        for (int i = 0; i < floors.Count; i++)
        {
            // Loads the RoomSO asset named after the saved room name. If no asset has that name,
            // roomSO is null and the roomSO.sprite access below fails.
            RoomSO roomSO = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + floors[i].room.roomName);
            RoomDataHandler roomDataHandler = rooms[i].GetComponent<RoomDataHandler>();

            string roomName = floors[i].room.roomName;

            // These name checks pick which extra component a floor gets, so a room renamed in data
            // must be renamed here too.
            if (roomName == "Break Room" || roomName == "Nurse Station" || roomName == "Doctors Lounge" || roomName == "Ultimate Break Room")
            {
                rooms[i].gameObject.AddComponent<RoomStaminaCounterHandler>();
            }
            else if (roomName == "Teaching Room" || roomName == "Teaching Room 2" || roomName == "Library" || roomName == "Computer Room")
            {
                rooms[i].gameObject.AddComponent<TeachingRoomDataHandler>();
            }

            roomDataHandler.room = roomSO;
            rooms[i].GetComponent<SpriteRenderer>().sprite = roomSO.sprite;
            roomDataHandler.AttachRoomLightGraphic();
            roomDataHandler.UpdateRoomJobRequired();

            roomDataHandler.UpdateFloorUIValue(roomSO.roomName);

            // Spawns escalators for floors 0 to Count-2 and skips the top floor. Down escalators
            // skip floor 0 and floor Count-2. Example with 5 floors: up escalators on 0, 1, 2 and
            // 3, down escalators on 1 and 2.
            if (i < floors.Count - 1)
            {
                SpawnHoomanEscalator(i, true);
                if (i != 0 && i != floors.Count - 2)
                {
                    SpawnHoomanEscalator(i, false);
                }
            }
        }
        EditTopFloorElevatorGraphic();
    }

    /// <summary>
    /// Only stores the sprites. They show up the next time EditTopFloorElevatorGraphic or
    /// EditBelowTopFloorElevatorGraphic runs.
    /// </summary>
    public void UpdateTopAndOtherFloorEscalator(Sprite newOtherFloor, Sprite newTopFloor)
    {
        otherFloorElevatorSprite = newOtherFloor;
        topFloorElevatorSprite = newTopFloor;
    }

    public void UpdateRoomAndFurnitureSpriteLighting()
    {
        List<Floor> floors = saveLoadData.playerData.floors;

        for (int i = 0; i < floors.Count; i++)
        {
            CheckRoomOccupancyForLightingSwitches(i);
        }
    }

    /// <summary>
    /// Changes nothing when the room is unoccupied or staffID is empty. Each empty slot (ID 0)
    /// turns the light off, and the first non-zero ID turns it on and returns. Example: [0, 5]
    /// turns it off, then on, so the light ends on. [0, 0] leaves it off.
    /// </summary>
    public void CheckRoomOccupancyForLightingSwitches(int floorNumber)
    {
        Room room = saveLoadData.playerData.floors[floorNumber].room;

        if (room.isOccupied)
        {
            for (int i = 0; i < room.staffID.Length; i++)
            {
                int IDValue = room.staffID[i];

                if (IDValue != 0)
                {
                    TurnOnOrOffFloorLight(floorNumber, true); return;
                }
                else if (IDValue == 0)
                {
                    TurnOnOrOffFloorLight(floorNumber, false);
                }
            }
        }
    }

    /// <summary>
    /// Relies on the floor prefab's child order: child 7 is shown or hidden with the light, child 1
    /// holds furniture sprites and child 3 holds patient sprites. Lit sprites get white and unlit
    /// ones get 50% grey.
    /// </summary>
    public void TurnOnOrOffFloorLight(int floorNumber, bool isOn)
    {
        GameObject cubicleBlockOpenCloseObject = rooms[floorNumber].transform.GetChild(7).gameObject;
        cubicleBlockOpenCloseObject.SetActive(isOn);
        Transform furnitureTransform = rooms[floorNumber].transform.GetChild(1);
        GameObject patientHolder = rooms[floorNumber].transform.GetChild(3).gameObject;

        if (isOn)
        {
            rooms[floorNumber].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);

            for (int i = 0; i < furnitureTransform.transform.childCount; i++)
            {
                furnitureTransform.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
            }

            for (int i = 0; i < patientHolder.transform.childCount; i++)
            {
                patientHolder.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);

                // A VIP marker has to be the first child and named "VIPTag" to be recolored with
                // its patient.
                if (patientHolder.transform.GetChild(i).childCount >= 1)
                {
                    if(patientHolder.transform.GetChild(i).GetChild(0).name == "VIPTag")
                    {
                        patientHolder.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                    }
                }
            }

            // Floor-bound characters in the TBD holders are matched by a name equal to the floor
            // number. On floor 0, children named "TBD" are recolored as well.
            for (int i = 0; i < TBDPatientHolder.transform.childCount; i++)
            {
                Transform tempHolder = TBDPatientHolder.transform.GetChild(i);
                if (tempHolder.name == floorNumber.ToString())
                {
                    tempHolder.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                }

                if (floorNumber == 0)
                {
                    if (tempHolder.name == "TBD")
                    {
                        tempHolder.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                    }
                }

                // This VIPTag check runs for every child of TBDPatientHolder, whatever its name.
                if (tempHolder.childCount >= 1 && tempHolder.GetChild(0).name == "VIPTag")
                {
                    tempHolder.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                }
            }

            for (int i = 0; i < TBDDeliveryManHolder.transform.childCount; i++)
            {
                Transform tempHolder = TBDDeliveryManHolder.transform.GetChild(i);
                if (tempHolder.name == floorNumber.ToString())
                {
                    tempHolder.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                }
            }

            for (int i = 0; i < TBDConsumerHolder.transform.childCount; i++)
            {
                Transform tempHolder = TBDConsumerHolder.transform.GetChild(i);
                if (tempHolder.name == floorNumber.ToString())
                {
                    tempHolder.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
                }
            }
        }
        else if (!isOn)
        {
            // The unlit branch mirrors the lit one, with 0.5 grey in place of white.
            rooms[floorNumber].GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f);

            for (int i = 0; i < furnitureTransform.transform.childCount; i++)
            {
                furnitureTransform.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f);
            }

            for (int i = 0; i < patientHolder.transform.childCount; i++)
            {
                patientHolder.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f);
                if (patientHolder.transform.GetChild(i).childCount >= 1)
                {
                    if (patientHolder.transform.GetChild(i).GetChild(0).name == "VIPTag")
                    {
                        patientHolder.transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f);
                    }
                }
            }

            for (int i = 0; i < TBDPatientHolder.transform.childCount; i++)
            {
                Transform tempHolder = TBDPatientHolder.transform.GetChild(i);
                if (tempHolder.name == floorNumber.ToString())
                {
                    tempHolder.GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f);
                }

                if (floorNumber == 0)
                {
                    if (tempHolder.name == "TBD")
                    {
                        tempHolder.GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f);
                    }
                }

                if (tempHolder.childCount >= 1 && tempHolder.GetChild(0).name == "VIPTag")
                {
                    tempHolder.GetChild(0).GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f);
                }
            }

            for (int i = 0; i < TBDDeliveryManHolder.transform.childCount; i++)
            {
                Transform tempHolder = TBDDeliveryManHolder.transform.GetChild(i);
                if (tempHolder.name == floorNumber.ToString())
                {
                    tempHolder.GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f);
                }
            }

            for (int i = 0; i < TBDConsumerHolder.transform.childCount; i++)
            {
                Transform tempHolder = TBDConsumerHolder.transform.GetChild(i);
                if (tempHolder.name == floorNumber.ToString())
                {
                    tempHolder.GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f);
                }
            }
        }
    }

    /// <summary>
    /// Assumes the scene already provides floors 0 to 2. Saved floors from index 3 up get a
    /// construction prefab at y = offset * i - 3, named and parented like the scene floors.
    /// </summary>
    void AddPlaceholderFloorBasedOnLoadFile(List<Floor> floors)
    {
        if (floors.Count > 3)
        {
            for (int i = 3; i < floors.Count; i++)
            {
                GameObject newFloor = Instantiate(constructionFloorPrefab, new Vector3(ConstVariable._newFloorXCoord, (ConstVariable._newFloorYOffset * i) - 3, 0f), Quaternion.identity);
                newFloor.name = i.ToString();
                newFloor.transform.parent = gameObject.transform;
                rooms.Add(newFloor);
            }
        }
    }

    /// <summary>
    /// Child 6 is the elevator graphic. The top floor gets topFloorElevatorSprite, and its
    /// RoomDataHandler is told to disable its top elevator layer.
    /// </summary>
    void EditTopFloorElevatorGraphic()
    {
        rooms[rooms.Count - 1].transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = topFloorElevatorSprite;
        rooms[rooms.Count - 1].GetComponent<RoomDataHandler>().DisableTopLayerElevator();
    }

    /// <summary>
    /// Restores the ordinary elevator sprite and top layer on the floor below the top.
    /// CreateNewFloor uses this when the previous top floor stops being the top.
    /// </summary>
    void EditBelowTopFloorElevatorGraphic()
    {
        rooms[rooms.Count - 2].transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = otherFloorElevatorSprite;
        rooms[rooms.Count - 2].GetComponent<RoomDataHandler>().EnableTopLayerElevator();
    }

    public GameObject GetConstructionFloorPrefab()
    {
        return constructionFloorPrefab;
    }

    /// <summary>
    /// The first matching milestone in the list that blocks the selected floor shows the error and
    /// stops. Break Room blocks from floor 3 and Improvement from floor 2. An unfinished basic
    /// tutorial then blocks from floor 4.
    /// </summary>
    public void OpenBuildFloorPopupCanvas()
    {
        List<Milestone> milestones = milestoneSaveLoadData.milestoneData.milestones;

        for (int i = 0; i < milestones.Count; i++)
        {
            if (milestones[i].milestoneName == "Break Room" && !milestones[i].isAchieved && currentFloorSelected >= 3)
            {
                errorPopupText.text = "Please complete the tutorial";
                errorPopupCanvas.SetActive(true);
                return;
            }
            else if (milestones[i].milestoneName == "Improvement" && !milestones[i].isAchieved && currentFloorSelected >= 2)
            {
                errorPopupText.text = "Please complete the tutorial";
                errorPopupCanvas.SetActive(true);
                return;
            }
        }

        if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone && currentFloorSelected >= 4)
        {
            errorPopupText.text = "Please complete the tutorial";
            errorPopupCanvas.SetActive(true);
            return;
        }

        soundManager.PlaySelectMenuSFX();
        // These flags stay set until BuildFloorYesButton succeeds or BuildFloorNoButton runs. The
        // not-enough-money path hides the popup but does not clear them.
        TouchInputController.isInMenu = true;
        CameraHandler.isInMenu = true;
        buildFloorPopupCanvas.SetActive(true);
        // Example: a floorPrice of 250000 shows "$250K".
        buildFloorCostText.text = "Build a new floor at a cost of $" + FormatNumber(saveLoadData.playerData.floorPrice) + "?";
    }

    /// <summary>
    /// The floor is paid for only when money is at least floorPrice. The price is deducted before
    /// SetNewFloorPrice runs, so the current price is charged.
    /// </summary>
    public void BuildFloorYesButton()
    {
        PlayerData currentPlayerInfoRef = saveLoadData.playerData;

        if (currentPlayerInfoRef.money < currentPlayerInfoRef.floorPrice)
        {
            errorPopupText.text = "Not enough money";
            errorPopupCanvas.SetActive(true);
            buildFloorPopupCanvas.SetActive(false);
            return;
        }
        else if (currentPlayerInfoRef.money >= currentPlayerInfoRef.floorPrice)
        {
            soundManager.PlayExtendFloorSFX();
            moneyManager.DeductMoney(currentPlayerInfoRef.floorPrice);
            variables.SetNewFloorPrice();
            GetComponent<FloorBuilderHandler>().ExtendAndBuildEmptyFloor();
            buildFloorPopupCanvas.SetActive(false);

            // Placed after ExtendAndBuildEmptyFloor, so it reads whatever _totalFloor and rooms
            // hold after that call. The poof appears 0.4 to the right of that room's position.
            Vector2 poofCoord = new Vector2(rooms[ConstVariable._totalFloor - 1].transform.position.x + 0.4f, rooms[ConstVariable._totalFloor - 1].transform.position.y);
            Instantiate(floorPoof, poofCoord, Quaternion.identity);

            CameraHandler.isInMenu = false;
            TouchInputController.isInMenu = false;

            // In this else-if chain, player levels 1 and 2 take precedence over floor counts.
            // Example: with _totalFloor at 6 and playerLevel 2, only "Higher" is processed and
            // "High Five" is not.
            if (milestoneSaveLoadData.milestoneData.playerLevel == 1)
            {
                milestoneDataHandler.ProcessMilestone("A Good Start");
            }
            else if (milestoneSaveLoadData.milestoneData.playerLevel == 2)
            {
                milestoneDataHandler.ProcessMilestone("Higher");
            }
            else if (ConstVariable._totalFloor == 6)
            {
                milestoneDataHandler.ProcessMilestone("High Five");
            }
            else if (ConstVariable._totalFloor == 9)
            {
                milestoneSaveLoadData.milestoneData.isFirstQuest = true;
                milestoneDataHandler.ProcessMilestone("Lost Item");
                tutorialControlHandler.OpenQuestTutorialCanvas();
                overallMenuControlHandler.DisableOrEnableMenuButtons();
            }
            else if (ConstVariable._totalFloor == 10)
            {
                milestoneDataHandler.ProcessMilestone("Hospital Upkeep");
                overallMenuControlHandler.DisableOrEnableMenuButtons();
            }
            else if (ConstVariable._totalFloor == 11)
            {
                milestoneDataHandler.ProcessMilestone("Ten Floors");

                // The isFirstLiftPatient flag, saved right away, stops the lift tutorial from
                // opening again.
                if (!milestoneSaveLoadData.milestoneData.isFirstLiftPatient)
                {
                    milestoneSaveLoadData.milestoneData.isFirstLiftPatient = true;
                    milestoneSaveLoadData.SaveMilestoneData();
                    tutorialControlHandler.OpenLiftTutorialCanvas();
                    overallMenuControlHandler.DisableOrEnableMenuButtons();
                }
            }
            else if (ConstVariable._totalFloor == 12)
            {
                tutorialControlHandler.OpenJobTutorialCanvas();
                overallMenuControlHandler.DisableOrEnableMenuButtons();
            }
            else if (ConstVariable._totalFloor == 16)
            {
                milestoneDataHandler.ProcessMilestone("The Fifteenth");
            }
            else if (ConstVariable._totalFloor == 21)
            {
                milestoneDataHandler.ProcessMilestone("Two Zero");
            }
            else if (ConstVariable._totalFloor == 26)
            {
                milestoneDataHandler.ProcessMilestone("The 25th");
            }
            else if (ConstVariable._totalFloor == 31)
            {
                milestoneDataHandler.ProcessMilestone("Thirty");
            }
            else if (ConstVariable._totalFloor == 41)
            {
                milestoneDataHandler.ProcessMilestone("Favourite 40");
            }
            else if (ConstVariable._totalFloor == 51)
            {
                milestoneDataHandler.ProcessMilestone("50 Shades");
            }

            tutorialControlHandler.EnableFingerTapBasedOnMilestoneForRoomBuilt();
        }
    }

    /// <summary>
    /// Cancelling plays the cancel sound, hides the popup and hands input back to the camera and
    /// touch controllers.
    /// </summary>
    public void BuildFloorNoButton()
    {
        soundManager.PlayCancelMenuSFX();
        buildFloorPopupCanvas.SetActive(false);
        CameraHandler.isInMenu = false;
        TouchInputController.isInMenu = false;
    }

    public TopMenuControlHandler GetTopMenuControlHandler()
    {
        return topMenuControlHandler;
    }

    /// <summary>
    /// Computes fame from the room fame sum, a floor-count penalty and support-room bonuses, and
    /// stores fame and income in playerData.
    /// </summary>
    public void AdjustFameStats()
    {
        List<Floor> floors = saveLoadData.playerData.floors;

        // Integer division runs first, so the penalty only steps at every tenth floor. Example: 9
        // floors give 0, and 25 floors give 25 / 10 = 2, so 0.4.
        float fameDecrementFloorIndex = floors.Count / 10 * 0.2f;
        int additionalFame = 0;
        float totalAdditionalIncome = 0f;
        float totalFameDecrement = 0f;

        for (int i = 0; i < floors.Count; i++)
        {
            string roomName = floors[i].room.roomName;

            // Only these four room types add bonuses and reduce the penalty. They must have at
            // least two staff slots, because slots 0 and 1 are read directly.
            if (roomName == "Janitors Room" || roomName == "Accounting Room" || roomName == "Laundry Room" || roomName == "Security Room")
            {
                // Two staff cut the penalty by 0.2 and one staff by 0.1. Each staff member adds
                // round(fame * rank * 0.2) fame and knowledge * rank * 0.2 income. Example: rank
                // 3, staff fame 10 gives round(10 * 0.6) = 6.
                if (floors[i].room.staffID[0] != 0 && floors[i].room.staffID[1] != 0)
                {
                    totalFameDecrement = totalFameDecrement + 0.2f;

                    int[] roomStaffIDs = floors[i].room.staffID;

                    additionalFame = additionalFame + (Mathf.RoundToInt(GetStaffFameValue(roomStaffIDs[0]) * (floors[i].room.rank * 0.2f)));
                    additionalFame = additionalFame + (Mathf.RoundToInt(GetStaffFameValue(roomStaffIDs[1]) * (floors[i].room.rank * 0.2f)));

                    totalAdditionalIncome = totalAdditionalIncome + (GetStaffIncomeStats(roomStaffIDs[0]) * (floors[i].room.rank * 0.2f));
                    totalAdditionalIncome = totalAdditionalIncome + (GetStaffIncomeStats(roomStaffIDs[1]) * (floors[i].room.rank * 0.2f));
                }
                else if (floors[i].room.staffID[0] != 0)
                {
                    totalFameDecrement = totalFameDecrement + 0.1f;

                    int[] roomStaffIDs = floors[i].room.staffID;

                    additionalFame = additionalFame + (Mathf.RoundToInt(GetStaffFameValue(roomStaffIDs[0]) * (floors[i].room.rank * 0.2f)));

                    totalAdditionalIncome = totalAdditionalIncome + (GetStaffIncomeStats(roomStaffIDs[0]) * (floors[i].room.rank * 0.2f));
                }
                else if (floors[i].room.staffID[1] != 0)
                {
                    totalFameDecrement = totalFameDecrement + 0.1f;

                    int[] roomStaffIDs = floors[i].room.staffID;

                    additionalFame = additionalFame + (Mathf.RoundToInt(GetStaffFameValue(roomStaffIDs[1]) * (floors[i].room.rank * 0.2f)));

                    totalAdditionalIncome = totalAdditionalIncome + (GetStaffIncomeStats(roomStaffIDs[1]) * (floors[i].room.rank * 0.2f));
                }
            }
        }

        fameDecrementFloorIndex -= totalFameDecrement;

        // Clamps the penalty to the range 0 to 1. Example: 25 floors with one fully staffed
        // support room give 0.4 - 0.2 = 0.2.
        if (fameDecrementFloorIndex <= 0f)
        {
            fameDecrementFloorIndex = 0f;
        }
        else if (fameDecrementFloorIndex >= 1f)
        {
            fameDecrementFloorIndex = 1f;
        }

        if(fameDecrementFloorIndex == 0f)
        {
            fameText.color = new Color(1f, 1f, 1f, 1f);

            saveLoadData.playerData.miniHospitalFame = Mathf.RoundToInt(GetTotalFame() * perksControlHandler.GetFameI() * perksControlHandler.GetFameII());
        }
        else
        {
            // With a 0.2 penalty, fame is round(total * 0.8 * perk multipliers), and the text
            // turns red to show the reduction.
            int processedFame = Mathf.RoundToInt(GetTotalFame() * (1f - fameDecrementFloorIndex) * perksControlHandler.GetFameI() * perksControlHandler.GetFameII());
            saveLoadData.playerData.miniHospitalFame = processedFame;

            fameText.color = new Color(1f, .41f, .41f, 1f);
        }

        // The bonus is added after the multipliers, so the perks don't scale it. Income is
        // replaced, not added to.
        saveLoadData.playerData.miniHospitalFame += additionalFame;
        saveLoadData.playerData.miniHospitalIncome = Mathf.RoundToInt(totalAdditionalIncome);

        fameText.text = saveLoadData.playerData.miniHospitalFame.ToString();

        // Saved before the booster check, so the 3000 marketing bonus only appears in the text and
        // is never stored in miniHospitalFame.
        saveLoadData.SaveData();

        if(saveLoadData.playerData.marketingBoosterCounter > 0)
        {
            fameText.text = (saveLoadData.playerData.miniHospitalFame + 3000).ToString();
        }
    }

    /// <summary>
    /// Linear search by ID. Returns 0 when no staff member matches, so an unknown ID adds no fame.
    /// </summary>
    int GetStaffFameValue(int newStaffID)
    {
        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffs.Count; i++)
        {
            if (staffs[i].staffID == newStaffID)
            {
                return staffs[i].staffStats.fame;
            }
        }
        return 0;
    }

    /// <summary>
    /// The income figure is the staff member's knowledge stat. Returns 0 when no ID matches.
    /// </summary>
    int GetStaffIncomeStats(int newStaffID)
    {
        List<Staff> staffs = staffSaveLoadData.staffData.staff;
        for (int i = 0; i < staffs.Count; i++)
        {
            if (staffs[i].staffID == newStaffID)
            {
                return staffs[i].staffStats.knowledge;
            }
        }
        return 0;
    }

    /// <summary>
    /// Sums the base fame of every floor's room. This is the total that AdjustFameStats scales and
    /// penalizes.
    /// </summary>
    int GetTotalFame()
    {
        List<Floor> floors = saveLoadData.playerData.floors;

        int total = 0;

        for (int i = 0; i < floors.Count; i++)
        {
            total = total + floors[i].room.roomStats.fame;
        }

        return total;
    }

    /// <summary>
    /// Values from 100000 up are divided by 1000 (truncated) and get a "K" suffix. Smaller values
    /// get thousands separators. Example: 250900 gives "250K", 1234567 gives "1,234K" and 99999
    /// gives "99,999".
    /// </summary>
    string FormatNumber(int num)
    {
        if(num >= 100000)
        {
            return FormatNumber(num / 1000) + "K";
        }
        return num.ToString("#,0");
    }

    public SoundManager GetSoundManager()
    {
        return soundManager;
    }
}
