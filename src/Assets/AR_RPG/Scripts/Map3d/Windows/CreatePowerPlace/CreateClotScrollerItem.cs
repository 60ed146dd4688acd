/*
 * Shows one requirement row: the localized item name followed by collected/needed counts, plus an
 * icon fetched by URL from the item details table. The URL of a started download is kept so
 * OnDestroy can stop it. The sprite found at first use is the fallback that ResetItem restores.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.CreatePowerPlace
{
    public class CreateClotScrollerItem : ScrollerItemBase
    {
        public Image imageItem;
        public Text textName;
        public Text textCountItem;

        /// <summary>
        /// Public so it can be set in the Inspector; when left empty, SetIcon captures the image's
        /// initial sprite instead.
        /// </summary>
        public Sprite defaultSprite;
        public DataCreateCloc itemInfo { get; private set; }

        private string urlIcon;

        public void SetInfo(DataCreateCloc item)
        {
            this.itemInfo = item;
            textName.text = Localization.Localization.GetThingName(itemInfo.itemId);

            // The shown count is capped at the need: holding 7 of 5 needed displays 5/5. Holding 3
            // of 5 displays 3/5 and is tinted, because the colour tag is added only while the
            // inventory falls short.
            int currentInInventory = item.currentInInventory > item.countNead ? item.countNead : item.currentInInventory;
            string textColectItem = currentInInventory.ToString() + "/" + item.countNead.ToString();
            if (item.currentInInventory < item.countNead)
            {
                textColectItem = "<color=#993e00>" + textColectItem + "</color>";
            }
            textName.text += ": " + textColectItem;

            SetIcon(item);
        }

        private void OnDestroy()
        {
            if (!string.IsNullOrEmpty(urlIcon))
                ImageDowloader.StopLoad(urlIcon);
        }

        private void SetIcon(DataCreateCloc item)
        {
            if (defaultSprite == null)
                defaultSprite = imageItem.sprite;
            // Without the item details table no download starts, and the current sprite stays.
            if (GameResources.dictThingsDetails == null)
                return;

            ThingDetails thingDetails = null;
            if (GameResources.dictThingsDetails.TryGetValue(item.itemId, out thingDetails))
            {
                urlIcon = GlobalApiValues.CreateUrlSmallImage(thingDetails.icon);
                ImageDowloader.LoadImage(urlIcon, (sprite, succes) =>
                {
                    // imageItem is checked because the row may be destroyed before the download
                    // finishes.
                    if (succes && imageItem != null)
                    {
                        imageItem.sprite = sprite;
                    }
                });
            }
        }

        public override void ResetItem()
        {
            if (defaultSprite != null)
            {
                imageItem.sprite = defaultSprite;
            }
        }
    }
}
