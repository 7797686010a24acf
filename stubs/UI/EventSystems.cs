// Stand-in for UnityEngine.EventSystems: the pointer handler interfaces, the event data handed to them, and the UI behaviour base.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    // What the host (or a test) fills in for a press, release or click: which finger (pointerId;
    // -1 is the left mouse button).
    public class PointerEventData
    {
        public PointerEventData() { }

        public int pointerId { get; set; } = -1;
    }
}
