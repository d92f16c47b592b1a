// Stand-in for DOTween (DG.Tweening; the DOTween plugin is not available here): the base tween types.
// A Tween runs on simulated time: DOTweenRunner advances every playing tween once per Engine frame by
// Time.deltaTime (or Time.unscaledDeltaTime after SetUpdate(true)). Position = time since the start;
// each loop lasts `duration`; callbacks fire as positions are crossed.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public object target;
        public TweenCallback onUpdate, onStepComplete;

        internal float duration;
        internal int loops = 1;                 // -1: forever
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;

        internal bool active = true;            // false once killed
        internal bool started;                  // start values taken
        internal bool completed;
        internal float position;                // time since the start, over all loops
        internal int completedLoops;

        protected Tween() { DOTweenRunner.Add(this); }

        /// <summary>Takes start values and applies the tween at loop `loop`, linear fraction `t` (0..1).</summary>
        internal abstract void Apply(int loop, float t);
        internal virtual void TakeStartValues() { }
        internal virtual bool TargetGone()
        {
            var o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        // Advance by dt seconds (called by the runner).
        internal void Advance(float dt)
        {
            if (completed) return;
            GoTo(position + dt, loops);
        }

        /// <summary>Moves to `pos` (time since the start), firing the callbacks crossed on the way.</summary>
        internal void GoTo(float pos, int loopCount)
        {
            if (!started)
            {
                started = true;
                TakeStartValues();
            }
            float full = loopCount < 0 ? float.PositiveInfinity : duration * loopCount;
            if (pos < 0f) pos = 0f;
            if (pos > full) pos = full;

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
                if (!active) { position = completedLoops * duration; return; }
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

        private void Finish()
        {
            if (completed) return;
            completed = true;
            Kill();
        }

        internal void Fire(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); }
            catch (Exception e) { Debug.LogError("DOTween callback failed: " + e); }
        }

        internal void Kill()
        {
            if (!active) return;
            active = false;
            DOTweenRunner.Remove(this);
        }
    }

    /// <summary>A tween that moves one value from a start to an end.</summary>
    public abstract class Tweener : Tween
    {
    }

    /// <summary>A plain tweener over any value: a getter, a setter and an interpolation.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private T start, end;
        internal Action beforeStart;                     // a shortcut's own start hook

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T end, float duration,
            Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void TakeStartValues()
        {
            if (TargetGone()) return;
            beforeStart?.Invoke();
            start = getter();
        }

        internal override void Apply(int loop, float t)
        {
            if (TargetGone()) return;
            float e = Easing.Evaluate(ease, t);
            setter(e == 1f ? end : e == 0f ? start : lerp(start, end, e));   // exact values at the ends
        }
    }
}
