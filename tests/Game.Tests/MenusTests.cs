using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        // ---------------------------------------------------------------- J27 mail

        // J27: the first shop visit brings two letters; opening one marks it read; a reward mail (the new game's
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

        // J27: each kind of reward mail pays into its own store and shows its own icon (slip: a staff-ticket mail
        // showed the blueprint-ticket icon)
        [Theory]
        [InlineData("moneyAmount", 700, "money", "moneySprite")]
        [InlineData("staffTicketAmount", 20, "staffTicket", "staffTicketSprite")]
        [InlineData("blueprintTicketAmount", 30, "blueprintTicket", "blueprintTicketSprite")]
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

        // J27: a blueprint mail adds to that room's blueprints and unlocks it in the collection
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

        // ---------------------------------------------------------------- J34 milestones

        // J34: the first shop visit achieves "Shopping Spree" once: its 50 gems, its level and its letters come once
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

        // ---------------------------------------------------------------- J33 debugger

        // J33: the debugger panel's grants reach the player save and the blueprint collection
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

        // J33: the password path: a wrong password is denied and cleared, "button" opens the panel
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

        // ---------------------------------------------------------------- J31 system menu

        // J31: the volumes set on the settings sliders reach the sound, are saved on close and shown again after a restart
        [Fact]
        public void SoundSettingsAreSavedOnCloseAndShownAfterRestart()
        {
            NewGame();
            Do("tap SystemMenuControlHandler.SettingsButton");
            Scene.Find("bgmSlider").GetComponent<Slider>().value = 0.25f;
            Scene.Find("sfxSlider").GetComponent<Slider>().value = 0.5f;
            Assert.Equal((0.25f, 0.5f), (Scene.Find("BGMPlayer").GetComponent<AudioSource>().volume, Get<SoundManager>().GetComponent<AudioSource>().volume));
            Do("tap SystemMenuControlHandler.CloseSettingsCanvasButton");
            var p = Save(".Shader15")["playerData"];
            Assert.Equal((0.25f, 0.5f), ((float)p["bgmVolume"], (float)p["sfxVolume"]));
            Restart();
            Do("tap SystemMenuControlHandler.SettingsButton");
            Assert.Equal(0.25f, Scene.Find("bgmSlider").GetComponent<Slider>().value);
        }

        // ---------------------------------------------------------------- helpers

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
