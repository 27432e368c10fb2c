// Stand-in for Unity: textures, sprites, audio, animator, particles, the on-screen keyboard and the Android bridge.
// Devices and renderers keep the values set on them and do nothing else.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Width and height come from a PNG header (IHDR), else 0.</summary>
        internal static Texture2D FromImage(byte[] b)
        {
            bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && b[12] == 'I' && b[15] == 'R';
            // Only a PNG's width and height are read, and no pixels are decoded. Any other bytes,
            // a JPG included, give a 0 by 0 texture, while Unity's image loading decodes both PNG
            // and JPG.
            return new Texture2D(png ? BigEndian(b, 16) : 0, png ? BigEndian(b, 20) : 0);
        }

        static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is dropped here, whereas a sprite from Unity's Sprite.Create
            // keeps its pivot.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>Stand-in only: every PlayClipAtPoint call, in order.</summary>
        public static readonly List<AudioClip> PlayedClips = new List<AudioClip>();

        /// <summary>
        /// Nothing is played and no temporary object is made here, unlike Unity, which spawns a
        /// one-shot audio object; the clip is only appended to PlayedClips.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { PlayedClips.Add(clip); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem ps;
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
        }

        public struct ShapeModule
        {
            internal ParticleSystem ps;
            public float radius { get { return ps.shapeRadius; } set { ps.shapeRadius = value; } }
            public float arc { get { return ps.shapeArc; } set { ps.shapeArc = value; } }
        }

        public struct MainModule
        {
            internal ParticleSystem ps;
            public float startSpeed { get { return ps.startSpeed; } set { ps.startSpeed = value; } }
        }

        internal bool emissionEnabled = true;
        internal float shapeRadius = 1f, shapeArc = 360f;
        internal float startSpeed = 5f;

        public EmissionModule emission { get { return new EmissionModule { ps = this }; } }
        public ShapeModule shape { get { return new ShapeModule { ps = this }; } }
        public MainModule main { get { return new MainModule { ps = this }; } }
        /// <summary>
        /// Play and Stop do nothing in this stub, unlike Unity, where they start and stop emission
        /// of particles.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public enum TouchScreenKeyboardType { Default }

    /// <summary>Not supported on this platform; an opened keyboard only keeps its text.</summary>
    public class TouchScreenKeyboard
    {
        public static bool isSupported { get { return false; } }
        public static bool hideInput { get; set; }
        public static bool visible { get { return false; } }

        public string text { get; set; }
        public bool done { get; set; }
        public bool wasCanceled { get; set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            return new TouchScreenKeyboard { text = text };
        }
    }

    /// <summary>Only reached on Android: calls do nothing and return default values.</summary>
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { }
        public void CallStatic(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
