// Stand-in for UnityEngine.ParticleSystem and the legacy UnityEngine.Animation component (Unity engine is not
// available here): Play/Stop only record that they play (and what); nothing is simulated or drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_Playing;
        public bool isPlaying => m_Playing && gameObject != null && gameObject.activeInHierarchy;
        public bool isStopped => !m_Playing;
        public bool isPaused { get; private set; }
        public float time { get; set; }
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            m_Playing = true; isPaused = false;
            if (withChildren) foreach (var p in Children()) p.m_Playing = true;
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren) foreach (var p in Children()) p.m_Playing = false;
        }
        /// <summary>
        /// Paused systems still report isPlaying here; Unity reports false.
        /// </summary>
        public void Pause() => isPaused = true;
        /// <summary>
        /// Empty here; Unity's Clear removes the live particles.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
        IEnumerable<ParticleSystem> Children()
        {
            if (gameObject == null) yield break;
            foreach (var p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p;
        }
    }

    /// <summary>Legacy Animation component: records the clip played.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<string> m_Clips = new List<string>();
        string m_Playing;
        double m_StartedAt;
        public AnimationClip clip { get; set; }
        /// <summary>
        /// True for 1 s after Play, whatever the clip length, unlike Unity.
        /// </summary>
        public bool isPlaying => m_Playing != null && isActiveAndEnabled && (Time.s_Time - m_StartedAt) < 1.0;
        public bool Play() { m_Playing = clip != null ? clip.name : "default"; m_StartedAt = Time.s_Time; return true; }
        public bool Play(string animation) { m_Playing = animation; m_StartedAt = Time.s_Time; return true; }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        public IEnumerator GetEnumerator() => m_Clips.GetEnumerator();
    }
}
