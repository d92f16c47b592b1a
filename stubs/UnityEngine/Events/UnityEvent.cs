// Stand-in for UnityEngine.Events (UnityAction delegates and UnityEvent); the Unity engine is not available here.
// A UnityEvent calls its persistent listeners (what the Unity inspector wires: a target object and a method
// name, kept as data so that Instantiate points them at the clone) and then its runtime listeners (AddListener,
// plain delegates, not cloned), each in the order added.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    /// <summary>An inspector-wired call: a method of a UnityEngine.Object, by name.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    /// <summary>Shared listener lists of the UnityEvent variants.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        private List<PersistentCall> persistent { get { return m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>()); } }

        // Stand-in hook, in place of wiring in the inspector: `call` must be a method of a UnityEngine.Object
        // (e.g. a component's public method), so that clones of the object call their own twin.
        protected void AddPersistent(Delegate call)
        {
            var target = call == null ? null : call.Target as Object;
            if (ReferenceEquals(target, null))
                throw new ArgumentException("a persistent listener must be a method of a UnityEngine.Object, not a lambda or static method");
            persistent.Add(new PersistentCall { target = target, methodName = call.Method.Name });
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (var pc in persistent.ToArray())
            {
                if (pc == null || pc.target == null || string.IsNullOrEmpty(pc.methodName)) continue;
                MethodInfo m = FindMethod(pc.target.GetType(), pc.methodName, args);
                if (m == null) throw new MissingMethodException(pc.target.GetType().Name, pc.methodName);
                try { m.Invoke(pc.target, m.GetParameters().Length == 0 ? null : args); }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            MethodInfo none = null;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && none == null) none = m;
                    if (ps.Length != args.Length) continue;
                    bool ok = true;
                    for (int i = 0; i < ps.Length && ok; i++)
                        ok = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                    if (ok) return m;
                }
            }
            return none;
        }
        // Listeners added from code are runtime listeners: like Unity, a clone (Instantiate) does not get them.
        [NonSerialized] private List<Delegate> calls;

        private List<Delegate> listeners { get { return calls ?? (calls = new List<Delegate>()); } }

        protected void Add(Delegate d) { if (d != null) listeners.Add(d); }

        protected void Remove(Delegate d)
        {
            int i = listeners.IndexOf(d);
            if (i >= 0) listeners.RemoveAt(i);
        }

        // A copy, so that listeners may add or remove listeners while being called.
        protected Delegate[] Snapshot() { return listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent(new object[] { arg0, arg1 });
            foreach (var d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}
