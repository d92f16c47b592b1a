// Stand-in for Unity's coroutine types (Unity engine is not available here): Coroutine, YieldInstruction,
// WaitForSeconds (scaled time), WaitForSecondsRealtime and
// CustomYieldInstruction. The engine loop (Engine.cs) resumes them; nested IEnumerators run inline.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
        internal virtual void OnYielded() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        double m_Until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        internal override void OnYielded() { m_Until = Time.s_Unscaled + waitTime; }
        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0) m_Until = Time.s_Unscaled + waitTime;
                if (Time.s_Unscaled + 1e-6 >= m_Until) { m_Until = -1; return false; }
                return true;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { NextFrame, Seconds, Custom, Other }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        Wait m_Wait;
        int m_YieldFrame;
        double m_Until;
        CustomYieldInstruction m_Custom;
        Coroutine m_Other;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            m_Owner = owner; m_Root = root; m_MethodName = methodName;
            m_Stack.Push(root);
        }

        internal void Stop() { m_Done = true; m_Stack.Clear(); }

        internal bool IsDue()
        {
            if (m_Done) return false;
            switch (m_Wait)
            {
                case Wait.NextFrame: return Engine.FrameCount > m_YieldFrame;
                case Wait.Seconds: return Engine.FrameCount > m_YieldFrame && Time.s_Time + 1e-6 >= m_Until;
                case Wait.Custom: return Engine.FrameCount > m_YieldFrame && !m_Custom.keepWaiting;
                case Wait.Other: return m_Other.m_Done;
            }
            return false;
        }

        /// <summary>Runs until the next yield that waits (nested IEnumerators inline).</summary>
        internal void Advance()
        {
            while (!m_Done)
            {
                var top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); Finish(); return; }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Finish(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_YieldFrame = Engine.FrameCount;
                switch (y)
                {
                    case null: m_Wait = Wait.NextFrame; break;
                    case WaitForSeconds w: m_Wait = Wait.Seconds; m_Until = Time.s_Time + w.m_Seconds; break;
                    case CustomYieldInstruction c: m_Wait = Wait.Custom; m_Custom = c; c.OnYielded(); break;
                    case Coroutine co when !co.m_Done: m_Wait = Wait.Other; m_Other = co; break;
                    case Coroutine _: continue; // already finished: go on at once
                    default: m_Wait = Wait.NextFrame; break;
                }
                return;
            }
        }

        void Finish()
        {
            m_Done = true;
            m_Stack.Clear();
        }
    }
}
