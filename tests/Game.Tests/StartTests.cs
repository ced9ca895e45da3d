using System.Linq;
using System.IO;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class StartTests
    {
        // J1, J2: a new game writes the player save with the name, three floors and the starting blueprints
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
    }
}
