// Stand-in for the Unity engine's Android bridge (AndroidJavaObject, AndroidJavaClass): no Java here. Every call is
// recorded in AndroidJavaObject.Calls (class, method, arguments), static calls also written to standard output,
// and answers a default value or a fresh object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static readonly List<(string className, string method, object[] args)> Calls = new List<(string, string, object[])>();
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Calls.Add((className, "<init>", args)); }

        T Answer<T>(string method, object[] args)
        {
            Calls.Add((className, method, args));
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + method) : default;
        }
        public T Call<T>(string method, params object[] args) => Answer<T>(method, args);
        public void CallStatic(string method, params object[] args)
        {
            Debug.Log("[Android] " + className + "." + method + "(" + string.Join(", ", Array.ConvertAll(args, a => a ?? "null")) + ")");
            Answer<object>(method, args);
        }
        public T CallStatic<T>(string method, params object[] args) => Answer<T>(method, args);
        public T GetStatic<T>(string field) => Answer<T>(field, new object[0]);
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
