// Stand-in for DOTween's shortcut methods (DG.Tweening; DOTween is not available here): DOMove, DOScale,
// DOFade, DOText... on the stand-in Unity types. Each makes a tweener whose target is the component, so
// a destroyed target stops it. Start values are read when the tween starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        { return Lerps.Vec3(t, () => t.position, v => t.position = v, endValue, duration); }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        { return Lerps.Vec3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration); }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        { return Lerps.Float(t, () => t.localPosition.x, v => { var p = t.localPosition; t.localPosition = new Vector3(v, p.y, p.z); }, endValue, duration); }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        { return Lerps.Float(t, () => t.localPosition.y, v => { var p = t.localPosition; t.localPosition = new Vector3(p.x, v, p.z); }, endValue, duration); }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        { return Lerps.Vec3(t, () => t.localScale, v => t.localScale = v, endValue, duration); }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        { return DOScale(t, new Vector3(endValue, endValue, endValue), duration); }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        { return Lerps.Vec3(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration); }

        // ---- CanvasGroup, Graphic, Text ----
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        { return Lerps.Float(g, () => g.alpha, v => g.alpha = v, endValue, duration); }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return Lerps.Float(g, () => g.color.a, v => { var c = g.color; g.color = new Color(c.r, c.g, c.b, v); }, endValue, duration);
        }

        /// <summary>Types `endValue` out: the first n of its characters replace the start text's first n.</summary>
        public static Tweener DOText(this Text text, string endValue, float duration)
        {
            endValue = endValue ?? "";
            string start = "";
            var tw = new ValueTweener<float>(text, () => 0f, f =>
            {
                int n = (int)Math.Round(Math.Clamp(f, 0f, 1f) * endValue.Length);
                text.text = endValue.Substring(0, n) + (start.Length > n ? start.Substring(n) : "");
            }, 1f, duration, Lerps.F);
            tw.beforeStart = () => start = text.text ?? "";
            tw.ease = Ease.Linear;
            return tw;
        }
    }
}
