// Stand-in for UnityEngine.UI.Shadow / Outline (Unity UI is not available here): mesh effects that draw
// nothing here; the game only switches them on and off (a dragged pack shows its outline).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour { }

    public class Shadow : BaseMeshEffect
    {
    }

    public class Outline : Shadow { }
}
