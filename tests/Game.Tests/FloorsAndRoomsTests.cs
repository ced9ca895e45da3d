using System.Linq;
using TMPro;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // buy a floor, build a room, room status, upgrade, destroy, maintenance rooms and fame
    public class FloorsAndRoomsTests
    {
        static string Text(string path) => Scene.Find(path).GetComponent<TextMeshProUGUI>().text;
        static bool Shown(string path) => Scene.Find(path).activeInHierarchy;
        static Room Floor(int i) => Player.floors[i].room;
        static int Blueprints(string room) => Player.roomBlueprint.First(b => b.blueprintName == room).blueprintAmount;

        // tap an empty floor, pick the blueprint (on the tab of that room type when given) and build
        static void Build(int floor, string room, string tab = null)
        {
            Do("tapfloor " + floor);
            if (tab != null) Do("tap BuildRoomMenuControlHandler." + tab);
            Do("click blueprintSlotHolder/" + room, "tap BuildRoomMenuControlHandler.BuildRoomButton", "tap BuildRoomMenuControlHandler.CloseBuildRoomMenuCanvas");
        }

        // a frame passes before the next tap, so the new floor has started
        static void BuyFloor(int construction) => Do("tapfloor " + construction, "tap FloorDataHandler.BuildFloorYesButton", "wait 0.1");

        static void UpgradeClinic() => Do("tapfloor 1", "tap RoomStatusControlHandler.UpgradeRoomButton", "tap RoomStatusControlHandler.ConfirmUpgradeRoomButton");

        // the tutorial's first rooms: Reception on floor 0, Medical Clinic on floor 1 (money 10000: the clinic's milestone)
        static void ReceptionAndClinic()
        {
            NewGame();
            Build(0, "Reception");
            Build(1, "Medical Clinic");
            Do("wait 3");
        }

        // the basic tutorial played through with its own rewards: Reception, Medical Clinic (rank 2), Break Room,
        // Pharmacy on floors 0-3, Construction on floor 4, $7,500 left and the next floor at $20,000
        static void PastTutorial()
        {
            ReceptionAndClinic();
            UpgradeClinic();
            BuyFloor(2);
            Build(2, "Break Room");
            BuyFloor(3);
            Build(3, "Pharmacy");
            Do("wait 3");
        }

        // past the tutorial with the debugger's money and blueprints, an Accounting Room built on floor 4 and the
        // tutorial's receptionist (an assistant, as the room asks) put on its left slot
        static void StaffedAccountingRoom()
        {
            PastTutorial();
            Rich();
            Do("tap DebuggerManager.Add100Blueprints");
            BuyFloor(4);
            Build(4, "Accounting Room", "UtilityRoomButton");
            AssignReceptionist(4);
        }

        // the room's status panel, its left staff slot, the first staff the list offers, and yes
        static void AssignReceptionist(int floor) => Do("wait 3", "tapfloor " + floor, "tap StaffSelectionControlHandler.LeftStaffButton",
            "click StaffSelectionControlHandler.staffSlotHolder/0/0", "tap FloorSelectionMenuHandler.YesButton");

        static Staff Receptionist => Get<StaffSaveLoadData>().staffData.staff[0];

        // ---- buy a floor ----

        [Fact]
        public void BuyingAFloorChargesTheFloorPriceAddsAnEmptyFloorAndRaisesThePrice()
        {
            ReceptionAndClinic();
            UpgradeClinic();
            int money = Player.money;
            Do("tapfloor 2");
            Assert.Equal("Build a new floor at a cost of $10,000?", Text("buildFloorCostText"));
            Do("tap FloorDataHandler.BuildFloorYesButton");
            var player = Save(".Shader15")["playerData"];
            Assert.Equal(new[] { "Reception", "Medical Clinic", "EmptyFloor", "Construction" }, player["floors"].Select(f => (string)f["room"]["roomName"]));
            Assert.Equal(money - 10000, (int)player["money"]);
            Assert.Equal(15000, (int)player["floorPrice"]);
            Assert.Equal(4, Get<FloorDataHandler>().rooms.Count);
            Assert.False(Shown("buildFloorPopupCanvas"));
        }

        [Fact]
        public void BuyingAFloorWithoutEnoughMoneyShowsTheErrorAndKeepsMoneyAndFloors()
        {
            PastTutorial();
            int money = Player.money;
            Do("tapfloor 4");
            Assert.Equal("Build a new floor at a cost of $20,000?", Text("buildFloorCostText"));
            Do("tap FloorDataHandler.BuildFloorYesButton");
            Assert.Equal("Not enough money", Text("errorPopupText"));
            Assert.True(Shown("errorPopupCanvas"));
            Assert.True(money < 20000);
            Assert.Equal(money, (int)Save(".Shader15")["playerData"]["money"]);
            Assert.Equal(5, Player.floors.Count);
            Assert.Equal(20000, Player.floorPrice);
        }

        // FloorDataHandler.OpenBuildFloorPopupCanvas: floor 2 waits for "Improvement", floor 3 for "Break Room",
        // floor 4 and up for the end of the basic tutorial
        [Fact]
        public void TheBuildFloorPopupOpensOnlyAfterEachTutorialStep()
        {
            ReceptionAndClinic();
            Do("tapfloor 2");
            Assert.Equal("Please complete the tutorial", Text("errorPopupText"));
            Assert.False(Shown("buildFloorPopupCanvas"));
            UpgradeClinic();
            Do("tapfloor 2");
            Assert.True(Shown("buildFloorPopupCanvas"));
            Do("tap FloorDataHandler.BuildFloorYesButton", "wait 0.1", "tapfloor 3");
            Assert.False(Shown("buildFloorPopupCanvas"));
            Build(2, "Break Room");
            Do("tapfloor 3");
            Assert.True(Shown("buildFloorPopupCanvas"));
            Do("tap FloorDataHandler.BuildFloorYesButton", "wait 0.1", "tapfloor 4");
            Assert.False(Shown("buildFloorPopupCanvas"));
            Build(3, "Pharmacy");
            Do("tapfloor 4");
            Assert.True(Shown("buildFloorPopupCanvas"));
        }

        // ---- build a room ----

        [Fact]
        public void BuildingARoomSpendsItsBlueprintsAndSavesTheRoom()
        {
            NewGame();
            Build(0, "Reception");
            var player = Save(".Shader15")["playerData"];
            var room = player["floors"][0]["room"];
            Assert.Equal("Reception", (string)room["roomName"]);
            Assert.True((bool)room["isOccupied"]);
            Assert.Equal(5, (int)room["rank"]);
            Assert.Equal(0, (int)player["roomBlueprint"].First(b => (string)b["blueprintName"] == "Reception")["blueprintAmount"]);
            Assert.Equal("Reception", Get<FloorDataHandler>().rooms[0].GetComponent<RoomDataHandler>().room.roomName);
        }

        [Fact]
        public void BuildingWithoutEnoughBlueprintsShowsTheErrorAndLeavesTheFloorEmpty()
        {
            ReceptionAndClinic();
            UpgradeClinic();
            BuyFloor(2);
            Assert.Equal(1, Blueprints("Medical Clinic"));
            Build(2, "Medical Clinic", "MedicalFacilityButton");
            Assert.Equal("Not enough Medical Clinic blueprint.", Text("errorText"));
            Assert.Equal("EmptyFloor", (string)Save(".Shader15")["playerData"]["floors"][2]["room"]["roomName"]);
            Assert.Equal(1, Blueprints("Medical Clinic"));
        }

        [Fact]
        public void BuildingAConsumerRoomCreatesItsGoodsEntry()
        {
            ReceptionAndClinic();
            UpgradeClinic();
            BuyFloor(2);
            Do("tap DebuggerManager.Add100Blueprints");
            Build(2, "Gift Shop", "ConsumerRoomButton");
            Assert.Equal("Gift Shop", Floor(2).roomName);
            Assert.Contains(Save(".Shader50")["consumerGoodsData"]["consumerGoods"], g => (int)g["floorNumber"] == 2);
        }

        // ---- room status and info ----

        [Fact]
        public void RoomStatusOpensOnlyAfterTheBuildingAnimationEnds()
        {
            NewGame();
            Build(0, "Reception");
            Do("tapfloor 0");
            Assert.False(Shown("roomStatusCanvas"));
            Do("wait 3", "tapfloor 0");
            Assert.True(Shown("roomStatusCanvas"));
            Assert.Equal("Reception", Text("roomText"));
            Do("tap RoomStatusControlHandler.OpenRoomInfoCanvasButton");
            Assert.True(Shown("roomInfoCanvas"));
        }

        // ---- upgrade a room ----

        [Fact]
        public void UpgradingARoomTakesMoneyAndBlueprintsRaisesTheRankAndDeliversTheFurniture()
        {
            ReceptionAndClinic();
            int money = Player.money, blueprints = Blueprints("Medical Clinic");
            Do("tapfloor 1", "tap RoomStatusControlHandler.UpgradeRoomButton");
            Assert.Equal("Upgrade room for $7,500 and 1 Medical Clinic blueprint?", Text("upgradeRoomInstructionText"));
            Do("tap RoomStatusControlHandler.ConfirmUpgradeRoomButton");
            var room = Save(".Shader15")["playerData"]["floors"][1]["room"];
            Assert.Equal(2, (int)room["rank"]);
            Assert.True((bool)room["furnitures"][0]["isBuild"]);
            Assert.Equal(money - 7500 + 10000, Player.money); // + the "Improvement" milestone's reward
            Assert.Equal(blueprints - 1, Blueprints("Medical Clinic"));
            var deliveries = Get<FloorDataHandler>().TBDDeliveryManHolder.transform;
            Assert.Equal(1, deliveries.childCount);
            Do("wait 8");
            Assert.Equal(0, deliveries.childCount);
            var furniture = Get<FloorDataHandler>().rooms[1].transform.GetChild(1).GetChild(0);
            Assert.Equal(1f, furniture.GetComponent<UnityEngine.SpriteRenderer>().color.a);
        }

        [Fact]
        public void UpgradeSaysWhatIsMissingAndTakesNothing()
        {
            ReceptionAndClinic();
            UpgradeClinic();
            int money = Player.money;
            Do("tapfloor 1", "tap RoomStatusControlHandler.UpgradeRoomButton");
            Assert.Equal("$15,000 and 2 Medical Clinic blueprint needed", Text("errorText"));
            Do("tap DebuggerManager.Add100Blueprints", "tap RoomStatusControlHandler.UpgradeRoomButton");
            Assert.Equal("$15,000 needed", Text("errorText"));
            Assert.False(Shown("upgradeRoomCanvas"));
            Assert.Equal(money, Player.money);
            Assert.Equal(2, Floor(1).rank);
        }

        // RoomStatusStaffControlHandler charges floor price x rank and refuses when the money is below that
        [Fact]
        public void TheStaffPanelUpgradeRefusesWhenMoneyIsBelowFloorPriceTimesRank()
        {
            ReceptionAndClinic();
            UpgradeClinic();
            Do("tap DebuggerManager.Add100Blueprints");
            Player.money = 20000; // above the floor price (15,000), below floor price x rank 2 (30,000)
            Do("tapfloor 1", "tap RoomStatusStaffControlHandler.UpgradeRoomButton");
            Assert.Equal("Need $30000", Text("errorText"));
            Do("tap RoomStatusStaffControlHandler.ConfirmUpgradeRoomButton");
            Assert.Equal(20000, Player.money);
            Assert.Equal(2, Floor(1).rank);
        }

        // ---- destroy a room ----

        [Fact]
        public void DestroyingARoomLeavesAnEmptyFloorAndDropsItsGoods()
        {
            PastTutorial();
            Do("tap DebuggerManager.Add100Blueprints");
            Rich();
            BuyFloor(4);
            Build(4, "Gift Shop", "ConsumerRoomButton");
            Do("wait 3", "tapfloor 4", "tap RoomStatusStaffControlHandler.DestroyRoomButton");
            Assert.True(Shown("destroyRoomCanvas"));
            Do("tap RoomStatusStaffControlHandler.ConfirmDestroyRoomButton");
            var room = Save(".Shader15")["playerData"]["floors"][4]["room"];
            Assert.Equal("EmptyFloor", (string)room["roomName"]);
            Assert.False((bool)room["isOccupied"]);
            Assert.DoesNotContain(Save(".Shader50")["consumerGoodsData"]["consumerGoods"], g => (int)g["floorNumber"] == 4);
            Assert.Equal("EmptyFloor", Get<FloorDataHandler>().rooms[4].GetComponent<RoomDataHandler>().room.roomName);
        }

        [Fact]
        public void DestroyingARoomOnTheFirstFourFloorsIsRefused()
        {
            PastTutorial();
            Do("tapfloor 3", "tap RoomStatusStaffControlHandler.DestroyRoomButton");
            Assert.Equal("Unable to destroy room", Text("errorText"));
            Assert.False(Shown("destroyRoomCanvas"));
            Assert.Equal("Pharmacy", (string)Save(".Shader15")["playerData"]["floors"][3]["room"]["roomName"]);
        }

        [Fact]
        public void DestroyingAStaffedRoomAsksToEmptyItFirst()
        {
            StaffedAccountingRoom();
            Do("tap RoomStatusStaffControlHandler.DestroyRoomButton");
            Assert.Equal("Please empty the room", Text("errorText"));
            Assert.False(Shown("destroyRoomCanvas"));
            Assert.Equal("Accounting Room", Floor(4).roomName);
        }

        // ---- maintenance rooms and fame ----

        [Fact]
        public void AMaintenanceStaffIsAssignedARoomToMaintain()
        {
            StaffedAccountingRoom();
            Assert.Equal(Receptionist.staffID, Floor(4).staffID[0]);
            Do("tap StaffMaintenanceRoomHandler.LeftStaffMaintenanceAssignButton");
            Assert.True(Shown("staffMaintenanceCanvas"));
            Assert.Equal("Rooms left: 1", Text("roomsLeftText"));
            Do("click roomSlotPanel/1");
            Assert.Equal("Rooms left: 0", Text("roomsLeftText"));
            Assert.Equal(Receptionist.staffID, (int)Save(".Shader15")["playerData"]["floors"][1]["room"]["staffID_MaintenanceRoom"]);
            Assert.Equal(new[] { 1 }, Save(".Shader14")["staffData"]["staff"][0]["floorMaintained"].Select(f => (int)f));
        }

        // a rank-1 maintenance room looks after one room; tapping the maintained room again frees the slot
        [Fact]
        public void AMaintenanceStaffLooksAfterNoMoreRoomsThanTheRoomRank()
        {
            StaffedAccountingRoom();
            Do("tap StaffMaintenanceRoomHandler.LeftStaffMaintenanceAssignButton", "click roomSlotPanel/1", "click roomSlotPanel/0");
            Assert.Equal(0, Floor(0).staffID_MaintenanceRoom);
            Do("click roomSlotPanel/1", "click roomSlotPanel/0");
            Assert.Equal(0, Floor(1).staffID_MaintenanceRoom);
            Assert.Equal(Receptionist.staffID, Floor(0).staffID_MaintenanceRoom);
            Assert.Equal(new[] { 0 }, Receptionist.floorMaintained);
        }

        // FloorDataHandler.AdjustFameStats: the hospital's fame is the sum of its rooms' fame, less a fifth for every ten
        // floors, of which each staffed maintenance slot wins back a tenth; its staff add a fifth of their fame per room
        // rank, and a fifth of their knowledge to the hospital's income
        [Fact]
        public void TenFloorsCutTheFameSumByAFifthAndAStaffedMaintenanceSlotWinsATenthBack()
        {
            PastTutorial();
            Rich();
            Do("tap DebuggerManager.Add100Blueprints");
            for (int f = 4; f <= 7; f++) BuyFloor(f);
            Do("wait 5", "tap TutorialControlHandler.CloseQuestTutorialCanvas"); // nine floors open the quests' guide
            Build(5, "Medical Clinic", "MedicalFacilityButton");
            Assert.Equal(10 + 10 + 5 + 5, Player.miniHospitalFame); // Reception, Medical Clinic rank 2, Pharmacy, Medical Clinic
            BuyFloor(8);
            Do("wait 5", "tap TutorialControlHandler.CloseHospitalUpkeepTutorialCanvas", "tap TutorialControlHandler.CloseRateUsCanvasButton");
            Assert.Equal(10, Player.floors.Count);
            Assert.Equal(24, Player.miniHospitalFame);
            Build(4, "Accounting Room", "UtilityRoomButton");
            AssignReceptionist(4);
            int share = UnityEngine.Mathf.RoundToInt(Receptionist.staffStats.fame * 0.2f);
            Assert.InRange(share, 1, int.MaxValue);
            Assert.Equal(27 + share, (int)Save(".Shader15")["playerData"]["miniHospitalFame"]);
            Assert.Equal((27 + share).ToString(), Text("fameText"));
            Assert.Equal(UnityEngine.Mathf.RoundToInt(Receptionist.staffStats.knowledge * 0.2f), (int)Save(".Shader15")["playerData"]["miniHospitalIncome"]);
        }
    }
}
