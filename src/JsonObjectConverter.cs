/*
 * Lets the JsonFx reader and writer treat JsonObject as its dictionary: writing returns the
 * wrapped map itself, and reading wraps the parsed map directly.
 */
using Pathfinding.Serialization.JsonFx;
using System.Collections.Generic;
using System;

public class JsonObjectConverter : JsonConverter {

    public override bool CanConvert(Type t) {
        return t == typeof(JsonObject);
    }
	public float CastFloat(object o)
    {
        return 0f;
    }

    public override Dictionary<string, object> WriteJson(Type type, object value)
    {
        JsonObject mp = (JsonObject)value;
        return mp.ToDictionary();
    }

    public override object ReadJson(Type type, Dictionary<string, object> value)
    {
        return new JsonObject(value);
    }
}
