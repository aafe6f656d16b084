// Stand-in for the Unity engine's EventSystems: pointer events sent to an object by name, not by
// a raycast.
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public enum InputButton
        {
            Left,
            Right
        }

        public InputButton button;
        public GameObject pointerDrag;
    }

    public static class EventSystem
    {
        public static void Click(GameObject target, PointerEventData.InputButton button)
        {
            Execute<IPointerClickHandler>(target, new PointerEventData { button = button }, (handler, data) => handler.OnPointerClick(data));
        }

        // Drags what is under the pointer at target and drops it on dropTarget, as a press, a move and
        // a release do.
        public static void DragAndDrop(GameObject target, GameObject dropTarget)
        {
            var data = new PointerEventData();
            data.pointerDrag = Execute<IBeginDragHandler>(target, data, (handler, eventData) => handler.OnBeginDrag(eventData));
            if (data.pointerDrag != null)
            {
                Execute<IDragHandler>(data.pointerDrag, data, (handler, eventData) => handler.OnDrag(eventData));
                Execute<IDropHandler>(dropTarget, data, (handler, eventData) => handler.OnDrop(eventData));
                Execute<IEndDragHandler>(data.pointerDrag, data, (handler, eventData) => handler.OnEndDrag(eventData));
            }
        }

        // The event goes to the nearest object, from target up through its parents, with a handler.
        private static GameObject Execute<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> send)
        {
            for (Transform at = target.transform; at != null; at = at.parent)
            {
                T[] handlers = at.gameObject.components.OfType<T>().Where(handler => handler is not Behaviour behaviour || behaviour.enabled).ToArray();
                if (handlers.Length > 0 && at.gameObject.activeInHierarchy)
                {
                    foreach (T handler in handlers)
                    {
                        Engine.Safely(() => send(handler, data));
                    }
                    return at.gameObject;
                }
            }
            return null;
        }
    }
}
