// Plays the game the way the host does: a fresh data folder, the scenes the game itself loads, and host commands.
// The engine is one static world, so tests run one at a time.
using System;
using System.IO;
using System.Reflection;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        public static SceneBuilder Scene => SceneBuilder.Current;
        public static string Data => Scene.DataFolder;
        public static PlayerData Player => Get<SaveLoadData>().playerData;

        // the game's world-time requests stay on this machine: a closed local port, unless a test runs the stand-in
        static Play() => Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");

        // scene 0, then the title scene, waiting for the player's name
        public static SceneBuilder Start(string dataFolder = null, int seed = 1)
        {
            dataFolder ??= Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            SceneBuilder.Boot(dataFolder, SceneBuilder.FindRepoRoot());
            UnityEngine.Random.InitState(seed);
            Engine.Run(1f);
            return Scene;
        }

        // a new game: the name entered on the title scene, then the loading scene into the game scene
        public static SceneBuilder NewGame(string name = "Tester", int seed = 1)
        {
            Start(null, seed);
            Do("set nameText " + name, "tap InitialSetupHandler.ConfimrNameButton", "wait 3");
            return Scene;
        }

        // the program started again on the same data folder: the title scene's tap to start into the saved game
        public static SceneBuilder Restart(int seed = 1)
        {
            Start(Data, seed);
            Do("tap SceneLoader.LoadGameScene", "tap WhiteFilterAnimationObserver.AlertObservers White Filter Done", "wait 3");
            return Scene;
        }

        public static void Do(params string[] commands)
        {
            foreach (var c in commands) Program.Command(c);
        }

        public static T Get<T>() where T : Component => (T)Scene.Get(typeof(T));

        // a game component's field, private ones too
        public static object Field(object owner, string name) => owner.GetType()
            .GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        // a save file as the game wrote it
        public static JObject Save(string hiddenName) => JObject.Parse(File.ReadAllText(Path.Combine(Data, hiddenName)));

        // money enough for any job, through the game's own debugger panel
        public static void Rich() => Do("tap SystemMenuControlHandler.OpenDebuggerCanvas", "tap DebuggerManager.Add10MButton",
            "tap DebuggerManager.Add100KGems", "tap SystemMenuControlHandler.CloseDebuggerCanvas");
    }
}
