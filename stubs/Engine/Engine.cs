// Stand-in for the Unity engine: the host-facing driver. UnityEngine.Engine is NOT a Unity API; it is how a
// host program or a test plays the engine's part:
//   Engine.Reset()                  forget every object, coroutine, queue and cache; empty loaded scene
//                                   (buildIndex -1), time 0, Random reseeded. Keeps the settings (Log, SceneBuilder,
//                                   FixedDelta, ResourcesRoot, Application paths). The calling thread becomes the
//                                   game thread: as in the engine, its SynchronizationContext posts to the next frame.
//   Engine.Step()                   one frame of FixedDelta seconds: destroys requested outside a frame, posted
//                                   actions, Start of new behaviours, Update, coroutines, LateUpdate, end-of-frame
//                                   coroutines, destroys, async loads, pending scene load.
//   Engine.Run(float seconds)       Step until that much game time has passed.
//   Engine.Post(Action)             thread-safe; runs on the game thread at the start of the next frame.
//   Engine.Flush()                  outside a frame: carry out requested destroys, scene loads and Starts now (before the next input).
//   Engine.SceneBuilder             Action<int> that builds scene i (Awake/OnEnable held back until it returns); called by SceneManager.LoadScene.
//   Engine.LoadScene(int)           = SceneManager.LoadScene(int).
//   Engine.CreateAsset(string)      a root GameObject outside every scene (a prefab): never live, gets no messages,
//                                   survives scene loads; Instantiate copies it into the active scene.
//   Engine.RootObjects              roots of the active scene, in order.
//   Engine.SendApplicationPause(b)  OnApplicationPause(b) to every live behaviour.
//   Engine.Placeholder(type, name)  the shared blank object of that type and name (Sprite, AudioClip...; a
//                                   GameObject or component type gets a new scene object), remade once destroyed.
//   Engine.FixedDelta (0.05 s), Engine.Log (Console.WriteLine), Engine.ResourcesRoot (folder holding Resources/).
//   Application.persistentDataPath / dataPath are settable.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class SceneData
        {
            public int buildIndex;
            public bool loaded;
            public readonly List<GameObject> roots = new List<GameObject>();
        }

        public static float FixedDelta = 0.05f;
        public static Action<string> Log = Console.WriteLine;
        public static string ResourcesRoot = System.IO.Directory.GetCurrentDirectory();
        public static Action<int> SceneBuilder;

        internal static SceneData ActiveScene = new SceneData { buildIndex = -1, loaded = true };
        internal static double now;
        static int frameCount;
        static bool inFrame;
        static int deferDepth;
        static int? pendingScene;
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();

        public static void Reset()
        {
            foreach (var r in ActiveScene.roots.ToArray()) MarkDestroyed(r);
            pendingDestroy.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); asyncOps.Clear();
            while (posted.TryDequeue(out _)) { }
            placeholders.Clear(); Resources.ClearCache();
            ActiveScene = new SceneData { buildIndex = -1, loaded = true };
            pendingScene = null; deferDepth = 0; inFrame = false; frameCount = 0; now = 0;
            Time.deltaTime = Time.smoothDeltaTime = FixedDelta;
            Random.InitState(Environment.TickCount);
            System.Threading.SynchronizationContext.SetSynchronizationContext(new GameThreadContext());
        }

        sealed class GameThreadContext : System.Threading.SynchronizationContext
        {
            public override void Post(System.Threading.SendOrPostCallback d, object state) => Engine.Post(() => d(state));
        }

        public static IReadOnlyList<GameObject> RootObjects => ActiveScene.roots.ToArray();
        public static void Post(Action action) => posted.Enqueue(action);

        public static GameObject CreateAsset(string name) => new GameObject(name, null);

        public static Object Placeholder(Type type, string name)
        {
            if (!placeholders.TryGetValue((type, name), out var o) || o == null)
            {
                if (type == typeof(GameObject)) o = new GameObject(name);
                else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(name).AddComponent(type);
                else o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                placeholders[(type, name)] = o;
            }
            return o;
        }

        // ---------------- frame loop ----------------
        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end) Step();
        }

        public static void Step()
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step called inside a frame");
            inFrame = true;
            frameCount++;
            now += FixedDelta;
            // Every frame lasts exactly FixedDelta seconds, and smoothDeltaTime matches it. Unity
            // measures each frame's real duration, so both values vary there.
            Time.deltaTime = Time.smoothDeltaTime = FixedDelta;
            try
            {
                FlushDestroys();
                while (posted.TryDequeue(out var a)) Guard(a);
                RunStarts();
                // Only Update and LateUpdate are sent each frame. FixedUpdate, which Unity calls
                // on its fixed timestep, is never sent by this stub.
                foreach (var mb in behaviours.ToArray()) if (Runs(mb)) Send(mb, "Update");
                RunCoroutines(false);
                foreach (var mb in behaviours.ToArray()) if (Runs(mb)) Send(mb, "LateUpdate");
                RunCoroutines(true);
                FlushDestroys();
                foreach (var op in asyncOps.ToArray()) AdvanceAsync(op);
                if (pendingScene is int s) { pendingScene = null; LoadSceneNow(s); }
                behaviours.RemoveAll(b => b.destroyed);
            }
            finally
            {
                inFrame = false;
            }
        }

        public static void Flush()
        {
            if (inFrame) return;
            FlushDestroys();
            if (pendingScene is int s) { pendingScene = null; LoadSceneNow(s); }
            RunStarts();
            FlushDestroys();
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.onEnabled && mb.started && mb.go.live;

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var mb = pendingStart[0];
                pendingStart.RemoveAt(0);
                mb.startQueued = false;
                if (mb.destroyed || mb.started || !mb.onEnabled) continue;
                mb.started = true;
                Send(mb, "Start");
            }
        }

        // ---------------- messages ----------------
        static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var m)) return m;
            int argc = name == "OnApplicationPause" ? 1 : 0;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (cand.Name == name && cand.GetParameters().Length == argc) { m = cand; break; }
                if (m != null) break;
            }
            return messages[(type, name)] = m;
        }

        static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMessage(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, args.Length == 0 ? null : args);
                if (result is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (Exception e) { LogException(e); }
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.go.live) Send(mb, "OnApplicationPause", paused);
        }

        // ---------------- lifecycle ----------------
        // Bring the behaviours of g and its subtree in line with g's active-in-hierarchy state.
        internal static void Sync(GameObject g)
        {
            if (deferDepth > 0) return;
            bool want = g.ComputeLive();
            g.live = want;
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (want)
                {
                    if (!g.live) break;
                    if (!mb.awoken)
                    {
                        Awake(mb);
                        if (!g.live || mb.destroyed) continue;
                    }
                    if (mb.enabled && !mb.onEnabled) Enable(mb);
                }
                else
                {
                    StopCoroutines(mb, null);
                    if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                }
            }
            foreach (var ch in g.transform.children.ToArray()) Sync(ch.go);
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            var t = mb.GetType();
            if (FindMessage(t, "Update") != null || FindMessage(t, "LateUpdate") != null || FindMessage(t, "OnApplicationPause") != null)
                behaviours.Add(mb);
            Send(mb, "Awake");
        }

        static void Enable(MonoBehaviour mb)
        {
            mb.onEnabled = true;
            if (!mb.started && !mb.startQueued) { mb.startQueued = true; pendingStart.Add(mb); }
            Send(mb, "OnEnable");
        }

        // after AddComponent or a change of Behaviour.enabled
        internal static void SyncComponent(Component c)
        {
            if (deferDepth > 0 || !(c is MonoBehaviour mb) || mb.destroyed) return;
            var g = mb.go;
            if (!g.live) { if (g.ComputeLive()) Sync(g); return; }
            if (!mb.awoken)
            {
                Awake(mb);
                if (!g.live || mb.destroyed) return;
            }
            if (mb.enabled && !mb.onEnabled) Enable(mb);
            else if (!mb.enabled && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
        }

        // ---------------- destroy ----------------
        internal static void Destroy(Object o)
        {
            if (o == null || pendingDestroy.Contains(o)) return;
            if (o is Transform) { Debug.Log("Destroying the transform component is not permitted."); return; }
            pendingDestroy.Add(o);
        }

        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                g.dying = true;
                Sync(g);
                var t = g.transform;
                if (t.parentTr != null) t.parentTr.children.Remove(t);
                else g.scene?.roots.Remove(g);
                // Destroyed behaviours get OnDisable but never OnDestroy here, both in DestroyNow
                // and when a scene load discards the old roots. Unity sends OnDestroy to each
                // awoken behaviour it destroys.
                MarkDestroyed(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    if (mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable"); }
                }
                c.go?.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            g.live = false;
            foreach (var c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            }
            foreach (var ch in g.transform.children) MarkDestroyed(ch.go);
        }

        // ---------------- finding ----------------
        internal static Object FindObjectOfType(Type type)
        {
            foreach (var r in ActiveScene.roots.ToArray())
            {
                var hit = FindIn(r, type);
                if (hit != null) return hit;
            }
            return null;
        }
        static Component FindIn(GameObject g, Type type)
        {
            if (!g.ComputeLive()) return null;
            var c = g.Find(type);
            if (c != null) return c;
            foreach (var ch in g.transform.children)
                if ((c = FindIn(ch.go, type)) != null) return c;
            return null;
        }

        internal static GameObject FindWithTag(string tag)
        {
            GameObject Walk(GameObject g)
            {
                if (!g.ComputeLive()) return null;
                if (g.tag == tag) return g;
                foreach (var ch in g.transform.children) { var h = Walk(ch.go); if (h != null) return h; }
                return null;
            }
            foreach (var r in ActiveScene.roots.ToArray()) { var h = Walk(r); if (h != null) return h; }
            return null;
        }

        // ---------------- scenes ----------------
        public static void LoadScene(int index)
        {
            // Called outside a frame, this stub loads the scene at once, before returning. Unity
            // loads a scene requested with SceneManager.LoadScene in the next frame. Called inside
            // a frame, the load waits for the end of Step.
            if (inFrame) pendingScene = index;
            else LoadSceneNow(index);
        }

        internal static AsyncOperation LoadSceneAsync(int index)
        {
            var op = new AsyncOperation { sceneIndex = index };
            asyncOps.Add(op);
            return op;
        }

        static void AdvanceAsync(AsyncOperation op)
        {
            op.frames++;
            // The load finishes on the second Step that reaches this operation, whatever the
            // scene: progress jumps to 0.9 and then to 1. In Unity it takes as long as the loading
            // does.
            if (op.frames == 1) op.progress = 0.9f;
            if (op.frames >= 2)
            {
                asyncOps.Remove(op);
                LoadSceneNow(op.sceneIndex);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void LoadSceneNow(int index)
        {
            var old = ActiveScene;
            old.loaded = false;
            foreach (var r in old.roots.ToArray()) Sync(r);
            foreach (var r in old.roots.ToArray()) MarkDestroyed(r);
            old.roots.Clear();
            ActiveScene = new SceneData { buildIndex = index };
            deferDepth++;
            try { SceneBuilder?.Invoke(index); }
            catch (Exception e) { LogException(e); }
            finally { deferDepth--; }
            ActiveScene.loaded = true;
            foreach (var r in ActiveScene.roots.ToArray()) Sync(r);
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (owner.go == null || !owner.go.ComputeLive())
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            if (c.done) coroutines.Remove(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            if (coroutines.Count == 0) return;
            foreach (var c in coroutines)
                if (c.owner == (object)owner && (routine == null || c.routine == routine)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; break; }
                if (c.done) break;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.readyFrame = frameCount + 1;
                c.eof = y is WaitForEndOfFrame;
                if (y is WaitForSeconds w) c.readyTime = now + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.eof || frameCount < c.readyFrame) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return now + 1e-6 >= c.readyTime;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed) { c.done = true; continue; }
                if (endOfFrame ? c.eof : Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
