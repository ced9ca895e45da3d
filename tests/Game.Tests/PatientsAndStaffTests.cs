/*
 * Drives the running game through command strings passed to Do (taps on named buttons, clicks on
 * scene paths, waits, pause and resume), then checks the results in the JSON that Save returns, in
 * private fields read through Field and Get, and in scene objects. Setup helpers build on each
 * other: Hospital starts a new game and builds a staffed reception and clinic, Tutorial adds an
 * upgrade, a break room and a pharmacy, and Trained, Lift and AwayFromClinic extend Tutorial or
 * Hospital. Every setup starts with NewGame, so each test begins from a fresh game. The offline
 * tests also change the process-wide http_proxy variable and restore it when they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // staff in rooms, patients, consumers, rest and training rooms, the lift, offline
    // earnings, the stats screen, the mini-book and the staff panel
    public class PatientsAndStaffTests
    {
        // an empty floor gets a room from the player's blueprints
        static void Build(int floor, string room, string tab = "MedicalFacilityButton") => Do("tapfloor " + floor,
            "tap BuildRoomMenuControlHandler." + tab, "click blueprintSlotHolder/" + room,
            "tap BuildRoomMenuControlHandler.BuildRoomButton", "tap BuildRoomMenuControlHandler.CloseBuildRoomMenuCanvas", "wait 5");

        // the room's left slot gets the staff member listed at slot in the staff selection
        static void Assign(int floor, int slot = 0) => Do("tapfloor " + floor, "tap StaffSelectionControlHandler.LeftStaffButton",
            "click StaffSelectionControlHandler.staffSlotHolder/Holder/" + slot, "tap FloorSelectionMenuHandler.YesButton",
            "tap OverallMenuControlHandler.CloseRoomStatusButton");

        /// <summary>
        /// Taps the left staff slot's X button, which takes that staff member out of the room on
        /// the given floor.
        /// </summary>
        static void Unassign(int floor) => Do("tapfloor " + floor, "tap StaffDisplayControlHandler.LeftStaffXButton",
            "tap OverallMenuControlHandler.CloseRoomStatusButton");

        /// <summary>
        /// Buying a floor is confirmed with the floor's yes button; the one-second wait comes
        /// before the next command on that floor.
        /// </summary>
        static void BuyFloor(int floor) => Do("tapfloor " + floor, "tap FloorDataHandler.BuildFloorYesButton", "wait 1");

        // a new game with money (and gems) and blueprints from the debugger panel, a reception and a medical clinic,
        // each with the staff member the tutorial hires for it (Amelia, the receptionist, is staff 0; a doctor 1)
        static void Hospital(bool gems = true, bool staffed = true)
        {
            // NewGame runs first, so every test that uses these setups starts from a fresh game.
            NewGame();
            // The debugger canvas supplies money, optionally gems and blueprints; an empty string
            // in the list is passed to Do when gems is false.
            Do("tap SystemMenuControlHandler.OpenDebuggerCanvas", "tap DebuggerManager.Add10MButton", gems ? "tap DebuggerManager.Add100KGems" : "",
                "tap DebuggerManager.Add100Blueprints", "tap SystemMenuControlHandler.CloseDebuggerCanvas");
            // Floor 0 takes the reception, because the tests below treat floor 0 as the reception
            // and floor 1 as the clinic.
            Build(0, "Reception");
            Build(1, "Medical Clinic");
            // Assign(0) and Assign(1) both take selection slot 0, so each room gets whoever is
            // listed first at that moment.
            if (staffed) { Assign(0); Assign(1); }
        }

        // the basic tutorial played through (clinic upgraded, a break room on floor 2, a pharmacy on floor 3):
        // the stats, staff, shop and library buttons are open
        static void Tutorial(bool gems = true)
        {
            // Hospital with its defaults supplies the staffed reception and clinic that the
            // tutorial steps below depend on.
            Hospital(gems);
            // Upgrades the clinic on floor 1 and closes its status view before the next floor is
            // bought.
            Do("tapfloor 1", "tap RoomStatusControlHandler.UpgradeRoomButton", "tap RoomStatusControlHandler.ConfirmUpgradeRoomButton",
                "tap OverallMenuControlHandler.CloseRoomStatusButton");
            // Floors 2 and 3 must be bought before rooms can be built on them, so each BuyFloor
            // comes right before its Build.
            BuyFloor(2);
            Build(2, "Break Room", "UtilityRoomButton");
            BuyFloor(3);
            Build(3, "Pharmacy");
        }

        /// <summary>
        /// Each accessor rereads the save, so a value read before a command is a snapshot and does
        /// not follow later changes.
        /// </summary>
        static JArray Staff() => (JArray)Save(".Shader14")["staffData"]["staff"];
        static JToken Saved(string field) => Save(".Shader15")["playerData"][field];
        /// <summary>
        /// A floor's room entry holds staffID and patientID arrays, in which 0 marks an empty slot.
        /// </summary>
        static JToken Floor(int i) => Saved("floors")[i]["room"];
        static JArray Patients() => (JArray)Save(".Shader13")["patientData"]["patients"];

        // the text a game component shows in one of its text fields
        static string Text(object owner, string field) => ((TextMeshProUGUI)Field(owner, field)).text;
        /// <summary>
        /// The message a refused action shows in the popup canvas; PopupErrorBox reads the popup's
        /// other error text field.
        /// </summary>
        static string PopupError() => Text(Get<PopupCanvasManager>(), "errorText");
        static string PopupErrorBox() => Text(Get<PopupCanvasManager>(), "popupErrorBoxText");

        // ---------------------------------------------------------------------------------------------- staff

        [Fact]
        public void AssignedStaffWorksInTheRoomUntilTheXButtonSendsThemBack()
        {
            Hospital(staffed: false);
            Assign(0);
            // Staff 0 in the save is the receptionist, so her ID should now sit in the reception's
            // first staff slot.
            int id = (int)Staff()[0]["staffID"];
            Assert.Equal(id, (int)Floor(0)["staffID"][0]);
            // The staff entry records the room as a floor number and room name, here (0,
            // "Reception").
            Assert.Equal((0, "Reception"), ((int)Staff()[0]["floorNumber"], (string)Staff()[0]["roomName"]));
            // The staff member's scene object sits under the path floors/0/0/ followed by her ID
            // while she works there.
            Assert.NotNull(Scene.Find("floors/0/0/" + id));

            // The one-second wait lets the room release the staff member before the save and scene
            // are checked.
            Unassign(0);
            Do("wait 1");
            // The slot reads 0 again, and the staff member's floorNumber becomes 999, the value
            // these tests treat as "in no room".
            Assert.Equal(0, (int)Floor(0)["staffID"][0]);
            Assert.Equal(999, (int)Staff()[0]["floorNumber"]);
            Assert.Null(Scene.Find("floors/0/0/" + id));
        }

        [Fact]
        public void PickingStaffForAnOccupiedSlotIsRefused()
        {
            Hospital();
            // The receptionist already fills the left slot, so picking a staff member for it is
            // refused before any confirmation.
            Do("tapfloor 0", "tap StaffSelectionControlHandler.LeftStaffButton", "click StaffSelectionControlHandler.staffSlotHolder/Holder/0");
            Assert.Equal("Remove staff on this slot", PopupError());
            // The refusal must stop before the yes/no confirmation popup opens.
            Assert.False(((UnityEngine.GameObject)Field(Get<FloorSelectionMenuHandler>(), "confirmationPopupCanvas")).activeSelf);
        }

        // ---------------------------------------------------------------------------------------------- patients

        [Fact]
        public void PatientsPayAndLeaveWhileTheirStaffTire()
        {
            // Both rooms are staffed, so during the 60 seconds patients arrive, get treated and
            // pay.
            Hospital();
            long before = (long)Saved("money");
            Do("wait 60");
            Assert.True((long)Saved("money") > before);
            Assert.NotEmpty(Patients());
            // Each staff member on duty loses stamina while working, so both end below their
            // maximum.
            Assert.All(Staff(), s => Assert.True((int)s["stamina"] < (int)s["staffStats"]["maxStamina"]));

            // Without reception staff no new patients come in; the 30-second wait lets the
            // patients already inside finish and leave.
            Unassign(0);
            Do("wait 30");
            Assert.Empty(Patients());
            // Every patient slot of the reception reads 0 once they have left.
            Assert.All(Floor(0)["patientID"], id => Assert.Equal(0, (int)id));
        }

        [Fact]
        public void StaffOutOfStaminaLeaveTheRoomAndAreRefusedUntilRested()
        {
            Hospital();
            // 400 seconds of work use up the receptionist's stamina; she is then sent out (floor
            // 999) and her slot is emptied.
            Do("wait 400");
            Assert.Equal((0, 999), ((int)Staff()[0]["stamina"], (int)Staff()[0]["floorNumber"]));
            Assert.Equal(0, (int)Floor(0)["staffID"][0]);

            // Trying to put the exhausted receptionist back is refused with a message that points
            // to a rest room.
            Do("tapfloor 0", "tap StaffSelectionControlHandler.LeftStaffButton", "click StaffSelectionControlHandler.staffSlotHolder/Holder/0");
            Assert.Equal("Staff is tired. Assign staff to rest", PopupError());
        }

        // the VIP roll of a patient for the clinic follows the chance its room info previews: with marketing boosters
        // (spent one a patient) the booster's 30 counts once, and a previewed chance of zero makes no VIP
        [Fact]
        public void PatientVipRollFollowsThePreviewedChance()
        {
            Hospital();
            var spawner = Get<MasterPatientSpawnerHandler>();
            // The VIP roll is a private instance method, so it is reached through reflection and
            // run on the scene's spawner.
            var roll = typeof(MasterPatientSpawnerHandler).GetMethod("DetermineIsPatientVIP", BindingFlags.NonPublic | BindingFlags.Instance);
            // Builds one fresh patient bound for floor 1 for each roll and counts those the roll
            // marked as VIP.
            int Vips(int patients) => Enumerable.Range(0, patients).Select(_ => new Patient { goingToFloorNumber = 1 })
                .Count(p => { roll.Invoke(spawner, new object[] { p }); return p.isVIP; });
            // A large booster counter keeps a booster available for every one of the 1000 rolls.
            Player.marketingBoosterCounter = 1000;
            float preview = spawner.CalculateTotalVIPSpawnPercentage(1);
            // The VIP count over 1000 rolls divided by 10 gives a percentage; e.g. 312 VIPs give
            // 31.2, which must lie within 6 points of the preview.
            Assert.InRange(Vips(1000) / 10f, preview - 6, preview + 6);
            // The counter falls from 1000 to 0, one booster for each of the 1000 rolls.
            Assert.Equal(0, Player.marketingBoosterCounter);

            var variables = Get<Variables>();
            variables.chanceToSpawnVIP = 0;
            variables.chanceToSpawnVIP = -spawner.CalculateTotalVIPSpawnPercentage(1);
            Assert.Equal(0f, spawner.CalculateTotalVIPSpawnPercentage(1));
            // At a total of zero, none of 500 rolls may produce a VIP.
            Assert.Equal(0, Vips(500));
        }

        // ---------------------------------------------------------------------------------------------- consumers

        // a gift shop on floor 1 with the receptionist in it; no patients come without reception staff
        static void GiftShop()
        {
            NewGame();
            // Only blueprints come from the debugger, so the gift shop test works from the game's
            // starting money.
            Do("tap SystemMenuControlHandler.OpenDebuggerCanvas", "tap DebuggerManager.Add100Blueprints", "tap SystemMenuControlHandler.CloseDebuggerCanvas");
            Build(0, "Reception");
            Build(1, "Gift Shop", "ConsumerRoomButton");
            // Assign(1) takes the first listed staff member, the receptionist, and puts her in the
            // gift shop, leaving reception empty.
            Assign(1);
        }

        [Fact]
        public void ConsumersBuyGoodsInAStaffedConsumerRoom()
        {
            GiftShop();
            long before = (long)Saved("money");
            // The first goods item starts with five prices from 20 to 60, and its first price is
            // the one the sales canvas changes below.
            Assert.Equal(new[] { 20, 30, 40, 50, 60 }, Save(".Shader50")["consumerGoodsData"]["consumerGoods"][0]["price"].Select(p => (int)p));
            Do("wait 60");
            Assert.True((long)Saved("money") > before);
            // With no one at reception no patients come, so all the money gained comes from
            // consumers.
            Assert.Empty(Patients());
        }

        [Fact]
        public void GoodsPricesStayWithinTheGoodsMinimumAndMaximum()
        {
            GiftShop();
            Do("tapfloor 1", "tap SalesControlHandler.OpenSalesCanvasButton");
            // Fifteen plus taps from a price of 20 stop at 30, the maximum, where the selling
            // percentage is 0.
            Do(Enumerable.Repeat("tap SalesControlHandler.ZeroPlus", 15).Append("tap SalesControlHandler.ConfirmSalesPriceButton").ToArray());
            var goods = Save(".Shader50")["consumerGoodsData"]["consumerGoods"][0];
            Assert.Equal((30, 0.0), ((int)goods["price"][0], (double)goods["sellingPercentage"][0]));

            Do("tap SalesControlHandler.OpenSalesCanvasButton");
            // Thirty minus taps stop at 10, the minimum, where the selling percentage reaches 1.0.
            Do(Enumerable.Repeat("tap SalesControlHandler.ZeroMinus", 30).Append("tap SalesControlHandler.ConfirmSalesPriceButton").ToArray());
            goods = Save(".Shader50")["consumerGoodsData"]["consumerGoods"][0];
            Assert.Equal((10, 1.0), ((int)goods["price"][0], (double)goods["sellingPercentage"][0]));
        }

        // ---------------------------------------------------------------------------------------------- stamina

        [Fact]
        public void RestRoomGivesAStaminaPointEachIntervalAndSendsStaffOutWhenRested()
        {
            // After the tutorial the receptionist has been working, so she is at least two stamina
            // points below her maximum.
            Tutorial();
            var amelia = Staff()[0];
            int stamina = (int)amelia["stamina"], max = (int)amelia["staffStats"]["maxStamina"];
            Assert.True(stamina < max - 1);
            // Floor 2 holds the tutorial's break room, and Assign moves her there.
            Assign(2);
            // 10.5 seconds covers one 10-second interval: e.g. stamina 50 becomes 51 while she
            // stays on floor 2.
            Do("wait 10.5");
            Assert.Equal((stamina + 1, 2), ((int)Staff()[0]["stamina"], (int)Staff()[0]["floorNumber"]));
            // Ten seconds for each point that was missing at the start: from 50 of 60 that is 100
            // seconds, which refills the remaining 9 points with time to spare.
            Do("wait " + 10 * (max - stamina));
            // At full stamina she leaves the room (floor 999) and the break room's slot is empty
            // again.
            Assert.Equal((max, 999), ((int)Staff()[0]["stamina"], (int)Staff()[0]["floorNumber"]));
            Assert.Equal(0, (int)Floor(2)["staffID"][0]);
        }

        // a rest room's job sort lists only tired staff of the job its slot asks for: a doctors' lounge lists no assistant
        [Fact]
        public void RestRoomJobSortKeepsToTheSlotsJob()
        {
            Tutorial();
            BuyFloor(4);
            Build(4, "Doctors Lounge", "UtilityRoomButton");
            // Taps a job filter and confirms it, then reads the list the staff selection actually
            // shows from its private field.
            List<Staff> Listed(string job)
            {
                Do("tap StaffSelectionControlHandler." + job + "Button", "tap StaffSelectionControlHandler.ConfirmStaffSortButton");
                return (List<Staff>)Field(Get<StaffSelectionControlHandler>(), "staffDataList");
            }
            // Opens staff selection for the lounge's left slot, so the sort applies to a rest room
            // slot.
            Do("tapfloor 4", "tap StaffSelectionControlHandler.LeftStaffButton");
            Assert.True((int)Staff()[0]["stamina"] < (int)Staff()[0]["staffStats"]["maxStamina"]); // the tired receptionist
            Assert.Empty(Listed("Assistant"));
            // Only the tired doctor is listed, and exactly once.
            Assert.Equal(JobTitle.Doctors, Assert.Single(Listed("Doctor")).jobTitle);
        }

        // the room's timer starts over when staff is assigned (the names as the rooms are spelt)
        [Theory]
        [InlineData("Break Room", 4, "stamina")]
        [InlineData("Teaching Room", 24, "caseAmount")]
        public void AssigningStaffRestartsTheRestOrTrainingTimer(string room, int wait, string counted)
        {
            Tutorial();
            BuyFloor(4);
            Build(4, room, "UtilityRoomButton");
            Do("wait " + wait);     // the room's timer is a second from its end
            Assign(4);
            // The staff member now on floor 4 is whoever Assign picked, found by floor because the
            // save is reread.
            var staff = Staff().First(s => (int)s["floorNumber"] == 4);
            int before = (int)staff[counted];
            // Three seconds passes the point where the unrestarted timer would have ended, so an
            // unchanged count shows the timer started over.
            Do("wait 3");
            // Looked up again by staffID, because Staff() returns a new read of the save.
            Assert.Equal(before, (int)Staff().First(s => (int)s["staffID"] == (int)staff["staffID"])[counted]);
        }

        [Fact]
        public void RefillingStaminaCostsTenGems()
        {
            Tutorial();
            long gems = (long)Saved("gem");
            // Floor 0's receptionist has lost stamina during the tutorial, so the refill is
            // accepted.
            Do("tapfloor 0", "tap RoomStatusControlHandler.LeftStaffStaminaButton", "tap RoomStatusControlHandler.ConfirmRefillStamina");
            // The refill sets her stamina to exactly her maximum and takes 10 gems.
            Assert.Equal((int)Staff()[0]["staffStats"]["maxStamina"], (int)Staff()[0]["stamina"]);
            Assert.Equal(gems - 10, (long)Saved("gem"));
        }

        [Fact]
        public void RefillIsRefusedWithoutTenGemsOrForAFullStaffMember()
        {
            Hospital(gems: false);
            // The 20-second wait leaves the receptionist below full, so the refusal is about gems,
            // not about a full staff member.
            Do("wait 20", "tapfloor 0", "tap RoomStatusControlHandler.LeftStaffStaminaButton");
            Assert.Equal("Not enough gems", PopupError());
            // The refused refill must not open its confirmation canvas.
            Assert.False(((UnityEngine.GameObject)Field(Get<RoomStatusControlHandler>(), "refillStaffStaminaCanvas")).activeSelf);

            Rich();
            // The first tap and confirm refill her; the second tap then finds her full and is
            // refused.
            Do("tapfloor 0", "tap RoomStatusControlHandler.LeftStaffStaminaButton", "tap RoomStatusControlHandler.ConfirmRefillStamina",
                "tap RoomStatusControlHandler.LeftStaffStaminaButton");
            Assert.Equal("Staff Stamina is full", PopupError());
        }

        // ---------------------------------------------------------------------------------------------- training

        // the receptionist (1 star) trained in a library on floor 4, one passive a stay (8 cases, one every 30 s);
        // with this game's draws the first passive is knowledge +5, the second knowledge +10
        static void Trained(int times)
        {
            // Each pass assigns the receptionist to the library and waits for the stay to end.
            Tutorial();
            BuyFloor(4);
            Build(4, "Library", "UtilityRoomButton");
            for (int i = 0; i < times; i++)
            {
                Assign(4);
                // 241 seconds covers 8 cases at one every 30 seconds (240 s) plus one second.
                Do("wait 241");
            }
        }

        /// <summary>
        /// Opens the staff panel, selects the first staff member and opens her passives canvas.
        /// </summary>
        static void OpenPassives() => Do("tap OverallMenuControlHandler.OpenStaffSelectionCanvasButton",
            "click StaffPanelHandler.staffSlotHolder/Holder/0", "tap StaffInformationHandler.OpenStaffPassiveCanvasButton");

        /// <summary>
        /// Whether a passive's button can be pressed, read from its slot under
        /// staffPassiveSlotPanel.
        /// </summary>
        static bool Pressable(int passive) => Scene.Find("staffPassiveSlotPanel/" + passive).GetComponent<Button>().interactable;

        [Fact]
        public void TrainingTeachesAPassiveThatRaisesStatsWhenEquippedUpToTheStarCount()
        {
            Trained(2);
            var amelia = Staff()[0];
            // After two stays she holds 2 passives, her case count is back at 0 and she is out of
            // the room.
            Assert.Equal((2, 0, 999), (((JArray)amelia["staffPassives"]).Count, (int)amelia["caseAmount"], (int)amelia["floorNumber"]));
            Assert.Equal(0, (int)Floor(4)["staffID"][0]);

            OpenPassives();
            Do("tap StaffInformationHandler.Passive1");
            amelia = Staff()[0];
            Assert.True((bool)amelia["staffPassives"][1]["isEquipped"]);
            // Equipping the second passive (knowledge +10) raises her current knowledge 10 above
            // her base knowledge.
            Assert.Equal((int)amelia["staffMainStats"]["knowledge"] + 10, (int)amelia["staffStats"]["knowledge"]);
            Assert.False(Pressable(0));     // one star: one passive
            // With one passive equipped on a one-star staff member, only the equipped passive's
            // button stays pressable.
            Assert.True(Pressable(1));
        }

        [Fact]
        public void UnequippingAPassiveRestoresTheBaseStats()
        {
            Trained(2);
            int knowledge = (int)Staff()[0]["staffStats"]["knowledge"];
            OpenPassives();
            // The second tap unequips the passive, so current and base knowledge match again.
            Do("tap StaffInformationHandler.Passive1", "tap StaffInformationHandler.Passive1");
            Assert.Equal((knowledge, knowledge), ((int)Staff()[0]["staffStats"]["knowledge"], (int)Staff()[0]["staffMainStats"]["knowledge"]));
        }

        [Fact]
        public void PassivesCannotBeChangedWhileTheStaffWorks()
        {
            Trained(1);
            // Puts the trained staff member back at work, which locks her passives.
            Assign(0);
            OpenPassives();
            Do("tap StaffInformationHandler.Passive0");
            Assert.Equal("Please remove staff from room", PopupError());
            // The refused tap leaves the passive unequipped.
            Assert.False((bool)Staff()[0]["staffPassives"][0]["isEquipped"]);
        }

        // knowledge + max stamina: below 120 one star, from 120 two, from 300 three
        [Theory]
        [InlineData(50, 60, 1)]
        [InlineData(60, 60, 2)]
        [InlineData(200, 100, 3)]
        public void StaffStarsFollowKnowledgePlusMaxStamina(int knowledge, int maxStamina, int stars)
        {
            NewGame();
            // The middle StaffStats argument is not part of the star sum: 50+60=110 gives one
            // star, 60+60=120 two, 200+100=300 three.
            var staff = new Staff("Amelia", SoCacheloader.Misc, JobTitle.Assistants, new StaffStats(knowledge, 5, maxStamina));
            Assert.Equal(stars, Get<StaffDataHandler>().GetStaffStar(staff));
        }

        // ---------------------------------------------------------------------------------------------- lift

        // eleven floors: a lift patient comes within 90 s while the reception is staffed; the clinic is left
        // without staff, so no patient pays meanwhile
        static MasterLiftPatientSpawnerHandler Lift()
        {
            // The clinic is emptied here, so no patient pays during the lift tests.
            Tutorial();
            Unassign(1);
            // Buying floors 4 to 7 brings up the quest tutorial, floor 8 the upkeep and rate-us
            // canvases and floor 9 the lift tutorial; each is closed before the next purchase.
            for (int f = 4; f <= 7; f++) BuyFloor(f);
            Do("wait 5", "tap TutorialControlHandler.CloseQuestTutorialCanvas");
            BuyFloor(8);
            Do("wait 5", "tap TutorialControlHandler.CloseHospitalUpkeepTutorialCanvas", "tap TutorialControlHandler.CloseRateUsCanvasButton");
            BuyFloor(9);
            Do("wait 5", "tap TutorialControlHandler.CloseLiftTutorialCanvas");
            var lift = Get<MasterLiftPatientSpawnerHandler>();
            // Polls in 5-second steps, at most 20 times (100 s), until a lift patient is in
            // operation.
            for (int i = 0; i < 20 && !lift.liftIsOperating; i++) Do("wait 5");
            Do("tap OverallMenuControlHandler.OpenOrCloseLiftCanvasButton");
            return lift;
        }

        /// <summary>
        /// Keypad button names indexed by digit, e.g. floor 7 selects the button "Seven".
        /// </summary>
        static readonly string[] Keys = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };

        // the lift reward table: money for draws 0-70 (100-249 x floors), staff tickets for 71-80 and blueprint
        // tickets for 81-90 (1-2), gems for 91-99 (1-9); the seed sets the draw as the door opens
        [Theory]
        [InlineData(1, "money", 1100, 2739)]
        [InlineData(2, "staffTicket", 1, 2)]
        [InlineData(4, "blueprintTicket", 1, 2)]
        [InlineData(10, "gem", 1, 9)]
        public void LiftPatientTakenToTheirFloorGivesARewardFromTheTable(int seed, string reward, int min, int max)
        {
            var lift = Lift();
            string[] kinds = { "money", "staffTicket", "blueprintTicket", "gem" };
            // Snapshot of all four currencies, so the gain of each kind can be compared after the
            // door opens.
            var before = kinds.Select(k => (long)Saved(k)).ToArray();
            // Enters the patient's target floor on the keypad; the 4-second wait lets the lift
            // arrive before the door is opened.
            Do("tap FloorLiftHandler." + Keys[lift.GetLiftFloorToGo()], "tap FloorLiftHandler.EnterFloor", "wait 4");
            // The seed is set just before OpenLiftDoor, so the reward draw made as the door opens
            // follows from it.
            UnityEngine.Random.InitState(seed);
            Do("tap FloorLiftHandler.OpenLiftDoor");
            var gained = kinds.Select((k, i) => (long)Saved(k) - before[i]).ToArray();
            // Eleven floors scale money: 100×11=1100 up to 249×11=2739.
            Assert.InRange(gained[Array.IndexOf(kinds, reward)], min, max);
            // Exactly one of the four currencies changes, so three gains are zero.
            Assert.Equal(3, gained.Count(g => g == 0));
            // Money rewards are a per-floor amount times 11 floors, so they divide by 11.
            if (reward == "money") Assert.Equal(0, gained[0] % 11);
        }

        [Fact]
        public void LiftKeypadRefusesAMissingOrTooHighFloorNumber()
        {
            Lift();
            // Enter with no digits is refused first.
            Do("tap FloorLiftHandler.EnterFloor");
            Assert.Equal("Please enter a floor number", PopupError());
            // The digits 1 then 0 enter floor 10, which the keypad refuses.
            Do("tap FloorLiftHandler.One", "tap FloorLiftHandler.Zero", "tap FloorLiftHandler.EnterFloor");
            Assert.Equal("Invalid floor number entered", PopupError());
        }

        // ---------------------------------------------------------------------------------------------- offline

        // the world-time stand-in in this process, reached through the proxy setting; stopped, its port refuses
        static void WithTimeServer(bool running, Action play)
        {
            // The server is created in this process, and the proxy below points at its Port after
            // Start.
            var server = new Servers.WorldTimeServer(0);
            server.Start();
            // When it is stopped straight after starting, the proxy points at a port that refuses
            // connections.
            if (!running) server.Stop();
            // The previous proxy value is kept so the finally block can put it back even when play
            // throws.
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
            try { play(); }
            finally
            {
                Environment.SetEnvironmentVariable("http_proxy", proxy);
                // A stopped server was already stopped at the start, so only a running one is
                // stopped here.
                if (running) server.Stop();
            }
        }

        // frames in real time until the server's answer has come (at most 5 s)
        static void SleepUntil(Func<bool> answered)
        {
            // At most 50 sleeps of 0.1 s, i.e. 5 seconds of real time.
            for (int i = 0; i < 50 && !answered(); i++) Do("sleep 0.1");
        }

        // a clinic with its doctor (no receptionist, so no patient pays meanwhile), last seen 1000 minutes ago
        static void AwayFromClinic(Func<bool> started)
        {
            Hospital(staffed: false);
            Assign(1);
            // Waits until the game's first server request has finished (the caller's started
            // check) before the save is changed.
            SleepUntil(started);
            // unixTime is kept in minutes: current seconds divided by 60, minus 1000, places the
            // last visit 1000 minutes back.
            Play.Player.unixTime = (int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 60) - 1000;
            // Saves so that the resume reads the backdated time.
            Get<SaveLoadData>().SaveData();
        }

        [Fact]
        public void AwayEarningsAreAddedOnceOnResume()
        {
            WithTimeServer(true, () =>
            {
                // unixTime becomes nonzero once the time server has answered.
                AwayFromClinic(() => Play.Player.unixTime != 0);
                long before = (long)Saved("money");
                var canvas = (UnityEngine.GameObject)Field(Get<TimeManager>(), "focusNotificationCanvas");
                // Pausing and resuming makes the game ask the server for the time and work out
                // earnings for the time away.
                Do("pause", "resume");
                SleepUntil(() => canvas.activeSelf);
                string shown = canvas.transform.GetChild(4).GetComponent<TextMeshProUGUI>().text;
                // Takes the dollar amount from the canvas text and drops the separators, e.g.
                // "$1,640" becomes 1640.
                long income = long.Parse(Regex.Match(shown, @"\$([\d,]+)").Groups[1].Value.Replace(",", ""));
                // 80×160=12800, divided by 20 gives 640.
                Assert.Equal(80 * 160 / 20, income);    // the clinic's mean income, 160 minutes at most, 5 %
                // The shown income is added to the money once.
                Assert.Equal(before + income, (long)Saved("money"));
            });
        }

        [Fact]
        public void AwayEarningsWithoutTheServerShowAnErrorAndAddNothing()
        {
            WithTimeServer(false, () =>
            {
                // The error box text becomes non-empty once the first request has failed.
                AwayFromClinic(() => PopupErrorBox() != "");
                Assert.Equal("There was a problem connecting to the server", PopupErrorBox());
                long before = (long)Saved("money");
                Do("pause", "resume");
                SleepUntil(() => PopupErrorBox() == "Error connecting to server");
                Assert.Equal("Error connecting to server", PopupErrorBox());
                Assert.Equal(before, (long)Saved("money"));
                // After the failure the connection loading canvas is hidden again.
                Assert.False(((UnityEngine.GameObject)Field(Get<TimeManager>(), "connectionLoadingCanvas")).activeSelf);
            });
        }

        // ---------------------------------------------------------------------------------------------- stats screen and mini-book

        [Fact]
        public void HospitalStatsScreenShowsTheSavedValues()
        {
            Tutorial();
            Do("tap OverallMenuControlHandler.OpenOrCloseTowerCanvasButton");
            var stats = Get<MiniHospitalStatsControlHandler>();
            var floors = (JArray)Saved("floors");
            Assert.Equal("Total floors: " + floors.Count, Text(stats, "totalFloors"));
            // Counts saved floors whose room type is the medical facility type, compared against
            // the line the stats screen shows.
            Assert.Equal("Medical: " + floors.Count(f => (int)f["room"]["roomType"] == (int)RoomType.MedicalFacility), Text(stats, "medicalFacility"));
            Assert.Equal("Total staff: " + Staff().Count, Text(stats, "totalStaff"));
            // Working staff are those whose floorNumber is not 999.
            Assert.Equal("Staff working: " + Staff().Count(s => (int)s["floorNumber"] != 999), Text(stats, "staffWorking"));
            Assert.Equal("Staff tickets: " + Saved("staffTicket"), Text(stats, "staffTickets"));
            // Money is shown in thousands with separators: e.g. 12,345,678 shows as "$12,345K".
            Assert.Equal("Cash balance: $" + ((long)Saved("money") / 1000).ToString("#,0") + "K", Text(stats, "cashBalance"));
        }

        /// <summary>
        /// Text of one child of a feed slot: child 1 holds the author, 2 the body, 3 and 4 the two
        /// counts.
        /// </summary>
        static string Post(int slot, int part) => Scene.Find("bookSlotPanel/" + slot + "/" + part).GetComponent<TextMeshProUGUI>().text;

        [Fact]
        public void MiniBookPostGoesToTheTopOfTheFeed()
        {
            Tutorial();
            Do("tap OverallMenuControlHandler.OpenOrCloseTowerCanvasButton", "tap MiniBookControlHandler.OpenMinibookCanvasButton");
            // Slot 0's body before posting; it must move down to slot 1 once the new post is on
            // top.
            string top = Post(0, 2);
            Assert.NotEmpty(top);
            Do("tap MiniBookControlHandler.OpenNewPostCanvasButton", "set inputFieldText Our pharmacy is open",
                "tap MiniBookControlHandler.PostNewCommentButton");
            Assert.Equal("Our pharmacy is open", Post(0, 2));
            // The new post's author line contains "CEO".
            Assert.Contains("CEO", Post(0, 1));
            Assert.Equal(top, Post(1, 2));
        }

        // a like, then an unlike, moves the post's count by one and back; a retweet likewise
        [Fact]
        public void MiniBookLikeAndRetweetToggle()
        {
            Tutorial();
            Do("tap OverallMenuControlHandler.OpenOrCloseTowerCanvasButton", "tap MiniBookControlHandler.OpenMinibookCanvasButton");
            // Child 4 holds one count and child 3 the other; the clicks below change both.
            int likes = int.Parse(Post(0, 4)), retweets = int.Parse(Post(0, 3));
            Do("click bookSlotPanel/0/6/0", "click bookSlotPanel/0/5/0");
            Assert.Equal((likes + 1, retweets + 1), (int.Parse(Post(0, 4)), int.Parse(Post(0, 3))));
            // Clicking the same two buttons again takes both counts back to where they were.
            Do("click bookSlotPanel/0/6/0", "click bookSlotPanel/0/5/0");
            Assert.Equal((likes, retweets), (int.Parse(Post(0, 4)), int.Parse(Post(0, 3))));
        }

        // ---------------------------------------------------------------------------------------------- staff panel

        [Fact]
        public void OnlyIdleStaffCanBeTerminatedAndEachGivesAStaffTicket()
        {
            Tutorial();
            // The doctor leaves the clinic, while the receptionist stays working at reception.
            Unassign(1);
            long tickets = (long)Saved("staffTicket");
            // Slot 0 of the staff panel is the receptionist, still in a room, so termination is
            // refused.
            Do("tap OverallMenuControlHandler.OpenStaffSelectionCanvasButton", "click StaffPanelHandler.staffSlotHolder/Holder/0",
                "tap StaffDataHandler.TerminateButton");
            Assert.Equal("Please remove staff from room", PopupError());

            // Slot 1 is the idle doctor, whose termination is confirmed.
            Do("click StaffPanelHandler.staffSlotHolder/Holder/1", "tap StaffDataHandler.TerminateButton", "tap StaffDataHandler.ConfirmTerminateStaffButton");
            // Only the receptionist remains after the termination.
            Assert.Equal(new[] { "Amelia" }, Staff().Select(s => (string)s["staffName"]));
            Assert.Equal(tickets + 1, (long)Saved("staffTicket"));
        }

        [Fact]
        public void FiveMoreStaffSlotsCostAHundredGems()
        {
            Tutorial();
            long gems = (long)Saved("gem");
            Do("tap OverallMenuControlHandler.OpenStaffSelectionCanvasButton", "tap StaffPanelHandler.AddStaffSlotButton",
                "tap StaffPanelHandler.ConfirmAddStaffSlotButton");
            // Staff slots go from 52 to 57, and 100 gems are spent.
            Assert.Equal((57, gems - 100), ((int)Saved("staffSlots"), (long)Saved("gem")));
            // the staff panel holds 62 slots: one purchase more, then the next is refused
            for (int i = 0; i < 2; i++) Do("tap StaffPanelHandler.AddStaffSlotButton", "tap StaffPanelHandler.ConfirmAddStaffSlotButton");
            // The second of the two extra purchases is refused at the 62-slot maximum.
            Assert.Equal("You have reached maximum number of staff slots", PopupErrorBox());
            // Only one of the two extra purchases went through: 62 slots and 200 gems in total.
            Assert.Equal((62, gems - 200), ((int)Saved("staffSlots"), (long)Saved("gem")));
        }

        // a tap on the screen closes the staff-obtained canvas of the tutorial's staff (the code enables closing it),
        // not the canvas of a hire
        [Fact]
        public void ATapClosesTheTutorialStaffCanvasButNotAHiresCanvas()
        {
            Hospital(staffed: false);
            // The canvas is open at the start, showing the staff member the tutorial gave.
            var canvas = Get<ShopMenuControlHandler>().staffObtainedCanvas;
            Assert.True(canvas.activeSelf);
            Do("touch");
            Assert.False(canvas.activeSelf);
            // Buys a staff member with money; the touch after the purchase must leave the new
            // hire's canvas open.
            Do("tap OverallMenuControlHandler.OpenShopCanvasButton", "tap ShopMenuControlHandler.Buy1StaffMoneyButton",
                "tap ShopMenuControlHandler.Confirm1StaffMoneyButton", "touch");
            Assert.True(canvas.activeSelf);
        }

        [Fact]
        public void StaffSlotsAreRefusedWithoutAHundredGems()
        {
            // Without the debugger's gems, only the pharmacy's 100 remain, and the refill below
            // brings them under the price of slots.
            Tutorial(gems: false);      // the pharmacy's 100 gems, 10 of them for a stamina refill
            Do("tapfloor 0", "tap RoomStatusControlHandler.LeftStaffStaminaButton", "tap RoomStatusControlHandler.ConfirmRefillStamina",
                "tap OverallMenuControlHandler.CloseRoomStatusButton");
            // 100 minus the refill's 10 leaves 90.
            Assert.Equal(90, (long)Saved("gem"));
            Do("tap OverallMenuControlHandler.OpenStaffSelectionCanvasButton", "tap StaffPanelHandler.AddStaffSlotButton",
                "tap StaffPanelHandler.ConfirmAddStaffSlotButton");
            Assert.Equal("Not enough gems", PopupErrorBox());
            // The refused purchase leaves 52 slots and 90 gems.
            Assert.Equal((52, 90L), ((int)Saved("staffSlots"), (long)Saved("gem")));
        }
    }
}
