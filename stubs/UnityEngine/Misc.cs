// Stand-in of the Unity player: what keeps state only (Debug to standard output, assets, audio, animation and the
// events its clips declare, colliders, renderers, particles, cameras, GUI, Screen, SystemInfo, attributes and enums).
// Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here; Unity reports the current screen or window resolution.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class SystemInfo
    {
        // One identity per data folder, kept there.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Player.DataFolder, "device-id");
                if (File.Exists(file)) return File.ReadAllText(file).Trim();
                Directory.CreateDirectory(Player.DataFolder);
                string id = Guid.NewGuid().ToString("N");
                File.WriteAllText(file, id);
                return id;
            }
        }
        /// <summary>
        /// Fixed text here; Unity reports the actual device's model and operating system.
        /// </summary>
        public static string deviceModel => "Stand-in device";
        public static string operatingSystem => "Android OS (stand-in)";
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
    }

    public enum TextureFormat { ARGB32 = 5 }

    public class Texture : Object
    {
        protected Texture() { }
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        byte[] data = new byte[0];
        static Texture2D s_White;
        public static Texture2D whiteTexture => s_White ?? (s_White = new Texture2D(4, 4));
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { }
        // Keeps the image bytes; a PNG's size is read from its header.
        public bool LoadImage(byte[] bytes)
        {
            data = bytes ?? new byte[0];
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            // Any non-empty bytes count as loaded; Unity decodes PNG or JPG data and returns false
            // on data it cannot read.
            return data.Length > 0;
        }
        /// <summary>
        /// Returns the loaded bytes as they are; Unity encodes the texture's pixels as PNG.
        /// </summary>
        public byte[] EncodeToPNG() => data;
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; }
        public void SetTexture(string name, Texture value) => textures[name] = value;
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always zero here; in Unity it is the clip's duration in seconds.
        /// </summary>
        public float length => 0f;
    }

    public enum AudioRolloffMode { Linear = 1 }

    // A blank clip has no length: a sound that does not loop is over as soon as it starts.
    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying => playing && clip is not null && (loop || Time.unscaledTime - startedAt < clip.length);
        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() => playing = false;
    }

    public class AudioListener : Behaviour { }
    public class Camera : Behaviour { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Does nothing here; Unity applies the force to the body.
        /// </summary>
        public void AddForce(Vector2 force) { }
    }

    public class Renderer : Component
    {
        Material m_Material;
        public Material material { get => m_Material ??= new Material(); set => m_Material = value; }
        /// <summary>
        /// One material serves both properties here; in Unity, reading material makes a
        /// per-renderer copy apart from sharedMaterial.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
    }
    public class ParticleSystemRenderer : Renderer
    {
        public int sortingOrder { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
    }

    public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public float length { get; set; }
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    // While playing, time runs on with the game time at speed, and the clip's events that it passes are sent to its
    // object if that is active; a clip with a length that does not loop stops and rewinds once a frame finds it at its
    // end, as in Unity (a blank clip, of no length, plays on).
    public class AnimationState
    {
        float t, at, rate = 1f;
        bool on;
        internal Animation owner;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get { Run(); return t; } set { Run(); t = value; } }
        public float speed { get => rate; set { Run(); rate = value; } }
        public float length => clip.length;
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
        internal bool playing
        {
            get { Run(); return on; }
            set { Run(); on = value; if (on && clip.events.Count > 0 && !Animation.timed.Contains(this)) Animation.timed.Add(this); }
        }
        public void AddMixingTransform(Transform mix) { }

        void Run()
        {
            List<AnimationEvent> passed = null;
            if (on && Time.time > at)
            {
                float from = t > 0 ? t : -1;
                t += (Time.time - at) * rate;
                passed = clip.events.FindAll(e => e.time > from && e.time <= t);
                if (clip.length > 0 && t >= clip.length && wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong)
                {
                    if (wrapMode == WrapMode.ClampForever) t = clip.length;
                    else { t = 0; on = false; }
                }
            }
            at = Time.time;
            if (passed != null && owner.gameObject.activeInHierarchy && owner.enabled)
                foreach (AnimationEvent e in passed) owner.SendMessage(e.functionName);
        }
    }

    // Clip states by name, made on demand with a blank clip; the states whose clips declare events are run each frame.
    public class Animation : Behaviour
    {
        internal static readonly List<AnimationState> timed = new List<AnimationState>();
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s))
                    states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name }, owner = this };
                return s;
            }
        }
        internal static void RunEvents() { foreach (AnimationState s in timed.ToArray()) if (s.owner.destroyed || !s.playing) timed.Remove(s); }
        public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.playing) return true; return false; } }
        public AnimationClip GetClip(string name) => this[name].clip;
        public void AddClip(AnimationClip clip, string newName) => this[newName].clip = clip;
        internal override void OnCloned(Component original) { foreach (AnimationState s in ((Animation)original).states.Values) AddClip(s.clip, s.name); }
        public bool Play() => Play(PlayMode.StopSameLayer);
        /// <summary>
        /// Ignores the mode and sets every state playing; Unity plays only the default clip and
        /// stops others as the mode says.
        /// </summary>
        public bool Play(PlayMode mode) { if (states.Count == 0) this["Take 001"].playing = true; foreach (AnimationState s in states.Values) s.playing = true; return true; }
        public bool Play(string animation) { this[animation].playing = true; return true; }
        /// <summary>
        /// Starts the clip at once without fading and leaves other states playing; Unity fades this
        /// clip in and the others out over time.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public AnimationState CrossFadeQueued(string animation, float fadeLength) { Play(animation); return this[animation]; }
        public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
        public void Stop(string name) => this[name].playing = false;
    }

    public static class GUI
    {
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void Label(Rect position, string text) { }
        /// <summary>
        /// Never reports a click here; Unity returns true when the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) => false;
        public static string TextField(Rect position, string text) => text;
    }

    public static class GUILayout
    {
        public static void Label(string text) { }
        public static bool Button(string text) => false;
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }
}

namespace UnityEngine.Assertions
{
    // Named by a using directive only.
    public static class Assert { }
}
