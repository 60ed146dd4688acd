/*
 * A workshop list entry showing a recipe's name, level, lifetime or use count and icon. It keeps
 * the recipe and thing details it was filled with so the press handler can read them. ResetItem
 * cancels the pending icon download and restores the default sprite. SetInfo then fills the texts
 * and starts a new download.
 */
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.Extensions;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopScrollerItem : ScrollerItemBase
    {
        public Image image;
        public Text nameText;
        public Text levelText;
        public Text lifeTimeThingText;
        public CanvasGroup canvasGroup;

        /// <summary>
        /// Captured from the image on the first LoadIcon, so later resets return to the prefab's
        /// sprite.
        /// </summary>
        private Sprite defaultSprite;
        /// <summary>
        /// Kept so the same delegate can be passed to ImageDowloader.StopLoad in ResetItem.
        /// </summary>
        private Action<Sprite, bool> OnLoadImage;

        public ReceiptItem itemInfo { get; private set; }
        public ThingDetails thingDetails { get; private set; }

        public override void ResetItem()
        {
            ImageDowloader.StopLoad(OnLoadImage);
            canvasGroup.interactable = true;
            itemInfo = null;
            thingDetails = null;
            // Before the first LoadIcon this is null and the image keeps its inspector sprite.
            if (defaultSprite != null)
            {
                image.sprite = defaultSprite;
            }
        }

        public void SetInfo(ReceiptItem itemInfo, ThingDetails thingDetails)
        {
            this.itemInfo = itemInfo;
            this.thingDetails = thingDetails;
            nameText.text = Localization.Localization.GetThingName(itemInfo.item);
            if(thingDetails.level != null)
            {
                levelText.text = Localization.Localization.GetCommon("level_half") + " " + thingDetails.level;
            }
            else
            {
                levelText.text = string.Empty;
            }

            // Duration takes precedence over a positive use count; with neither the text starts
            // empty. FormatInfo.UsingThingInfo is then applied to the same text field.
            lifeTimeThingText.text = string.Empty;
            if (thingDetails.duration != null)
            {
                lifeTimeThingText.text = TimeSpanToStringFormater.FormatOnlyMoreZero(thingDetails.duration.timeSpan);
            }
            else if (thingDetails.useCount > 0)
            {
                lifeTimeThingText.text = FormatInfo.UsingThingString(thingDetails.useCount);
            }
            FormatInfo.UsingThingInfo(lifeTimeThingText, thingDetails);

            LoadIcon(thingDetails.icon);
        }
        
        private void LoadIcon(string url)
        {
            if(defaultSprite == null)
            {
                defaultSprite = image.sprite;
            }
            image.sprite = defaultSprite;
            string urlSmall = GlobalApiValues.CreateUrlSmallImage(url);
            // A failed load keeps the default sprite set just above.
            OnLoadImage = (sprite, isLoad) =>
            {
                if (isLoad)
                {
                    image.sprite = sprite;
                }
            };
            ImageDowloader.LoadImage(urlSmall, OnLoadImage);
        }

        /// <summary>
        /// Only disables interaction; no alpha change, unlike the component rows.
        /// </summary>
        public void SetDeactive()
        {
            canvasGroup.interactable = false;
        }
    }
}
