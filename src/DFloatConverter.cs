using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// Writes a DFloat as {"value": f} with its plain value and reads it back encoded.
/// </summary>
public class DFloatConverter : JsonConverter
{
    public override bool CanConvert(Type t)
    {
        return t == typeof(DFloat);
    }

    public override Dictionary<string, object> WriteJson(Type type, object value)
    {
        Dictionary<string, object> rst = new Dictionary<string, object>();
        rst.Add("value", ((DFloat)value).GetValue());
        return rst;
    }

    public override object ReadJson(Type type, Dictionary<string, object> value)
    {
        return new DFloat((float)Convert.ToDouble(value["value"]));
    }
}
