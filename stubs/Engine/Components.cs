// Stand-in for the Unity engine: assets (Sprite, AudioClip, TextAsset, RuntimeAnimatorController, AnimationClip)
// and engine components (SpriteRenderer, Animator, AudioSource, ParticleSystem, Canvas). Plain state except where noted.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class AudioClip : Object
    {
        public float length = 120f;
    }

    public class TextAsset : Object
    {
        [SerializeField] string m_Text = "";
        public TextAsset() { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text => m_Text;
    }

    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Keeps what it is given: Triggers lists every SetTrigger in order,
    // bools are read back with GetBool, CurrentClip is the clip name GetCurrentAnimatorClipInfo reports.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] public List<string> Triggers = new List<string>();
        [NonSerialized] public Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        public string CurrentClip = "";

        public void SetTrigger(string name) => Triggers.Add(name);
        public void SetBool(string name, bool value) => Bools[name] = value;
        public bool GetBool(string name) => Bools.TryGetValue(name, out var v) && v;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
            => new[] { new AnimatorClipInfo { clip = new AnimationClip { name = CurrentClip } } };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    // An effect the scene plays once: with stopAction Destroy its object is destroyed when it has played for duration
    // seconds, as the engine's particle effects do. Laid out on effect prefabs (the room-building dust, the floor poof).
    public class ParticleSystem : MonoBehaviour
    {
        public float duration = 2f;
        public bool stopActionDestroy = true;
        float played;

        void Update()
        {
            played += Time.deltaTime;
            if (stopActionDestroy && played >= duration) Destroy(gameObject);
        }
    }

    public class Canvas : Behaviour
    {
        public bool pixelPerfect;
        public int sortingOrder;
    }
}
