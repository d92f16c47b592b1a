// Stand-in for DOTween's Ease (DG.Tweening; DOTween is not available here): the easing curves the stand-in's
// tweens use (DOTween's default OutQuad, and Linear). Evaluate maps a linear fraction 0..1 to the eased one.
namespace DG.Tweening
{
    /// <summary>
    /// Only two of DOTween's many eases exist here.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    internal static class Easing
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            if (ease == Ease.Linear) return t;
            double x = t;
            return (float)(1 - (1 - x) * (1 - x));
        }
    }
}
