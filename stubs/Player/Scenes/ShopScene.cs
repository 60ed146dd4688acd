// The host's part: the "Shop" scene (the workshop's shop loader and the map's Shop button name it): ShopMain with
// its type tabs and offers (things, sets, gold packs, ad placements), the offer window with its count, the
// billing (BuyingProcess over the billing stand-in), the rewarded ad (ShopAdsToMoney over AdMobFullScreenComponent),
// the "got things" and reward windows, the gold counter; back to the map. BuildShop is also the shop inside the
// map's "buy gold" window (ShopMapHud.cs), whose ads come through UnityAds.
using Assets.AR_RPG.Scripts.Ads;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Purchasing;
using Assets.AR_RPG.Scripts.Shop;
using Assets.AR_RPG.Scripts.Trade;
using Assets.AR_RPG.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PressedButton = Assets.AR_RPG.Scripts.ArScene.PressedButton;
using ThingList = Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller.ThingScroller;
using ThingListItem = Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller.ThingScrollerItem;

namespace Player
{
    public static partial class Boot
    {
        const string ShopScene = "Shop";

        static void RegisterShop()
        {
            SceneManager.RegisterBuilder(ShopScene, BuildShopScene);
        }

        static void BuildShopScene()
        {
            var root = Ui.Root("Shop");
            Ui.Text(root.transform, "ShopTitle", "Shop");
            BuildShop(root, "", ShopItemType.Weapon, new[] { "Weapons", "Artifacts", "Other" },
                new[] { ShopItemType.Weapon, ShopItemType.Artifact, ShopItemType.Other }, false);
            BackToMap(root.transform);
            BuildShopTutorial(root);
            Ui.Activate();
        }

        /// <summary>A ShopMain on the given object, with everything it reads; the names of its windows and buttons
        /// start with prefix. Tabs are (label, type) pairs; first is the type shown first. Its rewarded ads come
        /// through AdMobFullScreenComponent, or UnityAds when unityAds is set.</summary>
        static ShopMain BuildShop(GameObject holder, string prefix, ShopItemType first, string[] tabLabels, ShopItemType[] tabTypes, bool unityAds)
        {
            var shop = holder.AddComponent<ShopMain>();
            var t = holder.transform;

            var gold = Ui.Add<GoldCounter>(t, prefix + "Gold");
            Ui.Text(gold.transform, prefix + "GoldLabel", "Gold:");
            SetSerialized(gold, "moneyText", Ui.Text(gold.transform, prefix + "GoldAmount"));

            var message = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(t, prefix + "ShopMessage"));
            shop.network = Ui.Add<NetworkCommands>(t, prefix + "ShopNetwork");
            shop.network.modalWindow = message;
            shop.network.waitIndicator = BuildWaitIndicator(shop.network.transform, prefix + "ShopWait", "Please wait…");

            shop.switcher = Ui.Add<ShopSwitcherFilterList>(t, prefix + "ShopTabs");
            shop.switcher.currentType = first;
            for (int i = 0; i < tabLabels.Length; i++)
                TypeTab<ShopButtonFilterSwitch, ShopItemType>(shop.switcher.transform, prefix + tabLabels[i], tabTypes[i]);

            shop.scroller = Ui.Add<ShopScroller>(t, prefix + "Offers");
            shop.scroller.itemPrefab = ShopOfferPrefab();
            shop.scroller.rootItems = Ui.Node(shop.scroller.transform, "Items").transform;
            shop.scroller.initPoolSize = 5;
            shop.scroller.switchTypeFilter = shop.switcher;
            shop.scroller.currentFilterType = first;

            shop.shopWindowShopSelectItem = OfferWindow(t, prefix);

            var billing = Ui.Add<BuyingProcess>(t, prefix + "Billing");
            shop.buyingProcess = billing;
            billing.waitIndicator = BuildWaitIndicator(billing.transform, prefix + "BillingWait", "Connecting to the store…");
            billing.modalQuestionWindow = message;
            billing.networkCommands = shop.network;
            billing.textWindowBuyOkL = new LString { term = "Shop/bought" };
            billing.textWindowBuyErrorL = new LString { term = "Shop/buy_failed" };
            billing.textWindowBuyErrorInitializationL = new LString { term = "Shop/store_unavailable" };

            var ads = Ui.Add<ShopAdsToMoney>(t, prefix + "Ads");
            shop.shopAdsToMoney = ads;
            ads.network = shop.network;
            ads.modalWindow = message;
            ads.stringInWindow = new LString { term = "Shop/watch_ad" };
            if (unityAds) ads.adImpl = Ui.Add<UnityAds>(ads.transform, prefix + "UnityAds");
            else
            {
                var adMob = Ui.Add<AdMobFullScreenComponent>(ads.transform, prefix + "AdMob");
                adMob.admobConfigAsset = ScriptableObject.CreateInstance<AdmobConfigAsset>();
                adMob.waitIndicator = BuildWaitIndicator(adMob.transform, prefix + "AdWait", "Loading the ad…");
                ads.adImpl = adMob;
            }

            shop.windowCacheSuccess = RewardWindow(t, prefix);
            shop.shopWindowShowGetThings = GotThingsWindow(t, prefix + "GotThings");
            message.transform.SetAsLastSibling();
            return shop;
        }

        /// <summary>One offer tile: name, level or price, lifetime, gold price, the ad state and the daily limit.</summary>
        static Transform ShopOfferPrefab()
        {
            using (PlayerLoop.AssetScope())
            {
                var button = Ui.Button(null, "Offer", "", null, null);
                var item = button.gameObject.AddComponent<ShopScrollerItem>();
                button.onClick.AddPersistentListener(item, "OnPressMy");
                item.canvasGroup = button.gameObject.AddComponent<CanvasGroup>();
                item.image = Ui.Image(button.transform, "Icon");
                item.nameText = Ui.Text(button.transform, "Name");
                item.levelText = Ui.Text(button.transform, "Level");
                item.lifeTimeThingText = Ui.Text(button.transform, "Lifetime");
                item.rootGold = Ui.Node(button.transform, "Price").transform;
                item.textGold = Ui.Text(item.rootGold, "GoldPrice");
                item.textLimitInDayDone = Ui.Text(button.transform, "DailyLimit", "The daily limit is reached").transform;
                item.adsItems = Ui.Add<ShopAdsImageAndTimer>(button.transform, "AdState", false);
                item.adsItems.normalImage = Ui.Image(item.adsItems.transform, "AdReady").transform;
                item.adsItems.imageTimerEnable = Ui.Image(item.adsItems.transform, "AdWaiting").transform;
                item.adsItems.timerText = Ui.Text(item.adsItems.transform, "AdTimer");
                button.gameObject.AddComponent<NamedByText>().text = item.nameText;
                return button.transform;
            }
        }

        /// <summary>The offer window: name, description, lifetime, count (for things), price, the buy button.</summary>
        static ShopWindowShopSelectItem OfferWindow(Transform parent, string prefix)
        {
            var window = Window<ShopWindowShopSelectItem>(parent, prefix + "OfferWindow", null);
            var w = window.rootWindow;
            window.imageItem = Ui.Image(w, "Picture");
            window.nameText = Ui.Text(w, "OfferName");
            window.descriptionText = Tmp(w, "OfferDescription");
            window.descriptionInfoText = DescriptionText(w);
            window.lifeTimeThingText = Ui.Text(w, "OfferLifetime");
            window.costText = Ui.Text(w, "Cost");

            var counter = Ui.Add<ButtonsIncDec>(w, prefix + "Count");
            window.buttonsIncDec = counter;
            counter.butttonDec = CountButton(counter.transform, prefix + "Less", "-");
            counter.countText = Ui.Text(counter.transform, "CountValue");
            counter.buttonInc = CountButton(counter.transform, prefix + "More", "+");

            window.moneyLabel = Ui.Add<ShopMoneyLabel>(w, "MoneyPrice");
            window.moneyLabel.textCountMoney = Ui.Text(window.moneyLabel.transform, "MoneyValue");
            window.goldLabel = Ui.Add<ShopGoldLabelValue>(w, "GoldPrice");
            Ui.Text(window.goldLabel.transform, "GoldPriceLabel", "Gold:");
            window.goldLabel.textCountGold = Ui.Text(window.goldLabel.transform, "GoldPriceValue");

            var buy = Ui.Button(w, prefix + "Buy", "", window, "OnPressDownButton");
            window.btnDownName = buy.GetComponentInChildren<Text>(true);
            Ui.Button(w, prefix + "OfferClose", "Close", window, "OnPressClose");
            return window;
        }

        /// <summary>A +/- button of the count: a PressedButton, which turns its own click sound off.</summary>
        static PressedButton CountButton(Transform parent, string name, string label)
        {
            var button = Ui.Add<PressedButton>(parent, name);
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            Ui.Text(button.transform, "Label", label);
            button.gameObject.AddComponent<ButtonSound>();
            return button;
        }

        /// <summary>The ad reward window (WindowCacheSuccess): the gold and the things got.</summary>
        static WindowCacheSuccess RewardWindow(Transform parent, string prefix)
        {
            var window = Window<WindowCacheSuccess>(parent, prefix + "RewardWindow", "Reward");
            var w = window.rootWindow;
            window.headerRoot = Ui.Text(w, "RewardHeader", "You got").transform;
            window.labelGold = Ui.Node(w, "RewardGold").transform;
            Ui.Text(window.labelGold, "RewardGoldLabel", "Gold:");
            window.goldCountText = Ui.Text(window.labelGold, "RewardGoldAmount");
            window.labelNothingFound = Ui.Text(w, "RewardNothing", "Nothing").transform;
            window.thingsRoot = Ui.Node(w, "RewardThings").transform;
            window.thingScroller = Scroller<ThingList, ThingListItem>(window.thingsRoot, "RewardThingList", GotThingPrefab());
            Ui.Button(w, prefix + "RewardOk", "OK", window, "OnPressClose");
            return window;
        }

        /// <summary>The "got things" window (ShopWindowShowGetThings), which the shop and the workshop show.</summary>
        static ShopWindowShowGetThings GotThingsWindow(Transform parent, string name)
        {
            var window = Window<ShopWindowShowGetThings>(parent, name, "You got");
            window.thingScroller = Scroller<ThingList, ThingListItem>(window.rootWindow, name + "List", GotThingPrefab());
            Ui.Button(window.rootWindow, name + "Ok", "OK", window, "OnPressClose");
            return window;
        }

        static Transform GotThingPrefab()
        {
            using (PlayerLoop.AssetScope()) return ThingItemPrefab();
        }
    }
}
