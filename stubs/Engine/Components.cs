// Stand-in for the Unity engine: assets (Sprite, AudioClip, TextAsset, RuntimeAnimatorController, AnimationClip)
// and engine components (SpriteRenderer, Animator, AudioSource, ParticleSystem, Canvas). Plain state except where noted.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect = new Rect { width = 100, height = 100 };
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

    // Plays no animation: CurrentClip is the clip the host says is playing, which GetCurrentAnimatorClipInfo reports.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public string CurrentClip = "";

        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
            => new[] { new AnimatorClipInfo { clip = new AnimationClip { name = CurrentClip } } };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public void Play() { }
        public void Stop() { }
    }

    // An effect the scene plays once: its object is destroyed when it has played for duration seconds, as the
    // engine's particle effects with stopAction Destroy do. Laid out on effect prefabs (the room-building dust, the floor poof).
    public class ParticleSystem : MonoBehaviour
    {
        public float duration = 2f;
        float played;

        void Update()
        {
            played += Time.deltaTime;
            if (played >= duration) Destroy(gameObject);
        }
    }

    public class Canvas : Behaviour
    {
        public bool pixelPerfect;
        public int sortingOrder;
    }
}
