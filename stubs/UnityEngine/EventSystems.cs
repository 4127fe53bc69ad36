// Stand-in for the game engine (UnityEngine): the UI event system; the host sends pointer events to an object's handlers.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
        public GameObject selectedObject;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public int clickCount;
        public float clickTime;
        public InputButton button;
        public GameObject pointerPress;
        public GameObject pointerEnter;
        public bool dragging;
        public RaycastResult pointerCurrentRaycast;

        /// <summary>
        /// The event system argument is ignored, so unlike Unity's event data this keeps no
        /// reference to it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>The UI object the host's pointer is on while it sends pointer events, else none.</summary>
        internal static GameObject pointerOver;

        public GameObject currentSelectedGameObject { get; private set; }

        protected virtual void OnEnable()
        {
            current = this;
        }

        /// <summary>
        /// This is true only while the host's Click or Drag is sending events, because pointerOver
        /// is set just for their duration, while Unity tests the real pointer position.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return pointerOver != null;
        }

        /// <summary>
        /// The pointer id is ignored, so every id gives the same answer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return pointerOver != null;
        }

        /// <summary>
        /// This only stores the object, while Unity also sends OnDeselect to the old selection and
        /// OnSelect to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        /// <summary>Host: pointer down, up and click on the object's handlers, as a tap on it.</summary>
        public static void Click(GameObject target, int clickCount)
        {
            PointerEventData data = new PointerEventData(current);
            data.clickCount = clickCount;
            data.pointerPress = target;
            data.pointerEnter = target;
            data.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            data.pressPosition = data.position;
            data.pointerCurrentRaycast.gameObject = target;
            pointerOver = target;
            try
            {
                Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
                Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
                Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
                if (current != null) current.currentSelectedGameObject = target;
            }
            finally
            {
                pointerOver = null;
            }
        }

        /// <summary>Host: a drag across the object by the given screen offsets, one step each.</summary>
        public static void Drag(GameObject target, IList<Vector2> steps)
        {
            PointerEventData data = new PointerEventData(current);
            data.pointerPress = target;
            data.dragging = true;
            pointerOver = target;
            try
            {
                Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
                Send<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
                foreach (Vector2 step in steps)
                {
                    data.delta = step;
                    data.position = data.position + step;
                    Send<IDragHandler>(target, h => h.OnDrag(data));
                }
                Send<IEndDragHandler>(target, h => h.OnEndDrag(data));
                data.dragging = false;
                Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            }
            finally
            {
                pointerOver = null;
            }
        }

        /// <summary>Host: focus leaves the object (after typing into an InputField).</summary>
        public static void Deselect(GameObject target)
        {
            BaseEventData data = new BaseEventData();
            data.selectedObject = target;
            Send<IDeselectHandler>(target, h => h.OnDeselect(data));
            if (current != null && current.currentSelectedGameObject == target) current.currentSelectedGameObject = null;
        }

        private static void Send<T>(GameObject target, System.Action<T> call)
        {
            foreach (Component c in target.GetComponents<Component>())
            {
                if (c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled))
                {
                    try
                    {
                        call((T)(object)c);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
