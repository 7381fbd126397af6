// Stand-in for the Unity engine (not the real UnityEngine): Object with "fake null", Instantiate and Destroy.
#pragma warning disable SYSLIB0050 // FieldInfo.IsNotSerialized: honours [NonSerialized] as Unity does
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool isDestroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        // A destroyed object compares equal to null and converts to false, as in Unity.
        static bool IsNull(Object o) => (object)o == null || o.isDestroyed;
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other == null ? IsNull(this) : ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);

        /// <summary>Destroyed at the end of the current frame (PlayerLoop.Tick).</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        /// <summary>Destroyed once Time.time has advanced t seconds, at the end of that frame.</summary>
        public static void Destroy(Object obj, float t) { if (obj != null) PlayerLoop.QueueDestroy(obj, Time.time + Math.Max(0f, t)); }
        public static void DestroyImmediate(Object obj) { if (obj != null) obj.DestroyNow(); }

        public static Object FindObjectOfType(Type type) { foreach (var o in FindObjectsOfType(type)) return o; return null; }
        /// <summary>
        /// Unity's FindObjectsOfType skips objects on inactive GameObjects. This lists every
        /// registered GameObject, or every matching component on one, inactive ones included.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in PlayerLoop.AllObjects())
                if (type == typeof(GameObject)) list.Add(go);
                else foreach (var c in go.components) if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        internal virtual void DestroyNow() => isDestroyed = true;

        // ---- Instantiate: copy the whole GameObject tree, remapping references that point inside it ----
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                // A non-GameObject object gets a shallow MemberwiseClone here, so its
                // reference-type fields stay shared with the original. Unity instead copies the
                // object's serialised data.
                var asset = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneTree(srcRoot, null, map, pairs);
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map);
                to.OnCloned();
            }
            root.name = srcRoot.name + "(Clone)";
            root.transform.position = position ?? srcRoot.transform.position;
            root.transform.rotation = rotation ?? srcRoot.transform.rotation;
            foreach (var (_, to) in pairs)
                if (to is MonoBehaviour mb) { PlayerLoop.Register(mb); PlayerLoop.RunAwake(mb); }
            return original is Component ? map[original] : root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            go.activeSelfFlag = src.activeSelfFlag;
            Transform st = src.transform, t = go.transform;
            if (parent != null) t.Attach(parent);
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[src] = go; map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in st.children.ToArray()) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool gameType = PlayerLoop.IsGameType(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Game scripts: only what Unity serialises (public or [SerializeField], not [NonSerialized], no delegates);
                    // the rest keeps its initial value. Stand-in components copy their whole state.
                    if (gameType && (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) ||
                        !(f.IsPublic || f.IsDefined(typeof(SerializeField))))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(Remap(item, map));
                    return copy;
                // Other reference values, such as instances of plain serialisable classes, end up
                // shared by the original and the clone. Unity's instantiation gives the clone its
                // own copies of such data.
                default: return value;
            }
        }
    }
}
