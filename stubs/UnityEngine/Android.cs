// Stand-in for UnityEngine's Android bridge types. This player is not Android: there is no Java side to call.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) => throw new NotSupportedException("No Java runtime: " + methodName);
        public T Call<T>(string methodName, params object[] args) => throw new NotSupportedException("No Java runtime: " + methodName);
        public T Get<T>(string fieldName) => throw new NotSupportedException("No Java runtime: " + fieldName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw new NotSupportedException("No Java runtime: " + className);

        public T GetStatic<T>(string fieldName) => throw new NotSupportedException("No Java runtime: " + fieldName);
    }
}
