// Stand-in for the rest of the Unity engine the game's scripts use: rendering, animation and
// audio components (they hold their values; nothing is drawn or heard), input fed by the host,
// resources, application, debug output, GUI and the web request. Only the members the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum CursorLockMode { None, Locked, Confined }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, DXT1 = 10 }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, KeypadEnter, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Unity draws these lines in the editor's scene view; here all three debug drawing calls
        /// do nothing.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        /// <summary>
        /// The game's writable data folder: GAME_DATA_PATH, or "GameData" in the working folder.
        /// Like the editor's Assets folder, it holds a Resources folder.
        /// </summary>
        public static string dataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, "GameData");
                // Each read creates the Resources folder under the chosen path if it is missing,
                // where Unity's dataPath only reports the player's data folder and creates
                // nothing.
                Directory.CreateDirectory(Path.Combine(path, "Resources"));
                return path;
            }
        }

        /// <summary>
        /// A plain field here: Host.Frame advances time by Host.FrameTime whatever value is set,
        /// while Unity uses it to pace frames.
        /// </summary>
        public static int targetFrameRate;
        /// <summary>
        /// Unity shuts the player down. Here running scripts get OnApplicationQuit and
        /// QuitRequested is set, which ends Host.Run's loop, and the process keeps running.
        /// </summary>
        public static void Quit() { Host.Quit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields rather than the window's read-only size as in Unity,
        /// and the camera math below divides by them.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory only and are lost with the process; Unity's PlayerPrefs keep them
        /// on disk between runs.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void DeleteKey(string key) { values.Remove(key); }
    }

    public static class Resources
    {
        /// <summary>
        /// A path with no registered asset of the asked type gives a new placeholder named after
        /// the last path segment, where Unity returns null.
        /// </summary>
        public static Object Load(string path) { return Host.LoadResource(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Host.LoadResource(path, typeof(T)); }
    }

    /// <summary>Key and mouse states, set by the host each frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
        private static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2]; } }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
        /// <summary>No gamepad is plugged in to the stand-in.</summary>
        public static string[] GetJoystickNames() { return new string[0]; }

        /// <summary>Host: the key goes down now and is held until SetKey(key, false).</summary>
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) down.Add(key);
            if (!isDown && held.Remove(key)) up.Add(key);
        }

        /// <summary>Host: the key is pressed for the next frame only.</summary>
        public static void Press(KeyCode key) { SetKey(key, true); releaseAfterFrame.Add(key); }

        /// <summary>Host: a mouse button goes down or up.</summary>
        public static void SetMouseButton(int button, bool isDown)
        {
            if (isDown && !mouseHeld[button]) mouseDown[button] = true;
            if (!isDown && mouseHeld[button]) mouseUp[button] = true;
            mouseHeld[button] = isDown;
        }

        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
            foreach (KeyCode k in releaseAfterFrame) SetKey(k, false);
            releaseAfterFrame.Clear();
        }

        internal static void ResetState()
        {
            held.Clear(); down.Clear(); up.Clear(); releaseAfterFrame.Clear(); mousePosition = Vector3.zero;
            for (int i = 0; i < 3; i++) { mouseHeld[i] = false; mouseDown[i] = false; mouseUp[i] = false; }
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader = new Shader();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public bool SetPass(int pass) { return true; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Color32[] pixels;
        public TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.format = format;
            Resize(width, height);
        }

        internal void Resize(int w, int h) { width = w; height = h; pixels = new Color32[w * h]; }

        /// <summary>No renderer draws the screen, so the pixels read back are blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>A real PNG of the pixels (RGBA, 8 bits a channel).</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true)) raw.WriteTo(z);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteInt(header, 0, width); WriteInt(header, 4, height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4]; WriteInt(len, 0, data.Length); s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            byte[] c = new byte[4]; WriteInt(c, 0, (int)~crc); s.Write(c, 0, 4);
        }

        /// <summary>Reads a PNG's size from its header; the picture's pixels are not decoded.</summary>
        internal bool LoadPng(byte[] data)
        {
            // Unity's LoadImageIntoTexture also takes JPG data; here anything without the PNG
            // signature letters returns false and leaves the texture's size as it was.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            Resize(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
            return true;
        }
    }

    public class MovieTexture : Texture
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is dropped, while a Unity Sprite keeps its pivot.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Font : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Rendering.ShadowCastingMode shadowCastingMode;

        /// <summary>One unit square at the object's scale: there are no meshes or sprite images.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
            }
        }

        /// <summary>Inside the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (cam == null || !enabled) return false;
                Bounds b = bounds;
                Vector3 c = cam.transform.position;
                // The view is taken as orthographic and unrotated. With the default size 5 at 1280
                // by 720, it spans 5 units above and below the camera and about 8.89 to each side,
                // whatever cameras actually render.
                float h = cam.orthographicSize, w = h * Screen.width / Screen.height;
                return b.max.x > c.x - w && b.min.x < c.x + w && b.max.y > c.y - h && b.min.y < c.y + h;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];
        public float startWidth = 1, endWidth = 1;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public float spotAngle = 30;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public static Camera current { get { return main; } }

        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // Ignores the camera's rotation and any perspective, as Unity would not. At 1280 by
            // 720 and size 5, screen point (1280, 360, 0) maps to about 8.89 right of the camera
            // at its height and depth.
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2, ((p.y - c.y) / orthographicSize + 1) / 2, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
    }

    public class Canvas : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float time;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Time never advances and a clip never ends on its own, so isPlaying stays true until Stop
        /// or Pause even when loop is false. In Unity, time follows playback and a non-looping clip
        /// stops at its end.
        /// </summary>
        public float time;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; time = 0; }
        public void Pause() { isPlaying = false; }
    }

    public class AudioListener : Behaviour { }

    public class AudioHighPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000;
    }

    public static class GL
    {
        public const int LINES = 1;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static bool enabled = true;
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void SetNextControlName(string name) { }
        /// <summary>
        /// Returns the given text unchanged, since no keystrokes reach it; Unity's TextField
        /// returns the text as the user edited it.
        /// </summary>
        public static string TextField(Rect position, string text, int maxLength) { return text; }
    }

    /// <summary>Copy puts the selected text on the host's clipboard.</summary>
    public class TextEditor
    {
        public string text = "";
        private bool selected;
        public void SelectAll() { selected = true; }
        public void Copy() { if (selected) Host.Clipboard = text; }
    }

    /// <summary>A real HTTP GET, or a read of a file:// path.</summary>
    public class WWW
    {
        private readonly Task<byte[]> request;
        private string errorText;

        public WWW(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                request = Task.Run(() => File.ReadAllBytes(url.Substring(7)));
            else
                request = Task.Run(async () =>
                {
                    using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    {
                        HttpResponseMessage reply = await client.GetAsync(url);
                        reply.EnsureSuccessStatusCode();
                        return await reply.Content.ReadAsByteArrayAsync();
                    }
                });
        }

        public bool isDone { get { return request.IsCompleted; } }

        public string error
        {
            get
            {
                if (!request.IsCompleted) return null;
                return request.IsFaulted ? (errorText ?? (errorText = request.Exception.GetBaseException().Message)) : null;
            }
        }

        public byte[] bytes { get { return isDone && !request.IsFaulted ? request.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public void LoadImageIntoTexture(Texture2D texture) { texture.LoadPng(bytes); }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.Audio { internal sealed class NamespaceAnchor { } }
namespace UnityEngine.Networking { internal sealed class NamespaceAnchor { } }
namespace UnityEngine.SocialPlatforms { internal sealed class NamespaceAnchor { } }
