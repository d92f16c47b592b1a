// Stand-in for DOTween's shortcut methods (DG.Tweening; DOTween is not available here): DOMove, DOScale,
// DOFade, DOText... on the stand-in Unity types. Each makes a tweener whose target is the component, so
// DOKill(component) and a destroyed target stop it. Start values are read when the tween starts.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return Lerps.Vec3(t, () => t.position, v => t.position = v, endValue, duration); }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        { return Lerps.Float(t, () => t.position.x, v => { var p = t.position; t.position = new Vector3(v, p.y, p.z); }, endValue, duration); }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        { return Lerps.Float(t, () => t.position.y, v => { var p = t.position; t.position = new Vector3(p.x, v, p.z); }, endValue, duration); }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        { return Lerps.Vec3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration); }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        { return Lerps.Float(t, () => t.localPosition.x, v => { var p = t.localPosition; t.localPosition = new Vector3(v, p.y, p.z); }, endValue, duration); }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        { return Lerps.Float(t, () => t.localPosition.y, v => { var p = t.localPosition; t.localPosition = new Vector3(p.x, v, p.z); }, endValue, duration); }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        { return Lerps.Vec3(t, () => t.localScale, v => t.localScale = v, endValue, duration); }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        { return DOScale(t, new Vector3(endValue, endValue, endValue), duration); }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        { return Lerps.Vec3(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration); }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        { return Lerps.Vec3(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration); }

        /// <summary>Scale pushed by `punch` and back, shaking `vibrato` times with shrinking swings.</summary>
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 baseScale = Vector3.zero;
            var tw = new ValueTweener<float>(t, () => 0f, f =>
            {
                float swing = (float)(Math.Sin(f * Math.PI * Math.Max(1, vibrato)) * (1f - f) * Math.Max(0.01f, elasticity));
                t.localScale = new Vector3(baseScale.x + punch.x * swing, baseScale.y + punch.y * swing, baseScale.z + punch.z * swing);
            }, 1f, duration, Lerps.F, null);
            tw.beforeStart = () => baseScale = t.localScale;
            tw.ease = Ease.Linear;
            return tw;
        }

        // ---- RectTransform ----
        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        { return Lerps.Vec2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration); }

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
        { return Lerps.Float(t, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), endValue, duration); }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        { return Lerps.Float(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), endValue, duration); }

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        { return Lerps.Vec2(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration); }

        // ---- CanvasGroup, Graphic, Image, Text, Slider ----
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        { return Lerps.Float(g, () => g.alpha, v => g.alpha = v, endValue, duration); }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return Lerps.Float(g, () => g.color.a, v => { var c = g.color; g.color = new Color(c.r, c.g, c.b, v); }, endValue, duration);
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        { return Lerps.Col(g, () => g.color, v => g.color = v, endValue, duration); }

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        { return Lerps.Float(image, () => image.fillAmount, v => image.fillAmount = v, Mathf.Clamp01(endValue), duration); }

        public static Tweener DOValue(this Slider slider, float endValue, float duration, bool snapping = false)
        { return Lerps.Float(slider, () => slider.value, v => slider.value = v, endValue, duration); }

        /// <summary>Types `endValue` out: the first n of its characters replace the start text's first n.</summary>
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            endValue = endValue ?? "";
            string start = "";
            var tw = new ValueTweener<float>(text, () => 0f, f =>
            {
                int n = (int)Math.Round(Math.Clamp(f, 0f, 1f) * endValue.Length);
                text.text = endValue.Substring(0, n) + (start.Length > n ? start.Substring(n) : "");
            }, 1f, duration, Lerps.F, null);
            tw.beforeStart = () => start = text.text ?? "";
            tw.ease = Ease.Linear;
            return tw;
        }

        // ---- killing by target ----
        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOKill(this Material target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOComplete(this Component target) { return DOTween.Complete(target); }
        public static int DOPause(this Component target) { return DOTween.Pause(target); }
        public static int DOPlay(this Component target) { return DOTween.Play(target); }
    }

    public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }
}
