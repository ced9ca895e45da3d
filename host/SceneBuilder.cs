// The engine's part in loading a scene. No scene file exists: scene i (0 boot, 1 title, 2 loading, 3 game) is made
// here from the game's own types and the layouts of Layouts/, one instance of each scene component, and every unset
// serialized reference is filled the way the scene would fill it: the scene's instance of that game type, a layout
// named after the field (a prefab or a slot panel), a scene-assigned asset (Resources/Scene/), else a blank
// placeholder named after the field (shared by every field of that name; a sprite field fooSprite holds the art
// asset Foo). The tests build on this class too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public sealed class SceneBuilder
    {
        public static readonly Assembly Game = typeof(SaveLoadData).Assembly;
        public static SceneBuilder Current { get; private set; }
        public readonly string RepoRoot, DataFolder;

        static readonly string[] BootScene = { "LoadToGameScene" };
        static readonly string[] TitleScene = { "SystemDistributionController", "SaveLoadData", "SceneLoader",
            "WhiteFilterAnimationObserver", "MainSceneControlHandler", "InitialSetupHandler", "BetaTestControlHandler" };
        static readonly string[] LoadingScene = { "SaveLoadData", "SceneLoader" };

        // components made per object by layouts or AddComponent, never scene singletons
        static readonly HashSet<string> PerObject = new HashSet<string> {
            "RoomDataHandler", "RoomTapControlHandler", "StaffSpawnerHandler", "PatientSpawnerHandler",
            "RoomStaminaCounterHandler", "TeachingRoomDataHandler", "WardRoomDataHandler", "WardTapControlHandler",
            "WardHealthCounterHandler", "PatientDataHolder", "StaffDataHolder", "ConsumerDataHolder",
            "AdmittedPatientDataHolder", "PatientMovementController", "StaffMovementController",
            "ConsumerMovementController", "DeliveryManMovementController", "EscalatorMovementController",
            "AdmittedPatientMovementController", "DeliveryBoxHandler", "PerkSlotHandler", "MoneyIconAnimObserver" };

        // components that find each other with GetComponent share one object: its name, then the types
        static readonly string[][] Shared = {
            new[] { "Game Data", "SaveLoadData", "ConsumerGoodsSaveLoadData" },
            new[] { "floors", "FloorDataHandler", "FloorBuilderHandler", "FurnitureBuilderHandler", "RoomUpgradeHandler",
                    "MasterPatientSpawnerHandler", "MasterConsumerSpawnerHandler", "FloorLiftHandler",
                    "MasterLiftPatientSpawnerHandler" },
            new[] { "patientWardFloors", "WardDataHandler", "WardBuilderHandler", "WardFurnitureBuilderHandler",
                    "WardRoomUpgradeHandler" },
            new[] { "StaffDataHandler", "StaffDataHandler", "StaffStatusHandler" },
            new[] { "StaffPanelHandler", "StaffPanelHandler", "StaffPanelRectHandler" },
            // components on an object that other code reaches through a field of that name
            new[] { "buildRoomMenuCanvas", "BuildRoomMenuControlHandler" },
            new[] { "staffObtainedCanvas", "TapToDisableGamobject" },
            new[] { "liftAnim", "LiftReSkinAnimation" },
        };

        // other field names of the same objects (or a path to one)
        static readonly Dictionary<string, string> Aliases = new Dictionary<string, string> {
            { "wardRooms", "patientWardFloors" }, { "buildRoomCanvas", "buildRoomMenuCanvas" }, { "lift", "liftAnim" },
            { "consumerTBDHolder", "TBDConsumerHolder" }, { "liftPageCanvas", "LiftPageCanvas" },
            { "receptionPatientHolder", "floors/0/Patients" } };

        // asset arrays the code indexes, with the length it needs
        static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int> {
            { "TutorialControlHandler.staffSpeakingSprites", 20 }, { "SoundManager.BGMTracks", 3 },
            { "SoundManager.birdsSFX", 1 }, { "SoundManager.wallaSFX", 1 }, { "SoundManager.blueprintSelectSFX", 2 },
            { "DoctorTaskControlHandler.malePatientSprites", 3 }, { "DoctorTaskControlHandler.femalePatientSprites", 3 },
            { "StaffWalkingAnimationShop.walkingSprites", 6 }, { "ConstructorHandler.constructors", 2 },
            { "StaffStatusHandler.staffPassiveButtons", 3 }, { "RoomStatusStaffControlHandler.staffPanelSlots", 62 } };

        readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
        readonly List<GameObject> assets = new List<GameObject>();

        SceneBuilder(string dataFolder, string repoRoot) { DataFolder = dataFolder; RepoRoot = repoRoot; }

        // A fresh engine with the data folder as the game's persistent and data path; scene 0 is loaded.
        public static SceneBuilder Boot(string dataFolder, string repoRoot)
        {
            dataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(Path.Combine(dataFolder, "zBinaries"));
            Engine.Reset();
            ResetStatics();
            Application.persistentDataPath = Application.dataPath = dataFolder;
            Engine.ResourcesRoot = repoRoot;
            Current = new SceneBuilder(dataFolder, repoRoot);
            Engine.SceneBuilder = Current.Build;
            Engine.LoadScene(0);
            return Current;
        }

        // as at a fresh start of the program: the game's statics (and the touch asset's) hold their first values
        static void ResetStatics()
        {
            var touch = typeof(BitBenderGames.TouchInputController).Assembly.GetTypes().Where(t => t.Namespace == "BitBenderGames");
            foreach (var t in Game.GetTypes().Concat(touch).Where(t => !t.ContainsGenericParameters))
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }

        // the folder holding Resources/ and Layouts/, upward from the working directory or this program
        public static string FindRepoRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && Directory.Exists(Path.Combine(d.FullName, "Layouts")))
                        return d.FullName;
            throw new DirectoryNotFoundException("no folder holding Resources/ and Layouts/ above " + Directory.GetCurrentDirectory());
        }

        public static Type TypeByName(string name)
            => Game.GetType(name) ?? typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

        // Engine.SceneBuilder: runs inside the scene load, before any Awake
        public void Build(int index)
        {
            named.Clear();
            assets.Clear();
            var types = (index == 0 ? BootScene : index == 1 ? TitleScene : index == 2 ? LoadingScene : GameScene())
                .Select(n => Game.GetType(n)).Where(t => t != null).ToList();
            foreach (var t in types.ToList())
            {
                if (!types.Contains(t)) continue;
                var group = Shared.FirstOrDefault(g => g.Skip(1).Contains(t.Name)) ?? new[] { t.Name, t.Name };
                var go = Named(group[0], group[0] != t.Name);
                if (group[0] == "Game Data") go.tag = "Game Data";
                if (t.Name == "HireStaffAnimationController") go.name = "1StaffAnimCanvas";   // its code knows the canvas by name
                foreach (var member in types.Where(m => group.Skip(1).Contains(m.Name)).ToList()) { Add(go, member); types.Remove(member); }
            }
            if (index == 3)
            {
                // the floors and wards the game scene starts with are copies of their prefabs
                for (int i = 0; i < 3; i++) Copy("constructionFloorPrefab", Get<FloorDataHandler>().transform, i, ConstVariable._newFloorXCoord);
                for (int i = 0; i < 2; i++) Copy("wardConstructionPrefab", Get<WardDataHandler>().transform, i, -4.86f);
            }
            var filled = new HashSet<Component>();
            for (bool more = true; more;)
            {
                more = false;
                foreach (var c in Components().ToList())
                    if (filled.Add(c)) { FillReferences(c); more = true; }
            }
            Engine.Log("scene " + index + " loaded");
        }

        // every game component but the per-object ones and the title's; the save data first
        static IEnumerable<string> GameScene()
        {
            var titleOnly = new HashSet<string>(TitleScene.Concat(BootScene));
            titleOnly.Remove("SaveLoadData");
            return Game.GetTypes()
                .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !PerObject.Contains(t.Name) && !titleOnly.Contains(t.Name))
                .OrderBy(t => t.Name == "SaveLoadData" ? 0 : t.Name.EndsWith("SaveLoadData") ? 1 : 2).ThenBy(t => t.Name, StringComparer.Ordinal)
                .Select(t => t.Name);
        }

        static void Add(GameObject go, Type t) { if (go.GetComponent(t) == null) go.AddComponent(t); }

        void Copy(string prefab, Transform parent, int i, float x)
        {
            var go = Object.Instantiate(Named(prefab));
            go.transform.SetParent(parent, false);
            go.name = i.ToString();
            go.transform.localPosition = new Vector3(x, ConstVariable._newFloorYOffset * i - 3f, 0f);
        }

        // The object a field of that name refers to: its layout if Layouts/ has one, else a blank object
        // (a field's canvas, popup or notification starts hidden).
        GameObject Named(string name, bool field = true)
        {
            if (Aliases.TryGetValue(name, out var real)) name = real;
            if (name.Contains('/')) return Find(name);
            if (named.TryGetValue(name, out var go) && go != null) return go;
            var file = Path.Combine(RepoRoot, "Layouts", name + ".json");
            if (File.Exists(file))
            {
                go = Layout.Build(file);
                if (!Engine.RootObjects.Contains(go)) assets.Add(go);
            }
            else
            {
                go = new GameObject(name);
                var lower = name.ToLowerInvariant();
                if (field && (lower.Contains("canvas") || lower.Contains("popup") || lower.EndsWith("notification"))) go.SetActive(false);
            }
            return named[name] = go;
        }

        void FillReferences(Component c)
        {
            FillNulls(c, 0);
            foreach (var f in SerializedFields(c.GetType()))
            {
                var t = f.FieldType;
                var et = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (f.GetValue(c) as Object == null) f.SetValue(c, Value(t, FieldName(c.GetType(), f.Name)));
                }
                else if (et != null && typeof(Object).IsAssignableFrom(et) && f.GetValue(c) is IList list && list.Count == 0)
                {
                    var items = et == typeof(PerkSO) ? Resources.LoadAll<PerkSO>("Scene/Perks").Cast<object>().ToList()
                        : ArrayLengths.TryGetValue(c.GetType().Name + "." + f.Name, out int n)
                            ? Enumerable.Range(0, n).Select(i => Value(et, f.Name + i)).ToList() : null;
                    if (items == null) continue;
                    var value = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < items.Count; i++) if (t.IsArray) value[i] = items[i]; else value.Add(items[i]);
                    f.SetValue(c, value);
                }
            }
        }

        // a layout named Type.field serves that type's field alone, where two objects share a field name
        string FieldName(Type owner, string field)
            => File.Exists(Path.Combine(RepoRoot, "Layouts", owner.Name + "." + field + ".json")) ? owner.Name + "." + field : field;

        object Value(Type t, string name)
        {
            if (t.Assembly == Game) return typeof(Component).IsAssignableFrom(t) ? Get(t) : null;
            if (t == typeof(GameObject)) return Named(name);
            if (t == typeof(Transform)) return Named(name).transform;
            if (typeof(Component).IsAssignableFrom(t)) return Named(name).GetComponent(t);
            if (t == typeof(TextAsset)) return new TextAsset(File.ReadAllText(Path.Combine(RepoRoot, "Resources", "Scene", "TutorialDialogue.txt"))) { name = "TutorialDialogue" };
            if (typeof(ScriptableObject).IsAssignableFrom(t) || t.IsAbstract) return null;
            if (t == typeof(Sprite) && name.EndsWith("Sprite")) name = char.ToUpperInvariant(name[0]) + name.Substring(1, name.Length - 7);
            return Engine.Placeholder(t, name);
        }

        // as a scene file holds every serialized field: no string, list, array or nested data is null
        static void FillNulls(object o, int depth)
        {
            foreach (var f in SerializedFields(o.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(o);
                if (typeof(Object).IsAssignableFrom(t) || depth > 5) continue;
                if (v == null && t == typeof(string)) v = "";
                else if (v == null && t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    v ??= t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
                    FillNulls(v, depth + 1);
                }
                f.SetValue(o, v);
            }
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t.Assembly == Game; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        // the game components of the scene (in hierarchy order, hidden objects too) and of this scene's prefabs
        IEnumerable<Component> Components()
        {
            var types = Game.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
            foreach (var root in Engine.RootObjects.Concat(assets))
                foreach (var go in Tree(root))
                    foreach (var t in types)
                        if (go.GetComponent(t) is Component c && c.GetType() == t) yield return c;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
                foreach (var g in Tree(go.transform.GetChild(i).gameObject)) yield return g;
        }

        // the scene's one instance of a game type (the first in hierarchy order)
        public T Get<T>() where T : Component => (T)Get(typeof(T));
        public Component Get(Type t)
        {
            foreach (var root in Engine.RootObjects)
                foreach (var go in Tree(root))
                    if (go.GetComponent(t) is Component c) return c;
            return null;
        }

        // path = a root object's name, then child names (or indexes): "floors/0", "blueprintSlotHolder/2"
        public GameObject Find(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            foreach (var root in Engine.RootObjects)
                if (root.name == parts[0])
                    return parts.Length == 1 ? root : Layout.Find(root.transform, parts[1])?.gameObject;
            return null;
        }
    }
}
