// Stand-in for UnityEngine.Playables (Unity engine is not available here): PlayableDirector plays a timeline of
// `duration` seconds (scaled time) and then raises `stopped`; nothing is animated.
using System;
using UnityEngine;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }

    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 1.0;
    }

    public class PlayableDirector : Behaviour
    {
        public PlayableAsset playableAsset { get; set; }
        public double duration { get; set; } = 1.0;
        public double time { get; set; }
        public double initialTime { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public bool playOnAwake { get; set; } = true;
        public PlayState state { get; private set; } = PlayState.Paused;
        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public void Play() { time = initialTime; state = PlayState.Playing; played?.Invoke(this); }
        public void Play(PlayableAsset asset) { playableAsset = asset; if (asset != null) duration = asset.duration; Play(); }
        public void Pause() { state = PlayState.Paused; paused?.Invoke(this); }
        public void Resume() { state = PlayState.Playing; }
        public void Stop() { bool was = state == PlayState.Playing; state = PlayState.Paused; time = 0; if (was) stopped?.Invoke(this); }
        public void Evaluate() { }
        public void RebuildGraph() { }

        internal override void EngineAwake() { if (playOnAwake) Play(); }
        internal override bool EngineTicks => true;
        internal override void EngineTick(float dt)
        {
            if (state != PlayState.Playing) return;
            time += timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : dt;
            if (time < duration) return;
            if (extrapolationMode == DirectorWrapMode.Loop) { time -= duration; return; }
            if (extrapolationMode == DirectorWrapMode.Hold) { time = duration; return; }
            Stop();
        }
    }
}
