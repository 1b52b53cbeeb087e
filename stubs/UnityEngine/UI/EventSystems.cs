// Stand-in for the Unity engine's UI module (UnityEngine.EventSystems): UIBehaviour, the pointer handler
// interfaces and the pointer event data. No pointer input exists here; the host may call handlers directly.
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData()
        {
        }
    }

    /// <summary>One pointer (touch or mouse) event: where it is and whether it is a drag.</summary>
    public class PointerEventData : BaseEventData
    {
        public PointerEventData()
        {
        }

        public Vector2 position { get; set; }
        public bool dragging { get; set; }
    }
}
