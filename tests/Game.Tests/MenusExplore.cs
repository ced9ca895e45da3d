using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class MenusExplore
    {
        static void L(string s) => File.AppendAllText("/tmp/menus-explore.log", s + "\n");
        static void Edit(string f, Action<JObject> c) { var s = Save(f); c(s); File.WriteAllText(Path.Combine(Data, f), s.ToString()); }
        [Fact]
        public void Ward()
        {
            UnityEngine.Engine.Log = m => L(m.Substring(0, Math.Min(400, m.Length)));
            NewGame("W", 1);
            Rich();
            Edit(".Shader15", s => s["playerData"]["wardsBought"] = true);
            Edit(".Shader8", s => { var w = s["wardData"]["wards"][0]; w["roomName"] = "Male Ward"; w["roomType"] = 4; w["isOccupied"] = true; w["staffID"] = new JArray(77, 0); });
            Edit(".Shader14", s => s["staffData"]["staff"] = new JArray(JObject.Parse(@"{""staffID"":77,""staffName"":""Amelia"",""staffLevel"":1,""stamina"":50,""roomName"":""Male Ward"",""hospitalType"":1,""jobType"":4,""jobTitle"":5,""staffStats"":{""knowledge"":200,""fame"":9,""maxStamina"":50},""staffMainStats"":{""knowledge"":200,""fame"":9,""maxStamina"":50},""staffPassives"":[],""floorMaintained"":[],""floorNumber"":0}")));
            Restart();
            var wd = Get<WardDataHandler>(); var h = wd.rooms[0].GetComponent<WardHealthCounterHandler>();
            L("after restart: " + (h == null ? "no handler" : "cache " + h.patientHealthCounterCache) + " stats " + (wd.wardSaveLoadData.wardData.wards[0].roomStats?.plusHealthCounter));
            Do("tapward 1", "tap WardDataHandler.BuildFloorYesButton", "wait 1");
            L("wards " + Save(".Shader8")["wardData"]["wards"].Count() + " price " + Save(".Shader8")["wardData"]["floorPrice"] + " money " + Player.money);
            Do("wait 121");
            L("patients " + Save(".Shader19"));
            Do("tapward 0", "tap RoomStatusStaffControlHandler.LeftPatientButton", "click patientSlotHolder/Holder/0", "tap PatientSelectionControlHandler.ConfirmAssignPatientToFloor");
            L("after admit " + Save(".Shader19") + Save(".Shader8")["wardData"]["wards"][0]["patientID"]);
            for (int i = 0; i < 12; i++) { Do("wait 30"); L("c " + typeof(WardHealthCounterHandler).GetField("patientHealthCounter", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(Get<WardDataHandler>().rooms[0].GetComponent<WardHealthCounterHandler>()) + " staff " + string.Join(",", Get<StaffSaveLoadData>().staffData.staff.Select(x => x.floorNumber + "/" + x.hospitalType + "/" + x.staffStats.knowledge))); L("t " + Save(".Shader19")["admittedPatientData"]["patients"].FirstOrDefault()?["health"] + " st " + Save(".Shader14")["staffData"]["staff"][0]["stamina"]); }
            UnityEngine.Engine.Log = Console.WriteLine;
        }
    }
}
