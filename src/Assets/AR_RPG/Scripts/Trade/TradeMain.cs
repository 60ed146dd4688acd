/*
 * Runs the trade screen. At scene init it connects the filter switch, the scroller,
 * pull-to-refresh and the tender window callbacks, subscribes to server offer-change events, and
 * starts a reload. The reload coroutine first fetches market offers into items, then fetches
 * character info into mayOfferts, and then shows the list that matches the current filter.
 * Creating, withdrawing or accepting an offer, a pull-down and a server event each end by starting
 * that same reload. Pressing a row opens the accept window under the Market filter and the
 * withdraw window under any other filter.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Notification;
using Assets.AR_RPG.Scripts.Tutorial;
using static Assets.AR_RPG.Scripts.DataFromApi.CharInfo;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Commands.Trade;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using Event = Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using Assets.NetworkApi.Scripts.Api.Events;

namespace Assets.AR_RPG.Scripts.Trade
{
    //====================================================================================
    public class TradeMain : AwakeAfterCharInitBase
    {
        /// <summary>
        /// Sends the server requests: offers, character info, inventory, and creating, removing and
        /// accepting an offer.
        /// </summary>
        public TradeNetwork tradeNetwork;
        public TradeScroller scrollerTrade;
        public ScrollRectPullUpdate scrollRectPullUpdate;
        public TradeWindowTenderController windowTenderController;
        public TradeSwitcherFilterList switchFilterMarket;



        /// <summary>
        /// Tutorial steps restarted from step 0 each time a market offer is opened.
        /// </summary>
        public InfoSteps firstOpenWindow;
        public InfoSteps firstOpenCreateOfferts;
      

        /// <summary>
        /// Market offers, rebuilt from each GetTradeOffers reply and shown under the Market filter.
        /// </summary>
        public List<OfferInfo> items = new List<OfferInfo>();

        /// <summary>
        /// Trade offers taken from the character info reply, shown under every filter other than
        /// Market.
        /// </summary>
        public List<OfferInfo> mayOfferts = new List<OfferInfo>();
        //====================================================================================
        protected override void InitSceneAwake()
        {
            // Callbacks and the Market filter are set here, before the reload starts, because the
            // reload ends by reading the current filter.
            ConnectEvents();
            StartCoroutine(OnGetTradeOffers());
        }


        /// <summary>
        /// Kept in a field so OnDestroy unregisters the same listener instance that was added.
        /// </summary>
        private WebSocketEvent eventEventTradeOfferChange;
        //====================================================================================
        private void ConnectEvents()
        {
            switchFilterMarket.SetCurrentFilter(MarketFilter.Market);
            switchFilterMarket.OnFilterByType = OnFilterByType;
            scrollerTrade.OnPressItemInScroller = OnPressItemInScroll;
            scrollRectPullUpdate.OnPullUpdate = OnScrollRectPullUpdate;
            windowTenderController.OnCreateNewOffer = OnCreateNewOffer;
            windowTenderController.OnRemovePlayerOffer = OnRemovePlayerOffer;
            windowTenderController.OnAsseptPlayerOffer = OnAsseptPlayerOffer;

            // Any pushed offer change triggers a full reload rather than a partial update.
            eventEventTradeOfferChange = new Event.EventTradeOfferChange(OnEventTradeOfferChange);
            WebSocketClient.AddEventListener(eventEventTradeOfferChange);
        }

        //====================================================================================
        private void OnDestroy()
        {
            // Stops server events from reaching this component after it is gone.
            WebSocketClient.RemoveEventListener(eventEventTradeOfferChange);
        }
        //====================================================================================
        private void OnEventTradeOfferChange(Event.EventTradeOfferChange.EventReply eventReply)
        {
            StartCoroutine(OnGetTradeOffers());
        }
        //====================================================================================
        private void OnScrollRectPullUpdate()
        {
            StartCoroutine(OnGetTradeOffers());
        }
        //====================================================================================
        private void CreateItems(GetTradeOffers.Reply reply)
        {
            // Cleared first, so each reply replaces the market list instead of appending to it.
            items.Clear();

            foreach (ServerTypes.OfferInfo offer in reply.offers)
            {
                // Copies each server offer into a local OfferInfo field by field, keeping the item
                // ids, counts and the offer id.
                OfferInfo info = new OfferInfo();
                info.counterOffer = new ServerTypes.ShortItemInfo();
                info.counterOffer.count = offer.counterOffer.count;
                info.counterOffer.itemId = offer.counterOffer.itemId;

                info.offerItem = new OfferItem();
                info.offerItem.itemId = offer.offerItem.itemId;
                info.offerItem.count = offer.offerItem.count;
                info.offerId = offer.offerId;
                items.Add(info);
            }
        }
        //====================================================================================
        private ThingTypes.Type GetTypeByIdName(string idName)
        {
            // Unknown ids fall back to Resource.
            DataFromApi.ThingDetails info = GameResources.GetThingInfo(idName);
            if (info != null)
            {
                return info.type;
            }

            return ThingTypes.Type.Resource;
        }
        //====================================================================================
        private void DelayStart()
        {
            StartCoroutine(OnGetTradeOffers());
        }
        //====================================================================================
        private IEnumerator OnGetTradeOffers()
        {
            // Waits one frame, so a reload requested during init or inside a reply callback begins
            // on the next frame.
            yield return null;

            // Yielding on each request keeps them in order: the offers reply is handled before
            // character info is requested, and the list refreshes only after both.
            yield return tradeNetwork.OnGetTradeOffers((reply) =>
            {
                CreateItems(reply);
            });

            yield return tradeNetwork.OnGetCharacterInfo((reply) =>
            {
                mayOfferts.Clear();
                OfferInfo[] offers = reply.tradeOffers;
                // A null tradeOffers leaves mayOfferts empty.
                if (offers != null)
                {
                    mayOfferts.AddRange(offers);
                }
            });

            UpdateInfoToItems();
        }
        //====================================================================================
        private void OnRemovePlayerOffer(TenderItemData tenderItemData)
        {
            // BlockTrade stays set from the removal request until its reply arrives.
            NotificationController.BlockTrade = true;

            tradeNetwork.OnRemovePlayerOffer(tenderItemData.offerId, (reply) =>
            {
                NotificationController.BlockTrade = false;
                StartCoroutine(OnGetTradeOffers());
            });
        }
        //====================================================================================
        private void OnCreateNewOffer(TradeWindowTender.ResultSelectTender resultSelectTender)
        {
            tradeNetwork.OnMakeTradeOffer(resultSelectTender, (reply) =>
            {
                StartCoroutine(OnGetTradeOffers());
            });
        }

        //====================================================================================
        private void OnAsseptPlayerOffer(TenderItemData tenderItemData)
        {
            tradeNetwork.OnAcceptPlayerOffer(tenderItemData.offerId, (reply) =>
            {
                StartCoroutine(OnGetTradeOffers());
            });
        }
        //====================================================================================
        private void OnFilterByType(MarketFilter marketFilter)
        {
            // Only Market selects items. Every other filter value selects mayOfferts.
            if (marketFilter == MarketFilter.Market)
            {
                scrollerTrade.UpdateInfo(items);
            }
            else
            {
                scrollerTrade.UpdateInfo(mayOfferts);
            }
        }

        //====================================================================================
        private void OnPressItemInScroll(TradeScrollerItem scrollerTradeItem)
        {
            // The filter that is active when the row is pressed decides whether the row is treated
            // as someone else's offer or the player's own.
            if (switchFilterMarket.currentType == MarketFilter.Market)
            {
                windowTenderController.ShowWindowOtherOffers(scrollerTradeItem.itemData);
                firstOpenWindow.StartSteps(0);
            }
            else
            {
                windowTenderController.ShowWindowMyOffer(scrollerTradeItem.itemData);
            }
        }
        //====================================================================================
        public void OnPressAddTender()
        {
            // The tutorial starts at once, but the create window opens only when the inventory
            // reply arrives, with its items as the choices for the side the player gives.
            firstOpenCreateOfferts.StartSteps(0);
            tradeNetwork.OnGetCharInventory((reply) =>
            {
                windowTenderController.ShowWindowCreateNewMyOffer(reply.items);
            });
        }
        //====================================================================================
        private void UpdateInfoToItems()
        {
            // Re-applies the current filter, so a reload refreshes the visible list without
            // changing the filter.
            OnFilterByType(switchFilterMarket.currentType);
        }
    }
    //====================================================================================
}
