// Stand-in for UnityEngine.GameObject: components, active state, component lookup (with placeholder fill-in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool isAsset, isPlaceholder, dontDestroyOnLoad;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Transform t = rect ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            transform = t;
            components.Add(t);
            if (!asset) EngineLoop.scene.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any number is kept as the layer here; Unity only accepts layers in the range 0 to 31 and
        /// logs an error for others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is kept as the tag here; Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy) EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) => AddComponent(componentType, 0);

        internal Component AddComponent(Type type, int depth)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && FindComponent(r.m_Type0) == null) AddComponent(r.m_Type0, depth);
            if ((typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || type == typeof(Canvas)) && !(transform is RectTransform))
                components[components.IndexOf(transform)] = transform = transform.ToRect();
            var c = (Component)Placeholders.New(type);
            c.m_GameObject = this;
            components.Add(c);
            Placeholders.Fill(c, this, depth);
            if (c is Behaviour b) EngineLoop.Refresh(b);
            return c;
        }

        internal Component FindComponent(Type t)
        {
            foreach (Component c in components)
                if (t.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>
        /// If no component matches, this stub returns what Placeholders.Add gives; Unity returns
        /// null. GetComponentInChildren and GetComponentInParent below work the same way.
        /// </summary>
        public T GetComponent<T>() => (T)(object)(FindComponent(typeof(T)) ?? Placeholders.Add(this, typeof(T)));

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found, true);
            return found.Count > 0 ? found[0] : (T)(object)Placeholders.Add(this, typeof(T));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found, false);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.FindComponent(typeof(T)) is Component c) return (T)(object)c;
            return (T)(object)Placeholders.Add(this, typeof(T));
        }

        static bool Collect<T>(GameObject go, bool includeInactive, List<T> found, bool first)
        {
            if (!includeInactive && !go.activeInHierarchy) return false;
            foreach (Component c in go.components)
            {
                if (c is T t) found.Add(t);
                if (first && found.Count > 0) return true;
            }
            foreach (Transform child in go.transform.children)
                if (Collect(child.gameObject, includeInactive, found, first)) return true;
            return false;
        }
    }
}
