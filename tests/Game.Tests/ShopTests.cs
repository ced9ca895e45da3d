using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TMPro;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    // perks, hire staff, blueprints, exchange and daily deal, real-money purchases, skins, library; the shop's prices and affordability checks
    public class ShopTests
    {
        static JToken SavedPlayer => Save(".Shader15")["playerData"];
        static JArray StaffSave => (JArray)Save(".Shader14")["staffData"]["staff"];
        static string Text(string path) => Scene.Find(path).GetComponent<TextMeshProUGUI>().text;
        static bool Shown(string path) => Scene.Find(path).activeSelf;
        static int Blueprints(JToken player, string name) => (int)player["roomBlueprint"].First(b => (string)b["blueprintName"] == name)["blueprintAmount"];
        static void Debugger(params string[] grants) => Do(new[] { "tap SystemMenuControlHandler.OpenDebuggerCanvas" }
            .Concat(grants.Select(g => "tap DebuggerManager." + g)).Append("tap SystemMenuControlHandler.CloseDebuggerCanvas").ToArray());
        // floors bought through the build-floor popup's yes button until the hospital has that many
        static void Floors(int total) { while (Player.floors.Count < total) Do("tap FloorDataHandler.BuildFloorYesButton"); }
        // blueprints gained between two player saves, by name
        static Dictionary<string, int> Gained(JToken before, JToken after) => after["roomBlueprint"]
            .Select(b => ((string)b["blueprintName"], (int)b["blueprintAmount"] - Blueprints(before, (string)b["blueprintName"])))
            .Where(g => g.Item2 != 0).ToDictionary(g => g.Item1, g => g.Item2);
        static void Shop(params string[] methods) => Do(methods.Select(m => "tap ShopMenuControlHandler." + m).ToArray());

        // ---------- perks ----------

        // a perk slot, then its confirmation, unlocks that perk in the perk save
        [Fact]
        public void PerkSlotConfirmUnlocksThePerkInItsSave()
        {
            NewGame();
            Rich();
            Floors(10);
            Do("click perkSlotPanel/0/1", "tap PerksControlHandler.PerkConfirmButton", "wait 1");
            var perks = Save(".Shader17")["perkData"]["perks"];
            Assert.True((bool)perks[0]["isUnlocked"]);
            Assert.Equal(1, perks.Count(p => (bool)p["isUnlocked"]));
        }

        // resetting floor row k re-locks perks 2k and 2k+1 and costs 100 gems
        [Fact]
        public void PerkResetOfARowRelocksItsTwoPerksForHundredGems()
        {
            NewGame();
            Rich();
            Floors(20);
            Do("click perkSlotPanel/1/2", "tap PerksControlHandler.PerkConfirmButton", "click perkSlotPanel/0/1", "tap PerksControlHandler.PerkConfirmButton");
            int gems = Player.gem;
            Do("click perkSlotPanel/1/4", "tap PerksControlHandler.PerkResetConfirmButton");
            var perks = Save(".Shader17")["perkData"]["perks"];
            Assert.False((bool)perks[3]["isUnlocked"]);
            Assert.True((bool)perks[0]["isUnlocked"]);
            Assert.Equal(gems - 100, (int)SavedPlayer["gem"]);
        }

        // a reset undoes only the perks that were unlocked: with Lift II alone of the row of Reception II, the reception
        // keeps its three patient slots and the row's reset button goes with the reset
        [Fact]
        public void PerkResetUndoesOnlyTheUnlockedPerkOfTheRow()
        {
            NewGame();
            Rich();
            Do("click perkSlotPanel/6/1", "tap PerksControlHandler.PerkConfirmButton", "click perkSlotPanel/6/4", "tap PerksControlHandler.PerkResetConfirmButton");
            Assert.False((bool)Save(".Shader17")["perkData"]["perks"][12]["isUnlocked"]);
            Assert.Equal(3, ((JArray)SavedPlayer["floors"][0]["room"]["patientID"]).Count);
            Assert.False(Shown("perkSlotPanel/6/4"));
        }

        // unlock-all unlocks every perk and runs each perk's effect (P014: a fourth reception patient slot), each once:
        // a perk unlocked before is not applied again
        [Fact]
        public void UnlockAllAppliesAPerkUnlockedBeforeOnlyOnce()
        {
            NewGame();
            int slots = Player.floors[0].room.patientID.Length;
            Do("click perkSlotPanel/6/2", "tap PerksControlHandler.PerkConfirmButton");
            Assert.Equal(slots + 1, ((JArray)SavedPlayer["floors"][0]["room"]["patientID"]).Count);
            Do("tap PerksControlHandler.UnlockAllPerksButton", "tap PerksControlHandler.ConfirmAllPerksUnlockButton", "wait 1");
            Assert.Equal(slots + 1, ((JArray)SavedPlayer["floors"][0]["room"]["patientID"]).Count);
        }

        // unlock-all unlocks every perk and runs each perk's effect (P014: a fourth reception patient slot)
        [Fact]
        public void UnlockAllPerksUnlocksEveryPerkAndAppliesTheirEffects()
        {
            NewGame();
            int slots = Player.floors[0].room.patientID.Length;
            Do("tap PerksControlHandler.UnlockAllPerksButton", "tap PerksControlHandler.ConfirmAllPerksUnlockButton", "wait 1");
            var data = Save(".Shader17")["perkData"];
            Assert.True((bool)data["isAllUnlocked"]);
            Assert.All(data["perks"], p => Assert.True((bool)p["isUnlocked"]));
            Assert.Equal(slots + 1, ((JArray)SavedPlayer["floors"][0]["room"]["patientID"]).Count);
        }

        // ---------- hire staff ----------

        // a money hire costs $10,000 and saves the first staff, Amelia, from the lowest band
        [Fact]
        public void MoneyHireCostsTenThousandAndSavesAmelia()
        {
            NewGame();
            Rich();
            Do("tap OverallMenuControlHandler.OpenShopCanvasButton");
            int money = Player.money;
            Shop("StaffTabButton", "Buy1StaffMoneyButton", "Confirm1StaffMoneyButton");
            Do("wait 2");
            var staff = Assert.Single(StaffSave);
            Assert.Equal("Amelia", (string)staff["staffName"]);
            Assert.InRange((int)staff["staffStats"]["knowledge"], 30, 39);
            Assert.Equal(money - 10000, (int)SavedPlayer["money"]);
        }

        // a gem hire takes 100 gems, a ticket hire 5 staff tickets and gives the job whose ticket was chosen
        [Theory]
        [InlineData("Buy1StaffGemButton", "Confirm1StaffGemButton", "gem", 100, SoCacheloader.Misc)] // the first hire is Amelia
        [InlineData("Buy1NurseTicketButton", "Confirm1StaffTicketButton", "staffTicket", 5, SoCacheloader.Nurse)]
        public void HireTakesItsPriceInItsOwnCurrency(string buy, string confirm, string currency, int price, SoCacheloader job)
        {
            NewGame();
            Rich();
            Debugger("Add1000StaffTickets");
            int money = Player.money, before = (int)SavedPlayer[currency];
            Shop(buy, confirm);
            var staff = Assert.Single(StaffSave);
            Assert.Equal((int)job, (int)staff["jobType"]);
            Assert.Equal(before - price, (int)SavedPlayer[currency]);
            Assert.Equal(money, (int)SavedPlayer["money"]);
        }

        // the 9-pull takes 1000 gems and saves nine staff with their collection entries unlocked
        [Fact]
        public void NineStaffPullSavesNineStaffUnlockedInTheCollection()
        {
            NewGame();
            Rich();
            int gems = Player.gem;
            Shop("Buy9StaffGemsButton", "Confirm9StaffGemsButton");
            Do("wait 2");
            var staff = StaffSave;
            Assert.Equal(9, staff.Count);
            var collection = Save(".Shader18")["staffCollectionData"]["staffCollections"];
            Assert.All(staff, s => Assert.True((bool)collection.First(c => (string)c["staffName"] == (string)s["staffName"])["isUnlocked"]));
            Assert.Equal(gems - 1000, (int)SavedPlayer["gem"]);
        }

        // with too few free staff slots the 9-pull and the single hire are refused with the error, nothing charged
        [Fact]
        public void HiringBeyondTheStaffSlotsIsRefused()
        {
            NewGame();
            Rich();
            for (int i = 0; i < 5; i++) Shop("Buy9StaffGemsButton", "Confirm9StaffGemsButton");
            int gems = Player.gem;
            Shop("Buy9StaffGemsButton", "Confirm9StaffGemsButton");
            Assert.Equal("Staff slot full! Please expand", Text("errorText"));
            Assert.Equal((45, gems), (StaffSave.Count, (int)SavedPlayer["gem"]));
            while (StaffSave.Count < Player.staffSlots) Shop("Buy1StaffGemButton", "Confirm1StaffGemButton");
            Do("tap OverallMenuControlHandler.CloseErrorStatusButton");
            int money = Player.money;
            Shop("Buy1StaffMoneyButton", "Confirm1StaffMoneyButton");
            Assert.True(Shown("errorStatusCanvas"));
            Assert.Equal((52, money), (StaffSave.Count, (int)SavedPlayer["money"]));
        }

        // Affordability: each shop purchase checks its balance first; with none, it shows its message and opens nothing
        [Fact]
        public void UnaffordablePurchasesShowTheirMessageAndChargeNothing()
        {
            NewGame();
            var refused = new Dictionary<string, string>
            {
                ["Buy1StaffMoneyButton"] = "Not enough money to hire a staff!",
                ["Buy1StaffGemButton"] = "Not enough gems to hire a staff!",
                ["Buy1DoctorTicketButton"] = "Not enough tickets to hire a staff!",
                ["Buy9StaffGemsButton"] = "Not enough gems to hire staff!",
                ["Buy1BlueprintMoneyButton"] = "Not enough money to purchase a blueprint!",
                ["Buy1BlueprintGemButton"] = "Not enough gems to purchase a blueprint!",
                ["Buy9BlueprintButton"] = "Not enough gems to purchase blueprints!",
                ["Buy1UtilityRoomTicketButton"] = "Not enough tickets to purchase a blueprint!",
                ["ConfirmPurchase500MoneyVIPCard"] = "Not enough VIP card(s)",
                ["ConfirmPurchase100GemsVIPCard"] = "Not enough VIP cards",
                ["ConfirmPurchase5kMoney"] = "Not enough gem to purchase money.",
            };
            string before = Save(".Shader15").ToString();
            var shown = refused.Keys.Select(m => { Shop(m); return Text("popupErrorBoxText"); }).ToList();
            Assert.Equal(refused.Values, shown);
            Assert.DoesNotContain(UnityEngine.Engine.RootObjects, o => o.activeSelf && o.name.EndsWith("PopupConfirmationCanvas"));
            Assert.Equal(before, Save(".Shader15").ToString());
        }

        // ---------- blueprints ----------

        // the 9-pull takes 500 gems and adds nine blueprints, never of the Reception or the two real-money rooms,
        // each unlocked in the blueprint collection
        [Fact]
        public void NineBlueprintPullAddsNineBlueprintsUnlockedInTheCollection()
        {
            NewGame();
            Rich();
            var before = SavedPlayer;
            Shop("BlueprintTabButton", "Buy9BlueprintButton", "Confirm9BlueprintGemsButton");
            Do("wait 2");
            var after = SavedPlayer;
            var gained = Gained(before, after);
            Assert.Equal(9, gained.Values.Sum());
            Assert.DoesNotContain(gained.Keys, n => n == "Reception" || n == "Ultimate Break Room" || n == "Computer Room");
            var collection = Save(".Shader11")["blueprintCollectionData"]["blueprintCollections"];
            Assert.All(gained.Keys, n => Assert.True((bool)collection.First(c => (string)c["blueprintName"] == n)["isUnlocked"]));
            Assert.Equal((int)before["gem"] - 500, (int)after["gem"]);
        }

        // one blueprint for $10,000 or for 50 gems, the draw told in the received popup
        [Theory]
        [InlineData("Buy1BlueprintMoneyButton", "Confirm1BlueprintMoneyButton", "money", 10000)]
        [InlineData("Buy1BlueprintGemButton", "Confirm1BlueprintGemButton", "gem", 50)]
        public void OneBlueprintCostsItsPriceAndAddsOneBlueprint(string buy, string confirm, string currency, int price)
        {
            NewGame();
            Rich();
            var before = SavedPlayer;
            Shop(buy);
            Do("tap BlueprintDataHandler." + confirm);
            var after = SavedPlayer;
            var drawn = Assert.Single(Gained(before, after));
            Assert.Equal(1, drawn.Value);
            Assert.Equal("1x " + drawn.Key + " blueprint", Text("currencyReceivedText"));
            Assert.Equal((int)before[currency] - price, (int)after[currency]);
        }

        // a ticket draw costs 5 blueprint tickets and draws only rooms of the chosen type; maintenance rooms
        // have a ticket of their own
        [Theory]
        [InlineData("Buy1MaintenanceRoomTicketButton", "Janitors Room,Accounting Room,Laundry Room,Security Room")]
        [InlineData("Buy1UtilityRoomTicketButton", "Break Room,Doctors Lounge,Library,Meeting Room,Nurse Station,Teaching Room,Teaching Room 2")]
        public void TicketDrawKeepsToTheChosenRoomType(string ticket, string rooms)
        {
            NewGame();
            Debugger("Add1000BlueprintTickets");
            var before = SavedPlayer;
            for (int i = 0; i < 12; i++) Do("tap ShopMenuControlHandler." + ticket, "tap BlueprintDataHandler.ConfirmBlueprintTicketButton");
            var after = SavedPlayer;
            var gained = Gained(before, after);
            Assert.Equal(12, gained.Values.Sum());
            Assert.All(gained.Keys, n => Assert.Contains(n, rooms.Split(',')));
            Assert.Equal((int)before["blueprintTicket"] - 60, (int)after["blueprintTicket"]);
        }

        // ---------- exchange and daily deal ----------

        // gems buy money, VIP cards buy items: the price is taken and the goods are added
        [Theory]
        [InlineData("Purchase5KMoneyButton", "ConfirmPurchase5kMoney", "gem", 50, "money", 5000)]
        [InlineData("Purchase1StaffTicketVIPCardButton", "ConfirmPurchase1StaffTicketVIPCard", "vipCard", 10, "staffTicket", 1)]
        public void ExchangeTakesThePriceAndAddsTheGoods(string open, string confirm, string pay, int price, string get, int amount)
        {
            NewGame();
            Rich();
            Debugger("AddVIPCard");
            var before = SavedPlayer;
            Shop("VipDealButton", open, confirm);
            var after = SavedPlayer;
            Assert.Equal((int)before[pay] - price, (int)after[pay]);
            Assert.Equal((int)before[get] + amount, (int)after[get]);
            Assert.True(Shown("moneyGemPopupConfirmationCanvas"));
        }

        // the daily deal gives two SGA security guards and 15 Security Room blueprints, free
        [Fact]
        public void DailyDealGivesTwoGuardsAndFifteenSecurityRooms()
        {
            NewGame();
            var before = SavedPlayer;
            Shop("DailyDealButton", "ConfirmDailyDeal");
            var after = SavedPlayer;
            Assert.Equal(Blueprints(before, "Security Room") + 15, Blueprints(after, "Security Room"));
            Assert.Equal(new[] { "SGA", "SGA" }, Save(".Shader14")["staffData"]["staff"].Select(s => (string)s["staffName"]));
            Assert.Equal(((int)before["money"], (int)before["gem"]), ((int)after["money"], (int)after["gem"]));
            Assert.True(Shown("dailyDealReceivedCanvas"));
        }

        // ---------- real-money purchases ----------

        // every real-money button ends unpaid with the billing service: the player is told and nothing is granted
        [Fact]
        public void RealMoneyPurchasesEndUnpaidWithTheErrorAndGrantNothing()
        {
            NewGame();
            string player = Save(".Shader15").ToString();
            var buttons = new[] { ("PurchasePatientsBooster", "ConfirmPurchasePatientBooster"),
                ("PurchaseMarketingBoosterButton", "ConfirmPurchaseMarketingBooster"), ("PurchaseComboPackButton", "ConfirmPurchaseComboPack"),
                ("Purchase250GemsButton", "ConfirmPurchase250Gems"), ("Purchase1500GemsButton", "ConfirmPurchase1500Gems"),
                ("Purchase7500GemsButton", "ConfirmPurchase7500Gems"), ("Purchase25KGemsButton", "ConfirmPurchase25KGems"),
                ("PurchaseVenusButton", "ConfirmPurchaseVenus"), ("BuyUltimateBreakRoomButton", "ConfirmPurchaseUltimateBreakRoom"),
                ("BuyComputerRoomButton", "ConfirmPurchaseComputerRoom") };
            var told = buttons.Select(b =>
            {
                Scene.Find("popupErrorBoxText").GetComponent<TextMeshProUGUI>().text = "";
                Shop(b.Item1, b.Item2);
                return Text("popupErrorBoxText");
            }).ToList();
            Assert.All(told, t => Assert.Equal("Purchase failed (PaymentDeclined)", t));
            Assert.False(Shown("iapLoadingBG"));
            Assert.Equal(player, Save(".Shader15").ToString());
            Assert.Empty(Get<StaffSaveLoadData>().staffData.staff);
        }

        // with a store that takes the payment, the product is granted through the shop's own completion
        [Fact]
        public void PaidStoreGrantsTheGemsThroughTheShopsCompletion()
        {
            NewGame();
            PaidStore.Open();
            int gems = Player.gem;
            Shop("GemTabButton", "Purchase250GemsButton", "ConfirmPurchase250Gems");
            Assert.Equal(gems + 250, (int)SavedPlayer["gem"]);
            Assert.Equal("250 gems", Text("moneyGemText"));
            Assert.DoesNotContain("Purchase failed", Text("popupErrorBoxText"));
            Assert.False(Shown("iapLoadingBG"));
        }

        // the host refuses to tap what only a paid purchase reaches: it says so and the saves stay as they were
        [Fact]
        public void HostRefusesWhatOnlyAPaidPurchaseReaches()
        {
            NewGame();
            string Saves() => string.Concat(Directory.GetFiles(Data, ".Shader*").OrderBy(f => f).Select(File.ReadAllText));
            string saves = Saves();
            var output = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(output);
            try
            {
                Do("tap IAPManager.ProcessPurchase", "tap ShopMenuControlHandler.CompletePurchase250Gems",
                   "tap BlueprintDataHandler.Generate5ComputerRoom", "tap StaffDataHandler.GenerateSpecialStaff Venus");
            }
            finally { Console.SetOut(stdout); }
            Assert.Equal(4, output.ToString().Split('\n').Count(l => l.EndsWith("is reached only by a paid purchase")));
            Assert.Equal(saves, Saves());
        }

        // ---------- skins ----------

        static JToken Skin(string name) => Save(".Shader5")["skinCollectionData"]["skinCollections"].First(k => (string)k["skinName"] == name);

        // a roof bought with gems is unlocked and charged; tapping it again equips it in place of the old roof
        [Fact]
        public void RoofBoughtWithGemsUnlocksThenEquips()
        {
            NewGame();
            Rich();
            Do("tap OverallMenuControlHandler.OpenShopCanvasButton", "tap ShopMenuControlHandler.SkinsButton", "tap SkinsControlHandler.RoofButton");
            int gems = Player.gem;
            Do("click roofPanelHolder/Dino", "tap SkinsControlHandler.ConfirmPurchaseRoofButton");
            Assert.Equal((true, false), ((bool)Skin("Dino")["isUnlocked"], (bool)Skin("Dino")["isEquipped"]));
            Assert.Equal(gems - 500, (int)SavedPlayer["gem"]);
            Do("click roofPanelHolder/Dino");
            Assert.Equal((true, false), ((bool)Skin("Dino")["isEquipped"], (bool)Skin("Helicopter")["isEquipped"]));
            Assert.Equal(gems - 500, (int)SavedPlayer["gem"]);
        }

        // escalator and lift skins are charged in their own currency
        [Theory]
        [InlineData("escalatorPanelHolder/Wooden escalator", "ConfirmPurchaseEscalatorButton", "money", 100000)]
        [InlineData("liftPanelHolder/Cable Lift", "ConfirmPurchaseLiftButton", "vipCard", 50)]
        public void SkinIsChargedInItsOwnCurrency(string slot, string confirm, string currency, int price)
        {
            NewGame();
            Rich();
            Debugger("AddVIPCard");
            var before = SavedPlayer;
            Do("click " + slot, "tap SkinsControlHandler." + confirm);
            Assert.True((bool)Skin(slot.Split('/')[1])["isUnlocked"]);
            var wallet = new[] { "money", "gem", "vipCard" };
            Assert.Equal(wallet.Select(c => (int)before[c] - (c == currency ? price : 0)), wallet.Select(c => (int)SavedPlayer[c]));
        }

        // Affordability: a skin its owner cannot pay for is refused with its price and stays locked
        [Theory]
        [InlineData("roofPanelHolder/Dino", "Requires 500 gems")]
        [InlineData("escalatorPanelHolder/Wooden escalator", "Requires $100K")]
        [InlineData("liftPanelHolder/Cable Lift", "Requires 50 VIP cards")]
        public void UnaffordableSkinIsRefusedWithItsPrice(string slot, string message)
        {
            NewGame();
            string skins = Save(".Shader5").ToString();
            Do("click " + slot);
            Assert.Equal(message, Text("popupErrorBoxText"));
            Assert.DoesNotContain(UnityEngine.Engine.RootObjects, o => o.activeSelf && o.name.EndsWith("PurchaseConfirmationCanvas"));
            Assert.Equal(skins, Save(".Shader5").ToString());
        }

        // ---------- library ----------

        // selling blueprints in the library gives 1, 2 or 3 blueprint tickets each by rarity
        [Theory]
        [InlineData("Medical Clinic", 1)]
        [InlineData("Surgical Clinic", 2)]
        [InlineData("Gastroscopy", 3)]
        public void SellingBlueprintsGivesTicketsByRarity(string name, int ticketsEach)
        {
            NewGame();
            Debugger("Add100Blueprints");
            var before = SavedPlayer;
            Do("tap OverallMenuControlHandler.OpenLibraryCanvasButton", "tap LibraryMenuControlHandler.BlueprintTabButton",
                "click blueprintHolder/Holder/" + name, "tap LibraryMenuControlHandler.OpenSellBlueprintButton",
                "tap LibraryMenuControlHandler.RightSellBlueprintButton", "tap LibraryMenuControlHandler.ConfirmSellBlueprintButton");
            var after = SavedPlayer;
            Assert.Equal(Blueprints(before, name) - 2, Blueprints(after, name));
            Assert.Equal((int)before["blueprintTicket"] + 2 * ticketsEach, (int)after["blueprintTicket"]);
        }

        // the sell count stops at the blueprints owned; with none left the sale is refused with the error
        [Fact]
        public void SellingStopsAtTheBlueprintsOwnedThenIsRefused()
        {
            NewGame();
            Do("tap OverallMenuControlHandler.OpenLibraryCanvasButton", "tap LibraryMenuControlHandler.BlueprintTabButton",
                "click blueprintHolder/Holder/Reception", "tap LibraryMenuControlHandler.OpenSellBlueprintButton");
            for (int i = 0; i < 5; i++) Do("tap LibraryMenuControlHandler.RightSellBlueprintButton");
            Do("tap LibraryMenuControlHandler.ConfirmSellBlueprintButton");
            Assert.Equal((0, 3), (Blueprints(SavedPlayer, "Reception"), (int)SavedPlayer["blueprintTicket"]));
            Do("tap LibraryMenuControlHandler.OpenSellBlueprintButton");
            Assert.Equal("Need at least 1 Reception blueprint", Text("errorText"));
            Assert.False(Shown("sellBlueprintCanvas"));
        }

        // a milestone's info shows its reward from the milestone asset, one wording per kind of reward
        [Theory]
        [InlineData("A Good Start", "Reward: 5x Break Room blueprint")]
        [InlineData("Lost Item", "Reward: 10x blueprint tickets")]
        [InlineData("A Kind Soul", "Reward: 5x staff tickets")]
        [InlineData("Improvement", "Reward: $10,000")]
        [InlineData("Pharmacy", "Reward: 100 gems")]
        public void MilestoneInfoShowsItsReward(string milestone, string reward)
        {
            NewGame();
            Do("tap OverallMenuControlHandler.OpenLibraryCanvasButton", "tap LibraryMenuControlHandler.MilestoneTabButton",
                "click milestoneHolder/Holder/" + milestone);
            Assert.True(Shown("milestoneInfoCanvas"));
            Assert.Equal((milestone, reward), (Text("milestoneInfoTitle"), Text("milestoneRewardText")));
        }
    }
}
