// Stand-in for UnityEngine.MonoBehaviour (Unity engine is not available here): the game's message methods
// (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit; public or
// not) are found by reflection (cached per type) and called by the stand-in loop (Engine.cs); coroutines; Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal Action m_Update, m_LateUpdate, m_FixedUpdate;
        internal MessageMethods m_Methods;

        internal MessageMethods Methods => m_Methods ??= MessageMethods.For(GetType());

        internal override void EngineAwake()
        {
            var m = Methods;
            if (m.Update != null) m_Update = (Action)Delegate.CreateDelegate(typeof(Action), this, m.Update);
            if (m.LateUpdate != null) m_LateUpdate = (Action)Delegate.CreateDelegate(typeof(Action), this, m.LateUpdate);
            if (m.FixedUpdate != null) m_FixedUpdate = (Action)Delegate.CreateDelegate(typeof(Action), this, m.FixedUpdate);
            Engine.RegisterBehaviour(this);
            Engine.CallMessage(this, m.Awake);
        }
        internal override void EngineOnEnable() => Engine.CallMessage(this, Methods.OnEnable);
        internal override void EngineOnDisable() => Engine.CallMessage(this, Methods.OnDisable);
        internal override void EngineOnDestroy() => Engine.CallMessage(this, Methods.OnDestroy);
        internal override void EngineGoInactive() => StopAllCoroutines();

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutineNamed(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var mi = MessageMethods.Find(GetType(), methodName, value != null ? 1 : 0);
            if (mi == null || !typeof(IEnumerator).IsAssignableFrom(mi.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            var args = mi.GetParameters().Length == 1 ? new[] { value } : null;
            return StartCoroutineNamed((IEnumerator)mi.Invoke(this, args), methodName);
        }
        internal Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.IsLive || m_Destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            m_Coroutines.Add(co);
            Engine.RegisterCoroutine(co);
            co.Advance();
            return co;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            foreach (var co in m_Coroutines.ToArray()) if (ReferenceEquals(co.m_Root, routine)) StopOne(co);
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            if (m_Coroutines.Contains(routine)) StopOne(routine);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var co in m_Coroutines.ToArray()) if (co.m_MethodName == methodName) StopOne(co);
        }
        public void StopAllCoroutines()
        {
            if (m_Coroutines.Count == 0) return;
            // Invoke runs here as a coroutine named "__invoke__" plus the method name, so stopping
            // all coroutines also cancels pending Invoke calls. Unity keeps Invoke apart from
            // coroutines and leaves those calls running.
            foreach (var co in m_Coroutines.ToArray()) co.Stop();
            m_Coroutines.Clear();
        }
        void StopOne(Coroutine co) { co.Stop(); m_Coroutines.Remove(co); }
        internal void ForgetCoroutine(Coroutine co) => m_Coroutines.Remove(co);

        // ---- Invoke (scaled time, by method name) ----
        public void Invoke(string methodName, float time) => StartInvoke(methodName, time, -1f);
        void StartInvoke(string methodName, float time, float repeat)
        {
            var mi = MessageMethods.Find(GetType(), methodName, 0);
            if (mi == null) { Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called."); return; }
            StartCoroutineNamed(InvokeRoutine(mi, time, repeat), "__invoke__" + methodName);
        }
        IEnumerator InvokeRoutine(MethodInfo mi, float time, float repeat)
        {
            if (time > 0f) yield return new WaitForSeconds(time); else yield return null;
            while (true)
            {
                if (isActiveAndEnabled || repeat < 0f) Engine.CallMessage(this, mi);
                if (repeat < 0f) yield break;
                if (repeat > 0f) yield return new WaitForSeconds(repeat); else yield return null;
            }
        }
    }

    /// <summary>Per-type cache of the message methods (stand-in internals).</summary>
    internal sealed class MessageMethods
    {
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit;
        static readonly Dictionary<Type, MessageMethods> s_Cache = new Dictionary<Type, MessageMethods>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Find = new Dictionary<(Type, string, int), MethodInfo>();

        public static MessageMethods For(Type t)
        {
            if (s_Cache.TryGetValue(t, out var m)) return m;
            m = new MessageMethods
            {
                Awake = Lookup(t, "Awake"), OnEnable = Lookup(t, "OnEnable"), Start = Lookup(t, "Start"),
                Update = Lookup(t, "Update"), LateUpdate = Lookup(t, "LateUpdate"), FixedUpdate = Lookup(t, "FixedUpdate"),
                OnDisable = Lookup(t, "OnDisable"), OnDestroy = Lookup(t, "OnDestroy"), OnApplicationQuit = Lookup(t, "OnApplicationQuit"),
            };
            if (m.Update != null && m.Update.ReturnType != typeof(void)) m.Update = null;
            if (m.LateUpdate != null && m.LateUpdate.ReturnType != typeof(void)) m.LateUpdate = null;
            if (m.FixedUpdate != null && m.FixedUpdate.ReturnType != typeof(void)) m.FixedUpdate = null;
            s_Cache[t] = m;
            return m;
        }

        static MethodInfo Lookup(Type t, string name)
        {
            for (var c = t; c != null && c != typeof(MonoBehaviour) && c != typeof(Behaviour) && c != typeof(Component); c = c.BaseType)
            {
                foreach (var mi in c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition && !mi.IsAbstract) return mi;
            }
            return null;
        }

        /// <summary>Method by name for SendMessage/Invoke: prefers `preferParams` parameters (0 or 1), else the other.</summary>
        public static MethodInfo Find(Type t, string name, int preferParams)
        {
            var key = (t, name, preferParams);
            if (s_Find.TryGetValue(key, out var r)) return r;
            MethodInfo other = null;
            for (var c = t; c != null && c != typeof(object) && r == null; c = c.BaseType)
            {
                foreach (var mi in c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition || mi.IsAbstract) continue;
                    int n = mi.GetParameters().Length;
                    if (n == preferParams) { r = mi; break; }
                    if (n <= 1 && other == null) other = mi;
                }
            }
            r ??= other;
            s_Find[key] = r;
            return r;
        }
    }
}
