/*
 * Turns objects into compact JSON text and back, using the JsonFx reader and writer with the same
 * five type converters added on each call. Writing goes through NJsonWriter, whose string escaping
 * replaces the base writer's. The generic reader turns arrays and IList types into a pass over a
 * list before building the requested type. All other types go straight to the untyped reader.
 */
using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;
using System.IO;
using System.Text;

public class JsonUtil
{
    public static string SerializeObject(Object obj)
    {
        // A null object yields a null string, not the text "null".
        if (obj == null) {
            return null;
        }
        // Strings come back as they are, without quotes or escaping, so a stored text value reads
        // out unchanged.
        if (obj.GetType() == typeof(string)) {
            return obj.ToString();
        }
        StringBuilder strBuiler=new StringBuilder();
        using (NJsonWriter tw=new NJsonWriter(strBuiler)) {
            // The reader below adds the same converters, so any converter added here must be added
            // there too, or values written by it cannot be read back.
            tw.Settings.AddTypeConverter(new VectorJsonConverter());
            tw.Settings.AddTypeConverter(new JsonObjectConverter());
            tw.Settings.AddTypeConverter(new DIntConverter());
            tw.Settings.AddTypeConverter(new DLongConverter());
            tw.Settings.AddTypeConverter(new DFloatConverter());
            tw.Settings.PrettyPrint = false;
            tw.Write(obj);
            
        }
        return strBuiler.ToString();       
    }

    public static T DeserializeObject<T>(string json)
    {
        Type type = typeof(T);
        // A one-dimensional array such as Dictionary<string, object>[] is read as
        // List<Dictionary<string, object>>, then copied into a new array of the list's length.
        if (type.BaseType == typeof(Array)) {
            var eleType = type.GetElementType();
            var listType = typeof(List<>);
            var constructedListType = listType.MakeGenericType(eleType);
            var list = (System.Collections.IList)DeserializeObject(json, constructedListType);
            // If the reader gives back null, the caller gets null rather than an empty array.
            if (list == null) {
                return default(T);
            }
            var array = Array.CreateInstance(eleType, list.Count);
            list.CopyTo(array, 0);
            return (T)(object)array;
        }
        // Scans the interfaces only for the non-generic IList, which List<T> also implements.
        Type[] interfaceType = type.GetInterfaces();
        bool implListInterface = false;
        Type IListInterface = typeof(System.Collections.IList);
        for (int i = 0; i < interfaceType.Length; i++)
        {
            if (interfaceType[i]== IListInterface)
            {
                implListInterface = true;
                break;
            }
        }
        if (implListInterface)
        {
            // Reads the list with the untyped reader, then passes it to the type's constructor, so
            // the type needs a constructor that takes that list.
            return (T)Activator.CreateInstance(type,DeserializeObject(json,type));
        }
        return (T)DeserializeObject(json, typeof(T));
    }

    public static object DeserializeObject(string json,Type type)
    {
        // A new settings object and reader are made on each call, so no reader state is shared
        // between calls.
        var settings = new JsonReaderSettings();
        settings.AddTypeConverter(new VectorJsonConverter());
        settings.AddTypeConverter(new JsonObjectConverter());
        settings.AddTypeConverter(new DIntConverter());
        settings.AddTypeConverter(new DFloatConverter());
        settings.AddTypeConverter(new DLongConverter());
        var reader=new JsonReader(json, settings);
        
        return reader.Deserialize(type);
    }

}

namespace Pathfinding.Serialization.JsonFx
{
    public class NJsonReader
    {
        
    }
}

/// <summary>
/// A JsonWriter that writes strings with its own escaping rules.
/// </summary>
public class NJsonWriter :Pathfinding.Serialization.JsonFx.JsonWriter
{
    public NJsonWriter(StringBuilder strBuiler):base(strBuiler)
    {
    }
    public override void Write(string value)
    {
        // A null string is written as the bare literal null.
        if (value == null)
        {
            this.TextWriter.Write("null");
            return;
        }
        // start marks the first character not yet written; runs of plain characters are flushed in
        // one Substring call.
        int start = 0;
        int length = value.Length;
        this.TextWriter.Write('"');
        for (int pos = start; pos < length; ++pos)
        {
            char ch = value[pos];
            // Control characters, DEL and above, '<', '"' and '\\' all go through the switch;
            // every other character stays in the pending run.
            if (ch <= '\x001f' || ch >= '\x007f' || (ch == '<' || ch == '"') || ch == '\\')
            {
                if (pos > start)
                    this.TextWriter.Write(value.Substring(start, pos - start));
                // The special character is consumed here, so the next run begins after it.
                start = pos + 1;
                switch (ch)
                {
                    case '\b':
                        this.TextWriter.Write("\\b");
                        break;
                    case '\t':
                        this.TextWriter.Write("\\t");
                        break;
                    case '\n':
                        this.TextWriter.Write("\\n");
                        break;
                    // JSON has no \v escape, so the vertical tab is written as its code point.
                    case '\v':
                        this.TextWriter.Write("\\u000B");
                        break;
                    case '\f':
                        this.TextWriter.Write("\\f");
                        break;
                    case '\r':
                        this.TextWriter.Write("\\r");
                        break;
                    default:
                        // Characters above 0x7F are written raw, not escaped; only DEL itself
                        // (0x7F) reaches the hex branch.
                        if (ch > '\x007f')
                        {
                            this.TextWriter.Write(ch);
                            break;
                        }
                        else
                        {
                            this.TextWriter.Write("\\u");
                            this.TextWriter.Write(char.ConvertToUtf32(value, pos).ToString("X4"));
                            break;
                        }
                }
            }
        }
        // Flushes the run after the last special character; for a string with none, this writes it
        // whole.
        if (length > start)
            this.TextWriter.Write(value.Substring(start, length - start));
        this.TextWriter.Write('"');
    }
}
