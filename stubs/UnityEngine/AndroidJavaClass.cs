// Stand-in for UnityEngine.AndroidJavaClass (no Android runtime here): a handle on a Java class by name
// whose static calls are handed to the in-memory SDK stand-in, Android.XsBusiSdk.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
            Android.XsBusiSdk.Open(className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Android.XsBusiSdk.CallStatic(className, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object result = Android.XsBusiSdk.CallStatic(className, methodName, args);
            if (result == null) return default(T);
            if (result is T same) return same;
            return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
