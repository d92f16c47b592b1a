// Stand-in for UnityEngine.EventSystems pointer events (Unity's EventSystem is not available here).
// The player loop's `drag` command (Engine.Execute) fills a PointerEventData and calls the drag handlers
// itself; a screen point is the same as a world point in this stand-in, so pressEventCamera stays null.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public bool used { get; private set; }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public bool dragging;
        public GameObject pointerDrag;
        public Camera pressEventCamera;
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
