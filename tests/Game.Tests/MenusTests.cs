using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class MenusTests
    {
        // ---------------------------------------------------------------- mail

        // the first shop visit brings two letters; opening one marks it read; a reward mail (the new game's
        // 500-gem gift) is claimed: its gems are added and the mail is gone from the mail save
        [Fact]
        public void MailLetterIsMarkedReadAndGiftMailPaysItsGems()
        {
            NewGame();
            Do("tap OverallMenuControlHandler.OpenShopCanvasButton", "tap OverallMenuControlHandler.CloseAllCanvasButton",
               "tap MailControlHandler.OpenMailButton", "click letterPanel/0/1", "tap MailControlHandler.CloseLetterInfoCanvas");
            var letters = Save(".Shader10")["mailData"]["letters"];
            Assert.Equal((string)letters[0]["mailName"], Text("title_LetterInfo"));
            Assert.Equal(new[] { true, false }, letters.Select(l => (bool)l["isRead"]));
            int gems = Player.gem, mails = Save(".Shader10")["mailData"]["mails"].Count();
            Do("tap MailControlHandler.OpenItemCanvas", "click itemsPanel/0/1");
            Assert.Equal(gems + 500, (int)Save(".Shader15")["playerData"]["gem"]);
            Assert.Equal(mails - 1, Save(".Shader10")["mailData"]["mails"].Count());
        }

        // each kind of reward mail pays into its own store and shows its own icon
        [Theory]
        [InlineData("moneyAmount", 700, "money", "Money")]
        [InlineData("staffTicketAmount", 20, "staffTicket", "StaffTicket")]
        [InlineData("blueprintTicketAmount", 30, "blueprintTicket", "BlueprintTicket")]
        public void RewardMailPaysItsCurrencyWithItsIcon(string mailField, int amount, string playerField, string icon)
        {
            NewGame();
            EditSave(".Shader10", s => s["mailData"]["mails"] = new JArray(Mail(mailField, amount)));
            Restart();
            Do("tap MailControlHandler.OpenMailButton", "tap MailControlHandler.OpenItemCanvas", "click itemsPanel/0/1");
            Assert.Equal(amount, (int)Save(".Shader15")["playerData"][playerField]);
            Assert.Equal(icon, Scene.Find("currencyIcon").GetComponent<Image>().sprite.name);
            Assert.Empty(Save(".Shader10")["mailData"]["mails"]);
        }

        // a blueprint mail adds to that room's blueprints and unlocks it in the collection
        [Fact]
        public void BlueprintMailAddsBlueprintsAndUnlocksTheCollectionEntry()
        {
            NewGame();
            var mail = Mail("blueprintAmount", 5);
            mail["blueprintName"] = "Surgical Clinic";
            EditSave(".Shader10", s => s["mailData"]["mails"] = new JArray(mail));
            Restart();
            Do("tap MailControlHandler.OpenMailButton", "tap MailControlHandler.OpenItemCanvas", "click itemsPanel/0/1");
            Assert.Equal(5, (int)Save(".Shader15")["playerData"]["roomBlueprint"].First(b => (string)b["blueprintName"] == "Surgical Clinic")["blueprintAmount"]);
            Assert.True((bool)Save(".Shader11")["blueprintCollectionData"]["blueprintCollections"].First(b => (string)b["blueprintName"] == "Surgical Clinic")["isUnlocked"]);
        }

        // ---------------------------------------------------------------- milestones

        // the first shop visit achieves "Shopping Spree" once: its 50 gems, its level and its letters come once
        [Fact]
        public void MilestoneIsMarkedAndRewardedOnlyOnce()
        {
            NewGame();
            for (int i = 0; i < 2; i++)
                Do("tap OverallMenuControlHandler.OpenShopCanvasButton", "tap OverallMenuControlHandler.CloseAllCanvasButton");
            var milestones = Save(".Shader16")["milestoneData"];
            Assert.True((bool)milestones["milestones"].First(m => (string)m["milestoneName"] == "Shopping Spree")["isAchieved"]);
            Assert.Equal(1, (int)milestones["patientLevel"]);
            Assert.Equal(50, (int)Save(".Shader15")["playerData"]["gem"]);
            Assert.Equal(2, Save(".Shader10")["mailData"]["letters"].Count());
        }

        // ---------------------------------------------------------------- debugger

        // the debugger panel's grants reach the player save and the blueprint collection
        [Fact]
        public void DebuggerGrantsReachTheSaves()
        {
            NewGame();
            Do("tap SystemMenuControlHandler.OpenDebuggerCanvas", "tap DebuggerManager.Add10MButton", "tap DebuggerManager.Add100KGems",
               "tap DebuggerManager.Add1000BlueprintTickets", "tap DebuggerManager.Add1000StaffTickets", "tap DebuggerManager.AddVIPCard",
               "tap DebuggerManager.Add100Blueprints", "tap SystemMenuControlHandler.CloseDebuggerCanvas");
            var p = Save(".Shader15")["playerData"];
            Assert.Equal(new[] { 10000000, 100000, 1000, 1000, 100000 },
                new[] { "money", "gem", "blueprintTicket", "staffTicket", "vipCard" }.Select(f => (int)p[f]));
            Assert.Equal(3, (int)p["roomBlueprint"][0]["blueprintAmount"]);
            Assert.All(p["roomBlueprint"].Skip(1), b => Assert.True((int)b["blueprintAmount"] >= 100));
            Assert.All(Save(".Shader11")["blueprintCollectionData"]["blueprintCollections"], b => Assert.True((bool)b["isUnlocked"]));
        }

        // the password path: a wrong password is denied and cleared, "button" opens the panel
        [Fact]
        public void WrongDebuggerPasswordIsDeniedAndTheRightOneOpensThePanel()
        {
            NewGame();
            Do("set passwordInputField letmein", "tap SystemMenuControlHandler.ConfirmDebuggerPasswordButton");
            Assert.Equal("Access denied", Text("popupErrorBoxText"));
            Assert.Equal("", Scene.Find("passwordInputField").GetComponent<TMP_InputField>().text);
            Assert.False(Scene.Find("debuggerCanvas").activeSelf);
            Do("set passwordInputField button", "tap SystemMenuControlHandler.ConfirmDebuggerPasswordButton");
            Assert.True(Scene.Find("debuggerCanvas").activeSelf);
        }

        // ---------------------------------------------------------------- system menu

        // the volumes set on the settings sliders reach the sound, are saved on close and shown again after a restart
        [Fact]
        public void SoundSettingsAreSavedOnCloseAndShownAfterRestart()
        {
            NewGame();
            Do("tap SystemMenuControlHandler.SettingsButton", "slide bgmSlider 0.25", "slide sfxSlider 0.5");
            Assert.Equal((0.25f, 0.5f), (Scene.Find("BGMPlayer").GetComponent<AudioSource>().volume, Get<SoundManager>().GetComponent<AudioSource>().volume));
            Do("tap SystemMenuControlHandler.CloseSettingsCanvasButton");
            var p = Save(".Shader15")["playerData"];
            Assert.Equal((0.25f, 0.5f), ((float)p["bgmVolume"], (float)p["sfxVolume"]));
            Restart();
            Assert.Equal(0.25f, Scene.Find("BGMPlayer").GetComponent<AudioSource>().volume);
            Do("tap SystemMenuControlHandler.SettingsButton");
            Assert.Equal((0.25f, 0.5f), (Scene.Find("bgmSlider").GetComponent<Slider>().value, Scene.Find("sfxSlider").GetComponent<Slider>().value));
        }

        // a guide page closed gives the camera back: the mail guide too, once the shop has been visited
        [Fact]
        public void ClosingTheMailGuideGivesTheCameraBack()
        {
            NewGame();
            Do("tap OverallMenuControlHandler.OpenShopCanvasButton", "tap OverallMenuControlHandler.CloseAllCanvasButton",
               "tap SystemMenuControlHandler.MailGuide");
            Assert.True(BitBenderGames.TouchInputController.isInMenu);
            Do("tap TutorialControlHandler.CloseMailTutorialCanvas");
            Assert.False(BitBenderGames.TouchInputController.isInMenu || CameraHandler.isInMenu);
        }

        // ---------------------------------------------------------------- quests

        // with nine floors, staffed rooms and patients, a quest spawns in a staffed room; accepted, its item
        // collected in that room and completed, it pays its reward into the player save and marks "A Kind Soul"
        [Fact]
        public void QuestIsAcceptedCollectedAndCompletedForItsReward()
        {
            var quest = QuestGame();
            int floor = (int)quest["floorNumber"];
            Assert.Contains((string)quest["roomName"], new[] { "Reception", "Medical Clinic" });
            var before = Save(".Shader15")["playerData"];
            Do("tap QuestDataHandler.Quest0Button", "tap QuestDataHandler.AcceptQuestButton");
            Assert.Equal((int)quest["questID"], (int)Save(".Shader15")["playerData"]["floors"][floor]["room"]["questID"][0]);
            Do("tapfloor " + floor, "tap RoomStatusStaffControlHandler.LeftQuestItemButton", "tap RoomStatusStaffControlHandler.CollectQuestItemButton",
               "tap OverallMenuControlHandler.CloseRoomStatusButton");
            Assert.True((bool)Save(".Shader9")["questData"]["quests"][0]["isCompleted"]);
            Do("tap OverallMenuControlHandler.OpenQuestCanvasButton", "tap QuestDataHandler.Quest0StatusButton", "tap QuestDataHandler.CompleteQuestButton");
            var after = Save(".Shader15")["playerData"];
            Assert.Equal((int)before["money"] + (int)quest["money"], (int)after["money"]);
            Assert.Equal((int)before["gem"] + (int)quest["gem"], (int)after["gem"]);
            Assert.Equal((int)before["blueprintTicket"] + (int)quest["blueprintTicket"], (int)after["blueprintTicket"]);
            Assert.Equal((int)before["staffTicket"] + (int)quest["staffTicket"] + 5, (int)after["staffTicket"]); // + the milestone's 5
            Assert.Empty(Save(".Shader9")["questData"]["quests"]);
            Assert.True((bool)Save(".Shader16")["milestoneData"]["milestones"].First(m => (string)m["milestoneName"] == "A Kind Soul")["isAchieved"]);
        }

        // a quest's reward is one kind, from the table for eight floors and more (quests come from nine): 71% money 100..249 x floors,
        // 10% staff tickets 1..2, 10% blueprint tickets 1..2, 9% gems 1..9 (seeded, 400 draws)
        [Fact]
        public void QuestRewardFollowsTheTable()
        {
            NewGame();
            Rich();
            while (Player.floors.Count < 9) BuyFloor();
            var roll = typeof(QuestDataHandler).GetMethod("ProcessRewardForQuest", BindingFlags.NonPublic | BindingFlags.Instance);
            var quests = Enumerable.Range(0, 400).Select(_ => new Quest("Missing Umbrella", "Reception")).ToList();
            quests.ForEach(q => roll.Invoke(Get<QuestDataHandler>(), new object[] { q }));
            Assert.All(quests, q => Assert.Equal(1, new[] { q.money, q.gem, q.staffTicket, q.blueprintTicket }.Count(v => v != 0)));
            Assert.All(quests.Where(q => q.money != 0), q => Assert.InRange(q.money, 100 * 9, 249 * 9));
            Assert.All(quests.Where(q => q.money == 0), q => Assert.InRange(q.gem + q.staffTicket + q.blueprintTicket, 1, q.gem != 0 ? 9 : 2));
            double Share(Func<Quest, int> reward) => quests.Count(q => reward(q) != 0) / 400.0;
            Assert.InRange(Share(q => q.money), 0.64, 0.78);
            Assert.InRange(Share(q => q.staffTicket), 0.05, 0.15);
            Assert.InRange(Share(q => q.blueprintTicket), 0.05, 0.15);
            Assert.InRange(Share(q => q.gem), 0.04, 0.14);
        }

        // completing an accepted quest whose item was not collected shows "Quest item not found." and pays nothing
        [Fact]
        public void CompletingAQuestWithoutItsItemIsRefused()
        {
            NewGame();
            EditSave(".Shader9", s => { s["questData"]["totalQuestAccepted"] = 1; s["questData"]["quests"] = new JArray(SavedQuest(true)); });
            Restart();
            Do("tap OverallMenuControlHandler.OpenQuestCanvasButton", "tap QuestDataHandler.Quest0StatusButton", "tap QuestDataHandler.CompleteQuestButton");
            Assert.Equal("Quest item not found.", Text("errorText"));
            Assert.Equal(0, (int)Save(".Shader15")["playerData"]["money"]);
            Assert.Single(Save(".Shader9")["questData"]["quests"]);
        }

        // with ten quests in the log a new one cannot be accepted: "Quest log is full", it stays offered
        [Fact]
        public void AcceptingAQuestWithAFullLogIsRefused()
        {
            NewGame();
            EditSave(".Shader9", s => { s["questData"]["totalQuestAccepted"] = 10; s["questData"]["totalQuestNotAccepted"] = 1; s["questData"]["quests"] = new JArray(SavedQuest(false)); });
            Restart();
            Do("tap QuestDataHandler.Quest0Button", "tap QuestDataHandler.AcceptQuestButton");
            Assert.Equal("Quest log is full", Text("errorText"));
            Assert.False((bool)Save(".Shader9")["questData"]["quests"][0]["isAccepted"]);
        }

        // ---------------------------------------------------------------- doctor mini-game

        // two queued patients, the first stamped right and the second wrong: the scoreboard pays one right
        // answer's money (100..249 x 3 floors) through the currency store, and ending the task empties the queue
        [Fact]
        public void DoctorTaskPaysOnlyForTheRightAnswer()
        {
            NewGame();
            Do("tap DoctorTaskControlHandler.ProcessAddingDoctorTask", "tap DoctorTaskControlHandler.ProcessAddingDoctorTask",
               "tap TaskControlHandler.OpenJobCanvasButton", "tap DoctorTaskControlHandler.StartDoctorTaskButton");
            Stamp(RightAnswer());
            Stamp((RightAnswer() + 1) % 5);
            Do("tap JobScoreboardObserver.ScoreboardPop Finish", "wait 2");
            Assert.InRange((int)Save(".Shader15")["playerData"]["money"], 100 * 3, 249 * 3);
            Do("tap DoctorTaskControlHandler.EndDoctorTask");
            Assert.Equal(0, Get<DoctorTaskControlHandler>().GetDoctorTaskCount());
        }

        // the job tutorial's canvas shows for the first patient only, also after a restart
        [Fact]
        public void DoctorTaskTutorialShowsForTheFirstPatientOnly()
        {
            NewGame();
            const string enter = "tap DoctorTaskPatientAnimObserver.PatientEnteringRoom Patient Finish Entering Room";
            Do("tap DoctorTaskControlHandler.ProcessAddingDoctorTask", "tap DoctorTaskControlHandler.ProcessAddingDoctorTask",
               "tap TaskControlHandler.OpenJobCanvasButton", "tap DoctorTaskControlHandler.StartDoctorTaskButton", enter);
            Assert.True(Scene.Find("jobTutorialCanvas").activeSelf);
            Do("tap DoctorTaskControlHandler.CloseJobTutorialCanvas");
            Stamp(0);
            Do(enter);
            Assert.False(Scene.Find("jobTutorialCanvas").activeSelf);
            Restart();
            Do("tap DoctorTaskControlHandler.ProcessAddingDoctorTask", "tap TaskControlHandler.OpenJobCanvasButton",
               "tap DoctorTaskControlHandler.StartDoctorTaskButton", enter);
            Assert.False(Scene.Find("jobTutorialCanvas").activeSelf);
        }

        // every patient shows an X-ray (Skull, Chest or Abdomen), and Abdomen X-rays come too (seeded, ten patients)
        [Fact]
        public void EveryDoctorTaskShowsAnXrayAbdomenIncluded()
        {
            NewGame();
            var shown = new List<string>();
            for (int round = 0; round < 2; round++)
            {
                for (int i = 0; i < 5; i++) Do("tap DoctorTaskControlHandler.ProcessAddingDoctorTask");
                Do("tap TaskControlHandler.OpenJobCanvasButton", "tap DoctorTaskControlHandler.StartDoctorTaskButton");
                for (int i = 0; i < 5; i++)
                {
                    shown.Add(Scene.Find("xrayGO").GetComponent<Image>().sprite?.name);
                    Stamp(0);
                }
                Do("tap JobScoreboardObserver.ScoreboardPop Finish", "wait 2", "tap DoctorTaskControlHandler.EndDoctorTask");
            }
            Assert.DoesNotContain(null, shown);
            Assert.Contains("AbdomenXray", shown);
        }

        // a right answer on a 3-star patient pays 1..4 gems half the time, on a 2-star patient 30% of the time, on a
        // 1-star patient never
        [Fact]
        public void DoctorTaskGemChanceFollowsTheStars()
        {
            NewGame();
            var task = Get<TaskControlHandler>();
            double Share(int stars) => Enumerable.Range(0, 400).Select(_ => task.GetGemReward(stars)).Count(g => g >= 1 && g <= 4) / 400.0;
            Assert.InRange(Share(3), 0.40, 0.60);
            Assert.InRange(Share(2), 0.22, 0.38);
            Assert.Equal(0, Share(1));
        }

        // ---------------------------------------------------------------- patients' ward

        // with the ward bought, the ward's construction floor is extended for the ward floor price, which then
        // rises; a ward floor beyond the hospital's floor count is refused with "Please extend main hospital"
        [Fact]
        public void WardFloorCostsTheWardPriceAndNeedsMoreHospitalFloors()
        {
            WardGame(knowledge: 200);
            int money = Player.money;
            Do("tapward 1", "tap WardDataHandler.BuildFloorYesButton", "wait 1");
            var ward = Save(".Shader8")["wardData"];
            Assert.Equal(money - 10000, (int)Save(".Shader15")["playerData"]["money"]);
            Assert.Equal(new[] { "Male Ward", "EmptyFloor", "Construction" }, ward["wards"].Select(w => (string)w["roomName"]));
            Assert.True((int)ward["floorPrice"] > 10000);
            Do("tapward 2");
            Assert.Equal("Please extend main hospital", Text("errorText"));
            Assert.Equal(3, Save(".Shader8")["wardData"]["wards"].Count());
        }

        // an in-patient arrives, is admitted to the ward from the patient selection, heals one point per
        // interval while the ward staff's knowledge covers its difficulty (each heal costs the staff one stamina),
        // and leaves at full health
        [Fact]
        public void InPatientIsAdmittedHealsAndIsDischarged()
        {
            WardGame(knowledge: 200);
            Do("wait 121");
            var patient = Save(".Shader19")["admittedPatientData"]["patients"].Single();
            Do("tapward 0", "tap RoomStatusStaffControlHandler.LeftPatientButton", "click patientSlotHolder/Holder/0",
               "tap PatientSelectionControlHandler.ConfirmAssignPatientToFloor", "tap OverallMenuControlHandler.CloseRoomStatusButton");
            Assert.Equal((int)patient["patientID"], (int)Save(".Shader8")["wardData"]["wards"][0]["patientID"][0]);
            Do("wait 31");
            var healing = Save(".Shader19")["admittedPatientData"]["patients"].Single();
            Assert.True((bool)healing["isAdmitted"]);
            Assert.Equal((int)patient["health"] + 1, (int)healing["health"]);
            Assert.Equal(49, (int)Save(".Shader14")["staffData"]["staff"][0]["stamina"]);
            Do("wait " + 30 * ((int)patient["maxHealth"] - (int)patient["health"]));
            Assert.DoesNotContain((int)patient["patientID"], Save(".Shader19")["admittedPatientData"]["patients"].Select(p => (int)p["patientID"]));
            Assert.Equal(0, (int)Save(".Shader8")["wardData"]["wards"][0]["patientID"][0]);
        }

        // staff whose knowledge is below the patient's difficulty do not heal it and lose no stamina
        [Fact]
        public void WardDoesNotHealBeyondItsStaffKnowledge()
        {
            WardGame(knowledge: 10);
            Do("wait 121", "tapward 0", "tap RoomStatusStaffControlHandler.LeftPatientButton", "click patientSlotHolder/Holder/0",
               "tap PatientSelectionControlHandler.ConfirmAssignPatientToFloor", "tap OverallMenuControlHandler.CloseRoomStatusButton");
            int health = (int)Save(".Shader19")["admittedPatientData"]["patients"][0]["health"];
            Do("wait 61");
            Assert.Equal(health, (int)Save(".Shader19")["admittedPatientData"]["patients"][0]["health"]);
            Assert.Equal(50, (int)Save(".Shader14")["staffData"]["staff"][0]["stamina"]);
        }

        // while the ward is shown, a heal refreshes its staff with their own stamina bars, and the right slot's X
        // sends its staff back
        [Fact]
        public void WardStaffShowTheirStaminaAndTheRightSlotsXButtonSendsThemBack()
        {
            WardGame(knowledge: 200, slot: 1);
            Do("wait 121", "tapward 0", "tap RoomStatusStaffControlHandler.LeftPatientButton", "click patientSlotHolder/Holder/0",
               "tap PatientSelectionControlHandler.ConfirmAssignPatientToFloor", "wait 31");
            GameObject Holder(string side) => (GameObject)Field(Get<RoomStatusStaffControlHandler>(), side + "StaffStaminaHolder");
            Assert.Equal((false, true), (Holder("left").activeSelf, Holder("right").activeSelf));
            Do("tap RoomStatusStaffControlHandler.RightStaffXButton");
            Assert.Equal(0, (int)Save(".Shader8")["wardData"]["wards"][0]["staffID"][1]);
            Assert.Equal(999, (int)Save(".Shader14")["staffData"]["staff"][0]["floorNumber"]);
        }

        // a doctor working on ward floor 1 leaves the hospital's floor 1 open: its clinic is offered to another doctor
        [Fact]
        public void WardStaffDoNotFillTheHospitalFloorOfTheSameNumber()
        {
            WardGame(knowledge: 200);
            Do("tapward 1", "tap WardDataHandler.BuildFloorYesButton", "wait 1");
            Build(0, "Reception");
            Build(1, "Medical Clinic");
            EditSave(".Shader8", s =>
            {
                var (w0, w1) = (s["wardData"]["wards"][0], s["wardData"]["wards"][1]);
                (w1["roomName"], w1["roomType"], w1["isOccupied"], w1["staffID"]) = ("Male Ward", (int)RoomType.WardRoom, true, new JArray(77, 0));
                w0["staffID"] = new JArray(0, 0);
            });
            int idle = 0;
            EditSave(".Shader14", s =>
            {
                var staff = (JArray)s["staffData"]["staff"];
                var doctor = staff.First(st => (int)st["staffID"] == 77);
                (doctor["staffName"], doctor["jobType"], doctor["jobTitle"], doctor["floorNumber"]) = ("Hugo", (int)SoCacheloader.Doctor, (int)JobTitle.Doctors, 1);
                var other = (JObject)doctor.DeepClone();
                (other["staffID"], other["roomName"], other["hospitalType"], other["floorNumber"]) = (78, "", (int)HospitalType.None, 999);
                staff.Add(other);
                idle = staff.Count - 1;
            });
            Restart();
            Do("tap OverallMenuControlHandler.OpenStaffSelectionCanvasButton", "click StaffPanelHandler.staffSlotHolder/Holder/" + idle,
               "tap OverallMenuControlHandler.OpenFloorSelectionCanvasButton");
            Assert.Equal(78, FloorSelectionMenuHandler.StaffIDSelected);
            Assert.True(Scene.Find("floorSelectionHolder").transform.GetChild(1).GetComponent<Button>().interactable);
        }

        // a ward floor is not extended without the money for it: the error popup shows, nothing is paid
        [Fact]
        public void WardFloorWithoutTheMoneyIsRefused()
        {
            WardGame(knowledge: 200, money: 5000);
            Do("tapward 1", "tap WardDataHandler.BuildFloorYesButton");
            Assert.True(Scene.Find("errorPopupCanvas").activeSelf);
            Assert.Equal(5000, (int)Save(".Shader15")["playerData"]["money"]);
            Assert.Equal(2, Save(".Shader8")["wardData"]["wards"].Count());
        }

        // a patient in a bed can be neither admitted again nor declined (the popup says why); taken out of the
        // bed it can be declined and is gone
        [Fact]
        public void PatientInABedIsNeitherAdmittedAgainNorDeclined()
        {
            WardGame(knowledge: 200);
            Do("wait 121", "tapward 0", "tap RoomStatusStaffControlHandler.LeftPatientButton", "click patientSlotHolder/Holder/0",
               "tap PatientSelectionControlHandler.ConfirmAssignPatientToFloor",
               "tap RoomStatusStaffControlHandler.RightPatientButton", "click patientSlotHolder/Holder/0", "tap PatientSelectionControlHandler.ConfirmAssignPatientToFloor");
            Assert.Equal("Patient is currently being treated at floor 0", Text("errorText"));
            Do("tap PatientSelectionControlHandler.DeclinePatientButton");
            Assert.Equal("Please remove patient from floor", Text("errorText"));
            Assert.Equal(new[] { true }, Save(".Shader19")["admittedPatientData"]["patients"].Select(p => (bool)p["isAdmitted"]));
            Do("tap PatientSelectionControlHandler.LeftXPatientButton", "tap PatientSelectionControlHandler.DeclinePatientButton",
               "tap PatientSelectionControlHandler.ConfirmDeclinePatientButton");
            Assert.Empty(Save(".Shader19")["admittedPatientData"]["patients"]);
            Assert.Equal(0, (int)Save(".Shader8")["wardData"]["wards"][0]["patientID"][0]);
        }

        // ---------------------------------------------------------------- tutorial

        // the basic tutorial's speech follows the milestones (skipping shows the step's line); the Pharmacy, its
        // last step, ends it: isBasicTutorialDone, the hire-staff letters, and the closing lines reach the final speech
        [Fact]
        public void TutorialSpeechFollowsMilestonesAndThePharmacyEndsIt()
        {
            NewGame();
            var lines = File.ReadAllLines(Path.Combine(Scene.RepoRoot, "Resources", "Scene", "TutorialDialogue.txt"));
            Do("tap TutorialControlHandler.SkipSpeechTextButton");
            Assert.Equal(lines[1], Text("speechText"));
            Rich();
            Build(0, "Reception");
            Do("tap TutorialControlHandler.SkipSpeechTextButton");
            Assert.Equal(lines[2], Text("speechText"));
            Assert.False((bool)Save(".Shader16")["milestoneData"]["isBasicTutorialDone"]);
            Do("tap SystemMenuControlHandler.OpenDebuggerCanvas", "tap DebuggerManager.Add100Blueprints", "tap SystemMenuControlHandler.CloseDebuggerCanvas");
            Build(1, "Pharmacy");
            Do("wait 30");
            var milestones = Save(".Shader16")["milestoneData"];
            Assert.True((bool)milestones["isBasicTutorialDone"]);
            Assert.True((bool)milestones["isAtFinalSpeechBasicTutorial"]);
            Assert.Equal(new[] { 0, 1 }, Save(".Shader10")["mailData"]["letters"].Select(l => (int)l["letterIndex"]));
        }

        // closing the upkeep guide shows rate-us from five floors on, once; rating opens the store page
        [Fact]
        public void RateUsShowsOnceFromFiveFloors()
        {
            NewGame();
            Rich();
            Do("tap TutorialControlHandler.OpenHospitalUpkeepTutorial_SystemMenu", "tap TutorialControlHandler.CloseHospitalUpkeepTutorialCanvas");
            Assert.False(Scene.Find("rateUsCanvas").activeSelf);
            BuyFloor();
            BuyFloor();
            Do("tap TutorialControlHandler.OpenHospitalUpkeepTutorial_SystemMenu", "tap TutorialControlHandler.CloseHospitalUpkeepTutorialCanvas");
            Assert.True(Scene.Find("rateUsCanvas").activeSelf);
            Assert.True((bool)Save(".Shader16")["milestoneData"]["isRateUsUnlocked"]);
            Assert.Contains(Logged(() => Do("tap TutorialControlHandler.OpenRateUsURL")), l => l.StartsWith("OpenURL: "));
            Do("tap TutorialControlHandler.OpenHospitalUpkeepTutorial_SystemMenu", "tap TutorialControlHandler.CloseHospitalUpkeepTutorialCanvas");
            Assert.False(Scene.Find("rateUsCanvas").activeSelf);
        }

        // ---------------------------------------------------------------- ambient scenery

        // the game scene runs its ambient scenery without an exception: clouds drift, escalator people ride,
        // the constructors stand on the new top floor
        [Fact]
        public void AmbientSceneryRunsWithoutExceptions()
        {
            NewGame();
            Rich();
            var cloud = Get<CloudMovementController>().transform;
            var rider = Scene.Find("escalatorHoomanParent").transform.GetChild(0);
            var (cloudX, riderY) = (cloud.position.x, rider.position.y);
            var log = Logged(() => { BuyFloor(); Do("wait 20"); });
            Assert.DoesNotContain(log, l => l.Contains("Exception"));
            Assert.NotEqual(cloudX, cloud.position.x);
            Assert.NotEqual(riderY, rider.position.y);
            Assert.All(new[] { "constructors0", "constructors1" }, c => Assert.Equal(ConstVariable._newFloorYOffset * 3 - 3.4f, Scene.Find(c).transform.position.y, 3));
        }

        // ---------------------------------------------------------------- helpers

        static void BuyFloor() => Do("tapfloor " + (Player.floors.Count - 1), "tap FloorDataHandler.BuildFloorYesButton", "wait 1");

        static void Build(int floor, string room) => Do("tapfloor " + floor, "click blueprintSlotHolder/" + room,
            "tap BuildRoomMenuControlHandler.BuildRoomButton", "tap BuildRoomMenuControlHandler.CloseBuildRoomMenuCanvas", "wait 3");

        // the room's first slot gets the first staff the selection lists for it
        static void Assign(int floor) => Do("tapfloor " + floor, "tap StaffSelectionControlHandler.LeftStaffButton",
            "click StaffSelectionControlHandler.staffSlotHolder/0/0", "tap FloorSelectionMenuHandler.YesButton", "tap OverallMenuControlHandler.CloseRoomStatusButton");

        // nine floors, a staffed Reception and Medical Clinic and patients; the two staff saved untiring (so that
        // they stay while the quest timer runs), then frames until the first quest is offered
        static JToken QuestGame()
        {
            NewGame();
            Rich();
            Build(0, "Reception");
            Assign(0);
            Build(1, "Medical Clinic");
            Assign(1);
            while (Player.floors.Count < 9) BuyFloor();
            EditSave(".Shader14", s => { foreach (var st in s["staffData"]["staff"]) st["stamina"] = st["staffMainStats"]["maxStamina"] = 999; });
            Restart();
            for (int i = 0; i < 90 && Get<QuestSaveLoadData>().questData.quests.Count == 0; i++) Do("wait 10");
            var quests = Save(".Shader9")["questData"]["quests"];
            Assert.NotEmpty(quests);
            return quests.First();
        }

        static JObject SavedQuest(bool accepted) => JObject.FromObject(new { questID = 42, questName = "Missing Umbrella", roomName = "Reception",
            floorNumber = 0, gem = 0, money = 1000, staffTicket = 0, blueprintTicket = 0, isAccepted = accepted, isCompleted = false });

        // a saved game with the ward bought (nothing in the code sets wardsBought), a Male Ward on ward floor 0 (no code
        // builds one) and one staff in it (no code assigns ward staff), the money given; the hospital has three floors
        static void WardGame(int knowledge, int money = 10000000, int slot = 0)
        {
            NewGame();
            EditSave(".Shader15", s => (s["playerData"]["wardsBought"], s["playerData"]["money"]) = (true, money));
            EditSave(".Shader8", s =>
            {
                var w = s["wardData"]["wards"][0];
                (w["roomName"], w["roomType"], w["isOccupied"], w["staffID"]) = ("Male Ward", (int)RoomType.WardRoom, true, slot == 0 ? new JArray(77, 0) : new JArray(0, 77));
            });
            var stats = JObject.FromObject(new { knowledge, fame = 9, maxStamina = 50 });
            EditSave(".Shader14", s => s["staffData"]["staff"] = new JArray(JObject.FromObject(new { staffID = 77, staffName = "Amelia", staffLevel = 1,
                stamina = 50, roomName = "Male Ward", hospitalType = (int)HospitalType.PatientsWard, jobType = (int)SoCacheloader.Misc, jobTitle = (int)JobTitle.Assistants,
                staffStats = stats, staffMainStats = stats, staffPassives = new int[0], floorMaintained = new int[0], floorNumber = 0 })));
            Restart();
        }

        static int RightAnswer() => (int)Field(Get<DoctorTaskControlHandler>(), "correctAnswerIndex");

        // the patient walks in (animation event), the player opens the file and stamps an answer, the patient walks out
        static void Stamp(int answer) => Do("tap DoctorTaskPatientAnimObserver.PatientEnteringRoom Patient Finish Entering Room",
            "tap DoctorTaskControlHandler.OpenPatientsFile", "tap DoctorTaskControlHandler.Answer" + answer + "Button",
            "tap DoctorTaskPatientAnimObserver.PatientExitingRoom Patient Finish Exiting Room");

        // what the game logs meanwhile (the engine prints exceptions thrown in frames through Engine.Log)
        static List<string> Logged(Action play)
        {
            var lines = new List<string>();
            var print = Engine.Log;
            Engine.Log = m => { lines.Add(m); print(m); };
            try { play(); }
            finally { Engine.Log = print; }
            return lines;
        }

        static string Text(string path) => Scene.Find(path).GetComponent<TextMeshProUGUI>().text;

        static JObject Mail(string field, int amount)
        {
            var mail = JObject.FromObject(new { moneyAmount = 0, gemAmount = 0, blueprintName = "", blueprintAmount = 0, blueprintTicketAmount = 0, staffTicketAmount = 0 });
            mail[field] = amount;
            return mail;
        }

        // a saved game changed between two runs of the program
        static void EditSave(string hiddenName, Action<JObject> change)
        {
            var save = Save(hiddenName);
            change(save);
            File.WriteAllText(Path.Combine(Data, hiddenName), save.ToString());
        }
    }
}
