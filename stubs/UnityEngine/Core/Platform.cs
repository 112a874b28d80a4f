// Stand-in for Unity's platform classes: Application (paths from settings), Debug (writes to the console),
// PlayerPrefs (a JSON file under persistentDataPath), Input (what the host queues), Screen, Cursor, QualitySettings,
// SystemInfo, Display. Plain values where no device exists: they keep what is set and answer with defaults.
// Holds only what src calls, plus the host API (Input.Queue*, Input.mousePosition setter, Application.QuitRequested).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceivedThreaded;
        public static bool isPlaying => true;
        public static bool QuitRequested { get; private set; }
        public static string LastOpenedURL { get; private set; }

        public static string dataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                if (!string.IsNullOrEmpty(env)) return Slash(env);
                return Slash(FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory)
                    ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets"));
            }
        }

        static string FindAssets(string dir)
        {
            for (var d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string p = Path.Combine(d.FullName, "Assets");
                if (Directory.Exists(p)) return p;
            }
            return null;
        }

        static string Slash(string p) => p.Replace('\\', '/').TrimEnd('/');

        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                string p = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "persistent");
                Directory.CreateDirectory(p);
                return Slash(p);
            }
        }

        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        /// <summary>
        /// This only flags and logs the request, so the process keeps running, whereas Unity closes
        /// the player.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        /// <summary>
        /// Nothing is opened in this stub: the URL is only stored and logged, while Unity hands it
        /// to the system.
        /// </summary>
        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("Application.OpenURL " + url);
        }

        internal static void Raise(string condition, string stackTrace, LogType type) =>
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);

        internal static void ResetState()
        {
            QuitRequested = false;
            LastOpenedURL = null;
            logMessageReceivedThreaded = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString() ?? "Null", LogType.Log, "");
        public static void LogError(object message) => Write(message?.ToString() ?? "Null", LogType.Error, "");
        public static void LogException(Exception e)
        {
            // Unwrapping a TargetInvocationException is this stub's own step, while Unity logs the
            // exception object as passed.
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Write(e.GetType().FullName + ": " + e.Message, LogType.Exception, e.StackTrace ?? "");
        }

        static void Write(string text, LogType type, string stack)
        {
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text + (stack.Length > 0 ? "\n" + stack : ""));
            Application.Raise(text, stack, type);
        }

        /// <summary>
        /// These are empty here, while Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;
        static string loadedFrom;

        static string FilePath => Application.persistentDataPath + "/PlayerPrefs.json";

        static Dictionary<string, int> Data
        {
            get
            {
                string p = FilePath;
                if (ints == null || loadedFrom != p)
                {
                    loadedFrom = p;
                    ints = File.Exists(p)
                        ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(p)) ?? new Dictionary<string, int>()
                        : new Dictionary<string, int>();
                }
                return ints;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>
        /// Every SetInt rewrites the whole file at once, while Unity writes to disk on Save or on
        /// quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Data[key] = value;
            File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(ints));
        }

        internal static void ResetState() => ints = null;
    }

    public enum KeyCode
    {
        None = 0, Tab = 9, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112,
        Q = 113, R = 114, S = 115, V = 118, W = 119, X = 120, Z = 122,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, F1 = 282, F2 = 283, F3 = 284, LeftShift = 304, LeftAlt = 308,
        Print = 316, SysReq = 317
    }

    // Keys, mouse buttons and named buttons queued by the host go down in the next frame and up in the frame after.
    public static class Input
    {
        static readonly HashSet<object> queued = new HashSet<object>(), down = new HashSet<object>(), up = new HashSet<object>();

        public static void QueueKeyDown(KeyCode key) => queued.Add(key);
        public static void QueueMouseButtonDown(int button) => queued.Add(button);
        public static void QueueButtonDown(string buttonName) => queued.Add(buttonName);
        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// GetKey mirrors GetKeyDown in this stub, so a key reads as held for one frame only,
        /// unlike Unity, where it stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => down.Contains(button);
        public static bool GetMouseButtonDown(int button) => down.Contains(button);
        public static bool GetMouseButtonUp(int button) => up.Contains(button);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        /// <summary>
        /// This always gives 0 in the stub, and unknown names pass silently, while Unity returns
        /// the configured axis value and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => 0f;
        public static bool anyKeyDown => down.Count > 0;

        internal static void BeginFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            down.UnionWith(queued);
            queued.Clear();
        }

        internal static void ResetState()
        {
            queued.Clear();
            down.Clear();
            up.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static float brightness { get; set; } = 1f;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// Only the current size is listed here, at a fixed 60 Hz, unlike Unity's list of the
        /// monitor's modes.
        /// </summary>
        public static Resolution[] resolutions => new[] { currentResolution };

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }

        public static void SetResolution(int w, int h, FullScreenMode mode) => SetResolution(w, h, mode != FullScreenMode.Windowed);

        internal static void ResetState()
        {
            SetResolution(1920, 1080, true);
            brightness = 1f;
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }
    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }
    public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }
    public enum SkinWeights { OneBone = 1, TwoBones = 2, FourBones = 4, Unlimited = 255 }

    public static class QualitySettings
    {
        // The project's quality levels, named as GameOptions names them (globalQuality*Name).
        static int level = 2;
        public static string[] names => new[] { "Low", "Normal", "High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, 3);
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static float lodBias { get; set; } = 1f;
        public static int masterTextureLimit { get; set; }
        public static int maximumLODLevel { get; set; }
        public static int pixelLightCount { get; set; } = 4;
        public static bool realtimeReflectionProbes { get; set; } = true;
        public static float shadowDistance { get; set; } = 150f;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
        public static SkinWeights skinWeights { get; set; } = SkinWeights.FourBones;
        public static float streamingMipmapsMemoryBudget { get; set; } = 512f;
        public static int vSyncCount { get; set; } = 1;
    }

    public static class SystemInfo
    {
        public static int graphicsMemorySize => 4096;
    }

    public class Display
    {
        public static Display[] displays { get; } = { new Display() };
        public bool active => true;
        public int systemWidth => 1920;
        public int systemHeight => 1080;
    }
}
