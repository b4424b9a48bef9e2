// Stand-in for Unity's engine: built-in components and assets (rendering, audio, animation, 2D physics).
// They hold their values and do nothing else.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 100;
        public int height { get; set; } = 100;
    }
    public sealed class Texture2D : Texture { }
    public class RenderTexture : Texture
    {
        public RenderTexture() { }
        /// <summary>
        /// depth is dropped here, while Unity's RenderTexture keeps it as its depth buffer setting.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }
    public sealed class Sprite : Object
    {
        public Sprite() : this(new Rect(0, 0, 100, 100)) { }
        internal Sprite(Rect rect) { this.rect = rect; }
        public Rect rect { get; }
    }
    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
    }
    public sealed class Font : Object { }
    public sealed class AudioClip : Object { }
    public sealed class PhysicsMaterial2D : Object { }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
        public int sortingOrder { get; set; }
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }
    public class MeshRenderer : Renderer { }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public Rect pixelRect => targetTexture != null ? new Rect(0, 0, targetTexture.width, targetTexture.height) : new Rect(0, 0, Screen.width, Screen.height);
    }
    public sealed class Canvas : Behaviour { public int sortingOrder { get; set; } }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial { get; set; }
    }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        /// No simulation: the force only changes the velocity, as over one physics step.
        public void AddForce(Vector2 force) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// PlayOneShot does nothing here, while Unity plays the clip over whatever the source is
        /// already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        /// <summary>
        /// Clear is empty here, while Unity removes the system's live particles.
        /// </summary>
        public void Clear() { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public bool IsName(string name) => stateName == name;
    }

    /// Records the parameters set; plays nothing.
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public readonly List<string> triggers = new List<string>();
        /// The state reported as current (nothing plays; a test may set it).
        public string currentState { get; set; } = "";
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetInteger(string name, int value) => integers[name] = value;
        public int GetInteger(string name) => integers.TryGetValue(name, out var v) ? v : 0;
        public void SetTrigger(string name) => triggers.Add(name);
        /// <summary>
        /// layerIndex is ignored and every layer reports currentState, where Unity reads the given
        /// layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = currentState };
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
    public class AudioMixer : Object
    {
        readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            // Any sub path yields exactly one group, made on first request and named by the path.
            // Unity returns only the groups that match, which may be none.
            if (!groups.TryGetValue(subPath, out var g)) groups[subPath] = g = new AudioMixerGroup { name = subPath };
            return new[] { g };
        }
    }
}
