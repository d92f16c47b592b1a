// Stand-in for DOTween (DG.Tweening; the DOTween plugin is not available here): the base tween types.
// A Tween runs on simulated time: DOTweenRunner advances every playing tween once per Engine frame by
// Time.deltaTime (or Time.unscaledDeltaTime after SetUpdate(true)). Position = time since the delay ended;
// each loop lasts `duration`; callbacks fire as positions are crossed.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public object target;
        public object id;
        public TweenCallback onStart, onPlay, onPause, onUpdate, onStepComplete, onComplete, onKill;

        internal float duration;
        internal float delay;
        internal int loops = 1;                 // -1: forever
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;
        internal bool autoKill = true;
        internal Sequence parent;               // set once the tween is nested in a sequence

        internal bool active = true;            // false once killed
        internal bool playing = true;
        internal bool started;                  // start values taken, onStart called
        internal bool completed;
        internal float delayElapsed;
        internal float position;                // time past the delay, over all loops
        internal int completedLoops;

        protected Tween() { DOTweenRunner.Add(this); }

        public float Duration(bool includeLoops = true)
        {
            if (!includeLoops) return duration;
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        public float Elapsed(bool includeLoops = true)
        {
            if (includeLoops) return position;
            return duration <= 0f ? 0f : position - completedLoops * duration;
        }

        public int CompletedLoops() { return completedLoops; }
        public float Delay() { return delay; }
        public bool IsActive() { return active; }
        public bool IsPlaying() { return active && playing && !completed; }
        public bool IsComplete() { return completed; }

        // Loop count as a nested tween sees it (an endless tween inside a sequence plays once).
        internal int LoopsInside { get { return loops < 0 ? 1 : Math.Max(1, loops); } }
        internal float FullInside { get { return delay + duration * LoopsInside; } }

        /// <summary>Takes start values and applies the tween at loop `loop`, linear fraction `t` (0..1).</summary>
        internal abstract void Apply(int loop, float t);
        internal virtual void TakeStartValues() { }
        internal virtual bool TargetGone()
        {
            var o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        // Top-level advance by dt seconds (called by the runner).
        internal void Advance(float dt)
        {
            if (completed) return;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            GoTo(position + dt, loops);
        }

        /// <summary>Moves to `pos` (time past the delay), firing the callbacks crossed on the way.</summary>
        internal void GoTo(float pos, int loopCount)
        {
            if (!started)
            {
                started = true;
                TakeStartValues();
                Fire(onStart);
                if (!active) return;
            }
            float full = loopCount < 0 ? float.PositiveInfinity : duration * loopCount;
            if (pos < 0f) pos = 0f;
            if (pos > full) pos = full;

            if (pos < position)
            {
                // Going back (a looping sequence rewinding its children): just apply, no callbacks.
                position = pos;
                completed = false;
                completedLoops = duration > 0f ? (int)Math.Min(Math.Floor(pos / duration), Math.Max(0, loopCount - 1)) : 0;
                ApplyAt(pos, loopCount);
                return;
            }

            if (duration <= 0f)
            {
                position = 0f;
                Apply(0, 1f);
                completedLoops = Math.Max(1, loopCount);
                Fire(onUpdate);
                Fire(onStepComplete);
                Finish();
                return;
            }

            // Loop ends crossed on the way.
            while ((loopCount < 0 || completedLoops < loopCount - 1) && pos >= (completedLoops + 1) * duration)
            {
                Apply(completedLoops, 1f);
                completedLoops++;
                Fire(onStepComplete);
                if (!active || !playing) { position = completedLoops * duration; return; }
            }
            position = pos;
            if (loopCount >= 0 && pos >= full)
            {
                Apply(Math.Max(0, loopCount - 1), 1f);
                completedLoops = loopCount;
                Fire(onUpdate);
                Fire(onStepComplete);
                Finish();
                return;
            }
            Apply(completedLoops, (pos - completedLoops * duration) / duration);
            Fire(onUpdate);
        }

        private void ApplyAt(float pos, int loopCount)
        {
            if (duration <= 0f) { Apply(0, pos > 0f ? 1f : 0f); return; }
            int loop = (int)Math.Floor(pos / duration);
            if (loopCount >= 0 && loop >= loopCount) { Apply(loopCount - 1, 1f); return; }
            Apply(loop, (pos - loop * duration) / duration);
        }

        private void Finish()
        {
            if (completed) return;
            completed = true;
            Fire(onComplete);
            if (autoKill && parent == null) Kill();
        }

        // Back to the start values (no callbacks); used by Restart/Rewind and by looping sequences.
        internal virtual void ResetToStart()
        {
            if (started) ApplyAt(0f, loops);
            position = 0f;
            completedLoops = 0;
            completed = false;
            delayElapsed = 0f;
        }

        internal void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogError("DOTween callback failed: " + e); }
        }

        // ---- control (DOTween has these as extension methods; members work the same for callers) ----

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && !completed && loops >= 0)
            {
                if (delayElapsed < delay) delayElapsed = delay;
                GoTo(Duration(), loops);
                if (!active) return;
            }
            active = false;
            playing = false;
            Fire(onKill);
            if (parent == null) DOTweenRunner.Remove(this);
        }

        public void Complete()
        {
            if (!active || completed || loops < 0) return;
            delayElapsed = delay;
            GoTo(Duration(), loops);
        }

        public void Pause()
        {
            if (!active || !playing) return;
            playing = false;
            Fire(onPause);
        }

        public void Play()
        {
            if (!active || playing) return;
            playing = true;
            Fire(onPlay);
        }

        public void TogglePause() { if (playing) Pause(); else Play(); }

        public void Restart(bool includeDelay = true)
        {
            if (!active) return;
            ResetToStart();
            if (!includeDelay) delayElapsed = delay;
            playing = true;
        }

        public void Rewind()
        {
            if (!active) return;
            ResetToStart();
            playing = false;
        }

        public void Goto(float to, bool andPlay = false)
        {
            if (!active) return;
            if (to < position) ResetToStart();
            delayElapsed = delay;
            GoTo(to, loops);
            playing = andPlay;
        }
    }

    /// <summary>A tween that moves one value from a start to an end.</summary>
    public abstract class Tweener : Tween
    {
        internal bool relative;
        internal bool isFrom;
    }

    /// <summary>A plain tweener over any value: a getter, a setter and an interpolation.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;      // must extrapolate past 1 (Incremental loops)
        private readonly Func<T, T, T> add;              // for SetRelative / Incremental; may be null
        private T start, end;
        internal Action beforeStart;                     // a shortcut's own start hook (not the user's OnStart)

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void TakeStartValues()
        {
            if (TargetGone()) return;
            beforeStart?.Invoke();
            start = getter();
            if (relative && add != null) end = add(start, end);
            if (isFrom) { T s = start; start = end; end = s; setter(start); }
        }

        internal override void Apply(int loop, float t)
        {
            if (TargetGone()) return;
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) t = 1f - t;
            float e = Easing.Evaluate(ease, t);
            if (loopType == LoopType.Incremental && loop > 0 && add != null) e += loop;
            setter(e == 1f ? end : e == 0f ? start : lerp(start, end, e));   // exact values at the ends
        }
    }

    /// <summary>A tween with no value of its own: an interval or a callback (in a sequence).</summary>
    internal sealed class EmptyTween : Tween
    {
        internal readonly TweenCallback call;
        internal EmptyTween(float duration, TweenCallback call) { this.duration = duration; this.call = call; }
        internal override void Apply(int loop, float t)
        {
            if (t >= 1f && call != null) Fire(call);
        }
    }
}
