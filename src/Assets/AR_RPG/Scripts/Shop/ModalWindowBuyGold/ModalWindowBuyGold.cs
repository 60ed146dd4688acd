/*
 * Modal window that lists only gold purchases and ad-for-gold offers from a ShopMain. Every frame
 * it sizes its background to the content, capped by the canvas reference height. Show installs a
 * filter on shopMain.OnEndInit before showing the base window. When the shop finishes
 * initializing, that filter cuts its items down to Ads and Gold and then applies the Other filter.
 */
using Assets.AR_RPG.Scripts.UI.Window;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Shop.ModalWindowBuyGold
{
    public class ModalWindowBuyGold : ModalWindowBase
    {
        public RectTransform backgroundSize;
        public RectTransform itemsRect;
        public CanvasScaler canvasScaler;
        public RectTransform contentScrollerRoot;
        public float minSizeBackground;
        public float minSizeBottomAndTopWindow;

        public ShopMain shopMain;

        public override void Show()
        {
            // Replaces any OnEndInit handler that was set before, rather than adding to it.
            shopMain.OnEndInit = () =>
            {
                shopMain.shopItems = shopMain.shopItems.Where(x => x.shopItemType == ShopItemType.Ads || x.shopItemType == ShopItemType.Gold).ToList();
                shopMain.OnFilterByType(ShopItemType.Other);
            };

            base.Show();
        }

        public void UpdateBackgroundSize()
        {
            if (itemsRect != null && backgroundSize != null)
            {
                // Example: a reference height of 1920 and minSizeBottomAndTopWindow of 200 give
                // maxSizeY 1720. With minSizeBackground 100, a preferred height of 1700 exceeds
                // 1620, so the background is clamped to 1720. A preferred height of 1000 gives a
                // background of 1100.
                float maxSizeY = canvasScaler.referenceResolution.y - minSizeBottomAndTopWindow;
                float preferredHeight = LayoutUtility.GetPreferredHeight(contentScrollerRoot);

                if (Math.Abs(backgroundSize.sizeDelta.y - preferredHeight) > 0.01f)
                {
                    if (preferredHeight > maxSizeY - minSizeBackground)
                    {
                        backgroundSize.sizeDelta = new Vector2(backgroundSize.sizeDelta.x, maxSizeY);
                    }
                    else
                    {
                        backgroundSize.sizeDelta = new Vector2(backgroundSize.sizeDelta.x, preferredHeight + minSizeBackground);
                    }

                    // The content root always gets its full preferred height, even when the
                    // background is clamped.
                    contentScrollerRoot.sizeDelta = new Vector2(contentScrollerRoot.sizeDelta.x, preferredHeight);
                }
            }
        }

        /// <summary>
        /// Runs every frame, so the layout follows content changes without an explicit call.
        /// </summary>
        void Update()
        {
            UpdateBackgroundSize();
        }
    }
}
