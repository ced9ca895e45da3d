/*
 * Builds and drives the room status panel for the floor in FloorDataHandler.currentFloorSelected,
 * reading the room, money, gems and blueprints from saveLoadData.playerData and the staff list
 * from staffSaveLoadData. UpdateRoomStatusRoomUI fills a current-level column and, below rank 5, a
 * next-level preview with its upgrade price. The upgrade is a two-step flow: UpgradeRoomButton
 * validates and opens a confirmation dialog, then ConfirmUpgradeRoomButton spends money and
 * blueprints, raises the level, rebuilds the panel and saves. Stamina refills follow the same
 * pattern, with the chosen staff slot kept in a field between the check and the confirm. A room
 * info view sums the income sources and lists fame values, or shows a description for utility
 * rooms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RoomStatusControlHandler : MonoBehaviour
{
    /// <summary>
    /// Source of playerData (floors, money, gems, blueprints, mini hospital totals), read by most
    /// methods here; SaveData persists a completed upgrade.
    /// </summary>
    [SerializeField] private SaveLoadData saveLoadData = default;
    /// <summary>
    /// Staff list searched by staffID for stamina refills, room info rows and maintenance income;
    /// SaveEmployeeData persists a refill.
    /// </summary>
    [SerializeField] private StaffSaveLoadData staffSaveLoadData = default;
    [SerializeField] private MilestoneSaveLoadData milestoneSaveLoadData = default;
    [SerializeField] private Variables variables = default;
    /// <summary>
    /// Cache of room assets searched by asset name to find the next level's stats for the upgrade
    /// preview.
    /// </summary>
    [SerializeField] private SOCacheLoader soCacheLoader = default;
    [SerializeField] private GameObject questItemSelectedButton = default;
    [SerializeField] private PopupCanvasManager popupCanvasManager = default;
    [SerializeField] private TextMeshProUGUI upgradeRoomInstructionText = default;
    /// <summary>
    /// Upgrade confirmation dialog, opened in place of roomStatusCanvas; not the same as
    /// roomUpgradeCanvas, which is the next-level preview inside the status panel.
    /// </summary>
    [SerializeField] private GameObject upgradeRoomCanvas = default;
    [SerializeField] private GameObject roomStatusCanvas = default;
    /// <summary>
    /// Confirmation dialog for a 10-gem stamina refill of one staff slot.
    /// </summary>
    [SerializeField] private GameObject refillStaffStaminaCanvas = default;
    [SerializeField] private StaffDisplayControlHandler staffDisplayControlHandler = default;
    [SerializeField] private CurrencyManager currencyManager = default;
    [SerializeField] private FloorDataHandler floorDataHandler = default;
    [SerializeField] private SoundManager soundManager = default;
    [SerializeField] private OverallMenuControlHandler overallMenuControlHandler = default;
    [SerializeField] private MilestoneDataHandler milestoneDataHandler = default;
    [SerializeField] private TopMenuControlHandler topMenuControlHandler = default;
    [SerializeField] private RoomUpgradeHandler roomUpgradeHandler = default;
    [SerializeField] private TutorialControlHandler tutorialControlHandler = default;
    [SerializeField] private StaffDataHandler staffDataHandler = default;
    [SerializeField] private GameObject roomStatusXButton = default;
    /// <summary>
    /// Shown only for rooms that are not utility rooms; its sprite shows whether a maintenance
    /// staff ID is set.
    /// </summary>
    [SerializeField] private GameObject roomMaintenanceCheckbox = default;
    [SerializeField] private SalesControlHandler salesControlHandler = default;
    [SerializeField] private PerksControlHandler perksControlHandler = default;
    /// <summary>
    /// Quest slot images for questID entries 0 and 1; each switches to the selected box sprite when
    /// its entry is non-zero.
    /// </summary>
    [SerializeField] private GameObject leftQuestGO = default;
    [SerializeField] private GameObject rightQuestGO = default;

    /// <summary>
    /// Room info view: income rows summed into one total, fame rows, and a description used only
    /// for utility rooms.
    /// </summary>
    [Header("Room Info")]
    [SerializeField] private GameObject roomInfoCanvas = default;
    /// <summary>
    /// Vertical scrolling is turned off for reception and utility rooms and turned back on by
    /// ResetRoomInfoUIValue.
    /// </summary>
    [SerializeField] private ScrollRect roomInfoScrollRect = default;
    [SerializeField] private MasterPatientSpawnerHandler masterPatientSpawnerHandler = default;

    [SerializeField] private GameObject incomeCanvas = default;
    [SerializeField] private TextMeshProUGUI staff0IncomeTextName_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff0IncomeText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff1IncomeTextName_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff1IncomeText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI roomIncomeTextName_roomInfo = default;
    [SerializeField] private TextMeshProUGUI roomIncomeText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI roomIncomeBonusText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI enhancementIncomeText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI miniHospitalIncomeText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI averageRoomIncome_roomInfo = default;

    [SerializeField] private GameObject fameCanvas = default;
    [SerializeField] private TextMeshProUGUI staff0FameTextName_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff0FameText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff1FameTextName_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff1FameText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff0ReceptionFameTextName_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff0ReceptionFameText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff1ReceptionFameTextName_roomInfo = default;
    [SerializeField] private TextMeshProUGUI staff1ReceptionFameText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI roomFameNameText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI roomFameText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI miniHospitalFameText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI enhancementFameText_roomInfo = default;
    [SerializeField] private TextMeshProUGUI totalFameText_roomInfo = default;

    [SerializeField] private GameObject descriptionCanvas = default;
    [SerializeField] private TextMeshProUGUI descriptionText_roomInfo = default;

    /// <summary>
    /// currentCanvas holds level, income and fame texts at children 1, 3 and 4; roomUpgradeCanvas
    /// holds them at children 2, 4 and 5, plus the price block at child 6. All are found by child
    /// index, so reordering these hierarchies breaks the lookups.
    /// </summary>
    [Header("Room Stats")]
    [SerializeField] private GameObject roomStatsCanvas = default;
    [SerializeField] private GameObject currentCanvas = default;
    [SerializeField] private GameObject roomUpgradeCanvas = default;
    /// <summary>
    /// Shown only for the four resting room names listed in EnableOrDisablePlusStaminaIcon.
    /// </summary>
    [SerializeField] private GameObject leftStaminaPlusIcon = default;
    [SerializeField] private GameObject rightStaminaPlusIcon = default;

    [Header("Sprites")]
    [SerializeField] private Sprite roomMaintainenceCheckboxSprite = default;
    [SerializeField] private Sprite roomMaintainenceCheckboxTickedSprite = default;
    [SerializeField] private Sprite questItemBoxSprite = default;
    [SerializeField] private Sprite questItemSelectedBoxSprite = default;

    //Private
    private int leftOrRightStaminaStaffIndex;

    /// <summary>
    /// Rebuilds the whole status panel for the selected floor; UpgradeRoom calls it again after a
    /// successful upgrade so the panel shows the new rank.
    /// </summary>
    public void UpdateRoomStatusRoomUI()//Update room UI everytime its clicked
    {
        // Restores the close button and checkbox that DisableRoomStatusUI may have hidden while
        // another panel was open.
        EnableRoomStatusUI();

        Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room
        RoomStats floorRoomStats = floorRoom.roomStats;//Get floor room stats 
        int floorRoomRank = floorRoom.rank;//Get floor room rank
        string floorNewRoomName = floorRoom.roomName;//Get floor room name

        EnableOrDisableRoomMaintenanceChecbox();//Enable room maintenance checkbox is room is not utility room

        UpdateQuestSlotImageRoomStatus();//Update quest icon to room status

        EnableOrDisablePlusStaminaIcon(floorRoom.roomName);//Enable plus stamina icons if room is break room / nurse station / doctors station/ etc...

        ProcessCurrentRoomStatsValue(floorRoomStats, floorRoomRank);//Process room stats: income, stamina counter, fame, etc...

        salesControlHandler.InitSalesControlHandler();//Update sales tooltips

        // Rank 5 is the top level here: the preview is hidden and the current column is shifted
        // sideways to take its space.
        if (floorRoomRank >= 5)
        {
            currentCanvas.GetComponent<RectTransform>().localPosition = new Vector2(68, -5);
            roomUpgradeCanvas.SetActive(false);
        }
        else if (floorRoomRank < 5)
        {
            currentCanvas.GetComponent<RectTransform>().localPosition = new Vector2(0, -5);
            roomUpgradeCanvas.SetActive(true);

            // Child 6 of the preview holds the price text at child 0 and the blueprint count at
            // child 1.
            TextMeshProUGUI upgradePriceText = roomUpgradeCanvas.transform.GetChild(6).transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            TextMeshProUGUI upgradeBlueprintText = roomUpgradeCanvas.transform.GetChild(6).transform.GetChild(1).GetComponent<TextMeshProUGUI>();

            // Cost is floor price times current rank, halved: a floor price of 1000 at rank 3
            // gives 1500. UpgradeRoomButton and UpgradeRoom use the same formula, so all three
            // must change together.
            int upgradeMoneyRequired = Mathf.RoundToInt(variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * floorRoomRank / 2);
            upgradePriceText.text = "$" + (FormatNumber(upgradeMoneyRequired));
            // The blueprint count needed equals the current rank, so rank 3 shows "3 X ".
            upgradeBlueprintText.text = (floorRoomRank).ToString() + " X ";

            Color whiteColor = new Color(1, 1, 1, 1);
            Color redColor = new Color(0.58f, 0.15f, 0.19f, 1);

            // Red only marks a requirement not yet met; the button stays usable and
            // UpgradeRoomButton reports the shortfall.
            if (IsEnoughMoneyUpgradeRoom(upgradeMoneyRequired))
            {
                upgradePriceText.color = whiteColor;
            }
            else
            {
                upgradePriceText.color = redColor;
            }

            if (IsEnoughBlueprintUpgradeRoom(floorRoomRank, floorNewRoomName))
            {
                upgradeBlueprintText.color = whiteColor;
            }
            else
            {
                upgradeBlueprintText.color = redColor;
            }

            ProcessUpgradeRoomStatsValue(floorRoomRank, floorNewRoomName);
        }
    }

    /// <summary>
    /// Resets both slots to the empty box and hides the selected-item button before marking filled
    /// slots, so a room opened after another never keeps the previous room's sprites. A questID of
    /// 0 means the slot is empty.
    /// </summary>
    public void UpdateQuestSlotImageRoomStatus()
    {
        Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room

        leftQuestGO.GetComponent<Image>().sprite = questItemBoxSprite;
        rightQuestGO.GetComponent<Image>().sprite = questItemBoxSprite;
        questItemSelectedButton.SetActive(false);

        if (floorRoom.questID[0] != 0)
        {
            leftQuestGO.GetComponent<Image>().sprite = questItemSelectedBoxSprite;
        }
        if (floorRoom.questID[1] != 0)
        {
            rightQuestGO.GetComponent<Image>().sprite = questItemSelectedBoxSprite;
        }
    }

    /// <summary>
    /// Utility rooms hide the checkbox; every other room shows it with a ticked or plain sprite.
    /// </summary>
    private void EnableOrDisableRoomMaintenanceChecbox()
    {
        Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room

        if (floorRoom.roomType == RoomType.UtilityRoom || floorRoom.roomType == RoomType.UtilityRoom)
        {
            roomMaintenanceCheckbox.SetActive(false);
        }
        else
        {
            roomMaintenanceCheckbox.SetActive(true);

            // A non-zero staffID_MaintenanceRoom counts as a maintenance staff being assigned.
            if (floorRoom.staffID_MaintenanceRoom != 0)
            {
                roomMaintenanceCheckbox.GetComponent<Image>().sprite = roomMaintainenceCheckboxTickedSprite;
            }
            else
            {
                roomMaintenanceCheckbox.GetComponent<Image>().sprite = roomMaintainenceCheckboxSprite;
            }
        }
    }

    /// <summary>
    /// Fills the current-level column. The level label is always set; the income and fame labels
    /// are rewritten only when the selected hospital type is MiniHospital, otherwise they keep
    /// their earlier text.
    /// </summary>
    private void ProcessCurrentRoomStatsValue(RoomStats roomStats, int roomRank)
    {
        TextMeshProUGUI roomLevelText = currentCanvas.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI roomIncomeText = currentCanvas.transform.GetChild(3).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI roomFameText = currentCanvas.transform.GetChild(4).GetComponent<TextMeshProUGUI>();

        roomLevelText.text = (roomRank).ToString();

        if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
        {
            Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room

            // With both income bounds non-zero the label shows their integer average, e.g. 15 and
            // 20 give 17. Otherwise the text describes the room's role, picked by exact room name.
            if (roomStats.minIncome != 0 && roomStats.maxIncome != 0)
            {
                roomIncomeText.text = "Income $" + FormatNumber((roomStats.minIncome + roomStats.maxIncome) / 2) + "/p";
            }
            else
            {
                if (floorRoom.roomName == "Meeting Room")
                {
                    roomIncomeText.text = "Fame Enhancer";
                }
                else if (floorRoom.roomName == "Break Room" || floorRoom.roomName == "Nurse Station" || floorRoom.roomName == "Doctors Lounge"
                    || floorRoom.roomName == "Ultimate Break Room")
                {
                    roomIncomeText.text = "+1 stamina /" + roomStats.plusStaminaCounter + "s";
                }
                else if (floorRoom.roomName == "Janitors Room" || floorRoom.roomName == "Accounting Room" || floorRoom.roomName == "Security Room"
                    || floorRoom.roomName == "Laundry Room")
                {
                    // Rank 1 uses the singular "room"; any other rank uses "rooms".
                    if (roomRank == 1)
                    {
                        roomIncomeText.text = "Maintain " + roomRank + " room";
                    }
                    else
                    {
                        roomIncomeText.text = "Maintain " + roomRank + " rooms";
                    }
                }
                else if (floorRoom.roomName == "Teaching Room" || floorRoom.roomName == "Teaching Room 2" || floorRoom.roomName == "Library"
                    || floorRoom.roomName == "Computer Room")
                {
                    // For these four rooms caseRequired is shown as the number of books required.
                    roomIncomeText.text = roomStats.caseRequired.ToString() + " books required";
                }
                else
                {
                    roomIncomeText.text = string.Empty;
                }
            }

            // A fame of 0 clears the label rather than showing "Fame +0".
            if (roomStats.fame != 0)
            {
                roomFameText.text = "Fame +" + roomStats.fame.ToString();
            }
            else
            {
                roomFameText.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Fills the next-level column from the cached room asset whose name equals the room name,
    /// reading its roomStats at index roomRank and labelling it level roomRank + 1; at rank 2 the
    /// entry at index 2 is shown as level 3. The caller runs it only below rank 5, so the array
    /// needs an entry for each index up to 4.
    /// </summary>
    private void ProcessUpgradeRoomStatsValue(int roomRank, string roomName)
    {
        TextMeshProUGUI roomLevelText = roomUpgradeCanvas.transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI roomIncomeText = roomUpgradeCanvas.transform.GetChild(4).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI roomFameText = roomUpgradeCanvas.transform.GetChild(5).GetComponent<TextMeshProUGUI>();

        // Every cached asset with a matching name is processed; if none matches, only the level
        // label changes.
        for (int i = 0; i < soCacheLoader.roomSoCache.Length; i++)
        {
            if (soCacheLoader.roomSoCache[i].name == roomName)
            {
                var newRoomStat = soCacheLoader.roomSoCache[i].roomStats[roomRank];

                if (FloorDataHandler.currentHospitalTypeSelected == HospitalType.MiniHospital)
                {
                    Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room

                    if (newRoomStat.minIncome != 0 && newRoomStat.maxIncome != 0)
                    {
                        string formattedIncome = string.Empty;

                        // An amount is formatted only for medical facilities and consumer rooms;
                        // any other type with income shows "Income $/p" with an empty amount.
                        if (floorRoom.roomType == RoomType.MedicalFacility)
                        {
                            var averageIncome = Mathf.RoundToInt((newRoomStat.minIncome + newRoomStat.maxIncome) / 2);

                            formattedIncome = FormatNumber(averageIncome);
                        }
                        else if (floorRoom.roomType == RoomType.ConsumerRoom)
                        {
                            var averageIncome = Mathf.RoundToInt((newRoomStat.minIncome + newRoomStat.maxIncome) / 2);

                            formattedIncome = FormatNumber(averageIncome);
                        }

                        roomIncomeText.text = "Income $" + formattedIncome + "/p";
                    }
                    else
                    {
                        if (floorRoom.roomName == "Meeting Room")
                        {
                            roomIncomeText.text = "Fame Enhancer";
                        }
                        else if (floorRoom.roomName == "Break Room" || floorRoom.roomName == "Nurse Station" || floorRoom.roomName == "Doctors Lounge"
                    || floorRoom.roomName == "Ultimate Break Room")
                        {
                            roomIncomeText.text = "+1 stamina /" + newRoomStat.plusStaminaCounter + "s";
                        }
                        else if (floorRoom.roomName == "Janitors Room" || floorRoom.roomName == "Accounting Room" || floorRoom.roomName == "Security Room"
                            || floorRoom.roomName == "Laundry Room")
                        {
                            // Previews coverage at the next rank, e.g. rank 2 shows "Maintain 3
                            // rooms"; the plural form is used unconditionally.
                            int nextRoomRank = roomRank + 1;
                            roomIncomeText.text = "Maintain " + nextRoomRank + " rooms";
                        }
                        else if (floorRoom.roomName == "Teaching Room" || floorRoom.roomName == "Teaching Room 2" || floorRoom.roomName == "Library"
                    || floorRoom.roomName == "Computer Room")
                        {
                            roomIncomeText.text = newRoomStat.caseRequired.ToString() + " books required";
                        }
                        else
                        {
                            roomIncomeText.text = string.Empty;
                        }
                    }

                    if (newRoomStat.fame != 0)
                    {
                        roomFameText.text = "Fame +" + newRoomStat.fame.ToString();
                    }
                    else
                    {
                        roomFameText.text = string.Empty;
                    }
                }
            }
        }

        // Set after the loop, so the level label updates even when no cached asset matched.
        roomLevelText.text = (roomRank + 1).ToString();
    }

    /// <summary>
    /// Matches on exact room names; any other name, including an empty one, hides both icons.
    /// </summary>
    private void EnableOrDisablePlusStaminaIcon(string newRoomName)//Hide/show stamina icons for rooms with stamina plus
    {
        if (newRoomName == "Break Room" || newRoomName == "Doctors Lounge" || newRoomName == "Nurse Station" || newRoomName == "Ultimate Break Room")
        {
            leftStaminaPlusIcon.SetActive(true);
            rightStaminaPlusIcon.SetActive(true);
        }
        else
        {
            leftStaminaPlusIcon.SetActive(false);
            rightStaminaPlusIcon.SetActive(false);
        }
    }

    /// <summary>
    /// First step of the upgrade flow: checks money and blueprints against the current rank, then
    /// swaps the status panel for the confirmation dialog. Nothing is spent until
    /// ConfirmUpgradeRoomButton.
    /// </summary>
    public void UpgradeRoomButton()
    {
        soundManager.PlaySelectMenuSFX();//Play sfx

        Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room
        int currentRoomRank = floorRoom.rank;
        int upgradeMoneyRequired = Mathf.RoundToInt(variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * currentRoomRank / 2);
        int upgradeBlueprintRequired = currentRoomRank;
        string newRoomName = floorRoom.roomName;

        // Looks up the blueprint entry named after the floor's current room, not the newRoomName
        // local.
        bool isEnoughBlueprintAmount = CheckBlueprintAmount(upgradeBlueprintRequired);

        if (saveLoadData.playerData.money >= upgradeMoneyRequired && isEnoughBlueprintAmount)
        {
            if (currentRoomRank == 1)
            {
                // Rank 1 asks for one "blueprint"; higher ranks use "blueprints".
                upgradeRoomInstructionText.text = "Upgrade room for $" + FormatNumber(upgradeMoneyRequired) + " and " + currentRoomRank + " " + newRoomName + " blueprint?";
            }
            else
            {
                upgradeRoomInstructionText.text = "Upgrade room for $" + FormatNumber(upgradeMoneyRequired) + " and " + currentRoomRank + " " + newRoomName + " blueprints?";
            }

            upgradeRoomCanvas.SetActive(true);
            roomStatusCanvas.SetActive(false);

            //Tutorial
            if (!milestoneSaveLoadData.milestoneData.isBasicTutorialDone)
            {
                // Guides the player to the confirmation dialog only while the basic tutorial is
                // unfinished.
                tutorialControlHandler.EnableFingerTapUI(new Vector2(116f, -152f));
            }
        }
        else
        {
            // When both requirements fail, one popup names both; otherwise only the failing
            // requirement is named.
            if (saveLoadData.playerData.money < upgradeMoneyRequired && !isEnoughBlueprintAmount)
            {
                popupCanvasManager.ActivatePopupError("$" + FormatNumber(upgradeMoneyRequired) + " and " + upgradeBlueprintRequired + " " + newRoomName + " blueprint needed");
            }
            else if (!isEnoughBlueprintAmount)
            {
                popupCanvasManager.ActivatePopupError(upgradeBlueprintRequired + " " + newRoomName + " blueprint needed");
            }
            else if (saveLoadData.playerData.money < upgradeMoneyRequired)
            {
                popupCanvasManager.ActivatePopupError("$" + FormatNumber(upgradeMoneyRequired) + " needed");
            }
        }
    }

    /// <summary>
    /// Second step of the upgrade flow, run from the confirmation dialog. Rooms named "EmptyFloor"
    /// or "Construction" skip UpgradeRoom, but both dialogs still close.
    /// </summary>
    public void ConfirmUpgradeRoomButton()
    {
        soundManager.PlayUpgradeRoomSFX();

        string thisCurrentRoomName = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;//Get this room name

        if (thisCurrentRoomName == "EmptyFloor" || thisCurrentRoomName == "Construction")
        {
        }
        else
        {
            UpgradeRoom(thisCurrentRoomName);//Upgrade room
        }

        // Reads the rank after UpgradeRoom has run, so reaching 5 hides the preview at once.
        int mostCurrentRoomRank = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.rank;
        if (mostCurrentRoomRank >= 5)
        {
            roomUpgradeCanvas.SetActive(false);
        }

        // Closes the status panel too, whereas CancelUpgradeRoomButton returns to it.
        upgradeRoomCanvas.SetActive(false);
        roomStatusCanvas.SetActive(false);
        tutorialControlHandler.DisableFingerTapUI();
    }

    /// <summary>
    /// Backs out of the confirmation dialog without spending anything and restores the status panel
    /// and the matching tutorial hint.
    /// </summary>
    public void CancelUpgradeRoomButton()
    {
        soundManager.PlayCloseMailSFX();

        upgradeRoomCanvas.SetActive(false);
        roomStatusCanvas.SetActive(true);
        tutorialControlHandler.EnableFingerTapBasedOnRoomTapped();
    }

    /// <summary>
    /// The cost comes from the rank before the upgrade; only money is checked again here, since
    /// blueprints were checked by UpgradeRoomButton.
    /// </summary>
    private void UpgradeRoom(string roomName)//Upgrade room by 1
    {
        int floorRoomRank = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.rank;//Get floor room rank
        int upgradeMoneyRequired = Mathf.RoundToInt(variables.CheckFloorPrice(FloorDataHandler.currentFloorSelected) * floorRoomRank / 2);
        int upgradeBlueprintRequired = floorRoomRank;

        if (saveLoadData.playerData.money >= upgradeMoneyRequired)
        {
            saveLoadData.playerData.money -= upgradeMoneyRequired;
            popupCanvasManager.ActivateDeductMoneyPopup(upgradeMoneyRequired);
            topMenuControlHandler.UpdateTopUIValueText();

            // Removes as many blueprints as the rank before the upgrade, e.g. 3 at rank 3.
            MinusBlueprintAmountFromSaveData(roomName, upgradeBlueprintRequired);

            roomUpgradeHandler.UpgradeRoomLevel();//Upgrade room in room upgrade handler

            // Runs after UpgradeRoomLevel so the stats refresh and the panel rebuild below read
            // whatever it changed.
            floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomDataHandler>().UpdateRoomStatsData(FloorDataHandler.currentFloorSelected, roomName);//Update room stats

            UpdateRoomStatusRoomUI();

            // Saves once the money, blueprints and room have all changed, so they are written
            // together.
            saveLoadData.SaveData();//Save

            // Clears the static menu flags so camera and touch input respond again.
            CameraHandler.isInMenu = false;
            BitBenderGames.TouchInputController.isInMenu = false;

            // The "Improvement" milestone is processed only while the player level is 0.
            if (milestoneSaveLoadData.milestoneData.playerLevel == 0)
            {
                milestoneDataHandler.ProcessMilestone("Improvement");//Process milestone
            }

            tutorialControlHandler.EnableFingerTapBasedOnMilestoneForRoomBuilt();

            // These two updates run after SaveData, so whatever they change is not part of that
            // save call.
            floorDataHandler.AdjustFameStats();//Update fame stats

            staffDataHandler.UpdateStaffFloorMaintainedDataForRoomUpgrade();//Update staff floor maintained upon room upgraded
        }
        else
        {
            print("Not enough money");
        }
    }

    /// <summary>
    /// Subtracts from the first entry whose name matches; with no match nothing changes, and the
    /// amount is not clamped at zero.
    /// </summary>
    private void MinusBlueprintAmountFromSaveData(string newRoomName, int blueprintAmount)
    {
        var roomBlueprints = saveLoadData.playerData.roomBlueprint;
        for (int i = 0; i < roomBlueprints.Count; i++)
        {
            if (newRoomName == roomBlueprints[i].blueprintName)
            {
                roomBlueprints[i].blueprintAmount -= blueprintAmount;
                break;
            }
        }
    }

    /// <summary>
    /// The first blueprint entry named after the current room decides the result; with no such
    /// entry the answer is false.
    /// </summary>
    private bool CheckBlueprintAmount(int blueprintRequired)
    {
        string currentRoomName = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room.roomName;

        List<RoomBlueprint> roomBlueprints = saveLoadData.playerData.roomBlueprint;
        for (int i = 0; i < roomBlueprints.Count; i++)
        {
            if (currentRoomName == roomBlueprints[i].blueprintName)
            {
                if (roomBlueprints[i].blueprintAmount >= blueprintRequired)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Closes room info and restores what OpenRoomInfoCanvasButton hid: the close button, the
    /// checkbox and the sales tooltips.
    /// </summary>
    public void CloseRoomInfoCanvasButton()
    {
        soundManager.PlayCloseMailSFX();

        roomInfoCanvas.SetActive(false);

        EnableRoomStatusUI();
        salesControlHandler.InitSalesControlHandler();
    }

    /// <summary>
    /// Fills and opens the room info view. Income adds the room's average income, each staff
    /// member's knowledge, a two-staff bonus, the maintenance staff's knowledge and the mini
    /// hospital income; fame rows show the room, staff, assistants and values from the patient
    /// spawner.
    /// </summary>
    public void OpenRoomInfoCanvasButton()
    {
        salesControlHandler.DisableConsumerRoomSalesTooltip();

        soundManager.PlayRoomInfoSFX();

        DisableRoomStatusUI();

        List<Staff> selectedStaff = staffSaveLoadData.staffData.staff;
        Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room
        int selectedFloorNumber = FloorDataHandler.currentFloorSelected;
        // staffRegister counts staff placed in the two income slots, assistantRegister counts
        // floor-0 staff placed in the two assistant rows, and averageIncomeRegister is the running
        // income total.
        int staffRegister = 0;
        int assistantRegister = 0;
        int averageIncomeRegister = 0;

        // Must run first: rows are only overwritten when matching data exists, and canvases hidden
        // by an earlier opening are shown again.
        ResetRoomInfoUIValue();

        // The room row and its share of the total appear only when both income bounds are
        // non-zero; the average is integer division.
        if (floorRoom.roomStats.minIncome != 0 && floorRoom.roomStats.maxIncome != 0)
        {
            roomIncomeTextName_roomInfo.text = floorRoom.roomName;
            var averageRoomIncome = (floorRoom.roomStats.minIncome + floorRoom.roomStats.maxIncome) / 2;
            roomIncomeText_roomInfo.text = averageRoomIncome.ToString();
            averageIncomeRegister += averageRoomIncome;
        }

        for (int i = 0; i < selectedStaff.Count; i++)//Loop staff counter
        {
            // Floor 0 staff fill the assistant rows, but only while the viewed floor is not floor
            // 0.
            if (selectedStaff[i].floorNumber == 0)//Assistant floor
            {
                // Slot 2 is tested before slot 1 so the staff member who fills slot 1 and raises
                // the count to 1 is not also written into slot 2 in the same pass; a third staff
                // member is ignored.
                if (assistantRegister == 1 && selectedFloorNumber != 0)//Slot 2
                {
                    staff1ReceptionFameTextName_roomInfo.text = selectedStaff[i].staffName + " - Assistant";
                    staff1ReceptionFameText_roomInfo.text = selectedStaff[i].staffStats.fame.ToString();
                    assistantRegister++;
                }

                if (assistantRegister == 0 && selectedFloorNumber != 0)//Slot 1
                {
                    staff0ReceptionFameTextName_roomInfo.text = selectedStaff[i].staffName + " - Assistant";
                    staff0ReceptionFameText_roomInfo.text = selectedStaff[i].staffStats.fame.ToString();
                    assistantRegister++;
                }
            }

            // On floor 0, staff match this test as well, and since the assistant rows are skipped
            // there, they fill the income rows instead.
            if (selectedStaff[i].floorNumber == FloorDataHandler.currentFloorSelected)//Staff is in selected floor
            {
                if (staffRegister == 1)//Slot 2
                {
                    staff1IncomeTextName_roomInfo.text = selectedStaff[i].staffName;
                    // A staff member's knowledge stat is what this view counts as their income.
                    var staffIncome = selectedStaff[i].staffStats.knowledge;
                    staff1IncomeText_roomInfo.text = staffIncome.ToString();
                    averageIncomeRegister += staffIncome;

                    if (selectedFloorNumber != 0)
                    {
                        staff1FameTextName_roomInfo.text = selectedStaff[i].staffName;
                        staff1FameText_roomInfo.text = selectedStaff[i].staffStats.fame.ToString();
                    }

                    staffRegister++;
                }

                if (staffRegister == 0)//Slot 1
                {
                    staff0IncomeTextName_roomInfo.text = selectedStaff[i].staffName;
                    var staffIncome = selectedStaff[i].staffStats.knowledge;
                    staff0IncomeText_roomInfo.text = staffIncome.ToString();
                    averageIncomeRegister += staffIncome;

                    if (selectedFloorNumber != 0)
                    {
                        staff0FameTextName_roomInfo.text = selectedStaff[i].staffName;
                        staff0FameText_roomInfo.text = selectedStaff[i].staffStats.fame.ToString();
                    }

                    staffRegister++;
                }
            }
        }

        // With two staff the bonus is half the running total, using integer division: room 100
        // plus knowledge 40 and 60 gives 200, a bonus of 100 and a total of 300.
        if (staffRegister == 2)//2 staff
        {
            var incomeEnhancement = Mathf.RoundToInt((averageIncomeRegister / 2));
            roomIncomeBonusText_roomInfo.text = incomeEnhancement.ToString();
            averageIncomeRegister += incomeEnhancement;
        }

        // The maintenance staff's knowledge is shown and added; it is 0 when no staff ID matches.
        enhancementIncomeText_roomInfo.text = GetMaintenanceStaffIncome().ToString();
        averageIncomeRegister += GetMaintenanceStaffIncome();

        averageIncomeRegister += saveLoadData.playerData.miniHospitalIncome;
        miniHospitalIncomeText_roomInfo.text = saveLoadData.playerData.miniHospitalIncome.ToString();

        averageRoomIncome_roomInfo.text = FormatNumber(averageIncomeRegister);

        roomFameNameText_roomInfo.text = floorRoom.roomName;
        roomFameText_roomInfo.text = floorRoom.roomStats.fame.ToString();
        miniHospitalFameText_roomInfo.text = saveLoadData.playerData.miniHospitalFame.ToString();
        // The total fame label shows CalculateTotalVIPSpawnPercentage for this floor.
        enhancementFameText_roomInfo.text = (masterPatientSpawnerHandler.CalculateEnhancementRoomFame(selectedFloorNumber).ToString());
        totalFameText_roomInfo.text = (masterPatientSpawnerHandler.CalculateTotalVIPSpawnPercentage(selectedFloorNumber).ToString());

        staffRegister = 0;
        assistantRegister = 0;
        // Reception keeps the income rows but hides fame and stops scrolling.
        if (selectedFloorNumber == 0)//Selected floor is reception
        {
            fameCanvas.SetActive(false);
            roomInfoScrollRect.vertical = false;
        }

        // Utility rooms show only the description, in place of both the income and fame sections.
        if (floorRoom.roomType == RoomType.UtilityRoom)
        {
            fameCanvas.SetActive(false);
            incomeCanvas.SetActive(false);
            descriptionCanvas.SetActive(true);
            roomInfoScrollRect.vertical = false;

            if (floorRoom.roomType == RoomType.UtilityRoom)
            {
                // The room asset must exist in Resources under this folder with exactly the room's
                // name.
                var roomDescSO = Resources.Load<RoomSO>(ConstVariable._scriptableObjectPathForRoom + "/" + floorRoom.roomName);
                var description = roomDescSO.description;
                // Swaps one embedded code string in the description for another before display.
                description = description.Replace("7FFF00FF", "006400");
                descriptionText_roomInfo.text = description;
            }
        }

        roomInfoCanvas.SetActive(true);
    }

    /// <summary>
    /// Puts every room info row back to its "(No Staff)" or zero default and shows income and fame
    /// again. The room fame row and total fame are not reset here because the caller always
    /// overwrites them.
    /// </summary>
    private void ResetRoomInfoUIValue()
    {
        //Income
        incomeCanvas.SetActive(true);
        staff0IncomeTextName_roomInfo.text = "(No Staff)";
        staff0IncomeText_roomInfo.text = "0";
        staff1IncomeTextName_roomInfo.text = "(No Staff)";
        staff1IncomeText_roomInfo.text = "0";
        roomIncomeTextName_roomInfo.text = string.Empty;
        roomIncomeText_roomInfo.text = string.Empty;
        roomIncomeBonusText_roomInfo.text = "0";
        enhancementIncomeText_roomInfo.text = "0";
        miniHospitalIncomeText_roomInfo.text = "0";
        averageRoomIncome_roomInfo.text = string.Empty;

        //Fame
        fameCanvas.SetActive(true);
        staff0FameTextName_roomInfo.text = "(No Staff)";
        staff0FameText_roomInfo.text = "0";
        staff1FameTextName_roomInfo.text = "(No Staff)";
        staff1FameText_roomInfo.text = "0";
        staff0ReceptionFameTextName_roomInfo.text = "(No Staff)(Assistant)";
        staff0ReceptionFameText_roomInfo.text = "0";
        staff1ReceptionFameTextName_roomInfo.text = "(No Staff)(Assistant)";
        staff1ReceptionFameText_roomInfo.text = "0";
        enhancementFameText_roomInfo.text = "0";

        //Description
        descriptionText_roomInfo.text = string.Empty;
        descriptionCanvas.SetActive(false);
        roomInfoScrollRect.vertical = true;
    }

    /// <summary>
    /// Returns the knowledge of the first staff member whose ID equals the room's maintenance staff
    /// ID, or 0 when none matches.
    /// </summary>
    private int GetMaintenanceStaffIncome()
    {
        List<Staff> selectedStaff = staffSaveLoadData.staffData.staff;
        Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room

        for (int i = 0; i < selectedStaff.Count; i++)
        {
            if (selectedStaff[i].staffID == floorRoom.staffID_MaintenanceRoom)
            {
                return selectedStaff[i].staffStats.knowledge;
            }
        }

        return 0;
    }

    /// <summary>
    /// The left and right buttons map to staff slots 0 and 1 of the room.
    /// </summary>
    public void LeftStaffStaminaButton()//Quicker and cheaper way to refill stamina of staff in selected room
    {
        CheckIfAllowedToRefillStamina(0);
    }

    public void RightStaffStaminaButton()
    {
        CheckIfAllowedToRefillStamina(1);
    }

    /// <summary>
    /// Finds the slot's staff by ID; when no entry matches, stamina counts as not full. A refill
    /// needs at least 10 gems and a staff member below max stamina, and the gem popup takes
    /// priority when both fail.
    /// </summary>
    private void CheckIfAllowedToRefillStamina(int staffSlotIndex)
    {
        Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room
        int selectedStaffID = floorRoom.staffID[staffSlotIndex];
        List<Staff> selectedStaff = staffSaveLoadData.staffData.staff;
        bool staffFullStamina = false;

        for (int i = 0; i < selectedStaff.Count; i++)
        {
            if (selectedStaff[i].staffID == selectedStaffID)
            {
                if (selectedStaff[i].stamina == selectedStaff[i].staffStats.maxStamina)
                {
                    staffFullStamina = true;
                }
                break;
            }
        }

        if (saveLoadData.playerData.gem >= 10 && !staffFullStamina)
        {
            soundManager.PlaySelectMenuSFX();
            // Stored for ConfirmRefillStamina, which refills whichever slot was checked last.
            leftOrRightStaminaStaffIndex = staffSlotIndex;
            refillStaffStaminaCanvas.SetActive(true);
        }
        else if (saveLoadData.playerData.gem < 10)
        {
            popupCanvasManager.ActivatePopupError("Not enough gems");//Popup not enough gems
        }
        else if (staffFullStamina)
        {
            popupCanvasManager.ActivatePopupError("Staff Stamina is full");//Popup stamina is full
        }

    }

    /// <summary>
    /// Gems and stamina are not checked again here; it relies on the check made when the dialog
    /// opened.
    /// </summary>
    public void ConfirmRefillStamina()
    {
        soundManager.PlayStaminaFullSFX();
        RefillStaffStamina(leftOrRightStaminaStaffIndex);
        refillStaffStaminaCanvas.SetActive(false);
    }

    public void CancelRefillStamina()
    {
        soundManager.PlayCancelMenuSFX();
        refillStaffStaminaCanvas.SetActive(false);
    }

    /// <summary>
    /// Sets the slot's staff to max stamina, saves staff data, refreshes the staff display and
    /// charges 10 gems; nothing happens when no staff ID matches.
    /// </summary>
    private void RefillStaffStamina(int staffSlotIndex)
    {
        Room floorRoom = saveLoadData.playerData.floors[FloorDataHandler.currentFloorSelected].room;//Get floor room
        int selectedStaffID = floorRoom.staffID[staffSlotIndex];
        List<Staff> selectedStaff = staffSaveLoadData.staffData.staff;

        for (int i = 0; i < selectedStaff.Count; i++)
        {
            if (selectedStaff[i].staffID == selectedStaffID)
            {
                selectedStaff[i].stamina = selectedStaff[i].staffStats.maxStamina;
                staffSaveLoadData.SaveEmployeeData();
                staffDisplayControlHandler.UpdateRoomStatusStaffUI(false);//Update room status UI after stamina is refilled
                currencyManager.DeductGem(10);

                // In resting rooms the room's stamina counter handler is also told about the
                // refill.
                if (floorRoom.roomName == "Break Room" || floorRoom.roomName == "Nurse Station" || floorRoom.roomName == "Doctors Lounge"
                    || floorRoom.roomName == "Ultimate Break Room")
                {
                    floorDataHandler.rooms[FloorDataHandler.currentFloorSelected].GetComponent<RoomStaminaCounterHandler>().AddStaffStaminaInARestingRoom();//Increase stamina upon purchased 
                }
                break;
            }
        }
    }

    /// <summary>
    /// Equal amounts count as enough, so 500 needed with 500 held returns true.
    /// </summary>
    private bool IsEnoughMoneyUpgradeRoom(int newMoney)//Check if enough money for todays upgrade
    {
        if (newMoney <= saveLoadData.playerData.money)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes the amount before the name; the first entry with the matching name decides, and no
    /// entry means false.
    /// </summary>
    private bool IsEnoughBlueprintUpgradeRoom(int newBlueprintAmount, string newBlueprintName)//Check if enough blueprint for todays upgrade
    {
        List<RoomBlueprint> roomBlueprint = saveLoadData.playerData.roomBlueprint;
        for (int i = 0; i < roomBlueprint.Count; i++)
        {
            if (roomBlueprint[i].blueprintName == newBlueprintName)
            {
                if (newBlueprintAmount <= roomBlueprint[i].blueprintAmount)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Values of 100,000 and above are divided by 1000 with integer division and marked "K":
    /// 1,234,567 becomes "1,234K" and 99,999 stays "99,999". The recursion repeats while the value
    /// is still at least 100,000, adding another "K" each time.
    /// </summary>
    private string FormatNumber(int num)
    {
        if (num >= 100000)
            return FormatNumber(num / 1000) + "K";
        return num.ToString("#,0");
    }

    /// <summary>
    /// Called when another panel opens over the status view; EnableRoomStatusUI reverses it.
    /// </summary>
    public void DisableRoomStatusUI()//To disable xButton & checkbox while in other UI
    {
        roomStatusXButton.SetActive(false);
        roomMaintenanceCheckbox.SetActive(false);
    }

    /// <summary>
    /// The checkbox goes through EnableOrDisableRoomMaintenanceChecbox, so utility rooms stay
    /// without it.
    /// </summary>
    public void EnableRoomStatusUI()
    {
        roomStatusXButton.SetActive(true);
        EnableOrDisableRoomMaintenanceChecbox();
    }
}
