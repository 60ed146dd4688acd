/*
 * Shows one item row in a trade window: its localized name, an icon loaded over the network and a
 * counter for how many to offer. A caller fills the row with one of the two SetInfo overloads,
 * reads count and thingInfo back, and empties it with ClearInfo. Icon loads finish asynchronously
 * and replace the sprite only when they succeed, and OnDestroy stops the load for the last
 * requested URL.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Trade
{
    public class TradeWindowTenderItem : MonoBehaviour
    {
        public Image imageItem;
        public Text textName;
        public ButtonsIncDec buttonsIncDec;
        public Button buttonImage;

        /// <summary>
        /// Raised with this row by OnPressImage, so one handler can serve many rows.
        /// </summary>
        public Action<TradeWindowTenderItem> OnPressImageItem;

        /// <summary>
        /// The sprite the prefab starts with, cached once so ClearInfo and the name-based SetInfo
        /// can restore it after a downloaded icon replaced it.
        /// </summary>
        private Sprite defaultSprite;
        private string imageUrl;

        public InventoryMain.Item thingInfo { get; private set; }

        public int count { get { return buttonsIncDec.currentCounter; } }

        public void OnPressImage()
        {
            if (OnPressImageItem != null) OnPressImageItem(this);
        }

        private void Awake()
        {
            // Cached here and again in each SetInfo, because SetInfo may run before Awake on an
            // inactive object.
            if (defaultSprite == null) defaultSprite = imageItem.sprite;
            // Default counter range is 1 to 999; the item-based SetInfo replaces the upper bound
            // with countMax.
            buttonsIncDec.SetMaxMin(1, 999);
        }

        /// <summary>
        /// Name-based fill: the icon URL comes from the resource table's small image path, and
        /// thingInfo is left as it was. If the name has no resource entry, the default sprite
        /// stays.
        /// </summary>
        public void SetInfo(string nameId, int count)
        {
            textName.text = Localization.Localization.GetThingName(nameId);
            buttonsIncDec.SetCount(count);
            
            if (defaultSprite == null) defaultSprite = imageItem.sprite;
            imageItem.sprite = defaultSprite;

            var thingDetails = GameInformation.GameResources.GetThingInfo(nameId);

            if (thingDetails != null)
            {
                imageUrl = GlobalApiValues.CreateUrlSmallImage(thingDetails.icon);
                ImageDowloader.LoadImage(imageUrl, delegate (Sprite sprite, bool success)
                {
                    if (success) imageItem.sprite = sprite;
                });
            }
        }

        /// <summary>
        /// Item-based fill: stores the item so callers can read it back through thingInfo. Unlike
        /// the name-based overload, it does not reset the sprite before loading, so the previous
        /// icon shows until the new one arrives.
        /// </summary>
        public void SetInfo(InventoryMain.Item info, int count, int countMax = 999)
        {
            thingInfo = info;
            textName.text = Localization.Localization.GetThingName(info.info.id);
            buttonsIncDec.SetCount(count);
            buttonsIncDec.SetMaxMin(1, countMax);

            if (defaultSprite == null) defaultSprite = imageItem.sprite;

            imageUrl = GlobalApiValues.GetUrlWithRootServer(info.info.icon);
            ImageDowloader.LoadImage(imageUrl, delegate (Sprite sprite, bool success)
                {
                    if (success) imageItem.sprite = sprite;
                });
            
        }

        private void OnDestroy()
        {
            // Stops only the most recent load, the one for imageUrl.
            ImageDowloader.StopLoad(imageUrl);
        }

        public void EnableButtonImage(bool isEnable)
        {
            if (isEnable)
            {
                // Disabling the Button component stops clicks but leaves the image visible.
                buttonImage.enabled = true;
            }
            else
            {
                buttonImage.enabled = false;
            }
        }

        public void EnableCountButtons(bool isEnable)
        {
            if (isEnable)
            {
                buttonsIncDec.EnableButtons();
            }
            else
            {
                buttonsIncDec.DisableButtons();
            }
        }

        public void ClearInfo()
        {
            if (defaultSprite != null) imageItem.sprite = defaultSprite;
            thingInfo = null;
            textName.text = "-";
            // count reads this counter, so after the reset it reports the reset value.
            buttonsIncDec.ResetCounter();
        }
    }
}
