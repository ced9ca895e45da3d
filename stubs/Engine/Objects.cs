// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
// Lifecycle, scenes and the frame loop live in Engine.cs; Instantiate's copy in Cloner.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null);
        /// <summary>
        /// The rotation argument is ignored in this stub, while Unity applies it to the copy; only
        /// the position is passed on.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Instantiate(original, position);
        public static T FindObjectOfType<T>() where T : Object => (T)Engine.FindObjectOfType(typeof(T));
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool live;       // Awake/OnEnable state applied to its behaviours
        [NonSerialized] internal bool dying;      // being destroyed: no longer live
        [NonSerialized] internal Engine.SceneData scene; // meaningful on roots; null = asset (prefab)
        [NonSerialized] readonly Transform tr;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity rejects a tag that is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, Engine.ActiveScene) { }
        internal GameObject(string name, Engine.SceneData scene)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, while Unity gives a plain GameObject
            // a Transform and only UI objects a RectTransform.
            tr = new RectTransform();
            tr.go = this;
            components.Add(tr);
            this.scene = scene;
            scene?.roots.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => ComputeLive();

        internal Engine.SceneData RootScene
        {
            get { var t = tr; while (t.parentTr != null) t = t.parentTr; return t.go.scene; }
        }
        internal bool ComputeLive()
        {
            if (destroyed || dying || !active) return false;
            if (tr.parentTr != null) return tr.parentTr.go.ComputeLive();
            return scene != null && scene.loaded;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour) Engine.SyncComponent(c);
            return c;
        }
        internal void Attach(Component c) { c.go = this; components.Add(c); }

        internal Component Find(Type type)
        {
            foreach (var c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        // engine types (UnityEngine*, TMPro) that an object lacks are made on the spot; game types never
        internal static bool IsPlaceholderType(Type t)
            => t.Assembly == typeof(Object).Assembly && !t.IsAbstract && !t.IsInterface
               && typeof(Component).IsAssignableFrom(t) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
               && t != typeof(Component) && t.Namespace != null
               && (t.Namespace.StartsWith("UnityEngine") || t.Namespace.StartsWith("TMPro"));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// When no component matches, Unity's GetComponent, GetComponentInChildren and
        /// GetComponentInParent return null, but here an engine type is added and returned instead.
        /// </summary>
        public Component GetComponent(Type type)
        {
            var c = Find(type);
            if (c == null && IsPlaceholderType(type)) c = AddComponent(type);
            return c;
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
        public Component GetComponentInChildren(Type type)
        {
            var c = FindInChildren(type, true);
            if (c == null && IsPlaceholderType(type)) c = AddComponent(type);
            return c;
        }
        Component FindInChildren(Type type, bool self)
        {
            if (!self && !ComputeLive()) return null;
            var c = Find(type);
            if (c != null) return c;
            foreach (var ch in tr.children)
            {
                c = ch.go.FindInChildren(type, false);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (var t = tr; t != null; t = t.parentTr)
            {
                var c = t.go.Find(type);
                if (c != null) return c;
            }
            return IsPlaceholderType(type) ? AddComponent(type) : null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.FindWithTag(tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true; // copied by Instantiate
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour) Engine.SyncComponent(this); }
        }
        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started, startQueued;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
        public static void print(object message) => Debug.Log(message);
    }
}
