// Stand-in for the JsonFx 1.x reader and writer (A* Pathfinding's copy), backed by System.Text.Json for parsing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public abstract class JsonConverter
    {
        public abstract bool CanConvert(Type t);
        public abstract Dictionary<string, object> WriteJson(Type type, object value);
        public abstract object ReadJson(Type type, Dictionary<string, object> value);
    }

    public class JsonWriterSettings
    {
        internal readonly List<JsonConverter> converters = new List<JsonConverter>();
        public bool PrettyPrint { get; set; }

        public void AddTypeConverter(JsonConverter converter) => converters.Add(converter);
    }

    public class JsonReaderSettings
    {
        internal readonly List<JsonConverter> converters = new List<JsonConverter>();

        public void AddTypeConverter(JsonConverter converter) => converters.Add(converter);
    }

    internal static class Converters
    {
        internal static JsonConverter For(List<JsonConverter> list, Type type) => list.Find(c => c.CanConvert(type));
    }

    // Writes objects as JSON: dictionaries and public fields as objects, lists and arrays as arrays.
    public class JsonWriter : IDisposable
    {
        static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        int depth;

        public JsonWriter(StringBuilder output)
        {
            TextWriter = new StringWriter(output, CultureInfo.InvariantCulture);
        }

        public TextWriter TextWriter { get; }
        public JsonWriterSettings Settings { get; } = new JsonWriterSettings();

        public void Write(object value)
        {
            if (value == null) { TextWriter.Write("null"); return; }
            Type type = value.GetType();
            JsonConverter converter = Converters.For(Settings.converters, type);
            if (converter != null) { Write(converter.WriteJson(type, value)); return; }
            switch (value)
            {
                case string s: Write(s); return;
                case bool b: TextWriter.Write(b ? "true" : "false"); return;
                case char c: Write(c.ToString()); return;
                case Enum e: Write(e.ToString()); return;
                case float f: TextWriter.Write(f.ToString("R", CultureInfo.InvariantCulture)); return;
                case double d: TextWriter.Write(d.ToString("R", CultureInfo.InvariantCulture)); return;
                case IFormattable n when type.IsPrimitive || n is decimal: TextWriter.Write(n.ToString(null, CultureInfo.InvariantCulture)); return;
                case IDictionary map:
                    var entries = new List<KeyValuePair<string, object>>();
                    foreach (DictionaryEntry entry in map) entries.Add(new KeyValuePair<string, object>(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), entry.Value));
                    WriteObject(entries);
                    return;
                case IEnumerable list:
                    TextWriter.Write('[');
                    depth++;
                    bool first = true;
                    foreach (object item in list)
                    {
                        if (!first) TextWriter.Write(',');
                        first = false;
                        NewLine();
                        Write(item);
                    }
                    depth--;
                    if (!first) NewLine();
                    TextWriter.Write(']');
                    return;
            }
            var fields = new List<KeyValuePair<string, object>>();
            // Only public instance fields are written in this stub, while JsonFx's writer also
            // writes public properties.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                fields.Add(new KeyValuePair<string, object>(f.Name, f.GetValue(value)));
            WriteObject(fields);
        }

        public virtual void Write(string value)
        {
            if (value == null) { TextWriter.Write("null"); return; }
            TextWriter.Write(JsonSerializer.Serialize(value, plain));
        }

        void WriteObject(List<KeyValuePair<string, object>> members)
        {
            TextWriter.Write('{');
            depth++;
            for (int i = 0; i < members.Count; i++)
            {
                if (i > 0) TextWriter.Write(',');
                NewLine();
                Write(members[i].Key);
                TextWriter.Write(Settings.PrettyPrint ? " : " : ":");
                Write(members[i].Value);
            }
            depth--;
            if (members.Count > 0) NewLine();
            TextWriter.Write('}');
        }

        void NewLine()
        {
            if (!Settings.PrettyPrint) return;
            TextWriter.WriteLine();
            TextWriter.Write(new string('\t', depth));
        }

        public void Dispose() => TextWriter.Flush();
    }

    // Reads JSON into the type asked for; untyped, objects become Dictionary<string, object> and numbers int, long or double.
    public class JsonReader
    {
        readonly string input;
        readonly JsonReaderSettings settings;

        public JsonReader(string input, JsonReaderSettings settings)
        {
            this.input = input;
            this.settings = settings;
        }

        public object Deserialize(Type type)
        {
            if (string.IsNullOrWhiteSpace(input)) return null;
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            // Malformed input throws System.Text.Json's JsonException here, not the
            // JsonDeserializationException that JsonFx throws.
            using (JsonDocument doc = JsonDocument.Parse(input, options))
                return Read(doc.RootElement, type);
        }

        object Read(JsonElement e, Type type)
        {
            if (type == null || type == typeof(object)) return Untyped(e);
            JsonConverter converter = Converters.For(settings.converters, type);
            if (converter != null && e.ValueKind == JsonValueKind.Object)
                return converter.ReadJson(type, (Dictionary<string, object>)Untyped(e));
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null) return Read(e, underlying);
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (type.IsEnum)
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString(), true) : Enum.ToObject(type, e.GetInt64());
            if (typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(Untyped(e), type, CultureInfo.InvariantCulture);
            if (type.IsArray)
            {
                Type itemType = type.GetElementType();
                var items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray()) items.Add(Read(item, itemType));
                return ToArray(items, itemType);
            }
            if (type.IsGenericType && typeof(IDictionary).IsAssignableFrom(type))
            {
                Type valueType = type.GetGenericArguments()[1];
                var map = (IDictionary)Activator.CreateInstance(type);
                foreach (JsonProperty p in e.EnumerateObject()) map[p.Name] = Read(p.Value, valueType);
                return map;
            }
            if (type.IsGenericType && typeof(IList).IsAssignableFrom(type))
            {
                Type itemType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item, itemType));
                return list;
            }
            object result = Activator.CreateInstance(type);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                // Only public instance fields are filled in this stub, while JsonFx's reader also
                // sets public properties; JSON members with no matching field are skipped.
                FieldInfo f = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (f != null) f.SetValue(result, Read(p.Value, f.FieldType));
            }
            return result;
        }

        object Untyped(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var map = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) map[p.Name] = Untyped(p.Value);
                    return map;
                case JsonValueKind.Array:
                    var items = new List<object>();
                    Type common = null;
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        object v = Untyped(item);
                        Type t = v?.GetType() ?? typeof(object);
                        common = common == null || common == t ? t : typeof(object);
                        items.Add(v);
                    }
                    return ToArray(items, common ?? typeof(object));
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    if (e.TryGetInt32(out int i32)) return i32;
                    if (e.TryGetInt64(out long i64)) return i64;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static Array ToArray(List<object> items, Type itemType)
        {
            Array array = Array.CreateInstance(itemType, items.Count);
            for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
            return array;
        }
    }
}
