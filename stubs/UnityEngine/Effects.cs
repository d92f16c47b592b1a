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
        public int particleCount => 0;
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
        public void Pause() => isPaused = true;
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Emit(int count) { }
        IEnumerable<ParticleSystem> Children()
        {
            if (gameObject == null) yield break;
            foreach (var p in gameObject.GetComponentsInChildren<ParticleSystem>(true)) if (p != this) yield return p;
        }

        public MainModule main => new MainModule(this);
        public struct MainModule
        {
            readonly ParticleSystem m_Owner;
            internal MainModule(ParticleSystem o) { m_Owner = o; }
            public float duration { get => m_Owner.m_Duration; set => m_Owner.m_Duration = value; }
            public bool loop { get => m_Owner.m_Loop; set => m_Owner.m_Loop = value; }
            public float simulationSpeed { get => m_Owner.m_Speed; set => m_Owner.m_Speed = value; }
            public float startSizeMultiplier { get => m_Owner.m_SizeMul; set => m_Owner.m_SizeMul = value; }
            public float startSpeedMultiplier { get; set; }
            public float startLifetimeMultiplier { get; set; }
            public bool playOnAwake { get; set; }
            public ParticleSystemScalingMode scalingMode { get => m_Owner.m_Scaling; set => m_Owner.m_Scaling = value; }
        }
        internal float m_Duration = 5f, m_Speed = 1f, m_SizeMul = 1f;
        internal bool m_Loop = true;
        internal ParticleSystemScalingMode m_Scaling;
    }

    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>Legacy Animation component: records the clip played.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        readonly List<string> m_Clips = new List<string>();
        string m_Playing;
        double m_StartedAt;
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        /// <summary>Name of the clip played last (stand-in).</summary>
        public string playingClip => m_Playing;
        public bool isPlaying => m_Playing != null && isActiveAndEnabled && (Time.s_Time - m_StartedAt) < 1.0;
        public bool Play() { m_Playing = clip != null ? clip.name : "default"; m_StartedAt = Time.s_Time; return true; }
        public bool Play(string animation) { m_Playing = animation; m_StartedAt = Time.s_Time; return true; }
        public bool Play(string animation, PlayMode mode) => Play(animation);
        public bool Play(PlayMode mode) => Play();
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public bool IsPlaying(string name) => isPlaying && m_Playing == name;
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        public void AddClip(AnimationClip c, string newName) { if (!m_Clips.Contains(newName)) m_Clips.Add(newName); }
        public IEnumerator GetEnumerator() => m_Clips.GetEnumerator();
    }
}
