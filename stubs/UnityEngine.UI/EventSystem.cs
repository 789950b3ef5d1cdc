// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem, pointer events; the Unity engine is not here).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.EventSystems
{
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

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    /// <summary>
    /// Base of the UI components, with the life-cycle methods as overridable members.
    /// </summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// Called when the size of the object's rect changes (the root canvas on a rotation).
        /// </summary>
        protected virtual void OnRectTransformDimensionsChange()
        {
        }

        internal void SendRectTransformDimensionsChange()
        {
            OnRectTransformDimensionsChange();
        }

        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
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
        public Vector2 pressPosition;
        public Vector2 delta;
        public bool eligibleForClick;
        public bool dragging;
        public InputButton button;
        public GameObject pointerPress;
        public GameObject pointerDrag;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
        public int index;
        public Vector2 screenPosition;
    }

    /// <summary>
    /// Holds the drag threshold, and sends the simulated pointer's events as Unity's input module
    /// does: the press goes up the hierarchy to the first object with a handler, the drag starts
    /// once the pointer moved pixelDragThreshold from the press point, and a release sends
    /// pointer-up, then click while the press is still eligible for one.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private const int DefaultDragThreshold = 10;

        public static EventSystem current { get; set; }

        public int pixelDragThreshold = DefaultDragThreshold;

        private static PointerEventData pointer;

        static EventSystem()
        {
            Engine.Resetting += () =>
            {
                pointer = null;
                current = null;
            };
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            current = this;
        }

        protected override void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
            base.OnDisable();
        }

        /// <summary>
        /// The graphics of every active root canvas under the event's position, topmost first.
        /// No canvas here sets a sorting order, so a root canvas later in the hierarchy draws on
        /// top, and within a canvas the later graphic does.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<GameObject> roots = Engine.RootObjects();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                UnityEngine.UI.GraphicRaycaster raycaster = roots[i].GetComponent<UnityEngine.UI.GraphicRaycaster>();
                if (raycaster != null && raycaster.IsActive())
                {
                    raycaster.Raycast(eventData, raycastResults);
                }
            }
        }

        /// <summary>
        /// The topmost raycast target at screenPos, as the input module finds it (what a press
        /// there reaches; the host looks with it for a point of an object that shows).
        /// </summary>
        public static GameObject RaycastTop(Vector2 screenPos)
        {
            if (current == null)
            {
                return null;
            }
            PointerEventData data = new PointerEventData(current);
            data.position = screenPos;
            List<RaycastResult> results = new List<RaycastResult>();
            current.RaycastAll(data, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }

        /// <summary>
        /// Presses the pointer at screenPos; the press goes to the topmost raycast target there.
        /// </summary>
        public static void SimulatePointerDown(Vector2 screenPos)
        {
            if (pointer != null)
            {
                SimulatePointerUp(pointer.position);
            }
            GameObject target = RaycastTop(screenPos);
            Input.SimulateMouse(new Vector3(screenPos.x, screenPos.y, 0), true);
            PointerEventData data = new PointerEventData(current);
            data.position = screenPos;
            data.pressPosition = screenPos;
            data.delta = Vector2.zero;
            data.eligibleForClick = true;
            data.button = PointerEventData.InputButton.Left;
            pointer = data;

            GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            if (pressed == null)
            {
                pressed = GetEventHandler<IPointerClickHandler>(target);
            }
            data.pointerPress = pressed;
            data.pointerDrag = GetEventHandler<IDragHandler>(target);
        }

        /// <summary>
        /// Moves the pointer; while pressed, starts and continues a drag.
        /// </summary>
        public static void SimulatePointerMove(Vector2 screenPos)
        {
            PointerEventData data = pointer;
            Input.SimulateMouse(new Vector3(screenPos.x, screenPos.y, 0), data != null);
            if (data == null)
            {
                return;
            }
            data.delta = screenPos - data.position;
            data.position = screenPos;
            if (data.delta.x == 0 && data.delta.y == 0)
            {
                return;
            }
            if (!data.dragging)
            {
                float threshold = current != null ? current.pixelDragThreshold : DefaultDragThreshold;
                Vector2 moved = screenPos - data.pressPosition;
                if (moved.x * moved.x + moved.y * moved.y < threshold * threshold)
                {
                    return;
                }
                data.dragging = true;
                data.eligibleForClick = false;
                if (data.pointerDrag != null && data.pointerPress != data.pointerDrag)
                {
                    // As Unity does: a drag taken by another object ends the press.
                    Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                    data.pointerPress = null;
                }
            }
            Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
        }

        /// <summary>
        /// Releases the pointer at screenPos: pointer-up to the pressed object, then its click.
        /// </summary>
        public static void SimulatePointerUp(Vector2 screenPos)
        {
            PointerEventData data = pointer;
            pointer = null;
            Input.SimulateMouse(new Vector3(screenPos.x, screenPos.y, 0), false);
            if (data == null)
            {
                return;
            }
            data.delta = screenPos - data.position;
            data.position = screenPos;
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            GameObject clickHandler = GetEventHandler<IPointerClickHandler>(RaycastTop(screenPos));
            if (data.eligibleForClick && clickHandler != null && clickHandler == data.pointerPress)
            {
                Execute<IPointerClickHandler>(clickHandler, h => h.OnPointerClick(data));
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.dragging = false;
            data.pointerDrag = null;
        }

        // Calls the handler on every enabled component of the object that implements it.
        private static void Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            foreach (T handler in Handlers<T>(target))
            {
                // A handler called before may have disabled this one.
                Behaviour behaviour = handler as Behaviour;
                if (behaviour != null && !(behaviour.enabled && behaviour.gameObject.activeInHierarchy))
                {
                    continue;
                }
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    // As Unity's ExecuteEvents: a failing handler is logged, the others still run.
                    Debug.LogException(e);
                }
            }
        }

        private static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            GameObject handlerObject = GetEventHandler<T>(target);
            if (handlerObject != null)
            {
                Execute(handlerObject, call);
            }
            return handlerObject;
        }

        // The first object from target up its parents that has an enabled handler of T.
        private static GameObject GetEventHandler<T>(GameObject target) where T : class, IEventSystemHandler
        {
            Transform t = target != null ? target.transform : null;
            while (t != null)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
                t = t.parent;
            }
            return null;
        }

        private static List<T> Handlers<T>(GameObject target) where T : class, IEventSystemHandler
        {
            List<T> handlers = new List<T>();
            if (target == null || !target.activeInHierarchy)
            {
                return handlers;
            }
            foreach (Component component in target.GetComponents<Component>())
            {
                T handler = component as T;
                Behaviour behaviour = component as Behaviour;
                if (handler != null && (behaviour == null || behaviour.enabled))
                {
                    handlers.Add(handler);
                }
            }
            return handlers;
        }
    }
}
