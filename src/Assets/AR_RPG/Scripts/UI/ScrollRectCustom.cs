using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
    /// <summary>
    /// ScrollRect that tells, while it is dragged, how far the finger is from where the drag
    /// began; a pull down gives a positive y.
    /// </summary>
    public class ScrollRectCustom : ScrollRect
    {
        [Serializable]
        public class DragValueEvent : UnityEvent<Vector2> { }

        public DragValueEvent onDragValue = new DragValueEvent();
        protected bool m_Dragging;
        Vector2 startDragPosition;

        public override void OnBeginDrag(PointerEventData eventData)
        {
            m_Dragging = true;
            startDragPosition = eventData.position;
            base.OnBeginDrag(eventData);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            onDragValue.Invoke(startDragPosition - eventData.position);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
            base.OnEndDrag(eventData);
        }
    }
}
