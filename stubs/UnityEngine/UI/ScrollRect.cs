// Stand-in for UnityEngine.UI.ScrollRect (Unity UI is not available here): it holds its content
// RectTransform and normalized scroll positions (0..1); nothing scrolls by itself.
namespace UnityEngine.UI
{
    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        public RectTransform content;

        private Vector2 m_Normalized = new Vector2(0f, 1f);

        public Vector2 normalizedPosition
        {
            get { return m_Normalized; }
            set { m_Normalized = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y)); }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_Normalized.x; }
            set { m_Normalized = new Vector2(Mathf.Clamp01(value), m_Normalized.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_Normalized.y; }
            set { m_Normalized = new Vector2(m_Normalized.x, Mathf.Clamp01(value)); }
        }
    }
}
