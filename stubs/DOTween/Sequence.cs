// Stand-in for DOTween's Sequence (DG.Tweening; DOTween is not available here): a tween made of other
// tweens placed on its own timeline (Append/Join/Insert, intervals and callbacks). Nested tweens are taken
// out of the runner and moved by the sequence.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public Tween tween;
            public float at;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastAppendAt;   // start of the last appended item (for Join)

        internal Sequence() { ease = Ease.Linear; }

        private Sequence Place(Tween t, float at)
        {
            if (t == null || t.parent != null || !t.active) return this;
            DOTweenRunner.Remove(t);
            t.parent = this;
            items.Add(new Item { tween = t, at = at });
            duration = Math.Max(duration, at + t.FullInside);
            return this;
        }

        public Sequence Append(Tween t) { float at = duration; lastAppendAt = at; return Place(t, at); }
        public Sequence Join(Tween t) { return Place(t, lastAppendAt); }
        public Sequence Insert(float atPosition, Tween t) { return Place(t, atPosition); }

        public Sequence Prepend(Tween t)
        {
            if (t == null || t.parent != null || !t.active) return this;
            float shift = t.FullInside;
            foreach (var i in items) i.at += shift;
            lastAppendAt = 0f;
            duration += shift;
            items.Insert(0, new Item { tween = t, at = 0f });
            DOTweenRunner.Remove(t);
            t.parent = this;
            return this;
        }

        public Sequence AppendInterval(float interval) { duration += Math.Max(0f, interval); return this; }

        public Sequence PrependInterval(float interval)
        {
            interval = Math.Max(0f, interval);
            foreach (var i in items) i.at += interval;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }
        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            return Place(new EmptyTween(0f, callback), atPosition);
        }

        internal override bool TargetGone() { return false; }

        private int appliedLoop;

        internal override void Apply(int loop, float t)
        {
            if (loop != appliedLoop && loopType != LoopType.Yoyo)
            {
                // A new Restart/Incremental loop: every nested tween starts over (its callbacks fire again).
                for (int k = items.Count - 1; k >= 0; k--)
                    if (items[k].tween.started) items[k].tween.ResetToStart();
            }
            appliedLoop = loop;
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) t = 1f - t;
            float local = Easing.Evaluate(ease, t) * duration;
            foreach (var i in items.ToArray())
            {
                Tween c = i.tween;
                if (!c.active) continue;
                float childLocal = local - i.at;
                if (childLocal < 0f)
                {
                    if (c.started && (c.position > 0f || c.completed)) c.ResetToStart();
                    continue;
                }
                float inner = Math.Min(childLocal, c.FullInside) - c.delay;
                if (inner < 0f) continue;
                if (c.completed && inner >= c.position) continue;
                c.GoTo(inner, c.LoopsInside);
            }
        }

        internal override void ResetToStart()
        {
            for (int k = items.Count - 1; k >= 0; k--)
                if (items[k].tween.started) items[k].tween.ResetToStart();
            appliedLoop = 0;
            position = 0f;
            completedLoops = 0;
            completed = false;
            delayElapsed = 0f;
        }
    }
}
