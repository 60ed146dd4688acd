/*
 * Fills a reusable shop modal for one ShopItem and hands the item back through OnPressButton, with
 * the chosen quantity written into its count. ShowWindowInfo branches on the item type. Gold packs
 * show a preformatted real-money price and hide the quantity picker. Ads items fill the labels,
 * then fire the purchase callback at once and return, so the window is never shown for them. Sets
 * show a fixed gold cost. Any other thing gets a 1–999 quantity picker whose changes reach
 * OnUpdateCountButtonsIncDec. That handler multiplies countCoinsToOne, set by ShowWindowInfo, by
 * the count to keep the gold total current.
 */
using System;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Trade;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopWindowShopSelectItem:ModalWindowImageBase
    {
        public DescriptionInfoText descriptionInfoText;
        public Text nameText;
        public TMPro.TextMeshProUGUI descriptionText;
        public Text costText;
        public Text lifeTimeThingText;
        public ButtonsIncDec buttonsIncDec;
        public Text btnDownName;
        public ShopMoneyLabel moneyLabel;
        public ShopGoldLabelValue goldLabel;
        /// <summary>
        /// The item last passed to ShowWindowInfo; OnPressDownButton writes the picker's quantity
        /// into this same object before passing it on.
        /// </summary>
        public ShopItem itemInfo { get; private set; }

        public Action<ShopItem> OnPressButton;
        /// <summary>
        /// Gold price of a single unit, set only in the plain-thing branch; 0 means the price is
        /// unknown and stops the gold label from updating.
        /// </summary>
        private int countCoinsToOne;
        
        public void OnPressDownButton()
        {
            // Copy the quantity first so the listener receives the count the player picked, not
            // the one the item arrived with.
            itemInfo.count = buttonsIncDec.currentCounter;

            if (OnPressButton != null) 
                OnPressButton(itemInfo);
        }

        private void ConnectEvents()
        {
            // Plain assignment replaces any earlier handler, so calling this on every open never
            // stacks duplicate handlers.
            buttonsIncDec.OnUpdateCount = OnUpdateCountButtonsIncDec;
        }

        private void OnUpdateCountButtonsIncDec(int count)
        {
            // Example: a unit cost of 25 with a count of 4 shows 100 gold; an unknown price (0)
            // leaves the label as it was.
            if (countCoinsToOne > 0)
            {
                goldLabel.Show(countCoinsToOne*count);
            }
        }

        public void ShowWindowInfo(ShopItem itemInfo)
        {
            this.itemInfo = itemInfo;
            // The window is reused, so each open first resets the lifetime line and the button
            // caption; the branches below override them where needed.
            lifeTimeThingText.gameObject.SetActive(false);
            btnDownName.text = Localization.Localization.GetCommon("buy");

            costText.gameObject.SetActive(true);
            if (itemInfo.shopItemType == ShopItemType.Gold)
            {
                nameText.text = string.Empty;
                descriptionText.text =
                    string.Format(Localization.Localization.GetShopSetName("buy_gold"),itemInfo.cost);
                
                // The label is shown with 0 and its text is then overwritten, so it displays the
                // real-money string as given.
                moneyLabel.Show(0);
                moneyLabel.textCountMoney.text = itemInfo.realMoney;
                buttonsIncDec.gameObject.SetActive(false);
                goldLabel.Hide();
            }
            else if (itemInfo.shopItemType == ShopItemType.Ads)
            {
                nameText.text = string.Empty;
                descriptionText.text =
                    string.Format(Localization.Localization.GetShopSetName("show_ads_by_gold"),itemInfo.cost);
                
                moneyLabel.Show(0);
                btnDownName.text = Localization.Localization.GetCommon("advertising");
                moneyLabel.textCountMoney.text = itemInfo.realMoney;
                buttonsIncDec.gameObject.SetActive(false);
                costText.gameObject.SetActive(false);
                goldLabel.Hide();
                // Ads items are confirmed at once without user input; count takes whatever the
                // hidden picker last held, and the return skips SetImage and Show.
                OnPressDownButton();
                return;
            }
            else
            {
                moneyLabel.Hide();
                goldLabel.Hide();
                if (itemInfo.shopItemType == ShopItemType.Set)
                {
                    nameText.text = Localization.Localization.GetShopSetName(itemInfo.itemId);
                    descriptionText.text = Localization.Localization.GetShopSetDescription(itemInfo.itemId);
                    buttonsIncDec.gameObject.SetActive(false);
                    // If the set has no resource entry, the gold label stays hidden from the Hide
                    // call above.
                    ShopSet shopSetInfo = GameResources.GetShopSetInfo(itemInfo.itemId);
                    if (shopSetInfo != null)
                    {
                        goldLabel.Show(shopSetInfo.cost);
                    }
                }
                else
                {
                    nameText.text = Localization.Localization.GetThingName(itemInfo.itemId);
                    DataFromApi.ThingDetails thingInfo = GameResources.GetThingInfo(itemInfo.itemId);
                    // Without cost data the cost text becomes "?" and the unit price 0, so
                    // changing the quantity shows no gold total.
                    if (thingInfo != null && thingInfo.cost != null)
                    {
                        countCoinsToOne = thingInfo.cost.Value;
                        if (thingInfo.duration!=null)
                        {
                            lifeTimeThingText.gameObject.SetActive(true);
                            // The lifetime line is shown only when the thing has a duration;
                            // otherwise it stays hidden from the reset at the top.
                            lifeTimeThingText.text = Utils.TimeSpanToStringFormater.FormatOnlyMoreZero(thingInfo.duration.timeSpan);
                        }
                    }
                    else
                    {
                        costText.text = "?";
                        countCoinsToOne = 0;
                    }
                    buttonsIncDec.gameObject.SetActive(true);
                    // Quantity range 1 to 999. SetCount runs after ConnectEvents on every
                    // open, so the gold label refreshes for a count of 1.
                    ConnectEvents();
                    buttonsIncDec.SetMaxMin(1, 999);
                    buttonsIncDec.SetCount(1);

                    // This local shadows the field of the same name; this.descriptionText is the
                    // label. The text is the localized description, a newline only when it is
                    // non-empty, then the extra info lines.
                    string descriptionText = Localization.Localization.GetThingDescriptionNew(itemInfo.itemId,true);
                    if (!string.IsNullOrEmpty(descriptionText))
                    {
                        descriptionText += "\n";
                    }
                    descriptionText += this.descriptionInfoText.GetThingsLocalizeInfo(itemInfo.itemId);
                    this.descriptionText.text = descriptionText;
                }    
            }
            
            // Every path that reaches this point hooks the picker again before the icon is set and
            // the window opens.
            ConnectEvents();
            SetImage(itemInfo.urlIcon);
            Show();
        }
    }
}
