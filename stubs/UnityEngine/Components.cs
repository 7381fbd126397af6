// Stand-in for the Unity engine (not the real UnityEngine): Component, Behaviour, MonoBehaviour and the
// built-in components and assets. Nothing is rendered; components keep the values the scripts read back.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner?.transform;
        internal override string GetName() => owner?.name;
        internal override void SetName(string value) { if (owner != null) owner.name = value; }

        // Unity 4 shortcuts (the stand-in adds a missing component, as GetComponent does)
        public Collider collider => owner.collider;
        public Animation animation => owner.animation;

        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public T[] GetComponents<T>() where T : Component => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() where T : Component => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => owner.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => owner.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => owner.SendMessage(methodName);

        /// <summary>Called on the copy after Instantiate copied the fields.</summary>
        internal virtual void OnCloned() { }

        internal override void DestroyNow()
        {
            if (isDestroyed) return;
            if (this is MonoBehaviour mb) PlayerLoop.BehaviourDestroyed(mb);
            owner?.components.Remove(this);
            isDestroyed = true;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the iterator on this behaviour: the first step now, the rest in PlayerLoop.Tick.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        /// <summary>A repeat rate of 0 fires once.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => PlayerLoop.CancelInvoke(this, null);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;      // WaitForSeconds, Coroutine, WWW, or null (next frame)
        internal float resumeAt;
        internal int lastFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // ---------------- built-in components ----------------

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera"; made ("Main Camera") on first use.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in PlayerLoop.AllObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.FindComponent(typeof(Camera)) is Camera c && c.enabled) return c;
                var made = new GameObject("Main Camera") { tag = "MainCamera" };
                return made.AddComponent<Camera>();
            }
        }

        /// <summary>From the screen point's place on the camera's view, straight ahead.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = orthographicSize, w = h * Screen.width / Math.Max(1, Screen.height);
            var local = new Vector3((p.x / Math.Max(1, Screen.width) * 2 - 1) * w, (p.y / Math.Max(1, Screen.height) * 2 - 1) * h, p.z);
            return new Ray(transform.TransformPoint(local), transform.forward);
        }
    }

    /// <summary>Abstract here so that a lookup of a missing Collider adds its plain kind, BoxCollider.</summary>
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class Renderer : Component
    {
        Material[] mats;
        bool instanced;

        public bool enabled { get; set; } = true;
        /// <summary>This renderer's own material (copied from the shared one on first use).</summary>
        public Material material { get => materials[0]; set { mats = new[] { value }; instanced = true; } }
        public Material[] materials
        {
            get
            {
                Shared();
                if (!instanced)
                {
                    for (int i = 0; i < mats.Length; i++) mats[i] = mats[i] == null ? new Material() : new Material(mats[i]) { name = mats[i].name + " (Instance)" };
                    instanced = true;
                }
                return mats;
            }
            set { mats = value; instanced = true; }
        }
        Material[] Shared() => mats ??= new[] { new Material { name = "Default-Material" } };
        internal override void OnCloned() { if (mats != null) mats = (Material[])mats.Clone(); instanced = false; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public sealed class ParticleSystem : Component
    {
        public float emissionRate { get; set; } = 10f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    /// <summary>Animations finish at once: isPlaying/IsPlaying are false, so callers waiting on them do not hang.</summary>
    public sealed class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public WrapMode wrapMode { get; set; }
        /// <summary>Name of the clip last played (the stand-in's record of what would be shown).</summary>
        public string lastPlayed { get; private set; }

        /// <summary>The state of a clip by name; made on first use.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name, wrapMode = wrapMode };
                return s;
            }
        }
        public bool isPlaying => false;
        public bool IsPlaying(string name) => false;
        public bool Play() { lastPlayed = lastPlayed ?? FirstName(); return true; }
        public bool Play(string animation) { Finish(animation); return true; }
        public void CrossFade(string animation) => Finish(animation);
        public void Stop() { }
        void Finish(string name) { lastPlayed = name; var s = this[name]; s.normalizedTime = s.speed < 0 ? 0f : 1f; }
        string FirstName() { foreach (var k in states.Keys) return k; return null; }
        internal override void OnCloned()
        {
            var copy = new Dictionary<string, AnimationState>();
            foreach (var kv in states) copy[kv.Key] = (AnimationState)kv.Value.MemberwiseCloneState();
            states = copy;
        }
    }

    public sealed class AnimationState
    {
        public float speed { get; set; } = 1f;
        public string name { get; set; }
        public WrapMode wrapMode { get; set; }
        public float normalizedTime { get; set; }
        internal object MemberwiseCloneState() => MemberwiseClone();
    }

    /// <summary>Plays nothing: Play prints "play &lt;clip name&gt;" (stand-in for the sound device).</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public void Play()
        {
            if (clip == null) return;
            Console.WriteLine("play " + clip.name);
        }
        public void Stop() { }
    }

    // ---------------- assets ----------------

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Material() { }
        public Material(Material source)
        {
            name = source.name; color = source.color; mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
        }
    }

    public class Texture : Object { }
    public sealed class Mesh : Object { }
    public sealed class AudioClip : Object { }
}
