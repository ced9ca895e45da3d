using System.Linq;
using System.IO;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class StartTests
    {
        // a new game writes the player save with the name, three floors and the starting blueprints
        [Fact]
        public void NewGameWritesPlayerSaveWithThreeFloorsAndBlueprints()
        {
            NewGame("Alice");
            var player = Save(".Shader15")["playerData"];
            Assert.Equal("Alice", (string)player["playerName"]);
            Assert.Equal(new[] { "EmptyFloor", "EmptyFloor", "Construction" }, player["floors"].Select(f => (string)f["room"]["roomName"]));
            Assert.Contains(player["roomBlueprint"], b => (string)b["blueprintName"] == "Reception" && (int)b["blueprintAmount"] == 3);
            Assert.Equal(3, Scene.Get<FloorDataHandler>().rooms.Count);
        }

        // every store's old plain name and the hidden name it is moved to (the save classes' OnEnable)
        static readonly (string old, string hidden)[] Stores = {
            ("PlayerData.json", ".Shader15"), ("Staff.json", ".Shader14"), ("Patient.json", ".Shader13"),
            ("BlueprintCollection.json", ".Shader11"), ("Mail.json", ".Shader10"), ("Quest.json", ".Shader9"),
            ("Ward.json", ".Shader8"), ("SkinCollection.json", ".Shader5"), ("Milestone.json", ".Shader16"),
            ("Perk.json", ".Shader17"), ("StaffCollection.json", ".Shader18"), ("AdmittedPatient.json", ".Shader19"),
            ("EventData.json", ".Shader20"), ("ConsumerGoods.json", ".Shader50") };

        // a new game creates every store's file, each a JSON object
        [Fact]
        public void NewGameCreatesEveryStoreFile()
        {
            NewGame();
            foreach (var (_, hidden) in Stores)
                Assert.True(Save(hidden).HasValues, hidden + " is empty");
            Assert.Equal(Stores.Length, Directory.GetFiles(Data, ".Shader*").Length);
        }

        // the program started again loads the saved game through the title's tap to start
        [Fact]
        public void RestartLoadsTheSavedFloorsRoomsAndMoney()
        {
            NewGame();
            Do("tapfloor 0", "click blueprintSlotHolder/Reception", "tap BuildRoomMenuControlHandler.BuildRoomButton",
               "tap BuildRoomMenuControlHandler.CloseBuildRoomMenuCanvas");
            Rich();
            Restart();
            Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(10000000, Player.money);
            Assert.Equal(new[] { "Reception", "EmptyFloor", "Construction" }, Player.floors.Select(f => f.room.roomName));
            Assert.Equal("Reception", Get<FloorDataHandler>().rooms[0].GetComponent<RoomDataHandler>().room.roomName);
            Assert.Equal(4, Get<FloorDataHandler>().rooms[0].transform.GetChild(1).childCount); // its furniture
        }

        // a store that cannot be read (a write cut short) is kept as a .bak copy before the game saves over it
        [Fact]
        public void AnUnreadableSaveIsKeptBeforeTheGameSavesOverIt()
        {
            NewGame();
            foreach (var (_, hidden) in Stores) File.WriteAllText(Path.Combine(Data, hidden), "{\"data\": [1, 2");
            Restart();
            foreach (var (_, hidden) in Stores)
                Assert.Equal("{\"data\": [1, 2", File.ReadAllText(Path.Combine(Data, hidden + ".bak")));
        }

        // saves under the old plain names are moved to the hidden names and loaded, not replaced by new ones
        [Fact]
        public void SavesUnderTheOldNamesAreMovedToTheHiddenNamesAndLoaded()
        {
            NewGame("Alice");
            Rich();
            foreach (var (old, hidden) in Stores) File.Move(Path.Combine(Data, hidden), Path.Combine(Data, old));
            Restart();
            foreach (var (old, hidden) in Stores)
            {
                Assert.False(File.Exists(Path.Combine(Data, old)), old + " left behind");
                Assert.True(File.Exists(Path.Combine(Data, hidden)), hidden + " missing");
            }
            Assert.Equal("Alice", Player.playerName);
            Assert.Equal(10000000, Player.money);
        }
    }
}
