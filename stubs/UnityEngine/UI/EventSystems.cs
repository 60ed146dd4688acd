// Stand-in for the Unity engine's event system (UIBehaviour, EventSystem, handlers, ExecuteEvents); EventSystem.Click/Drag stand in for the touch screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnBeforeTransformParentChanged() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnDidApplyAnimationProperties() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour, IEngineBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

        [field: NonSerialized] public GameObject currentSelectedGameObject { get; private set; }

        void IEngineBehaviour.OnEngineEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void IEngineBehaviour.OnEngineDisable() { systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            var data = new BaseEventData(this);
            if (currentSelectedGameObject != null) ExecuteEvents.Execute(currentSelectedGameObject, data, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            if (selected != null) ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }

        /// <summary>No screen to cast rays into: nothing is ever hit by position.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }

        /// <summary>Taps the object as a finger would: pointer down, up and click go to the handlers
        /// found from it upwards (a Selectable pressed becomes the selected object). False if it
        /// cannot be hit (inactive, or its graphics are no raycast targets) or nothing took the click.</summary>
        public static bool Click(GameObject target)
        {
            if (!Hittable(target)) return false;
            var data = NewPointer(target);
            DeselectIfChanged(target);
            var pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            if (pressed == null) pressed = clickHandler;
            if (pressed != null) ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
            if (pressed == null || pressed != clickHandler) return false;
            ExecuteEvents.Execute(clickHandler, data, ExecuteEvents.pointerClickHandler);
            return true;
        }

        /// <summary>Drags a finger over the object by the given screen offset, in the given number of steps.</summary>
        public static bool Drag(GameObject target, Vector2 offset, int steps = 5)
        {
            if (!Hittable(target)) return false;
            var data = NewPointer(target);
            DeselectIfChanged(target);
            var pressed = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            var dragged = ExecuteEvents.GetEventHandler<IDragHandler>(target);
            if (dragged != null)
            {
                ExecuteEvents.Execute(dragged, data, ExecuteEvents.beginDragHandler);
                for (int i = 0; i < Mathf.Max(1, steps); i++)
                {
                    data.delta = offset / Mathf.Max(1, steps);
                    data.position += data.delta;
                    ExecuteEvents.Execute(dragged, data, ExecuteEvents.dragHandler);
                }
            }
            if (pressed != null) ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
            if (dragged != null) ExecuteEvents.Execute(dragged, data, ExecuteEvents.endDragHandler);
            return dragged != null;
        }

        // A press outside the selected object deselects it (a Selectable pressed selects itself).
        static void DeselectIfChanged(GameObject target)
        {
            var sys = current;
            if (sys != null && ExecuteEvents.GetEventHandler<ISelectHandler>(target) != sys.currentSelectedGameObject) sys.SetSelectedGameObject(null);
        }

        static bool Hittable(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            var graphics = target.GetComponents<UI.Graphic>();
            return graphics.Length == 0 || graphics.Any(g => g.enabled && g.raycastTarget);
        }

        static PointerEventData NewPointer(GameObject target)
        {
            var rt = target.transform as RectTransform;
            var p = rt != null ? (Vector2)rt.position : Vector2.zero;
            return new PointerEventData(current) { position = p };
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// Unity's event data keeps the event system, to report its selected object and input
        /// module. This constructor ignores its argument and keeps nothing.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public struct RaycastResult { }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown((PointerEventData)d); } }
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, d) => h.OnPointerUp((PointerEventData)d); } }
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick((PointerEventData)d); } }
        public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag((PointerEventData)d); } }
        public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag((PointerEventData)d); } }
        public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, d) => h.OnEndDrag((PointerEventData)d); } }
        public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
        public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }
        public static EventFunction<ISubmitHandler> submitHandler { get { return (h, d) => h.OnSubmit(d); } }

        static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            if (go == null || !go.activeInHierarchy) return new List<T>();
            return go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
        }

        /// <summary>Calls the handlers of T on the object; a handler's exception is logged, as Unity does.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, callbackFunction);
            return handler;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }
    }
}
