/*
 * Resizes a window background to fit its scroll content, capped at the canvas reference height
 * minus a reserved top and bottom margin. It runs on enable and every frame. It writes sizes only
 * when the background height differs from the content's preferred height by more than 0.01.
 */
using UnityEngine;
using System;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class AutosizeContent : MonoBehaviour
    {
        [Header("Autosize window")]
        public RectTransform backgroundSize;
        public RectTransform itemsRect;

        public UnityEngine.UI.CanvasScaler canvasScaler;

        public RectTransform contentScrollerRoot;

        public float minSizeBackground;
        public float minSizeBottomAndTopWindow;

        public void UpdateBackgroundSize()
        {
            // canvasScaler and contentScrollerRoot are not null-checked and must be assigned.
            if (itemsRect != null && backgroundSize != null)
            {
                var height = canvasScaler.referenceResolution.y - minSizeBottomAndTopWindow;
                var preferedHeight = UnityEngine.UI.LayoutUtility.GetPreferredHeight(contentScrollerRoot);

                if (Math.Abs(backgroundSize.sizeDelta.y - preferedHeight) > 0.01f)
                {
                    // Example: a reference height of 1920 with minSizeBottomAndTopWindow 400 and
                    // minSizeBackground 100 gives a cap of 1520. Content of 600 gives a background
                    // of 700, while content of 1500 exceeds 1420 and gets the 1520 cap.
                    if (preferedHeight > height - this.minSizeBackground)
                    {
                        backgroundSize.sizeDelta = new Vector2(backgroundSize.sizeDelta.x, height);
                    }
                    else
                    {
                        backgroundSize.sizeDelta = new Vector2(backgroundSize.sizeDelta.x, preferedHeight + this.minSizeBackground);
                    }

                    contentScrollerRoot.sizeDelta = new Vector2(contentScrollerRoot.sizeDelta.x, preferedHeight);
                }
            }
        }

        protected virtual void Update()
        {
            this.UpdateBackgroundSize();
        }

        protected virtual void OnEnable()
        {
            this.UpdateBackgroundSize();
        }
    }
}
