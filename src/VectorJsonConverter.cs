/*
 * Converts Unity Vector2 and Vector3 to and from JSON objects whose keys are x, y and, for Vector3
 * only, z. Both directions pick the branch by the exact type passed in.
 */
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using System.Collections.Generic;
using System;

public class VectorJsonConverter : JsonConverter
    {

        public override bool CanConvert(Type t)
        {
            return t == typeof(Vector2) || t == typeof(Vector3);
        }
        public float CastFloat(object o)
        {
            return 0f;            
        }

        public override Dictionary<string, object> WriteJson(Type type, object value)
        {

            Dictionary<string, object> rst = new Dictionary<string, object>();
            // Other types yield an empty dictionary.
            if (type == typeof(Vector2))
            {
                Vector2 d2 = (Vector2)value;
                rst.Add("x", d2.x);
                rst.Add("y", d2.y);
            }
            else if(type == typeof(Vector3)) {
                Vector3 d3 = (Vector3)value;
                rst.Add("x", d3.x);
                rst.Add("y", d3.y);
                rst.Add("z", d3.z);
            }
                
            return rst;
        }

        public override object ReadJson(Type type, Dictionary<string, object> value)
        {
            if (type == typeof (Vector2))
            {
                
                Vector2 d2 = Vector2.zero;
                d2.x = (float)Convert.ToDouble(value["x"]);
                d2.y = (float)Convert.ToDouble(value["y"]);
                return d2;
            }
            else if (type == typeof(Vector3))
            {
                Vector3 d3 = Vector3.zero;
                d3.x = (float)Convert.ToDouble(value["x"]);
                d3.y = (float)Convert.ToDouble(value["y"]);
                d3.z = (float)Convert.ToDouble(value["z"]);
                return d3;
            }
            
            // Any other type is read as null.
            return null;
        }
    }
