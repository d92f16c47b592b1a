// Stand-in for UnityEngine.UI.Graphic / MaskableGraphic (Unity UI is not available here): nothing is drawn;
// a Graphic just keeps its colour, material and raycast flag for the game's code to read back.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        [SerializeField] private Material m_Material;

        // Unity hands out a default material when none is set; here a blank one is made on first use.
        public virtual Material material
        {
            get { return m_Material ?? (m_Material = new Material("UI Default")); }
            set { m_Material = value; }
        }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
