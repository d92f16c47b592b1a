// Stand-in for UnityEngine.AudioSource / AudioListener (Unity engine is not available here): silent; holds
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
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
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
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { m_StartedAt = -1; m_Paused = false; }
        public void Pause() { m_Paused = true; }
        public void UnPause() { m_Paused = false; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }

        internal override void EngineAwake()
        {
            if (playOnAwake && clip is object) Play();
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
