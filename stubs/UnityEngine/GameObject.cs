// Stand-in for the Unity engine (not the real UnityEngine): GameObject and component lookup.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        readonly Transform ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform { owner = this };
            components.Add(ownTransform);
            PlayerLoop.RegisterObject(this);
        }

        public Transform transform => ownTransform;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        // ---- activation (Unity 4) ----
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);
        /// <summary>Unity 4 (obsolete): get tells whether this object itself is active; set acts on this object only.</summary>
        public bool active { get => activeSelfFlag; set => activeSelfFlag = value; }
        public void SetActiveRecursively(bool state)
        {
            activeSelfFlag = state;
            foreach (var child in ownTransform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
        }

        // ---- Unity 4 shortcuts (the stand-in adds the component when missing, like GetComponent) ----
        public Renderer renderer => GetComponent<Renderer>();
        public Animation animation => GetComponent<Animation>();
        public Collider collider => GetComponent<Collider>();

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            Type t = ConcreteKind(componentType);
            if (t == typeof(Transform)) return ownTransform;
            var c = (Component)Activator.CreateInstance(t, true);
            c.owner = this;
            components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null) PlayerLoop.Register(mb);
            if (PlayerLoop.IsGameType(t)) SceneFill.Fill(c);
            if (mb != null) PlayerLoop.RunAwake(mb);
            return c;
        }

        /// <summary>Stand-in rule: no scene ships, so a missing component is added.</summary>
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        /// <summary>
        /// Unity's GetComponent returns null when no component of the type is attached. Here
        /// FindComponent falls back to AddComponent, so a component always comes back. An abstract
        /// type is first turned into its concrete kind.
        /// </summary>
        public Component GetComponent(Type type) => FindComponent(type) ?? AddComponent(type);
        public Component GetComponent(string type)
        {
            // Unity returns null when no attached component has this name. Here the lookup falls
            // back to any loaded Component type with that short or full name and adds one. Null
            // comes back only when no such type is found.
            foreach (var c in components) if (c.GetType().Name == type && !c.isDestroyed) return c;
            Type t = TypeByName(type);
            return t == null ? null : GetComponent(t);
        }
        internal Component FindComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().Where(c => !c.isDestroyed).ToArray();

        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>This object's and its descendants' components of type T; only active objects unless includeInactive.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive) where T : Component
        {
            foreach (var c in components) if (c is T tc && !c.isDestroyed) list.Add(tc);
            foreach (var child in ownTransform.children)
                if (includeInactive || child.gameObject.activeSelfFlag) child.gameObject.Collect(list, includeInactive);
        }

        // ---- messages ----
        public void SendMessage(string methodName) => PlayerLoop.Send(this, methodName, null, false);
        public void SendMessage(string methodName, object value) => PlayerLoop.Send(this, methodName, value, true);

        internal override void DestroyNow()
        {
            if (isDestroyed) return;
            foreach (var child in ownTransform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) if (!(c is Transform)) c.DestroyNow();
            ownTransform.Detach();
            ownTransform.isDestroyed = true;
            isDestroyed = true;
            PlayerLoop.UnregisterObject(this);
        }

        // ---- type helpers ----
        static readonly Dictionary<Type, Type> kinds = new Dictionary<Type, Type>();
        /// <summary>An abstract kind (Collider, UIWidget) becomes its main concrete kind: the one with most subkinds, nearest first.</summary>
        internal static Type ConcreteKind(Type t)
        {
            if (!t.IsAbstract) return t;
            lock (kinds)
            {
                if (kinds.TryGetValue(t, out var k)) return k;
                var all = t.Assembly.GetTypes().Where(x => t.IsAssignableFrom(x) && x != t).ToList();
                int Depth(Type x) { int d = 0; for (; x != t; x = x.BaseType) d++; return d; }
                k = all.Where(x => !x.IsAbstract && x.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                       .OrderBy(Depth).ThenByDescending(x => all.Count(y => y.IsSubclassOf(x))).ThenBy(x => x.Name)
                       .FirstOrDefault() ?? throw new ArgumentException("no concrete component kind for " + t.Name);
                return kinds[t] = k;
            }
        }

        static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
        internal static Type TypeByName(string name)
        {
            lock (typesByName)
            {
                if (typesByName.TryGetValue(name, out var t)) return t;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    t = types.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
                    if (t != null) break;
                }
                if (t != null) typesByName[name] = t;
                return t;
            }
        }
    }
}
