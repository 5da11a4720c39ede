using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// Writes a DLong as {"value": n} with its plain value and reads it back encoded.
/// </summary>
public class DLongConverter : JsonConverter
{
    public override bool CanConvert(Type t)
    {
        return t == typeof(DLong);
    }

    public override Dictionary<string, object> WriteJson(Type type, object value)
    {
        Dictionary<string, object> rst = new Dictionary<string, object>();
        rst.Add("value", ((DLong)value).GetValue());
        return rst;
    }

    public override object ReadJson(Type type, Dictionary<string, object> value)
    {
        return new DLong(Convert.ToInt64(value["value"]));
    }
}
