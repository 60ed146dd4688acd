/*
 * Shows one trade offer row: localized names and counts for the offered and requested things, plus
 * their icons. SetInfo stores the TenderItemData, which the trade screen reads back when the row
 * is pressed. SetInfo then fills the texts and starts the icon loads. Awake captures the prefab's
 * sprites as defaults, and LoadSprites restores them before each load, so a refilled row does not
 * keep the previous offer's icons while downloads run. The URLs of the loads are kept so OnDestroy
 * can stop them.
 */
using System;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using UnityEngine;
using UnityEngine.UI;
using Event = Assets.NetworkApi.Scripts.Api.Events.Event;

namespace Assets.AR_RPG.Scripts.Trade
{
    //====================================================================================
    public class TradeScrollerItem : ScrollerItemBase
    {
        /// <summary>
        /// Publicly readable but set only by SetInfo. It is passed to the tender window when the
        /// row is pressed.
        /// </summary>
        public TenderItemData itemData { get; private set;  }

        public Text offerThingText;
        public Text exchangeToThingText;
        public Text countOfferThingsText;
        public Text countExchangeToThingText;
        public Image imageOffer;
        public Image imageExchange;
        public WaitIndicator waitIndicatorLeft;
        public WaitIndicator waitIndicatorRight;


        /// <summary>
        /// The URL of the last load started for each image, or an empty string when the thing was
        /// unknown.
        /// </summary>
        private string imageOfferUrl;
        private string imageExchangeUrl;
        //=================================================================================
        private Sprite spriteDefaultOffer;
        private Sprite spriteDefaultExchange;
        //================================================================================
        public void SetInfo(TenderItemData itemData)
        {
            this.itemData = itemData;

            offerThingText.text = Localization.Localization.GetThingName(itemData.offerThing.idName);

            countOfferThingsText.text = itemData.countOfferThings.ToString();

            exchangeToThingText.text = Localization.Localization.GetThingName(itemData.exchangeToThing.idName);

            countExchangeToThingText.text = itemData.countExchangeToThing.ToString();


            LoadSprites(itemData);
        }
        //=================================================================================
        public string SetImage(string nameId, Action<Sprite> OnOk)
        {
            string imageUrl = string.Empty;
            DataFromApi.ThingDetails thingDetails = GameResources.GetThingInfo(nameId);
            if (thingDetails != null)
            {
                imageUrl = GlobalApiValues.CreateUrlSmallImage(thingDetails.icon);

                ImageDowloader.LoadImage(imageUrl, (sprite, isOk) =>
                {
                    if (isOk && OnOk != null)
                    {
                        OnOk(sprite);
                    }
                });
            }

            return imageUrl;
        }
        //=================================================================================
        private void Awake()
        {
            // Awake runs before any SetInfo, so these are the sprites set on the prefab.
            spriteDefaultOffer = imageOffer.sprite;
            spriteDefaultExchange = imageExchange.sprite;
        }
        //=================================================================================
        private void LoadSprites(TenderItemData itemData)
        {
            // Restored before the new loads start, so an unknown thing or a failed download shows
            // the default.
            imageOffer.sprite = spriteDefaultOffer;
            imageExchange.sprite = spriteDefaultExchange;

            imageOfferUrl = SetImage(itemData.offerThing.idName, (sprite)=>  { imageOffer.sprite = sprite; });
            imageExchangeUrl = SetImage(itemData.exchangeToThing.idName, (sprite) => { imageExchange.sprite = sprite; });
        }
        //=================================================================================
        private void OnDestroy()
        {
            // Cancels any download still running for this row.
            ImageDowloader.StopLoad(imageOfferUrl);
            ImageDowloader.StopLoad(imageExchangeUrl);
        }
        //=================================================================================
        public override void ResetItem()
        {
        }
        //=================================================================================
    }
    //================================================================================
}
