// Stand-in for UnityEngine.JsonUtility (Unity's field rules, on System.Text.Json); Resources' asset reader shares it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => obj == null ? "" : SerializedJson.Write(obj, obj.GetType()).ToJsonString();

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            JsonNode node;
            try { node = JsonNode.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            if (!(node is JsonObject o)) throw new ArgumentException("JSON must represent an object type.");
            // A type derived from MonoBehaviour or ScriptableObject is created here like any
            // other; Unity's FromJson throws an ArgumentException for such types.
            object target = Placeholders.New(typeof(T));
            SerializedJson.ReadFields(o, target, null);
            return (T)target;
        }
    }

    // Unity's rules: public or [SerializeField] fields, not static, readonly or [NonSerialized]; no dictionaries or properties.
    internal static class SerializedJson
    {
        // Reads a UnityEngine.Object reference (asset files only; JsonUtility leaves such fields as they are).
        internal delegate Object RefReader(JsonNode node, Type type);

        static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();
        static readonly Type[] engineValues = { typeof(Vector2), typeof(Vector3), typeof(Quaternion), typeof(Color), typeof(Color32), typeof(Rect) };

        internal static List<FieldInfo> Fields(Type type)
        {
            if (fields.TryGetValue(type, out List<FieldInfo> list)) return list;
            var chain = new List<Type>();
            for (Type t = type; t != null && !Placeholders.IsCore(t); t = t.BaseType) chain.Insert(0, t);
            list = new List<FieldInfo>();
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Placeholders.IsSerialized(f) && Supported(f.FieldType, true)) list.Add(f);
            return fields[type] = list;
        }

        static bool Supported(Type t, bool allowList)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t) || Array.IndexOf(engineValues, t) >= 0) return true;
            if (ElementType(t) is Type e) return allowList && Supported(e, false);
            if (t.IsValueType) return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
            return Placeholders.IsSerializableClass(t);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            return Placeholders.IsList(t) ? t.GetGenericArguments()[0] : null;
        }

        internal static JsonNode Write(object value, Type t)
        {
            if (t == typeof(string)) return JsonValue.Create((string)value ?? "");
            if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(value));
            if (t.IsPrimitive) return JsonSerializer.SerializeToNode(value, t);
            if (ElementType(t) is Type e)
            {
                var a = new JsonArray();
                if (value != null)
                    foreach (object x in (IEnumerable)value) a.Add(Write(x, e));
                return a;
            }
            var o = new JsonObject();
            value ??= Placeholders.New(t);
            foreach (FieldInfo f in Fields(t))
                if (!typeof(Object).IsAssignableFrom(f.FieldType)) o[f.Name] = Write(f.GetValue(value), f.FieldType);
            return o;
        }

        // Fields missing from the JSON keep the target's values.
        internal static void ReadFields(JsonObject o, object target, RefReader refs)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (o.TryGetPropertyValue(f.Name, out JsonNode v))
                    f.SetValue(target, Read(v, f.FieldType, f.GetValue(target), refs));
        }

        internal static object Read(JsonNode n, Type t, object existing, RefReader refs)
        {
            if (typeof(Object).IsAssignableFrom(t)) return refs == null ? existing : refs(n, t);
            if (n == null) return existing;
            if (t == typeof(string)) return n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsEnum)
                return n.GetValueKind() == JsonValueKind.String ? Enum.Parse(t, n.GetValue<string>(), true) : Enum.ToObject(t, (long)Number(n, typeof(long)));
            if (t.IsPrimitive) return Number(n, t);
            if (ElementType(t) is Type e)
            {
                var items = new List<object>();
                foreach (JsonNode x in n.AsArray()) items.Add(Read(x, e, null, refs));
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object x in items) list.Add(x);
                return list;
            }
            object target = existing ?? Placeholders.New(t);
            if (existing == null && refs != null) Placeholders.Fill(target, null, 0);
            ReadFields(n.AsObject(), target, refs);
            return target;
        }

        static object Number(JsonNode n, Type t)
        {
            string s = n.ToJsonString();
            if (t == typeof(float) || t == typeof(double))
                return Convert.ChangeType(double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            return Convert.ChangeType(decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
        }
    }
}
