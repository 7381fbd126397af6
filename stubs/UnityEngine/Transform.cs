// Stand-in for the Unity engine (not the real UnityEngine): Transform hierarchy and simple TRS maths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        Quaternion localRot = Quaternion.identity;
        /// <summary>Kept normalised (a raw quaternion such as new Quaternion(0,180,0,0) becomes a unit one).</summary>
        public Quaternion localRotation
        {
            get => localRot;
            set
            {
                float n = MathF.Sqrt(Quaternion.Dot(value, value));
                localRot = n < 1e-12f ? Quaternion.identity : new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n);
            }
        }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentTransform == null ? v : parentTransform.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRotation) * (v - localPosition), localScale);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        static Vector3 Divide(Vector3 a, Vector3 s) => new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);

        /// <summary>Setting the parent keeps the world position, rotation and (approximately) scale.</summary>
        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == parentTransform) return;
            for (var p = newParent; p != null; p = p.parentTransform)
                if (p == this) throw new InvalidOperationException("a transform cannot be parented to its own descendant");
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            Detach();
            if (newParent != null) Attach(newParent);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                localScale = newParent == null ? scale : Divide(scale, newParent.lossyScale);
            }
        }
        internal void Attach(Transform p) { parentTransform = p; p.children.Add(this); }
        internal void Detach() { parentTransform?.children.Remove(this); parentTransform = null; }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTransform) if (t == p) return true; return false; }

        /// <summary>Slash path through direct children at each step (inactive ones too).
        /// Stand-in rule: no scene ships, so a missing child is made (a new active GameObject of that name).</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.Child(part);
                if (next == null)
                {
                    // Unity's Transform.Find returns null at this point. Here a new child is made
                    // with the parent's layer. It sits at the local origin with identity rotation
                    // and unit scale.
                    next = new GameObject(part).transform;
                    next.Attach(t);
                    next.gameObject.layer = t.gameObject.layer;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);

        /// <summary>As Find, but null when a step is missing (never makes anything).</summary>
        public Transform FindExisting(string name)
        {
            Transform t = this;
            foreach (var part in name.Split('/'))
                if (part.Length > 0 && (t = t.Child(part)) == null) return null;
            return t;
        }
        Transform Child(string name)
        {
            foreach (var c in children) if (c.gameObject.name == name) return c;
            return null;
        }

        /// <summary>
        /// Destroying a Transform takes down its whole GameObject here. Unity refuses to destroy a
        /// Transform component, logs an error and leaves the object in place.
        /// </summary>
        internal override void DestroyNow() => gameObject.DestroyNow();
    }
}
