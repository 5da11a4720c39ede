using System;
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

/// <summary>
/// JsonUtil registers it beside DLongConverter and DFloatConverter; the game has no DInt value
/// type left for it to convert, so it claims no type.
/// </summary>
public class DIntConverter : JsonConverter
{
    public override bool CanConvert(Type t)
    {
        return false;
    }

    public override Dictionary<string, object> WriteJson(Type type, object value)
    {
        throw new NotSupportedException(type.Name);
    }

    public override object ReadJson(Type type, Dictionary<string, object> value)
    {
        throw new NotSupportedException(type.Name);
    }
}
