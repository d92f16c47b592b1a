// Stand-in for UnityEngine.Object (Unity engine is not available here): name, "fake null" once destroyed,
// Instantiate (hierarchy clone as Unity does it, see ObjectCloner.cs), Destroy at the end of the frame, Find helpers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{

    public class Object
    {
        static int s_NextId = 1;
        readonly int m_InstanceId = s_NextId++;
        string m_Name = "";
        internal bool m_Destroyed;        // gone: compares equal to null
        internal bool m_BeingDestroyed;   // OnDisable/OnDestroy running (or destroy pending this frame for lifecycle purposes)

        public string name
        {
            get => GetNameInternal();
            set => SetNameInternal(value);
        }
        internal virtual string GetNameInternal() => m_Name;
        internal virtual void SetNameInternal(string value) { m_Name = value ?? ""; }

        public override string ToString() => (this ? name : "null") + " (" + GetType().FullName + ")";

        // ---- "fake null" ----
        static bool IsNullish(Object o) => o is null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNullish(a), bn = IsNullish(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNullish(o);
        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            if (other is null) return m_Destroyed;
            return false;
        }
        public override int GetHashCode() => m_InstanceId;

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => ObjectCloner.Instantiate(original, null, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => ObjectCloner.Instantiate(original, parent, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => ObjectCloner.Instantiate(original, parent, instantiateInWorldSpace, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => ObjectCloner.Instantiate(original, null, true, true, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => ObjectCloner.Instantiate(original, parent, true, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)ObjectCloner.Instantiate(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)ObjectCloner.Instantiate(original, parent, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)ObjectCloner.Instantiate(original, parent, worldPositionStays, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)ObjectCloner.Instantiate(original, null, true, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)ObjectCloner.Instantiate(original, parent, true, true, position, rotation);

        // ---- Destroy ----
        /// <summary>Destroys at the end of the current frame (or after t seconds of scaled time): OnDisable/OnDestroy, then it compares equal to null.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNullish(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }
        /// <summary>
        /// The body is empty in this stub, so nothing changes; Unity instead keeps the object, with
        /// its hierarchy, alive when another scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (var o in Engine.FindObjects(type, includeInactive)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.FindObjects(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] FindObjectsOfType(Type type) => new List<Object>(Engine.FindObjects(type, false)).ToArray();
    }
}
