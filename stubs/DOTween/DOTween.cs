// Stand-in for DOTween's static entry points and tween settings (DG.Tweening; DOTween is not available
// here): DOTween.To, the chainable settings SetLoops / SetUpdate / OnUpdate / OnStepComplete, and Kill.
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
        internal static Vector3 V3(Vector3 a, Vector3 b, float t) { return new Vector3(F(a.x, b.x, t), F(a.y, b.y, t), F(a.z, b.z, t)); }

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float d)
        { return new ValueTweener<float>(target, get, set, end, d, F); }
        internal static Tweener Vec3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d)
        { return new ValueTweener<Vector3>(target, get, set, end, d, V3); }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        { return Lerps.Float(null, () => getter(), v => setter(v), endValue, duration); }
    }

    /// <summary>The chainable settings (DOTween's TweenSettingsExtensions).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            return t;
        }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
    }

    /// <summary>The tween controls (DOTween's TweenExtensions).</summary>
    public static class TweenExtensions
    {
        /// <summary>
        /// DOTween's Kill also takes an optional flag to complete the tween first; this one has
        /// none and only stops the tween where it is.
        /// </summary>
        public static void Kill(this Tween t) { t.Kill(); }
    }
}
