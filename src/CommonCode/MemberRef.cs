/*
 * Serializable key/value pairs for inspector arrays; KeyRefObj and KeyRefAudio fix the value type,
 * and NoLabel is a marker attribute limited to fields.
 */
using UnityEngine;

namespace CommonCode
{
    //   重载的类且定义子类型的话，要定义子类型
    [System.Serializable]
    public class KeyRef<T>
    {
        public string _key;
        [NoLabel]
        public T _val;
    }

    [System.Serializable]
    public class KeyRefObj : KeyRef<RefObject>
    {
    }

    [System.Serializable]
    public class KeyRefAudio : KeyRef<RefAudioClip>
    {
    }

    //   按理来说，这个属性是应用于域的
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class NoLabel : System.Attribute
    {
    }
}
