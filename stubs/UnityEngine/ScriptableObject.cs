// Stand-in for UnityEngine.ScriptableObject (Unity engine is not available here): a data object; CreateInstance
// calls its Awake/OnEnable if it has them. Resources.Load fills game subclasses from Resources/<path>.json.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            so.EngineCreated();
            return so;
        }
        public static ScriptableObject CreateInstance(string className)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(className);
                if (t != null && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
            }
            return null;
        }

        internal void EngineCreated()
        {
            Call("Awake");
            Call("OnEnable");
        }
        internal void Call(string method)
        {
            for (var c = GetType(); c != null && c != typeof(ScriptableObject); c = c.BaseType)
            {
                var mi = c.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (mi != null)
                {
                    try { mi.Invoke(this, null); }
                    catch (TargetInvocationException e) { Engine.LogException(e.InnerException ?? e); }
                    return;
                }
            }
        }
    }
}
