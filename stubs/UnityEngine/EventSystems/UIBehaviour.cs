// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity UI is not available here): the plain base
// MonoBehaviour of the UI components in UnityEngine.UI.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
