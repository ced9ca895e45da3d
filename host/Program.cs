// The start: plays the engine's part. It boots scene 0 with the data folder as the game's save folder, follows the
// game's own scene loads, prints what the game logs and the exceptions it throws, and reads commands from standard
// input, one a line:
//   tap Type.Method [args]    a button or animation event on the scene's one Type (the first, if several) (args:
//                             int, float, bool, enum, string; the rest of the line for a last string parameter);
//                             what only a paid purchase reaches is refused
//   tapfloor N / tapward N    tap hospital floor N / ward floor N (their IPointerClickHandler)
//   click path                invoke the Button.onClick of the object at path (the rest of the line): a root
//                             object's name, then child names or indexes, e.g. blueprintSlotHolder/0. Roots are
//                             named after their component's type (floors, patientWardFloors, Game Data hold
//                             several) or after the field that refers to them (see SceneBuilder)
//   set path text             type text into the object's text (TMP input field and text); path without spaces
//   slide path value          drag the object's Slider to value (e.g. the settings' bgmSlider 0.25)
//   touch                     one frame in which the player taps the screen (Input.GetMouseButtonDown(0))
//   clip path name            the object's Animator now plays the clip name (animation clips the code reads)
//   wait N                    run N seconds of frames (at once)
//   sleep N                   run frames for N seconds of real time (an outside server answers meanwhile)
//   pause / resume            OnApplicationPause(true / false)
//   quit
// When standard input is a file or pipe, frames run only at boot (one second) and by wait and sleep; from a
// terminal the frames run in real time between commands.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        static SceneBuilder scene => SceneBuilder.Current;

        public static int Main(string[] args)
        {
            if (args.Length != 1) { Console.Error.WriteLine("usage: Host <data folder>"); return 2; }
            SceneBuilder.Boot(args[0], SceneBuilder.FindRepoRoot());
            Engine.Run(1f);
            if (Console.IsInputRedirected)
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    if (!Command(line)) break;
                return 0;
            }
            var lines = new ConcurrentQueue<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Enqueue(l); lines.Enqueue("quit"); }) { IsBackground = true }.Start();
            while (true)
            {
                while (lines.TryDequeue(out var l)) if (!Command(l)) return 0;
                RealTime(Engine.FixedDelta);
            }
        }

        // frames at the pace of the clock, so that an outside server's answer comes within them
        static void RealTime(float seconds)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            do { Engine.Step(); Thread.Sleep((int)(Engine.FixedDelta * 1000)); } while (DateTime.UtcNow < end);
        }

        public static bool Command(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            Console.WriteLine("> " + line.Trim());
            string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "tap": Tap(words[1], words.Skip(2).ToArray()); break;
                    case "tapfloor": TapChild(scene.Get<FloorDataHandler>(), int.Parse(words[1]), typeof(RoomTapControlHandler)); break;
                    case "tapward": TapChild(scene.Get<WardDataHandler>(), int.Parse(words[1]), typeof(WardTapControlHandler)); break;
                    case "click": Click(Object(rest)); break;
                    case "set":
                        var go = Object(words[1]);
                        string text = rest.Substring(words[1].Length).Trim();
                        go.GetComponent<TextMeshProUGUI>().text = text;
                        go.GetComponent<TMP_InputField>().text = text;
                        break;
                    case "slide": Object(words[1]).GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture); break;
                    case "touch": Input.touching = true; try { Engine.Step(); } finally { Input.touching = false; } break;
                    case "clip": Object(words[1]).GetComponent<Animator>().CurrentClip = rest.Substring(words[1].Length).Trim(); break;
                    case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "sleep": RealTime(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "pause": Engine.SendApplicationPause(true); break;
                    case "resume": Engine.SendApplicationPause(false); break;
                    case "quit": return false;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) { Report(e); }
            Engine.Flush();
            return true;
        }

        // as the engine prints an exception of the game's
        static void Report(Exception e) => Engine.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        static GameObject Object(string path) => scene.Find(path) ?? throw new ArgumentException("no object " + path);

        // a hidden button takes no click
        static void Click(GameObject go)
        {
            if (go.activeInHierarchy) go.GetComponent<Button>().onClick.Invoke();
            else Console.WriteLine("not clicked: " + go.name + " is hidden");
        }

        static void Tap(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            var type = SceneBuilder.Game.GetType(target.Substring(0, dot)) ?? throw new ArgumentException("no game type " + target.Substring(0, dot));
            var c = scene.Get(type) ?? throw new ArgumentException("no " + type.Name + " in scene " + SceneManager.GetActiveScene().buildIndex);
            string method = target.Substring(dot + 1);
            if (PaidOnly.Any(p => (type.Name + "." + method).StartsWith(p)))
            {
                Console.WriteLine("refused: " + type.Name + "." + method + " is reached only by a paid purchase");
                return;
            }
            Invoke(c, method, args);
        }

        // what only a paid purchase reaches: the store's answer, the shop's Complete* methods that it calls and the
        // goods that only those grant
        static readonly string[] PaidOnly = { "IAPManager.ProcessPurchase", "ShopMenuControlHandler.Complete",
            "BlueprintDataHandler.Generate5", "BlueprintDataHandler.GenerateBlueprintPack", "StaffDataHandler.GenerateSpecialStaff" };

        static void TapChild(Component holder, int i, Type handler)
        {
            var c = holder.transform.GetChild(i).gameObject.GetComponent(handler) ?? throw new ArgumentException("no " + handler.Name + " on floor " + i);
            Invoke(c, "OnPointerClick", new string[0]);
        }

        static void Invoke(Component c, string name, string[] args)
        {
            var methods = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == name).ToArray();
            var m = methods.FirstOrDefault(x => x.GetParameters().Length == args.Length)
                    ?? methods.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(string))
                    ?? methods.FirstOrDefault() ?? throw new ArgumentException("no method " + c.GetType().Name + "." + name);
            var ps = m.GetParameters();
            var values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                var t = ps[i].ParameterType;
                string a = i == ps.Length - 1 && t == typeof(string) ? string.Join(" ", args.Skip(i)) : i < args.Length ? args[i] : null;
                values[i] = typeof(BaseEventData).IsAssignableFrom(t) ? new PointerEventData()
                    : a == null ? (t.IsValueType ? Activator.CreateInstance(t) : null)
                    : t.IsEnum ? Enum.Parse(t, a) : Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
            }
            try
            {
                if (m.Invoke(c, values) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }
    }
}
