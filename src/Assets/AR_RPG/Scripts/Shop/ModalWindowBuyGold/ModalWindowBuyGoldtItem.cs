/*
 * Modal detail window for one ShopItem. ShowWindowInfo cancels any pending icon download and fills
 * texts and labels by item type. Gold and Ads items show a real-money price. Sets show the gold
 * cost from shop set info. Other items show a quantity stepper, a gold cost and a lifetime. It
 * then starts the icon download and shows the window. OnPressDownButton writes the chosen quantity
 * into the same ShopItem object and passes it to OnPressButton.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Trade;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Assets.AR_RPG.Scripts.Shop.ModalWindowBuyGold
{
    public class ModalWindowBuyGoldtItem : ModalWindowBase
    {
        public Text nameText;
        public Text descriptionText;
        public Text costText;
        public Image imageThing;
        public Text lifeTimeThingText;
        public ButtonsIncDec buttonsIncDec;

        /// <summary>
        /// Null until ShowWindowInfo is first called.
        /// </summary>
        public ShopItem itemInfo { get; private set; }
        public ShopMoneyLabel moneyLabel;
        public ShopGoldLabelValue goldLabel;

        public System.Action<ShopItem> OnPressButton;

        /// <summary>
        /// Kept so the next ShowWindowInfo can cancel this download through
        /// ImageDowloader.StopLoad.
        /// </summary>
        private Action<Sprite, bool> OnEndLoadSprite;
        /// <summary>
        /// Captured from imageThing the first time LoadIcon runs and reused as the placeholder
        /// afterwards.
        /// </summary>
        private Sprite defaultSprite;

        public void OnPressDownButton()
        {
            // The stepper value is copied even for Gold, Ads and Set items, whose stepper is
            // hidden.
            itemInfo.count = buttonsIncDec.currentCounter;
            if (OnPressButton != null) { OnPressButton.Invoke(itemInfo); }
        }

        public void ShowWindowInfo(ShopItem itemInfo)
        {
            // Stops the previous item's download so that a late result cannot replace this item's
            // icon.
            ImageDowloader.StopLoad(OnEndLoadSprite);
            this.itemInfo = itemInfo;
            // Cleared up front; only items with a known duration fill it again below.
            lifeTimeThingText.text = string.Empty;

            if (itemInfo.shopItemType == ShopItemType.Gold)
            {
                nameText.text = string.Empty;
                // The nullable cost is the format argument; a null cost is formatted as empty
                // text.
                descriptionText.text = string.Format(Localization.Localization.GetShopSetName("buy_gold"), itemInfo.cost);

                // After Show(0), the label text is overwritten with the realMoney string, so the
                // real price replaces the zero.
                moneyLabel.Show(0);
                moneyLabel.textCountMoney.text = itemInfo.realMoney;
                buttonsIncDec.gameObject.SetActive(false);
                goldLabel.Hide();
            }
            else if (itemInfo.shopItemType == ShopItemType.Ads)
            {
                nameText.text = string.Empty;
                descriptionText.text = string.Format(Localization.Localization.GetShopSetName("show_ads_by_gold"), itemInfo.cost);

                moneyLabel.Show(0);
                moneyLabel.textCountMoney.text = itemInfo.realMoney;
                buttonsIncDec.gameObject.SetActive(false);
                goldLabel.Hide();
            }
            else
            {
                // Both price labels start hidden; the gold label is shown again only when cost
                // data is found.
                moneyLabel.Hide();
                goldLabel.Hide();

                if (itemInfo.shopItemType == ShopItemType.Set)
                {
                    nameText.text = Localization.Localization.GetShopSetName(itemInfo.itemId);
                    descriptionText.text = Localization.Localization.GetShopSetDescription(itemInfo.itemId);
                    buttonsIncDec.gameObject.SetActive(false);

                    // If no set info exists, the gold label stays hidden.
                    ShopSet shopSetInfo = GameResources.GetShopSetInfo(itemInfo.itemId);
                    if (shopSetInfo != null)
                    {
                        goldLabel.Show(shopSetInfo.cost);
                    }
                }
                else
                {
                    nameText.text = Localization.Localization.GetThingName(itemInfo.itemId);

                    buttonsIncDec.gameObject.SetActive(true);
                    // Limits the quantity to 1–999 and resets it to 1 every time an item is shown.
                    buttonsIncDec.SetMaxMin(1, 999);
                    buttonsIncDec.SetCount(1);
                    ThingDetails thingDetails = GameResources.GetThingInfo(itemInfo.itemId);
                    // A missing cost puts "?" in costText and leaves the gold label hidden.
                    if (thingDetails != null && thingDetails.cost != null)
                    {
                        goldLabel.Show(thingDetails.cost.Value);

                        if (thingDetails.duration != null)
                        {
                            lifeTimeThingText.text = TimeSpanToStringFormater.FormatOnlyMoreZero(thingDetails.duration.timeSpan);
                        }
                    }
                    else
                    {
                        costText.text = "?";
                    }

                    descriptionText.text = Localization.Localization.GetThingDescription(itemInfo.itemId);
                }
            }

            // The icon is loaded for every item type before the window is shown.
            LoadIcon(itemInfo.urlIcon);
            Show();
        }

        /// <summary>
        /// Resets the image to the placeholder first, so the previous icon is not visible while
        /// downloading. The path is prefixed with the root server URL, and the sprite is replaced
        /// only when the download succeeds.
        /// </summary>
        public void LoadIcon(string urlImage)
        {
            if (defaultSprite == null)
            {
                defaultSprite = imageThing.sprite;
            }
            imageThing.sprite = defaultSprite;
            string imageUrl = GlobalApiValues.GetUrlWithRootServer(urlImage);
            // A new callback is created for each call and stored so that StopLoad can target
            // exactly this download.
            OnEndLoadSprite = (Sprite sprite, bool success) => { if (success) { imageThing.sprite = sprite; } };
            ImageDowloader.LoadImage(imageUrl, OnEndLoadSprite);
        }
    }
}
