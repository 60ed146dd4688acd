/*
 * Turns an upward drag on the scroll view into a pull-to-refresh gesture. Drag offsets set
 * positionScroll, capped at offsetTrigerUpdate, which drives both the marker animation and how far
 * down the marker sits. Releasing at the cap invokes OnPullUpdate, and while no drag is active
 * Update eases positionScroll back to zero.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.AR_RPG.Scripts.UI
{
    /// <summary>
    /// Класс с поломм обновлением обектом сверху.
    /// </summary>
    public class ScrollRectPullUpdate : ScrollRectCustom
    {
        public float positionScroll;

        public Utils.AnimationToTime.AnimationToTime animationMarker;
        public RectTransform markerRect;

        public float offsetTrigerUpdate;

        public float speedDown = 10;
        public Action OnPullUpdate;
        protected override void Awake()
        {
            onDragValue.AddListener(OnDragOffset);
            base.Awake();
        }

        private void OnDragOffset(Vector2 drag)
        {
            // Only positive y offsets move the marker; with offsetTrigerUpdate 100, a drag of 150
            // is capped to 100.
            if (drag.y > 0)
            {
                positionScroll = drag.y;
                if (positionScroll > offsetTrigerUpdate)
                {
                    positionScroll = offsetTrigerUpdate;
                }

                UpdateAnimation();
            }
        }

        private void UpdateAnimation()
        {
            // Progress is normalised: positionScroll 50 of 100 gives 0.5 on the animation, and the
            // marker is placed 50 units down.
            float currentTime = Mathf.Clamp01(positionScroll / offsetTrigerUpdate);
            animationMarker.ChangeValue(currentTime);

            markerRect.anchoredPosition = new Vector2(0, -positionScroll);
        }

        public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Because positionScroll is capped during the drag, this holds only when the drag
            // reached the cap.
            if (positionScroll >= offsetTrigerUpdate)
            {
                OnPullUpdate?.Invoke();
                Debug.Log("Lanch");
            }

            base.OnEndDrag(eventData);
        }

        private void Update()
        {
            if (!m_Dragging)
            {
                // Decays at speedDown units per second, so 10 over 0.5 s lowers it by 5, and the
                // clamp stops it at 0.
                positionScroll -= speedDown * Time.deltaTime;
                if (positionScroll < 0)
                {
                    positionScroll = 0;
                }

                UpdateAnimation();
            }
        }
    }
}
