/*
 * One shop entry in the scroller, which fills its labels, gold row, ad timer and icon from a
 * ShopItem according to the item's type. The scroller reuses entries and calls ResetItem before
 * SetInfo. ResetItem cancels any pending icon download and restores the original sprite, so
 * nothing from the previous item remains. SetInfo sets interactability from isActive and, for ad
 * entries, picks the ad timing record that OnPressMy and ShopMain use later.
 */
using System;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using ShopItemType = Assets.AR_RPG.Scripts.Shop.ShopItemType;
using Debug = UnityEngine.Debug;
using Assets.AR_RPG.Scripts.Ads;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopScrollerItem : ScrollerItemBase
    {
        public Image image;
        public Text nameText;

        public Text levelText;

        public Text lifeTimeThingText;

        public ShopAdsImageAndTimer adsItems;
        
        
        public Transform rootGold;

        public Transform textLimitInDayDone;
        public Text textGold;

        public CanvasGroup canvasGroup;

        /// <summary>
        /// Set by SetInfo and cleared by ResetItem; ShopMain reads it when the entry is pressed.
        /// </summary>
        public ShopItem itemInfo { get; private set; }
        /// <summary>
        /// Assigned only for ad entries; ShopMain uses it to count a view once the server accepts
        /// it.
        /// </summary>
        public AdsTimeSaveValue.AdTime adTime { get; private set; }

        /// <summary>
        /// Pending download callback, kept so ResetItem can cancel it.
        /// </summary>
        Action<Sprite, bool> actionLoad;
        /// <summary>
        /// Sprite the image had at the first reset, used as the placeholder from then on.
        /// </summary>
        Sprite defaultSprite;
        string urlIcon;

        public override void ResetItem()
        {
            if (actionLoad != null)
            {
                // Cancelled first so that a late download for the old item can't overwrite this
                // entry's sprite.
                ImageDowloader.StopLoad(actionLoad);
            }
            adsItems.Hide();
            actionLoad = null;
            urlIcon = String.Empty;
            lifeTimeThingText.text = string.Empty;
            canvasGroup.interactable = true;
            itemInfo = null;
            // The first reset captures the prefab's sprite, and later resets put it back.
            if (defaultSprite != null)
            {
                image.sprite = defaultSprite;
            }
            else
            {
                defaultSprite = image.sprite;
            }
        }

        public void SetActive(bool isActive)
        {
            canvasGroup.interactable = isActive;
        }
        
        public override void OnPressMy()
        {
            // Ad entries ignore presses while the ad timer widget reports that ads are
            // unavailable.
            if (itemInfo.shopItemType == ShopItemType.Ads && !adsItems.IsEnableAds())
            {
                return;
            }
            
            base.OnPressMy();
        }

        public void SetInfo(ShopItem itemInfo)
        {
            textLimitInDayDone.gameObject.SetActive(false);
            
            // The entry is non-interactable when the scroller has marked the item inactive.
            SetActive(itemInfo.isActive);
            
            this.itemInfo = itemInfo;

            if (itemInfo.shopItemType == ShopItemType.Ads)
            {
                nameText.text = string.Empty;
                levelText.text = string.Empty;

                try
                {
                    // Ad entries share one timing record, except the labyrinth key placement,
                    // which has its own.
                    adTime = AdsTimeSaveValue.shareAdTime;

                    if (itemInfo.itemId == "labyrinth_key_1")
                    {
                        adTime = AdsTimeSaveValue.shopKeysToAdTime;
                    }

                    // Once the limit is reached, the name and price rows are hidden and the limit
                    // notice is shown instead.
                    if (AdsTimeUtils.IsOverLimitAds(adTime))
                    {
                        nameText.text = string.Empty;
                        levelText.text = string.Empty;

                        levelText.gameObject.SetActive(false);
                        rootGold.gameObject.SetActive(false);
                        textLimitInDayDone.gameObject.SetActive(true);
                    }
                    else
                    {
                        
                        var count = string.Empty;
                        // A positive cost means the ad pays gold, and the label shows that amount;
                        // otherwise the label says it gives one key.
                        if (itemInfo.cost != null && itemInfo.cost > 0)
                        {
                            count = string.Format(Localization.Localization.GetShopSetName("show_ads_by_gold"), itemInfo.cost);
                        }
                        else
                        {
                            count = string.Format(Localization.Localization.GetShopSetName("show_ads_by_key"), 1);
                        }
                        nameText.text = count;
                        levelText.text = string.Empty;

                        levelText.gameObject.SetActive(false);
                        rootGold.gameObject.SetActive(false);
                        
                        if (itemInfo.duration != null)
                        {
                            // The parsed placement duration overrides the record's minimum delay
                            // between ads.
                            adTime.minDelayBetweenAdsSenonds = itemInfo.duration.Value.TotalSeconds;
                        }
                    }
                    
                    adsItems.Show(adTime);
                }
                catch (Exception e)
                {
                    // Errors while filling an ad entry are logged, so the entry still goes on to
                    // load its icon.
                    Debug.LogException(e);
                }
            }
            else if (itemInfo.shopItemType == ShopItemType.Gold)
            {
                nameText.text = string.Empty;
                levelText.text = string.Empty;

                try
                {
                    nameText.text = string.Format(Localization.Localization.GetShopSetName("buy_gold"), itemInfo.cost);
                    // realMoney is the store's price string, or "Error" when ShopMain couldn't get
                    // one.
                    levelText.text = itemInfo.realMoney;
                    
                    levelText.gameObject.SetActive(true);
                    rootGold.gameObject.SetActive(false);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            else if (itemInfo.shopItemType == ShopItemType.Set)
            {
                nameText.text = Localization.Localization.GetShopSetName(itemInfo.itemId);

                var shopSet = GameResources.GetShopSetInfo(itemInfo.itemId);
                if (shopSet != null)
                {
                    textGold.text = shopSet.cost.ToString();
                    levelText.gameObject.SetActive(false);
                    rootGold.gameObject.SetActive(true);
                }
            }
            else
            {
                nameText.text = Localization.Localization.GetThingName(itemInfo.itemId);
                var thingInfoCfg = GameResources.GetThingInfo(itemInfo.itemId);
                if (thingInfoCfg != null)
                {
                    textGold.text = thingInfoCfg.cost.ToString();
                    levelText.gameObject.SetActive(false);
                    rootGold.gameObject.SetActive(true);
                    
                    // Lifetime text is set from the duration first, a use count replaces it, and
                    // FormatInfo.UsingThingInfo gets the label last.
                    if (thingInfoCfg.duration != null)
                    {
                        lifeTimeThingText.text = TimeSpanToStringFormater.FormatOnlyMoreZero(thingInfoCfg.duration.timeSpan);
                    }
                    
                    if (thingInfoCfg.useCount > 0)
                    {
                        lifeTimeThingText.text = FormatInfo.UsingThingString(thingInfoCfg.useCount);
                    }

                    FormatInfo.UsingThingInfo(lifeTimeThingText, thingInfoCfg);
                }
                else
                {
                    levelText.text = "?";
                }
            }

            // Every type ends by loading its icon, even after a caught error.
            LoadIcon(itemInfo.urlIcon);
        }

        void LoadIcon(string url)
        {
            // The small-image form of the icon URL is requested.
            urlIcon = GlobalApiValues.CreateUrlSmallImage(url);

            actionLoad = (sprite, success) =>
            {
                // On failure, the placeholder sprite stays.
                if (success)
                {
                    image.sprite = sprite;
                }
            };
            ImageDowloader.LoadImage(urlIcon, actionLoad);
        }
    }
}
