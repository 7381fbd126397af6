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

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void ExternalCall(string functionName, params object[] args) =>
            Console.WriteLine("ExternalCall: " + functionName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        /// <summary>Sends OnApplicationQuit and OnDisable to the live scripts and sets PlayerLoop.Quitted.</summary>
        public static void Quit() => PlayerLoop.Quit();

        internal static void ResetApplication()
        {
            platform = RuntimePlatform.WindowsPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public sealed class Screen
    {
        /// <summary>Set by the host (default 1280 x 720).</summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        /// <summary>Unity's old (obsolete) name of resolutions, a property.</summary>
        public static Resolution[] GetResolution => resolutions;
        internal static void ResetScreen() { width = 1280; height = 720; }
    }

    public sealed class Input
    {
        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>(), keysThisFrame = new HashSet<KeyCode>();
        static readonly HashSet<int> queuedButtons = new HashSet<int>(), buttonsThisFrame = new HashSet<int>();

        /// <summary>Host: the key counts as pressed (GetKeyDown) during the next Tick only; Mouse0..Mouse2
        /// are the mouse buttons, as in Unity.</summary>
        public static void QueueKey(KeyCode key)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2) QueueMouseButton(key - KeyCode.Mouse0);
            lock (queuedKeys) queuedKeys.Add(key);
        }
        /// <summary>Host: the mouse button counts as pressed during the next Tick only.</summary>
        public static void QueueMouseButton(int button) { lock (queuedKeys) queuedButtons.Add(button); }

        public static bool GetKeyDown(KeyCode key) => keysThisFrame.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsThisFrame.Contains(button);

        /// <summary>Set by the host.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches?.Length ?? 0;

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
            EndFrame(); touches = new Touch[0];
        }
    }

    public sealed class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);

        static readonly object sync = new object();
        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Exception ? "Exception: " : "";
            lock (sync) Console.WriteLine(prefix + text);
        }
    }

    /// <summary>No physics: rays hit nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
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
    }

    /// <summary>The Android bridge does nothing here.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected AndroidJavaObject() { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
