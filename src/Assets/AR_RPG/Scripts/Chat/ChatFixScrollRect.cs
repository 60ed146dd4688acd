/*
 * ScrollRect that exposes whether the user is dragging. isDrag turns on during drag events while
 * the component is active and turns off when a drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Chat
{
    public class ChatFixScrollRect : ScrollRect
    {
        public bool isDrag { get; private set; }

        public override void OnDrag(PointerEventData eventData)
        {
            if (!IsActive()) return;
            isDrag = true;
            base.OnDrag(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            isDrag = false;
            base.OnEndDrag(eventData);
        }

        private void Update()
        {
        }
    }
}
