// Stand-in of the Unity player: GameObject (active state, components, messages, GameObject.Find making what the scene lacks).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's GameObject, except that a lookup for something missing makes a phantom in
    /// its place, and a real match is always preferred over a phantom.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true, phantom, template, dontDestroy;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register)
        {
            base.name = name;
            template = Player.building;
            m_Transform = (Transform)CreateComponent(typeof(Transform), false);
            if (register) Player.Register(this);
        }

        internal override bool FakeNull => destroyed || phantom;
        public Transform transform => m_Transform;
        public GameObject gameObject => this;

        public bool activeSelf => m_Active;
        /// <summary>
        /// Unlike Unity, an object made while Player.building is set counts as inactive in the
        /// hierarchy, whatever its own state and its parents' state.
        /// </summary>
        public bool activeInHierarchy => m_Active && !template && !destroyed && (m_Transform.m_Parent is null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (m_Active == value || destroyed) return;
            m_Active = value;
            Player.Refresh(this);
        }

        // Components: GetComponent of a concrete component type that is not there adds one on demand (a phantom).
        internal Component CreateComponent(Type type, bool isPhantom)
        {
            GameObject saved = Component.s_Creating;
            Component.s_Creating = this;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            finally { Component.s_Creating = saved; }
            c.m_GameObject = this;
            c.phantom = isPhantom;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type componentType) => AddComponent(componentType, false);
        internal Component AddComponent(Type componentType, bool isPhantom)
        {
            Component c = CreateComponent(componentType, isPhantom);
            Player.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            Component phantomOne = null;
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    if (!c.phantom) return c;
                    phantomOne ??= c;
                }
            if (phantomOne is not null || destroyed) return phantomOne;
            if (type.IsAbstract || type.IsInterface || !type.IsSubclassOf(typeof(Component)) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || type == typeof(Transform))
                return null;
            // Where Unity returns null for a missing component, this adds a phantom one of a
            // concrete type; abstract types, interfaces, Behaviour, MonoBehaviour and Transform
            // still give null.
            return AddComponent(type, true);
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component[] GetComponents(Type type) => components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_Transform; t is not null; t = t.m_Parent)
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components)
                        if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        // Messages by name, as Unity sends them (not to inactive objects; a missing receiver is an error unless told otherwise).
        public void SendMessage(string methodName) => Player.Message(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Player.Message(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Player.Message(this, methodName, value, true, options);

        // GameObject.Find: an active object by name or by "a/b/..." path (from a root with a leading '/', else from any
        // object, roots first); what is not there is made where it was looked for.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            if (parts.Length == 1)
            {
                GameObject phantomOne = null;
                foreach (GameObject g in Player.AllObjects())
                    if (g.name == name && g.activeInHierarchy)
                    {
                        if (!g.phantom) return g;
                        phantomOne ??= g;
                    }
                if (phantomOne is not null) return phantomOne;
                // Unity returns null when no active object has the name, but this makes and
                // returns a phantom object with that name.
                return Player.MakePhantom(name, null).gameObject;
            }
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            GameObject root = Player.FindRoot(parts[0], true);
            if ((root is null || root.phantom) && !name.StartsWith("/"))
                foreach (GameObject g in Player.AllObjects())
                    if (g.name == parts[0] && !g.phantom && g.activeInHierarchy && g.transform.Lookup(rest, true, false) is Transform hit)
                        return hit.gameObject;
            if (root is null) root = Player.MakePhantom(parts[0], null).gameObject;
            return root.transform.Lookup(rest, true, true).gameObject;
        }
    }
}
