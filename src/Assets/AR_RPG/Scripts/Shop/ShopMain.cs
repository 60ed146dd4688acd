/*
 * Builds the shop catalogue from the game resource dictionaries and runs each purchase. Init waits
 * for buyingProcess to initialise; then CreateList gathers set, gold, thing and ad entries into
 * shopItems and hands them to the scroller. A press in the scroller opens
 * shopWindowShopSelectItem, whose pay button leads to OnPressButtonPay. Sets and things are bought
 * over the network, gold goes to buyingProcess, and ads go to shopAdsToMoney and then
 * OnEndShowAds. For sets and things, an inventory snapshot is taken and one inventory-update
 * listener is registered, so OnEventInventoryUpdate can turn the server's changes into the
 * received-items list for shopWindowShowGetThings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Purchasing;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Shop;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using static ServerTypes;
using UnityEngine;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Ads;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Random = UnityEngine.Random;
using Type = Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopMain : AwakeAfterCharInitBase
    {
        public ShopSwitcherFilterList switcher;
        public ShopScroller scroller;
        public NetworkCommands network;

        public ShopWindowShopSelectItem shopWindowShopSelectItem;

        public List<ShopItem> shopItems;

        public BuyingProcess buyingProcess;

        public ShopAdsToMoney shopAdsToMoney;

        public WindowCacheSuccess windowCacheSuccess;
        public ShopWindowShowGetThings shopWindowShowGetThings;

        /// <summary>
        /// Raised once, after the list is built and the first filter applied, inside the
        /// buyingProcess initialise callback.
        /// </summary>
        public System.Action OnEndInit;
        
        /// <summary>
        /// Timing record of the ad entry pressed last; OnEndShowAds counts the view against it once
        /// the server accepts it.
        /// </summary>
        AdsTimeSaveValue.AdTime currnetAdTime;

        /// <summary>
        /// The one inventory-update listener currently registered, or null; ConnectWaitGetThings
        /// and DisconnectWaitGetThings keep at most one alive.
        /// </summary>
        WebSocketEvent eventInventoryUpdate;
        /// <summary>
        /// Inventory taken just before a purchase, so that updated stack counts can be turned into
        /// received amounts.
        /// </summary>
        InventoryItem[] saveInventoryItems;

        void OnPressItemInScroller(ShopScrollerItem shopScrollerItem)
        {
            ShowInfo(shopScrollerItem);
        }

        private void ShowInfo(ShopScrollerItem scrollerItem)
        {
            // The callback is replaced on every show, so the pay button always acts on the item
            // opened last.
            shopWindowShopSelectItem.OnPressButton = item => OnPressButtonPay(scrollerItem);
            shopWindowShopSelectItem.ShowWindowInfo(scrollerItem.itemInfo);
        }

        private void OnPressButtonPay(ShopScrollerItem item)
        {
            var shopItem = item.itemInfo;
            shopWindowShopSelectItem.Hide();
            
            var inventory = GlobalGameInfo.currentPlayerCharacterInfo.inventory;

            // The snapshot is taken before sending so the later inventory event can be compared
            // with the state before the buy; ToArray gives a separate array, so entries added to
            // or removed from the list later don't change it.
            saveInventoryItems = inventory.items.ToArray();

            if (shopItem.shopItemType == ShopItemType.Set)
            {
                // Registered before the request goes out, so an event sent with the reply has a
                // listener waiting for it.
                ConnectWaitGetThings();
                
                // For sets, the listener is dropped on either reply, success or failure.
                network.SendShopBuySet(shopItem.itemId, (reply) =>
                {
                    DisconnectWaitGetThings();
                }, (reply) => DisconnectWaitGetThings());
            }
            else if (shopItem.shopItemType == ShopItemType.Gold)
            {
                // Gold is bought through buyingProcess alone; no inventory listener is set for it.
                buyingProcess.OnStartBuying(shopItem.itemId);
            }
            else if (shopItem.shopItemType == ShopItemType.Ads)
            {
                // Kept for OnEndShowAds, because the ad callback carries only the placement id.
                currnetAdTime = item.adTime; 
                shopAdsToMoney.OnEndShowAds = OnEndShowAds;
                shopAdsToMoney.ShowAds(shopItem.itemId);
            }
            else
            {
                ConnectWaitGetThings();
                
                // The listener is not removed in a successful reply; it stays until a matching
                // inventory event arrives. A rejected buy sends no event, so it is removed then.
                network.SendShopBuyItem(shopItem.itemId, shopItem.count, (reply) =>
                {
                }, (reply) => DisconnectWaitGetThings());
            }

            // Sent when the buy starts, before any reply, so failed or cancelled buys are counted
            // as well.
            UnityAnalytics.SendDictionaryEvent(GlobalEventName.eBuyItem, new Dictionary<string, object>()
            {
                {GlobalEventName.pItemId, shopItem.itemId},
                {GlobalEventName.pItemCost, shopItem.cost},
                {GlobalEventName.pItemType, shopItem.shopItemType},
            });
        }

        void OnEndShowAds(string placementId)
        {
            network.SendViewedAds(placementId, (ViewedAds.Reply reply) =>
            {
                // Only an error code of 0 counts the view and shows the reward; other replies
                // change nothing here.
                if (reply.error == 0)
                {
                    if (currnetAdTime != null)
                    {
                        // Counts the view and starts the wait before the next ad; the ad entries
                        // check this when they are rebuilt below.
                        AdsTimeUtils.IncrementCountPlayAds(currnetAdTime);
                        AdsTimeUtils.SaveWaitDelayBetweenAds(currnetAdTime);  
                    }
                    
                    OnShowWindowThings(reply);
                    // Rebuilds the current filter so the ad entry picks up the new count and
                    // timer.
                    OnFilterByType(switcher.currentType);
                }
            }, true);
        }

        public void OnShowWindowThings(ViewedAds.Reply reply)
        {
            // The reward is repacked into a CleanOut.Reply because that is the type
            // ShowCacheSuccess takes.
            var cleanOutReply = new CleanOut.Reply();
            cleanOutReply.items = reply.items.Select(x => new ItemThing()
            {
                count = x.count,
                itemId = x.itemId
            }).ToArray();
            cleanOutReply.gold = reply.gold;
            
            windowCacheSuccess.ShowCacheSuccess(cleanOutReply);
            // Replaces any earlier close handler with one that does nothing.
            windowCacheSuccess.OnCloseEvent = () =>
            {

            };
        }

        public void ConnectWaitGetThings()
        {
            // The previous listener is removed first, so repeated buys don't stack handlers for
            // the same event.
            WebSocketClient.RemoveEventListener(eventInventoryUpdate);
            eventInventoryUpdate = new EventInventoryUpdate(OnEventInventoryUpdate);
            WebSocketClient.AddEventListener(eventInventoryUpdate);
        }

        void OnEventInventoryUpdate(EventInventoryUpdate.EventReply eventReply)
        {
            // Events for other objects are ignored and leave the listener in place.
            if (GlobalGameInfo.currentPlayerCharacterInfo.objectId != eventReply.objectId)
            {
                return;
            }

            // Removed on the first matching event, so only one inventory change is reported per
            // purchase.
            DisconnectWaitGetThings();

            List<ItemThing> things = new List<ItemThing>();

            // Only add and update changes are reported; any other action is skipped.
            foreach (var item in eventReply.changes)
            {
                if (item.action == EventInventoryUpdate.Action.add)
                {
                    var itemThing = new ItemThing();
                    // A new stack was added, so its full count is what was received.
                    itemThing.count = item.item.count;
                    itemThing.itemId = item.item.itemId;
                    
                    things.Add(itemThing);
                }
                else if (item.action == EventInventoryUpdate.Action.update)
                {
                    var itemThing = new ItemThing();
                    // If there is no snapshot match, an update reports the item's useCount.
                    itemThing.count = item.item.useCount;
                    itemThing.itemId = item.item.itemId;
                    
                    // Matches on both itemId and objectId, so another stack of the same item is
                    // not taken for this one.
                    var savedItem = saveInventoryItems.FirstOrDefault(inventoryItem =>
                    {
                        if (inventoryItem != null &&
                            (inventoryItem.itemId == itemThing.itemId && inventoryItem.objectId == item.item.objectId))
                        {
                            return true;
                        }

                        return false;
                    });
                    
                    if (savedItem != null)
                    {
                        // The received amount is the difference: a stack that held 3 in the
                        // snapshot and now holds 5 reports 2.
                        itemThing.count = item.item.count - savedItem.count;
                    }
                    
                    things.Add(itemThing);
                }
            }

            shopWindowShowGetThings.SetItems(things.ToArray());
        }

        public void DisconnectWaitGetThings()
        {
            WebSocketClient.RemoveEventListener(eventInventoryUpdate);
            eventInventoryUpdate = null;
        }

        protected override void InitSceneAwake()
        {
            Init();
        }

        void Init()
        {
            // The list is built whatever isOk is; gold prices then come from GetPriceById, which
            // falls back to "Error".
            buyingProcess.OnInitialize = (isOk) =>
            {
                CreateList();

                scroller.OnPressItemInScroller = OnPressItemInScroller;
                // Rebuilds the scroller with the switcher's current filter, although CreateList
                // has already filled it once.
                OnFilterByType(switcher.currentType);

                if (OnEndInit != null)
                {
                    OnEndInit();
                }
            };
            buyingProcess.StartInitialize();
        }
        
        void CreateList()
        {
            shopItems = new List<ShopItem>();

            // The call order does not decide the shown order: each source has its own sortLevel,
            // and List.Sort is not stable, so equal-cost items within a level come in no fixed order.
            CreateSetItems();
            CreateGoldItems();
            CreateThingsItems();
            CreateAdsItems();
            

            scroller.CreateItems(shopItems, switcher.currentType);
        }

        /// <summary>
        /// Ad placements become entries at sortLevel 10; their cost is the gold reward of the
        /// placement.
        /// </summary>
        void CreateAdsItems()
        {
            if (GameResources.dictAdsPlacements == null)
            {
                Debug.LogError("GlobalGameInfo.dictAdsPlacements == null");
                return;
            }

            var array = GameResources.dictAdsPlacements.Values.ToArray();
            for (int i = 0; i < array.Length; i++)
            {
                // These two placements are never offered as shop entries.
                if (array[i].placementId == "resurrect" || array[i].placementId == "social_share")
                {
                    continue;
                }
                
                var shopItem = new ShopItem();
                shopItem.itemId = array[i].placementId;
                shopItem.cost = array[i].reward.gold;
                shopItem.urlIcon = array[i].icon;
                shopItem.duration = null;
                shopItem.sortLevel = 10;

                // Parse fills duration by ref; if it stays null, ShopScrollerItem keeps the ad
                // record's own delay.
                ParseDuration.Parse(ref shopItem.duration, array[i].duration);
                // Logs 0 when no duration was parsed.
                Debug.Log(shopItem.duration.GetValueOrDefault().TotalSeconds);

                shopItem.shopItemType = ShopItemType.Ads;
                shopItems.Add(shopItem);
            }
        }
        
        /// <summary>
        /// Shop sets become entries at sortLevel 8, priced by their gold cost.
        /// </summary>
        void CreateSetItems()
        {
            if (GameResources.dictShopItems == null)
            {
                Debug.LogError("GlobalGameInfo.dictShopItems == null");
                return;
            }

            var array = GameResources.dictShopItems.Values.ToArray();
            for (int i = 0; i < array.Length; i++)
            {
                var shopItem = new ShopItem();
                shopItem.itemId = array[i].id;
                shopItem.cost = array[i].cost;
                shopItem.urlIcon = array[i].icon;
                shopItem.sortLevel = 8;

                shopItem.shopItemType = ShopItemType.Set;
                shopItems.Add(shopItem);
            }
        }

        /// <summary>
        /// In-app products become entries at sortLevel 9: cost holds the gold granted and realMoney
        /// holds the store's price string.
        /// </summary>
        void CreateGoldItems()
        {
            if (GameResources.dictInAppProducts == null)
            {
                Debug.LogError("GlobalGameInfo.dictInAppProducts == null");
                return;
            }

            var array = GameResources.dictInAppProducts.Values.ToArray();
            for (int i = 0; i < array.Length; i++)
            {
                var shopItem = new ShopItem();
                shopItem.itemId = array[i].productId;
                shopItem.cost = array[i].reward.gold;
                shopItem.realMoney = GetPriceById(array[i].productId);
                shopItem.urlIcon = array[i].icon;
                shopItem.sortLevel = 9;

                shopItem.shopItemType = ShopItemType.Gold;
                shopItems.Add(shopItem);
            }
        }

        /// <summary>
        /// Returns the store's localized price for the product, or "Error" when the store isn't
        /// initialised or doesn't know the id.
        /// </summary>
        string GetPriceById(string id)
        {
            if (Purchase.instance.IsInitialized())
            {
                var product = Purchase.instance.GetProductByProductId(id);
                if (product != null)
                {
                    var metadata = product.metadata;
                    
                    return product.metadata.localizedPriceString;
                }
                else
                {
                    Debug.LogError("product == null");
                }
            }

            return "Error";
        }

        /// <summary>
        /// Things get no sortLevel here, so they keep whatever sortLevel ShopItem starts with.
        /// </summary>
        void CreateThingsItems()
        {
            if (GameResources.dictThingsDetails == null)
            {
                Debug.LogError("GlobalGameInfo.dictThingsDetails == null");
                return;
            }

            var array = GameResources.dictThingsDetails.Values;
            foreach (var thingInfo in array)
            {
                // A thing needs a cost and must pass both ThingsUtils checks to be sold.
                if (thingInfo.cost == null ||
                    !ThingsUtils.CheckIsShow(thingInfo.id) ||
                    !ThingsUtils.CheckIsBuy(thingInfo.id))
                {
                    continue;
                }

                var shopItem = new ShopItem();
                shopItem.itemId = thingInfo.id;
                shopItem.urlIcon = thingInfo.icon;
                shopItem.cost = thingInfo.cost;

                // Types not listed keep the default value 0, which is no ShopItemType flag, so no
                // filter shows them.
                switch (thingInfo.type)
                {
                    case Type.Artifact:
                        shopItem.shopItemType = ShopItemType.Artifact;
                        break;
                    case Type.Resource:
                        shopItem.shopItemType = ShopItemType.Resource;
                        break;
                    case Type.Weapon:
                        shopItem.shopItemType = ShopItemType.Weapon;
                        break;
                }

                shopItems.Add(shopItem);
            }
        }

        public void OnFilterByType(ShopItemType filter)
        {
            // Passes the whole list; the scroller does the filtering.
            scroller.CreateItems(shopItems, filter);
        }

        /// <summary>
        /// A thing with no info counts as shown; otherwise its dontShow flag decides.
        /// </summary>
        bool CheckIsShow(string thingId)
        {
            var thingInfo = GameResources.GetThingInfo(thingId);
            if (thingInfo != null)
            {
                return !thingInfo.dontShow;
            }

            return true;
        }
    }
}
