// Stand-in for what Unity's deserializer gives unset fields, and the blank placeholders for prefabs and views not written.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int DepthCap = 3;

        internal static GameObject NewPrefab(string name, Type componentType)
        {
            var go = new GameObject(name, true, true) { isPlaceholder = true };
            if (componentType != null) go.AddComponent(componentType);
            return go;
        }

        internal static GameObject NewChild(GameObject parent, string name)
        {
            var go = new GameObject(name, true, parent.isAsset) { isPlaceholder = true };
            go.transform.Link(parent.transform);
            return go;
        }

        // GetComponent of a missing concrete component on a placeholder adds it.
        internal static Component Add(GameObject go, Type t)
        {
            if (!go.isPlaceholder || !typeof(Component).IsAssignableFrom(t) || typeof(Transform).IsAssignableFrom(t)
                || t.IsAbstract || t.ContainsGenericParameters) return null;
            return go.AddComponent(t);
        }

        internal static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // Serialized fields left null get what Unity would give them; on a placeholder, object references get blanks too.
        internal static void Fill(object target, GameObject owner, int depth)
        {
            for (Type t = target.GetType(); t != null && !IsCore(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    object cur = f.GetValue(target);
                    if (cur == null && Blank(f.FieldType, f.Name, owner, depth) is object v) f.SetValue(target, v);
                    // A pre-sized array of object references (e.g. new Button[7]) gets a blank for each empty slot.
                    else if (cur is Array a && !a.GetType().GetElementType().IsValueType && owner != null && owner.isPlaceholder)
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) == null) a.SetValue(Blank(a.GetType().GetElementType(), f.Name + i, owner, depth), i);
                }
        }

        // The one concrete component class of an abstract field type (e.g. a base class with one kind), else null.
        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();
        static Type Concrete(Type t)
        {
            if (concrete.TryGetValue(t, out Type found)) return found;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type c in all)
                    if (c != null && !c.IsAbstract && !c.ContainsGenericParameters && t.IsAssignableFrom(c))
                        found = found == null ? c : typeof(void);
            }
            return concrete[t] = found == typeof(void) ? null : found;
        }

        static object Blank(Type t, string name, GameObject owner, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (t == typeof(AnimationCurve)) return new AnimationCurve();
            if (IsUnityEvent(t) && !t.IsAbstract) return Activator.CreateInstance(t);
            if (IsSerializableClass(t))
            {
                // Past three levels a serializable class field stays null, whereas Unity's
                // deserializer keeps creating instances for such fields down to its serialization
                // depth limit of 10.
                if (depth >= DepthCap) return null;
                object o = New(t);
                Fill(o, owner, depth + 1);
                return o;
            }
            if (owner == null || !owner.isPlaceholder || depth >= DepthCap) return null;
            if (t.IsAbstract && (!typeof(Component).IsAssignableFrom(t) || (t = Concrete(t)) == null)) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                // A field typed as a game component that an ancestor carries points at that ancestor's (e.g. a row's panel).
                for (Transform p = owner.transform.parent; p != null && t.Assembly != typeof(GameObject).Assembly; p = p.parent)
                    if (p.gameObject.FindComponent(t) is Component up) return up;
                Transform child = owner.transform.Find(name);
                if (t == typeof(GameObject)) return child.gameObject;
                if (child.gameObject.FindComponent(t) is Component c) return c;
                return typeof(Transform).IsAssignableFrom(t) ? null : child.gameObject.AddComponent(t, depth + 1);
            }
            return typeof(ScriptableObject).IsAssignableFrom(t) || IsArt(t) ? NewAsset(t, name) : null;
        }

        internal static bool IsArt(Type t) => typeof(Sprite).IsAssignableFrom(t) || typeof(AudioClip).IsAssignableFrom(t)
            || typeof(Texture).IsAssignableFrom(t) || typeof(Material).IsAssignableFrom(t) || typeof(AnimationClip).IsAssignableFrom(t);

        // A blank asset named so (a ScriptableObject with its fields filled).
        internal static Object NewAsset(Type t, string name)
        {
            Object o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)New(t);
            o.name = name;
            return o;
        }

        internal static bool IsCore(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject) || t == typeof(object);

        internal static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static bool IsUnityEvent(Type t)
        {
            for (; t != null; t = t.BaseType)
                if (t.FullName != null && t.FullName.StartsWith("UnityEngine.Events.UnityEvent")) return true;
            return false;
        }

        // A plain [Serializable] class of the game or the stand-ins (not a .NET collection, delegate or engine object).
        internal static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System")
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null;
    }
}
