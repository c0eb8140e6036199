// Stand-in for UnityEngine (Unity engine): value types, maths, time, logging, settings, input,
// textures, the small components the game asks for, and the yield instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static bool operator ==(Vector3 lhs, Vector3 rhs) { return (lhs - rhs).x * (lhs - rhs).x + (lhs - rhs).y * (lhs - rhs).y + (lhs - rhs).z * (lhs - rhs).z < 1e-10f; }
        public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    /// <summary>A rotation; only kept, never applied.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

        public static Quaternion Euler(float x, float y, float z)
        {
            double r = Math.PI / 360, cx = Math.Cos(x * r), sx = Math.Sin(x * r), cy = Math.Cos(y * r), sy = Math.Sin(y * r), cz = Math.Cos(z * r), sz = Math.Sin(z * r);
            return new Quaternion
            {
                x = (float)(sx * cy * cz + cx * sy * sz), y = (float)(cx * sy * cz - sx * cy * sz),
                z = (float)(cx * cy * sz - sx * sy * cz), w = (float)(cx * cy * cz + sx * sy * sz)
            };
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
        public static Color grey { get { return gray; } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Rect
    {
        public float x, y;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float width { get; set; }
        public float height { get; set; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Abs(float value) { return Math.Abs(value); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    /// <summary>Seeded, so runs repeat.</summary>
    public static class Random
    {
        /// <summary>
        /// A fixed seed makes every run give the same sequence, unlike Unity, which starts from a
        /// different seed each run.
        /// </summary>
        static System.Random rng = new System.Random(1);
        internal static void Reset() { rng = new System.Random(1); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// The result never reaches max, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogException(Exception exception) { Engine.Report("game", exception); }
    }

    /// <summary>The simulated clock, advanced by Engine.Step.</summary>
    public static class Time
    {
        public static float time { get { return Engine.time; } }
        public static float deltaTime { get { return Engine.deltaTime; } }
        public static float realtimeSinceStartup { get { return Engine.realTime; } }
        public static int frameCount { get { return Engine.frame; } }
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 by 720, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum SystemLanguage { Arabic, Chinese, English, French, German, Italian, Japanese, Russian, Spanish, Turkish, Unknown }

    /// <summary>Answers for this machine.</summary>
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("STANDIN_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "tarneeb-standin");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string version
        {
            // Read from the entry assembly as major.minor, unlike Unity, which returns the version
            // set in Player Settings.
            get { var v = (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Version; return v.Major + "." + v.Minor; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Taken from the first word of the current UI culture's English name, so a
                // language missing from this short enum gives Unknown.
                var name = CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(name, out SystemLanguage l) ? l : SystemLanguage.Unknown;
            }
        }

        /// <summary>Nothing leaves the machine: the address is only printed.</summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>
        /// Only prints and sets a flag, so the program keeps running, unlike Unity.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); Engine.QuitRequested = true; }
    }

    /// <summary>Kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        internal static void Clear() { values = new Dictionary<string, string>(); }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every change rewrites the whole file at once, unlike Unity, which writes to disk
            // only on Save or when the application quits.
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
    }

    /// <summary>There is no art here: every asset is a blank placeholder object.</summary>
    public static class Resources
    {
        /// <summary>
        /// Never null: any path gives a new empty object named after its last segment, unlike
        /// Unity, which returns null for a missing asset.
        /// </summary>
        public static Object Load(string path) { return new GameObject(path.Substring(path.LastIndexOf('/') + 1), true); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    /// <summary>Mouse (touch) state, fed by Engine.Swipe.</summary>
    public static class Input
    {
        static readonly Queue<(bool down, bool held, bool up, Vector3 pos)> planned = new Queue<(bool, bool, bool, Vector3)>();
        static bool down, held, up;

        public static Vector3 mousePosition { get; private set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void Swipe(string direction)
        {
            float w = Screen.width, h = Screen.height, dx = 0, dy = 0;
            switch (direction.ToLowerInvariant())
            {
                case "left": dx = -w / 3; break;
                case "right": dx = w / 3; break;
                case "up": dy = h / 3; break;
                case "down": dy = -h / 3; break;
                default: throw new ArgumentException("Swipe direction: up, down, left or right");
            }
            var start = new Vector3(w / 2, h / 2, 0);
            planned.Enqueue((true, true, false, start));
            for (int i = 1; i <= 3; i++) planned.Enqueue((false, true, false, start + new Vector3(dx, dy, 0) * (i / 3f)));
            planned.Enqueue((false, false, true, start + new Vector3(dx, dy, 0)));
        }

        internal static void NextFrame()
        {
            if (planned.Count == 0) { down = up = false; return; }
            var f = planned.Dequeue();
            down = f.down; held = f.held; up = f.up; mousePosition = f.pos;
        }

        internal static void Clear()
        {
            planned.Clear();
            down = held = up = false;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal Func<bool> wait;
        internal bool done, endOfFrame;
        internal int frame;
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true, so a wait on any operation ends at once, unlike Unity.
        /// </summary>
        public bool isDone { get { return true; } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    /// <summary>A picture kept as pixels; encoded bytes are kept as they came.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        byte[] encoded;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
        }

        public TextureFormat format { get; }

        /// <summary>Keeps the bytes; a PNG's size is read from its header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            encoded = data;
            if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
                // Pixels become white instead of being decoded, and any non-empty data counts as
                // loaded with non-PNG data keeping the old size, while Unity decodes PNG and JPG
                // and returns false for data it cannot read.
                pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
            }
            return true;
        }

        /// <summary>The loaded bytes, or the pixels as an 8-bit RGBA PNG.</summary>
        public byte[] EncodeToPNG()
        {
            // Until Apply, the bytes given to LoadImage come back unchanged, so SetPixel calls
            // after loading are missing from the result; Unity encodes the current pixels.
            if (encoded != null) return encoded;
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                    foreach (var f in new[] { pixels[y * width + x].r, pixels[y * width + x].g, pixels[y * width + x].b, pixels[y * width + x].a })
                        raw.WriteByte((byte)Mathf.Clamp((int)(f * 255 + 0.5f), 0, 255));
            }
            var packed = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Optimal, true)) raw.WriteTo(z);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width,
                (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 6, 0, 0, 0 });
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            crc ^= 0xFFFFFFFF;
            foreach (var n in new[] { (uint)data.Length }) s.Write(new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n });
            s.Write(body);
            s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
        }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        /// <summary>
        /// Takes the nearest pixel with no blending, unlike Unity, which interpolates between
        /// neighbouring pixels.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * width), (int)(v * height)); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }

        public void Apply() { encoded = null; }
    }

    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";
    }

    public class MeshRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public void Play() { }
    }

    public class TrackedReference { }

    public class AnimationState : TrackedReference
    {
        public float length { get; internal set; } = 1f;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }

    /// <summary>Legacy animation: clips are only named; each lasts a second.</summary>
    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            // Any name gets a new one-second state, unlike Unity, which returns null for a clip
            // the component lacks.
            get { if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState(); return s; }
        }

        /// <summary>
        /// Always true, even for a clip the component lacks, while Unity returns false then.
        /// </summary>
        public bool Play(string animation) { return this[animation] != null; }
        public System.Collections.IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }

    public sealed class GUILayoutOption { }

    /// <summary>Immediate-mode GUI: draws nothing here.</summary>
    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Space(float pixels) { }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        /// <summary>There is no screen: the movie is only named.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Console.WriteLine("Movie: " + path);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name ?? ""; }
        public string name { get; }
        public int buildIndex { get { return Engine.SceneIndex(name); } }
    }

    /// <summary>Scenes are the ones registered with Engine.DefineScene; loading happens at the end of the frame.</summary>
    public static class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
        internal static void ClearHandlers() { sceneLoaded = null; }
        internal static void RaiseLoaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.Audio
{
    /// <summary>Keeps the exposed parameters' values.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        /// <summary>
        /// A parameter not set here gives false, unlike Unity, which reads exposed parameters from
        /// the mixer asset.
        /// </summary>
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}

// Namespaces the game imports without using anything from them.
namespace UnityEngine.UI { public static class NamespaceMarker { } }
namespace UnityEngine.EventSystems { public static class NamespaceMarker { } }
namespace UnityEngine.Networking { public static class NamespaceMarker { } }
namespace UnityEngine.Serialization { public static class NamespaceMarker { } }
namespace UnityEngine.Experimental.PlayerLoop { public static class NamespaceMarker { } }
