// Stand-in for UnityEngine.AudioSource (Unity engine is not available here): silent; holds
// clip, volume, mute, loop; isPlaying is true from Play() until the clip's length has passed (unless looping) or Stop().
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        double m_StartedAt = -1;
        bool m_Paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time
        {
            get => m_StartedAt < 0 ? 0f : (float)(Time.s_Unscaled - m_StartedAt);
            set { if (m_StartedAt >= 0) m_StartedAt = Time.s_Unscaled - value; }
        }
        public bool isPlaying
        {
            get
            {
                if (m_StartedAt < 0 || m_Paused || clip is null || !isActiveAndEnabled) return false;
                return loop || Time.s_Unscaled - m_StartedAt < clip.length;
            }
        }
        public void Play() { m_StartedAt = Time.s_Unscaled; m_Paused = false; }
        public void Play(ulong delay) => Play();
        public void Stop() { m_StartedAt = -1; m_Paused = false; }
        public void Pause() { m_Paused = true; }

        internal override void EngineAwake()
        {
            if (playOnAwake && clip is object) Play();
        }
    }
}
