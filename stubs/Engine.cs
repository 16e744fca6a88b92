// Stand-in for the Unity engine: input, time, settings, animator, audio, rendering records and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, E, Q, T, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, RightControl, RightShift, Delete }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
        public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        /// <summary>Host control: sets an axis value.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        /// <summary>Host control: holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool held) { if (held) keys.Add(key); else keys.Remove(key); }
        /// <summary>Host control: lets go of everything.</summary>
        public static void Clear() { axes.Clear(); keys.Clear(); }
    }

    public static class Time
    {
        internal static double timeDouble;
        public static float timeScale = 1;
        public static float deltaTime { get { return 0.02f * timeScale; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return (float)timeDouble; } }
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 360; } }
        static bool current = true, requested = true;

        /// <summary>A change takes effect when the frame ends, as in Unity.</summary>
        public static bool fullScreen { get { return current; } set { requested = value; } }

        internal static void ApplyMode() { current = requested; }
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static string[] names { get { return new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }; } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Math.Max(0, Math.Min(index, names.Length - 1)); }
    }

    public static class Application
    {
        /// <summary>Host control: set by Quit.</summary>
        public static bool quitRequested;
        public static bool isEditor { get { return false; } }
        public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Data"); } }
        public static void Quit() { quitRequested = true; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }
    }

    public class Animator : Behaviour
    {
        class ClipEvent { public string parameter; public object value; public string method; public float delay; public object argument; }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<ClipEvent> events = new List<ClipEvent>();

        public IReadOnlyDictionary<string, object> Parameters { get { return parameters; } }

        /// <summary>Host control: when parameter changes to value, send method to this object after delay seconds.</summary>
        public void AddClipEvent(string parameter, object value, string method, float delay, object argument = null)
        {
            events.Add(new ClipEvent { parameter = parameter, value = value, method = method, delay = delay, argument = argument });
        }

        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0; }
        public void SetBool(string name, bool value) { Set(name, value, GetBool(name)); }
        public void SetInteger(string name, int value) { Set(name, value, GetInteger(name)); }
        public void SetFloat(string name, float value) { Set(name, value, GetFloat(name)); }

        void Set(string name, object value, object old)
        {
            bool changed = !old.Equals(value);
            parameters[name] = value;
            if (!changed) return;
            foreach (ClipEvent e in events.Where(e => e.parameter == name && e.value.Equals(value)))
            {
                ClipEvent ev = e;
                Engine.invokes.Add(new Engine.Invocation { owner = this, name = ev.method, due = Time.timeDouble + ev.delay, action = () => gameObject.SendMessage(ev.method, ev.argument) });
            }
        }

        internal override Component CloneFor(GameObject owner)
        {
            Animator a = (Animator)base.CloneFor(owner);
            a.parameters = new Dictionary<string, object>(parameters);
            a.events = events.ToList();
            return a;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>A named blank clip.</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        /// <summary>A named blank picture.</summary>
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool isPlaying { get; private set; }
        /// <summary>What was last played, and how loud (a record; no sound is made).</summary>
        public AudioClip lastPlayed { get; private set; }
        public float lastVolume { get; private set; }

        public void PlayOneShot(AudioClip clip, float volumeScale) { lastPlayed = clip; lastVolume = volumeScale; }
        public void Play() { isPlaying = true; lastPlayed = clip; lastVolume = volume; }
        public void Pause() { isPlaying = false; }
    }

    public class Material : Object
    {
        internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color color) { colors[property] = color; }
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : new Color(0, 0, 0, 0); }
    }

    public class Renderer : Component
    {
        Material material_;
        /// <summary>Host control: the size of the drawn model.</summary>
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return new Bounds(transform.position, size); } set { size = value.size; } }
        public Material material { get { return material_ ?? (material_ = new Material()); } set { material_ = value; } }

        internal override Component CloneFor(GameObject owner)
        {
            Renderer r = (Renderer)base.CloneFor(owner);
            r.material_ = null;
            return r;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;

        public static Camera main
        {
            get
            {
                GameObject o = Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() != null);
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        /// <summary>Perspective projection: (0,0) bottom left, (1,1) top right, z the depth.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + local.x / (local.z * tan * aspect) / 2, 0.5f + local.y / (local.z * tan) / 2, local.z);
        }
    }

    public enum TextureFormat { ARGB32, RGBA32, RGB24 }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Reads the screen, which is blank here: no renderer draws on it.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = Color.black;
        }

        public void Apply() { }

        /// <summary>A real PNG of the texture's pixels (RGBA, 8 bits a channel).</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Round(Mathf.Clamp(f, 0, 1) * 255));
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[4];
            BigEndian(b, 0, (uint)data.Length);
            s.Write(b);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, 0, crc ^ 0xFFFFFFFF);
            s.Write(b);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = new Color(50f / 255f, 50f / 255f, 50f / 255f);
    }
}
