/*
 * Adjusts the message root when chat messages are added. OnScroll decides isFix from how far the
 * root sits from its anchor, and while fixed, OnAddMessange shifts the root by the new message's
 * height plus the layout spacing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Chat
{
    public class ChatFixScroller : MonoBehaviour
    {
        public RectTransform rootMessanges;

        public VerticalLayoutGroup verticalLayoutGroup;

        public ChatFixScrollRect scrollRect;

        public bool isFix;

        public float minFixOffset = 50;

        public void OnAddMessange(ChatMessageItem message)
        {
            if (isFix)
            {
                if (message != null)
                {
                    var rt = message.gameObject.GetComponent<RectTransform>();
                    // Axis 1 is vertical; for example, a message 120 high with spacing 10 moves
                    // the root down by 130.
                    var h = LayoutUtility.GetPreferredSize(rt, 1);
                    rootMessanges.transform.localPosition -= new Vector3(0, h + verticalLayoutGroup.spacing, 0);
                }
            }
        }

        public void OnScroll(Vector2 scroll)
        {
            // With minFixOffset at 50, a y of -30 turns fixing off, while a y of 200 turns it on.
            if (Mathf.Abs(rootMessanges.anchoredPosition.y) < minFixOffset)
            {
                isFix = false;
            }
            else
            {
                isFix = true;
            }
        }
    }
}
