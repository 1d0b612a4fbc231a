// Stand-in of the Unity player: Component and Transform (hierarchy, lookups by path that make what the scene lacks, positions).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] internal static GameObject s_Creating;
        internal GameObject m_GameObject;
        internal bool phantom, awoken, enabledCalled, started;

        public Component() { m_GameObject = s_Creating; }

        internal override bool FakeNull => destroyed || phantom || (m_GameObject is not null && m_GameObject.FakeNull);
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get => m_GameObject?.name; set { if (m_GameObject is not null) m_GameObject.name = value; } }

        // Called on each copy after Instantiate, with the component it was copied from.
        internal virtual void OnCloned(Component original) { }

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
        internal Quaternion m_LocalRotation = Quaternion.identity;

        protected Transform() { }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 position
        {
            get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        /// <summary>
        /// This is internal here, while Unity exposes lossyScale as a public read-only property.
        /// </summary>
        internal Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);

        internal Transform root { get { Transform t = this; while (t.m_Parent is not null) t = t.m_Parent; return t; } }
        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        internal void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (Transform t = p; t is not null; t = t.m_Parent) if (ReferenceEquals(t, this)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_Parent is null) Player.Unregister(gameObject); else m_Parent.children.Remove(this);
            m_Parent = p;
            if (p is null) Player.Register(gameObject); else p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            Player.Refresh(gameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A root transform keeps its place in this stub, while in Unity these calls also reorder
        /// root objects within their scene.
        /// </summary>
        public void SetAsFirstSibling() { if (m_Parent is not null) { m_Parent.children.Remove(this); m_Parent.children.Insert(0, this); } }
        public void SetAsLastSibling() { if (m_Parent is not null) { m_Parent.children.Remove(this); m_Parent.children.Add(this); } }

        // Find/FindChild by "a/b/c" (inactive children too, real ones before phantoms); a missing one is made where it was looked for.
        public Transform Find(string name) => Lookup(name, false, true);
        [Obsolete] public Transform FindChild(string name) => Lookup(name, false, true);

        internal Transform Lookup(string path, bool activeOnly, bool make)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.Child(part, activeOnly);
                if (next is null)
                {
                    if (!make) return null;
                    // Unity's Find returns null for a child that isn't there, while this stub
                    // builds a phantom under t whenever make is set.
                    next = Player.MakePhantom(part, t);
                }
                t = next;
            }
            return t;
        }

        internal Transform Child(string name, bool activeOnly)
        {
            Transform phantomOne = null;
            foreach (Transform c in children)
            {
                GameObject g = c.gameObject;
                if (g.name != name || g.destroyed || (activeOnly && !g.activeInHierarchy)) continue;
                if (!g.phantom) return c;
                phantomOne ??= c;
            }
            return phantomOne;
        }
    }
}
