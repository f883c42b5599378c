// Stand-in for the Unity engine (not Unity): event data, handler interfaces and the EventSystem's selection.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The argument is dropped and the class has no members, whereas Unity's BaseEventData
        /// keeps the event system and exposes its selection.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        private GameObject selected;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject => selected;

        // No re-entrancy guard: a handler may select something else from inside OnSelect, and that wins.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == this.selected)
            {
                return;
            }
            GameObject old = this.selected;
            this.selected = selected;
            if (old != null)
            {
                // Handlers run even on inactive objects or disabled behaviours, whereas Unity's
                // ExecuteEvents skips those.
                foreach (IDeselectHandler handler in old.GetComponents<IDeselectHandler>())
                {
                    handler.OnDeselect(new BaseEventData(this));
                }
            }
            if (selected != null)
            {
                foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>())
                {
                    handler.OnSelect(new BaseEventData(this));
                }
            }
        }

        internal override void EngineEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }

        internal override void EngineDisable()
        {
            // Disabling the current one leaves current null even when another is enabled, whereas
            // Unity falls back to the next enabled EventSystem.
            if (current == this)
            {
                current = null;
            }
        }
    }
}
