// Stand-in for the Unity engine's UI layout (ScrollRect, layout components, LayoutUtility): no layout is computed, sizes are the rects' own.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }

        /// <summary>Where the content is shown, 0 to 1 on each axis (1 on y is the top).</summary>
        public Vector2 normalizedPosition
        {
            get
            {
                if (content == null) return Vector2.zero;
                var view = transform as RectTransform;
                var hidden = content.rect.size - (view != null ? view.rect.size : Vector2.zero);
                var p = content.anchoredPosition;
                return new Vector2(hidden.x > 0 ? Mathf.Clamp01(-p.x / hidden.x) : 0f, hidden.y > 0 ? Mathf.Clamp01(1f - p.y / hidden.y) : 1f);
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            var d = eventData.delta;
            content.anchoredPosition += new Vector2(horizontal ? d.x : 0f, vertical ? d.y : 0f);
            onValueChanged.Invoke(normalizedPosition);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { velocity = Vector2.zero; }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class LayoutElement : UIBehaviour
    {
        public virtual float preferredHeight { get; set; } = -1f;
    }

    public class ContentSizeFitter : UIBehaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing in this stub; Unity queues the rect's layout to be recomputed before the
        /// next render.
        /// </summary>
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    public static class LayoutUtility
    {
        /// <summary>A LayoutElement's preferred size where one is set, else the size the rect has.</summary>
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            var element = rect.GetComponent<LayoutElement>();
            // Only an enabled LayoutElement's preferredHeight counts here, and only on y; Unity
            // asks every layout component on the rect, including layout groups and text, and gives
            // 0 where none sets a size rather than the rect's own size.
            if (axis == 1 && element != null && element.enabled && element.preferredHeight >= 0f) return element.preferredHeight;
            return axis == 0 ? rect.rect.width : rect.rect.height;
        }

        public static float GetPreferredHeight(RectTransform rect) { return GetPreferredSize(rect, 1); }
    }
}
