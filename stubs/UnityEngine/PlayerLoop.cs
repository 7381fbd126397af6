// Stand-in for the Unity engine (not the real UnityEngine): the player loop the host drives
#pragma warning disable SYSLIB0050 // FieldInfo.IsNotSerialized: honours [NonSerialized] as Unity does
// (Start/Update, coroutines, Invoke timers, delayed Destroy), the script registry and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: call Tick once per frame.</summary>
    public static class PlayerLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();

        sealed class Timer { public MonoBehaviour owner; public string name; public float at, rate; public bool cancelled; }

        /// <summary>Set by Application.Quit(); the host ends its loop when it sees it.</summary>
        public static bool Quitted { get; private set; }

        /// <summary>One frame: time, Start, FixedUpdate, Update, LateUpdate, coroutines, Invoke timers, delayed Destroys.</summary>
        public static void Tick(float dt)
        {
            while (posted.TryDequeue(out var action))
                try { action(); } catch (Exception e) { Debug.LogException(e); }
            Time.Advance(dt);
            Input.BeginFrame();
            var snap = behaviours.ToArray();
            foreach (var mb in snap)
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    if (Call(mb, "Start", null, false) is IEnumerator it) StartCoroutine(mb, it);
                }
            // FixedUpdate runs exactly once per Tick, just before Update, with Time.deltaTime
            // still the frame's dt. Unity instead runs FixedUpdate on a fixed timestep, so it may
            // run zero or several times in one frame.
            foreach (var mb in snap) if (Runs(mb) && mb.started) Call(mb, "FixedUpdate", null, false);
            foreach (var mb in snap) if (Runs(mb) && mb.started) Call(mb, "Update", null, false);
            foreach (var mb in snap) if (Runs(mb) && mb.started) Call(mb, "LateUpdate", null, false);

            // newest first, so a coroutine waiting on a nested one resumes in the frame the nested one ends
            var cos = coroutines.ToArray();
            // Coroutines resume here, after LateUpdate. Unity resumes coroutines that yielded null
            // or WaitForSeconds after Update and before LateUpdate.
            for (int i = cos.Length - 1; i >= 0; i--)
                if (!cos[i].done && Ready(cos[i])) Step(cos[i]);
            coroutines.RemoveAll(c => c.done);

            foreach (var t in timers.ToArray())
            {
                if (t.cancelled || t.owner.isDestroyed || Time.time + 1e-4f < t.at) continue;
                if (t.rate > 0) t.at += t.rate; else { t.cancelled = true; timers.Remove(t); }
                Call(t.owner, t.name, null, false);
            }
            timers.RemoveAll(t => t.cancelled || t.owner.isDestroyed);

            var due = destroys.Where(d => d.at <= Time.time + 1e-4f).ToList();
            destroys.RemoveAll(d => d.at <= Time.time + 1e-4f);
            foreach (var d in due) d.obj.DestroyNow();
            Input.EndFrame();
        }

        static readonly System.Collections.Concurrent.ConcurrentQueue<Action> posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();
        /// <summary>Thread-safe: runs the action on the loop's thread at the start of the next Tick (e.g. input read on another thread).</summary>
        public static void Post(Action action) => posted.Enqueue(action);

        /// <summary>Sends a message (e.g. "OnApplicationPause", true) to every live script.</summary>
        public static void SendToAll(string message, object arg)
        {
            foreach (var mb in behaviours.ToArray()) if (!mb.isDestroyed) Call(mb, message, arg, arg != null);
        }

        /// <summary>Destroys everything and clears the engine's static state, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            foreach (var go in objects.ToArray()) go.DestroyNow();
            posted.Clear(); objects.Clear(); behaviours.Clear(); coroutines.Clear(); timers.Clear(); destroys.Clear();
            Quitted = false;
            Time.ResetTime(); Input.ResetInput(); Application.ResetApplication(); Screen.ResetScreen(); PlayerPrefs.ResetCache();
        }

        internal static void Quit()
        {
            if (Quitted) return;
            foreach (var mb in behaviours.ToArray()) if (!mb.isDestroyed) Call(mb, "OnApplicationQuit", null, false);
            foreach (var mb in behaviours.ToArray()) if (Runs(mb)) Call(mb, "OnDisable", null, false);
            Quitted = true;
        }

        // ---------------- registry ----------------
        internal static void RegisterObject(GameObject go) => objects.Add(go);
        internal static void UnregisterObject(GameObject go) => objects.Remove(go);
        internal static GameObject[] AllObjects() => objects.ToArray();
        internal static void Register(MonoBehaviour mb) { if (!behaviours.Contains(mb)) behaviours.Add(mb); }
        /// <summary>A live script of the given type (or a subtype), else null.</summary>
        internal static MonoBehaviour LiveInstance(Type t) => behaviours.FirstOrDefault(b => !b.isDestroyed && t.IsInstanceOfType(b));

        internal static bool IsGameType(Type t) => t.Assembly.GetName().Name == "Assembly-CSharp";
        static bool Runs(MonoBehaviour mb) => !mb.isDestroyed && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy;

        internal static void RunAwake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake", null, false);
            if (Runs(mb)) Call(mb, "OnEnable", null, false);
        }

        internal static void BehaviourDestroyed(MonoBehaviour mb)
        {
            if (Runs(mb) && !Quitted) Call(mb, "OnDisable", null, false);
            Call(mb, "OnDestroy", null, false);
            behaviours.Remove(mb);
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
            foreach (var t in timers) if (t.owner == mb) t.cancelled = true;
        }

        internal static void QueueDestroy(Object obj, float at) => destroys.Add((obj, at));

        // ---------------- messages ----------------
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>The instance method of that name (public or not, declared on the type or a base), preferring
        /// one parameter when an argument is given, else none.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool hasArg)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name, hasArg), out var found)) return found;
                MethodInfo best = null;
                for (Type t = type; t != null && t != typeof(Object) && best == null; t = t.BaseType)
                {
                    var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                              .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToList();
                    best = ms.FirstOrDefault(m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? ms.FirstOrDefault();
                }
                return methods[(type, name, hasArg)] = best;
            }
        }

        /// <summary>Calls the method if the script has it; exceptions are logged (as Unity does) and swallowed.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            var m = FindMethod(mb.GetType(), name, hasArg);
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        /// <summary>SendMessage: every script on the object that has the method gets it; none: nothing happens.</summary>
        internal static void Send(GameObject go, string name, object arg, bool hasArg)
        {
            if (go == null) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.isDestroyed) Call(mb, name, arg, hasArg);
        }

        // ---------------- coroutines ----------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (routine == null) { co.done = true; return co; }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (co.owner.isDestroyed) { co.done = true; return false; }
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= co.resumeAt;
                case Coroutine inner: return inner.done;
                case WWW www: return www.isDone;
                default: return co.lastFrame < Time.frameCount;
            }
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || co.done) { co.done = true; return; }
            co.lastFrame = Time.frameCount;
            object cur = co.routine.Current;
            switch (cur)
            {
                case WaitForSeconds w: co.waitFor = w; co.resumeAt = Time.time + w.seconds; break;
                case IEnumerator nested: co.waitFor = StartCoroutine(co.owner, nested); break;
                case Coroutine _: case WWW _: co.waitFor = cur; break;
                default: co.waitFor = null; break;
            }
        }

        // ---------------- Invoke timers ----------------
        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate) =>
            timers.Add(new Timer { owner = owner, name = name, at = Time.time + delay, rate = rate });
        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (var t in timers) if (t.owner == owner && (name == null || t.name == name)) t.cancelled = true;
            timers.RemoveAll(t => t.cancelled);
        }
    }

    public sealed class Time
    {
        static double now;
        public static float time => (float)now;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Time moves only by the dt the host passes to Tick, so time and deltaTime step by exactly
        /// that amount and frameCount by one. Unity measures frame time from the clock instead.
        /// </summary>
        internal static void Advance(float dt) { deltaTime = dt; now += deltaTime; frameCount++; }
        internal static void ResetTime() { now = 0; deltaTime = 0; frameCount = 0; }
    }

    /// <summary>Stand-in rule: no scene ships, so a game script's null public engine-object fields are filled
    /// as a scene would fill them.</summary>
    internal static class SceneFill
    {
        const int ArrayLength = 16, MaxDepth = 8;
        static int depth;

        internal static void Fill(Component c)
        {
            if (depth >= MaxDepth) return;   // guards against scripts whose fields make each other without end
            depth++;
            try { FillFields(c); } finally { depth--; }
        }

        static void FillFields(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector))) continue;
                Type ft = f.FieldType;
                object value = f.GetValue(c);
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if ((Object)value == null) f.SetValue(c, Make(c, ft, f.Name, false));
                }
                else if (ft.IsArray && (typeof(Object).IsAssignableFrom(ft.GetElementType()) || ft.GetElementType() == typeof(string)))
                {
                    Type et = ft.GetElementType();
                    // A null array is given 16 elements here, each filled in below. Unity gives an
                    // unassigned serialized array no elements.
                    var arr = (Array)value ?? Array.CreateInstance(et, ArrayLength);
                    for (int i = 0; i < arr.Length; i++)
                    {
                        object e = arr.GetValue(i);
                        if (et == typeof(string)) { if (e == null) arr.SetValue("", i); }
                        else if ((Object)e == null) arr.SetValue(Make(c, et, f.Name + i, true), i);
                    }
                    f.SetValue(c, arr);
                }
            }
        }

        /// <summary>A live game script when one exists (not for array elements), else a new child object named
        /// after the field carrying the component, or a new blank asset.</summary>
        static Object Make(Component c, Type t, string name, bool element)
        {
            if (!element && typeof(MonoBehaviour).IsAssignableFrom(t) && PlayerLoop.IsGameType(t))
            {
                var live = PlayerLoop.LiveInstance(t);
                if (live != null) return live;
            }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var child = new GameObject(name) { layer = c.gameObject.layer };
                child.transform.Attach(c.transform);
                if (t == typeof(GameObject)) return child;
                return child.AddComponent(t);
            }
            Type kind = GameObject.ConcreteKind(t == typeof(Object) ? typeof(Texture) : t);
            var asset = (Object)Activator.CreateInstance(kind, true);
            asset.name = name;
            return asset;
        }
    }
}
