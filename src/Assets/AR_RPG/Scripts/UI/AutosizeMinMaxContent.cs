/*
 * Every frame, sets autosizeContent's height to contentRect's height clamped between minSize and
 * maxSize, keeping its width.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI
{
    public class AutosizeMinMaxContent : UIBehaviour
    {
        public RectTransform autosizeContent;
        public RectTransform contentRect;
        public ContentSizeFitter csf;

        public float minSize;
        public float maxSize;

        public void UpdateBackgroundSize()
        {
            if (autosizeContent != null && contentRect != null)
            {
                var value = contentRect.sizeDelta.y;
                value = Mathf.Clamp(value, minSize, maxSize);
                autosizeContent.sizeDelta = new Vector2(autosizeContent.sizeDelta.x, value);
                // Turning the ContentSizeFitter off and on again makes it lay out again after the
                // manual resize. csf must be assigned whenever both rects are.
                csf.enabled = false;
                csf.enabled = true;
            }
        }

        private void Update()
        {
            UpdateBackgroundSize();
        }
    }
}
