// Stand-in for DOTween's update loop (DG.Tweening; DOTween is not available here). Every live
// tween is advanced once per Engine frame from Engine.OnFrame (hooked on first use); Engine.OnReset kills
// them all. A tween whose target object was destroyed stops silently.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class DOTweenRunner
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        internal static void Add(Tween t)
        {
            Hook();
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        private static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Engine.OnFrame += Tick;
            Engine.OnReset += Clear;
        }

        internal static void Clear()
        {
            foreach (var t in tweens.ToArray()) t.active = false;
            tweens.Clear();
        }

        private static void Tick()
        {
            if (tweens.Count == 0) return;
            float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.TargetGone()) { t.active = false; tweens.Remove(t); continue; }
                t.Advance(t.unscaled ? unscaled : scaled);
            }
        }
    }
}
