// Stand-in for the Unity engine (not the real UnityEngine): platform, screen, input, logging, physics,
// resources and the Android bridge. The host sets what a device would report.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Application
    {
        /// <summary>Set by the host (default WindowsPlayer).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        /// <summary>Set by the host (default ReachableViaLocalAreaNetwork).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isWebPlayer => platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer;
        public static bool isEditor => platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static string persistentDataPath { get; set; } = System.IO.Path.GetTempPath();
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string loadedLevelName => "";

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void ExternalCall(string functionName, params object[] args) =>
            Console.WriteLine("ExternalCall: " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        /// <summary>Sends OnApplicationQuit and OnDisable to the live scripts and sets PlayerLoop.Quitted.</summary>
        public static void Quit() => PlayerLoop.Quit();
        public static void LoadLevel(string name) => Console.WriteLine("LoadLevel: " + name);

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        static LogCallback logCallback;
        /// <summary>Unity 4 log hook: receives every Debug.Log* message.</summary>
        public static void RegisterLogCallback(LogCallback handler) => logCallback = handler;
        internal static void Log(string text, string stack, LogType type) => logCallback?.Invoke(text, stack, type);

        internal static void ResetApplication()
        {
            platform = RuntimePlatform.WindowsPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            logCallback = null;
        }
    }

    public sealed class Screen
    {
        /// <summary>Set by the host (default 1280 x 720).</summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 96f;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        /// <summary>Unity's old (obsolete) name of resolutions, a property.</summary>
        public static Resolution[] GetResolution => resolutions;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        internal static void ResetScreen() { width = 1280; height = 720; }
    }

    public sealed class Input
    {
        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>(), keysThisFrame = new HashSet<KeyCode>();
        static readonly HashSet<int> queuedButtons = new HashSet<int>(), buttonsThisFrame = new HashSet<int>();

        /// <summary>Host: the key counts as pressed (GetKeyDown/GetKey) during the next Tick only; Mouse0..Mouse2
        /// are the mouse buttons, as in Unity.</summary>
        public static void QueueKey(KeyCode key)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) QueueMouseButton(key - KeyCode.Mouse0);
            lock (queuedKeys) queuedKeys.Add(key);
        }
        /// <summary>Host: the mouse button counts as pressed during the next Tick only.</summary>
        public static void QueueMouseButton(int button) { lock (queuedKeys) queuedButtons.Add(button); }

        public static bool GetKeyDown(KeyCode key) => keysThisFrame.Contains(key);
        public static bool GetKey(KeyCode key) => keysThisFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => buttonsThisFrame.Contains(button);
        public static bool GetMouseButton(int button) => buttonsThisFrame.Contains(button);
        public static bool GetMouseButtonUp(int button) => false;
        public static bool anyKeyDown => keysThisFrame.Count > 0 || buttonsThisFrame.Count > 0;

        /// <summary>Set by the host.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches?.Length ?? 0;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        internal static void BeginFrame()
        {
            lock (queuedKeys)
            {
                keysThisFrame.Clear(); keysThisFrame.UnionWith(queuedKeys); queuedKeys.Clear();
                buttonsThisFrame.Clear(); buttonsThisFrame.UnionWith(queuedButtons); queuedButtons.Clear();
            }
        }
        internal static void EndFrame() { keysThisFrame.Clear(); buttonsThisFrame.Clear(); }
        internal static void ResetInput()
        {
            lock (queuedKeys) { queuedKeys.Clear(); queuedButtons.Clear(); }
            EndFrame(); touches = new Touch[0]; mousePosition = Vector3.zero;
        }
    }

    public sealed class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void Log(object message, Object context) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogWarning(object message, Object context) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogError(object message, Object context) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void Break() { }
        public static bool isDebugBuild => true;

        static readonly object sync = new object();
        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            lock (sync) Console.WriteLine(prefix + text);
            Application.Log(text, (message as Exception)?.StackTrace ?? "", type);
        }
    }

    /// <summary>No physics: rays hit nothing.</summary>
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), IgnoreRaycastLayer = 1 << 2, AllLayers = -1;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, float distance) => false;
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
    }

    /// <summary>No art ships: Load gives a blank placeholder asset named after the path.</summary>
    public sealed class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Texture));
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type t = systemTypeInstance == null || systemTypeInstance == typeof(Object) ? typeof(Texture) : systemTypeInstance;
            if (t == typeof(GameObject)) return new GameObject(path);
            if (typeof(Component).IsAssignableFrom(t)) return new GameObject(path).AddComponent(t);
            var asset = (Object)Activator.CreateInstance(GameObject.ConcreteKind(t), true);
            asset.name = path;
            return asset;
        }
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>The Android bridge does nothing here.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        protected AndroidJavaObject() { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => default;
        public T Get<T>(string fieldName) => default;
        public T GetStatic<T>(string fieldName) => default;
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
