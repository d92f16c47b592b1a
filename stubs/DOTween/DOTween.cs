// Stand-in for DOTween's static entry points and tween settings (DG.Tweening; DOTween is not available
// here): DOTween.To / Sequence / Kill, DOVirtual, and the chainable Set*/On* settings.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    internal static class Lerps
    {
        internal static float F(float a, float b, float t) { return a + (b - a) * t; }
        internal static Vector2 V2(Vector2 a, Vector2 b, float t) { return new Vector2(F(a.x, b.x, t), F(a.y, b.y, t)); }
        internal static Vector3 V3(Vector3 a, Vector3 b, float t) { return new Vector3(F(a.x, b.x, t), F(a.y, b.y, t), F(a.z, b.z, t)); }
        internal static Color C(Color a, Color b, float t) { return new Color(F(a.r, b.r, t), F(a.g, b.g, t), F(a.b, b.b, t), F(a.a, b.a, t)); }
        internal static float AddF(float a, float b) { return a + b; }
        internal static Vector2 AddV2(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        internal static Vector3 AddV3(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        internal static Color AddC(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float d)
        { return new ValueTweener<float>(target, get, set, end, d, F, AddF); }
        internal static Tweener Vec2(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float d)
        { return new ValueTweener<Vector2>(target, get, set, end, d, V2, AddV2); }
        internal static Tweener Vec3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d)
        { return new ValueTweener<Vector3>(target, get, set, end, d, V3, AddV3); }
        internal static Tweener Col(object target, Func<Color> get, Action<Color> set, Color end, float d)
        { return new ValueTweener<Color>(target, get, set, end, d, C, AddC); }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return Lerps.Float(null, () => getter(), v => setter(v), endValue, duration); }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new ValueTweener<int>(null, () => getter(), v => setter(v), endValue, duration,
                (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        { return Lerps.Vec2(null, () => getter(), v => setter(v), endValue, duration); }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        { return Lerps.Vec3(null, () => getter(), v => setter(v), endValue, duration); }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        { return Lerps.Col(null, () => getter(), v => setter(v), endValue, duration); }

        public static Sequence Sequence() { return new Sequence(); }

        /// <summary>Kills every tween whose target or id is `targetOrId`; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in Snapshot())
                if (t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) { t.Kill(complete); n++; }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in Snapshot()) if (t.active) { t.Kill(complete); n++; }
            return n;
        }

        public static int Complete(object targetOrId)
        {
            int n = 0;
            foreach (var t in Snapshot())
                if (t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) { t.Complete(); n++; }
            return n;
        }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (var t in Snapshot())
                if (t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) { t.Pause(); n++; }
            return n;
        }

        public static int Play(object targetOrId)
        {
            int n = 0;
            foreach (var t in Snapshot())
                if (t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) { t.Play(); n++; }
            return n;
        }

        public static bool IsTweening(object targetOrId)
        {
            foreach (var t in Snapshot())
                if (t.IsPlaying() && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) return true;
            return false;
        }

        /// <summary>Number of live top-level tweens (a stand-in hook for tests).</summary>
        public static int TotalActiveTweens() { return Snapshot().Length; }

        private static Tween[] Snapshot()
        {
            var list = new System.Collections.Generic.List<Tween>();
            foreach (var t in DOTweenRunner.All) if (t.active) list.Add(t);
            return list.ToArray();
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new EmptyTween(0f, null) { delay = delay, unscaled = ignoreTimeScale };
            t.onComplete = callback;
            return t;
        }

        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float v = from;
            return Lerps.Float(null, () => v, x => { v = x; onVirtualUpdate?.Invoke(x); }, to, duration);
        }
    }

    /// <summary>The chainable settings (DOTween's TweenSettingsExtensions).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return SetLoops(t, loops, t.loopType); }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            t.loopType = loopType;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (!t.started) t.delay = Math.Max(0f, delay); return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        { t.unscaled = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t is Tweener tw && !t.started) tw.relative = isRelative;
            return t;
        }
        public static T From<T>(this T t) where T : Tweener { if (!t.started) t.isFrom = true; return t; }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween { t.onPause = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
    }
}
