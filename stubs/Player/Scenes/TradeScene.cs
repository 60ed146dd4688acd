// The host's part: the trade scene (TradeScene): the Market and My offers tabs (MarketFilter), the offers by thing
// type, the offer window (accept another's, withdraw one's own, or make a new one: what you give from the bag and
// what you want from the catalogue, each with its count), the bag and catalogue picker it opens (also used by the
// group scene to give a thing), "New offer", and Back to the map.
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Trade;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;
using UnityEngine.UI;
using ThingType = Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type;

namespace Player
{
    public static partial class Boot
    {
        /// <summary>The trade scene's name: the scene's loaders name it in the editor, not the code.</summary>
        public const string TradeScene = "Trade";

        static void BuildTradeScene()
        {
            var root = Ui.Root(TradeScene);
            var main = root.AddComponent<TradeMain>();
            var t = root.transform;
            Ui.Text(t, "TradeTitle", "Market");

            main.tradeNetwork = root.AddComponent<TradeNetwork>();
            main.tradeNetwork.waitIndicator = BuildWaitIndicator(t, "TradeWait", "Please wait…");
            main.tradeNetwork.modalWindow = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(t, "TradeMessage"));
            main.firstOpenWindow = Ui.Add<InfoSteps>(t, "OfferHints");
            main.firstOpenCreateOfferts = Ui.Add<InfoSteps>(t, "NewOfferHints");

            // The tabs: the market or my offers, and the thing types.
            main.switchFilterMarket = Ui.Add<TradeSwitcherFilterList>(t, "MarketTabs");
            MarketTab(main.switchFilterMarket.transform, "Market", "Market", MarketFilter.Market);
            MarketTab(main.switchFilterMarket.transform, "MyOffers", "My offers", MarketFilter.MyOffers);

            var scroller = Ui.Add<TradeScroller>(t, "Offers");
            main.scrollerTrade = scroller;
            scroller.itemPrefab = TradeOfferPrefab();
            scroller.rootItems = Ui.Node(scroller.transform, "OfferRows").transform;
            scroller.initPoolSize = 5;
            scroller.currentType = ThingType.Resource;
            scroller.empty = Ui.Text(scroller.transform, "NoOffers", "No offers of this kind").gameObject;
            scroller.switchTypeFilter = ThingTabs(t, "OfferTypes", "");

            // Pulling the list down reloads it.
            var pull = Ui.PullScroll(t, "OffersPull");
            main.scrollRectPullUpdate = pull;
            pull.content = (RectTransform)scroller.rootItems;

            Ui.Button(t, "NewOffer", "New offer", main, "OnPressAddTender");

            // The offer window and the picker it opens.
            var windows = Ui.Add<TradeWindowTenderController>(t, "OfferWindows");
            main.windowTenderController = windows;
            windows.textHeaderOtherOffersL = new LString { term = "Trade/other_offer_header" };
            windows.textButtonOtherOffersL = new LString { term = "Trade/accept" };
            windows.textHeaderMyOfferL = new LString { term = "Trade/my_offer_header" };
            windows.textButtonMyOfferL = new LString { term = "Trade/withdraw" };
            windows.textHeaderNewMyOfferL = new LString { term = "Trade/new_offer_header" };
            windows.textButtonNewMyOfferL = new LString { term = "Trade/make_offer" };
            windows.textHeaderWindowItemsOfferL = new LString { term = "Trade/pick_give" };
            windows.textHeaderWindowItemsExchangeToL = new LString { term = "Trade/pick_want" };
            var tender = Window<TradeWindowTender>(windows.transform, "OfferWindow", null);
            windows.windowTender = tender;
            tender.headerText = Ui.Text(tender.rootWindow, "OfferHeader");
            tender.windowTenderItemOutThing = OfferThing(tender.rootWindow, "Give");
            tender.windowTenderItemInThing = OfferThing(tender.rootWindow, "Want");
            var action = Ui.Button(tender.rootWindow, "OfferAction", "", tender, "OnPressDownButton");
            tender.buttonWindow = action.GetComponentInChildren<Text>(true);
            Ui.Button(tender.rootWindow, "OfferClose", "Close", tender, "OnPressClose");
            tender.modalQuestionWindow = ButtonTexts(Ui.ModalQuestion<ModalQuestionWindow>(tender.transform, "OfferMessage"));
            windows.windowSelectThing = SelectThingWindow(windows.transform, "PickThing");

            BackToMap(t);
            BuildTradeLessons(main);
            Ui.Activate();
        }

        static void MarketTab(Transform parent, string name, string label, MarketFilter filter)
        {
            var button = Ui.Button(parent, name, label, null, null);
            var tab = button.gameObject.AddComponent<ButtonFilterSwitchMarket>();
            tab.itemType = filter;
            tab.button = button;
        }

        /// <summary>The thing type tabs of a list (Resources, Artifacts, Weapons), their names prefixed.</summary>
        static InventorySwitchFilterItems ThingTabs(Transform parent, string name, string prefix)
        {
            var tabs = Ui.Add<InventorySwitchFilterItems>(parent, name);
            foreach (var type in new[] { ThingType.Resource, ThingType.Artifact, ThingType.Weapon })
            {
                var button = Ui.Button(tabs.transform, prefix + type + "s", type + "s", null, null);
                var tab = button.gameObject.AddComponent<ButtonFilterItems>();
                tab.itemType = type;
                tab.button = button;
            }
            return tabs;
        }

        /// <summary>An offer's row, named after the offered thing: what is given and how many, what is wanted and how many.</summary>
        static Transform TradeOfferPrefab()
        {
            using (PlayerLoop.AssetScope())
            {
                var button = Ui.Button(null, "Offer", "", null, null);
                var item = button.gameObject.AddComponent<TradeScrollerItem>();
                button.onClick.AddPersistentListener(item, "OnPressMy");
                item.imageOffer = Ui.Image(button.transform, "GivesIcon");
                item.waitIndicatorLeft = Ui.Add<WaitIndicator>(button.transform, "GivesWait", false);
                item.waitIndicatorLeft.root = item.waitIndicatorLeft.transform;
                item.offerThingText = Ui.Text(button.transform, "Gives");
                item.countOfferThingsText = Ui.Text(button.transform, "GivesCount");
                Ui.Text(button.transform, "For", "for");
                item.imageExchange = Ui.Image(button.transform, "WantsIcon");
                item.waitIndicatorRight = Ui.Add<WaitIndicator>(button.transform, "WantsWait", false);
                item.waitIndicatorRight.root = item.waitIndicatorRight.transform;
                item.exchangeToThingText = Ui.Text(button.transform, "Wants");
                item.countExchangeToThingText = Ui.Text(button.transform, "WantsCount");
                button.gameObject.AddComponent<NamedByText>().text = item.offerThingText;
                return button.transform;
            }
        }

        /// <summary>One side of an offer: a tap on the thing opens the picker; its count.</summary>
        static TradeWindowTenderItem OfferThing(Transform parent, string name)
        {
            var item = Ui.Add<TradeWindowTenderItem>(parent, name);
            item.buttonImage = Ui.Button(item.transform, name + "Thing", name, item, "OnPressImage");
            item.imageItem = Ui.Image(item.buttonImage.transform, "Icon");
            item.textName = Ui.Text(item.transform, "Name", "-");
            item.buttonsIncDec = CountBox(item.transform, name);
            return item;
        }

        /// <summary>The picker of a thing: the bag's things or the catalogue's, by type tab; a tap picks one.</summary>
        static TradeWindowSelectThing SelectThingWindow(Transform parent, string name)
        {
            var window = Window<TradeWindowSelectThing>(parent, name, null);
            window.headerText = Ui.Text(window.rootWindow, name + "Header");
            var list = Ui.Add<InventoryScroller>(window.rootWindow, name + "List");
            window.listItemsPanel = list;
            list.itemPrefab = InventoryItemPrefab();
            list.rootItems = Ui.Node(list.transform, "Things").transform;
            list.initPoolSize = 5;
            list.currentType = ThingType.Resource;
            list.scrollRectFix = list.gameObject.AddComponent<ScrollRect>();
            list.empty = Ui.Text(list.transform, "Empty", "No things of this kind").gameObject;
            list.switchTypeFilter = ThingTabs(window.rootWindow, name + "Types", name);
            Ui.Button(window.rootWindow, name + "Close", "Close", window, "OnPressClose");
            return window;
        }
    }
}
