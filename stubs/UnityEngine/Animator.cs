// Stand-in for UnityEngine.Animator (Unity engine is not available here): one layer of named states. Play(state)
// restarts that state; normalizedTime grows with scaled time x speed / the state's length (Animator.SetStateLength,
// 1 s by default) and keeps growing past 1 (loops); animation events (Animator.AddEvent) are delivered with
// SendMessage to the animator's GameObject each time they are crossed. Parameters are stored.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_NormalizedTime, m_Length, m_Speed;
        internal bool m_Loop;
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
        public float speed => m_Speed;
        public bool loop => m_Loop;
        public bool IsName(string name) => name == m_Name || name == "Base Layer." + m_Name;
    }

    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public class Animator : Behaviour
    {
        sealed class AnimEvent { public float time; public string method; public object arg; }

        readonly Dictionary<string, float> m_Lengths = new Dictionary<string, float>();
        readonly HashSet<string> m_NoLoop = new HashSet<string>();
        readonly Dictionary<string, List<AnimEvent>> m_Events = new Dictionary<string, List<AnimEvent>>();
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        readonly Dictionary<int, string> m_Hashes = new Dictionary<int, string>();
        string m_State = "";
        float m_Time;
        int m_PlayVersion;

        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        /// <summary>Stand-in: the current state's name.</summary>
        public string currentState => m_State;

        // ---- stand-in hooks (set by the scene code) ----
        /// <summary>Stand-in hook: length in seconds of a state (default 1 s); loop=false fires its events only in the first cycle.</summary>
        public void SetStateLength(string state, float seconds, bool loop = true)
        {
            m_Lengths[state] = seconds > 0f ? seconds : 0.0001f;
            if (loop) m_NoLoop.Remove(state); else m_NoLoop.Add(state);
            Remember(state);
        }
        /// <summary>Stand-in hook: an animation event: at `normalizedTime` of `state`, SendMessage(method, arg) to this GameObject.</summary>
        public void AddEvent(string state, float normalizedTime, string method, object arg = null)
        {
            if (!m_Events.TryGetValue(state, out var l)) m_Events[state] = l = new List<AnimEvent>();
            l.Add(new AnimEvent { time = normalizedTime, method = method, arg = arg });
            l.Sort((a, b) => a.time.CompareTo(b.time));
            Remember(state);
        }
        public float GetStateLength(string state) => m_Lengths.TryGetValue(state, out var l) ? l : 1f;
        void Remember(string state) => m_Hashes[StringToHash(state)] = state;

        // ---- playing ----
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == null) return;
            int dot = stateName.LastIndexOf('.');
            if (dot >= 0) stateName = stateName.Substring(dot + 1);
            Remember(stateName);
            m_State = stateName;
            m_Time = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;
            m_PlayVersion++;
        }
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer, float normalizedTime = float.NegativeInfinity)
        {
            if (m_Hashes.TryGetValue(stateNameHash, out var n)) Play(n, layer, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo
        {
            m_Name = m_State, m_NormalizedTime = m_Time, m_Length = GetStateLength(m_State), m_Speed = speed, m_Loop = !m_NoLoop.Contains(m_State),
        };

        /// <summary>Advances the current state by deltaTime (scaled by speed) and fires the events crossed; Update(0) only applies a Play.</summary>
        public void Update(float deltaTime) => Advance(deltaTime);

        internal override bool EngineTicks => true;
        internal override void EngineTick(float dt) => Advance(updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt);

        void Advance(float dt)
        {
            if (string.IsNullOrEmpty(m_State) || dt == 0f || speed == 0f) return;
            float len = GetStateLength(m_State);
            float from = m_Time;
            float to = from + dt * speed / len;
            m_Time = to;
            if (to <= from || !m_Events.TryGetValue(m_State, out var events) || events.Count == 0) return;
            int version = m_PlayVersion;
            bool loop = !m_NoLoop.Contains(m_State);
            int firstCycle = (int)Math.Floor(from);
            int lastCycle = (int)Math.Floor(to);
            for (int k = Math.Max(0, firstCycle); k <= lastCycle; k++)
            {
                if (!loop && k > 0) break;
                foreach (var e in events.ToArray())
                {
                    float at = k + e.time;
                    if (at < from || at >= to) continue;
                    if (gameObject != null) gameObject.SendMessage(e.method, e.arg, SendMessageOptions.RequireReceiver);
                    if (version != m_PlayVersion || m_Destroyed || !m_EnableCalled) return;   // state changed by the receiver
                }
            }
        }

        // ---- parameters ----
        public void SetFloat(string name, float value) => m_Params[name] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => m_Params[name] = value;
        public void SetFloat(int id, float value) => SetFloat(id.ToString(), value);
        public float GetFloat(string name) => m_Params.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public float GetFloat(int id) => GetFloat(id.ToString());

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }
    }
}
