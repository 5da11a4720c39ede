// Stand-in for UnityEngine.Object (null-on-destroy equality, Instantiate, Destroy, Find) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : m_Name;
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
        }
        public HideFlags hideFlags { get; set; }

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other == null ? destroyed : ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // Unity's rule: a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null, bn = (object)b == null;
            if (an || bn) return an && bn || an && b.destroyed || bn && a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;

        public static Object Instantiate(Object original) => Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Clone(original, null, true, position, rotation);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) EngineLoop.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.scene)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) return g;
                foreach (Component c in go.components)
                    if (c is T t) return t;
            }
            return null;
        }

        // Instantiate: new instances (constructors run), then fields copied; references inside the clone are remapped.
        static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = Placeholders.NewAsset(original.GetType(), original.name + "(Clone)");
                CopyFields(original, copy, map, 0);
                copy.hideFlags = original.hideFlags;
                return copy;
            }
            var comps = new List<Component>();
            GameObject root = CloneTree(srcGo, map, comps);
            foreach (Component c in comps) CopyFields(c, map[c], map, 0);
            root.name = srcGo.name + "(Clone)";
            Transform t = root.transform, st = srcGo.transform;
            if (parent != null) t.Link(parent);
            else if (place) { t.localPosition = position; t.localRotation = rotation; }
            else if (st.parent != null) { t.localPosition = st.position; t.localRotation = st.rotation; t.localScale = st.LossyScale(); }
            EngineLoop.Refresh(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> comps)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false)
            {
                layer = src.layer, tag = src.tag, isPlaceholder = src.isPlaceholder, hideFlags = src.hideFlags, m_Active = src.activeSelf
            };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Placeholders.New(c.GetType());
                n.m_GameObject = go;
                go.components.Add(n);
                if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
                map[c] = n;
                comps.Add(c);
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map, comps).transform.Link(go.transform);
            return go;
        }

        // Game types: serialized fields; the stand-ins' own types: all instance fields (events get a fresh empty one).
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && !Placeholders.IsCore(t); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (stub ? typeof(Delegate).IsAssignableFrom(f.FieldType)
                             : !Placeholders.IsSerialized(f) || !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v is ValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            Type t = v.GetType();
            // A UnityEvent comes back as a new empty event, so its persistent listeners are not
            // carried into the clone, unlike Unity, whose Instantiate copies a UnityEvent's
            // serialized listeners along with the other serialized fields.
            if (Placeholders.IsUnityEvent(t)) return Activator.CreateInstance(t);
            if (depth > 10) return null;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (Placeholders.IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (!Placeholders.IsSerializableClass(t)) return v;
            object n = Placeholders.New(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }

        static bool Serializable(Type t)
        {
            // Any value type counts as serializable here, and so do nested collections such as
            // List<List<int>> or int[][]; Unity serializes a custom struct only when it is marked
            // [Serializable] and serializes no collection of collections, so such fields are
            // copied here where a Unity clone would keep its constructed values.
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (Placeholders.IsList(t)) return Serializable(t.GetGenericArguments()[0]);
            return Placeholders.IsUnityEvent(t) || Placeholders.IsSerializableClass(t);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            // Only the constructor and the field filling run here; Unity's CreateInstance also
            // calls Awake and OnEnable on the new object.
            var so = (ScriptableObject)Placeholders.New(type);
            Placeholders.Fill(so, null, 0);
            return so;
        }
    }
}
