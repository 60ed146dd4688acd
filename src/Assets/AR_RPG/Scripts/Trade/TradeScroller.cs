/*
 * Shows trade offers in a scroll list filtered by thing type. UpdateInfo wraps each offer with the
 * type of its offered item, looked up in GameResources, and stores the wrappers. MakeItems then
 * rebuilds the rows for currentType from that stored list. The type switch only changes
 * currentType and rebuilds from the same list, so changing the type sends no new request. The
 * empty placeholder shows whenever no stored offer matches the type.
 */
using System.Collections.Generic;
using static Assets.AR_RPG.Scripts.DataFromApi.CharInfo;
using Assets.AR_RPG.Scripts.GameInformation;
using UnityEngine;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.UI.ScrollItems;

namespace Assets.AR_RPG.Scripts.Trade
{
    //====================================================================================
    public class TradeScroller : ScrollerBase<TradeScrollerItem>
    {
        public GameObject empty;
        public InventorySwitchFilterItems switchTypeFilter;
        /// <summary>
        /// The selected type. Start hands it to the switch as the initial filter, and it is kept
        /// when UpdateInfo brings new offers.
        /// </summary>
        public ThingTypes.Type currentType;


        //================================================================================
        private List<ScrollerItem> items;
        //================================================================================
        public class ScrollerItem
        {
            public ThingTypes.Type type;
            public OfferInfo offer;
        }
        //====================================================================================
        void Start()
        {
            switchTypeFilter.OnFilterByType = OnSwitchFilterByType;
            switchTypeFilter.SetCurrentFilter(currentType);
        }
        //====================================================================================
        private void OnSwitchFilterByType(ThingTypes.Type itemType)
        {
            currentType = itemType;
            MakeItems(itemType);
        }
   
        //====================================================================================
        public void UpdateInfo(List<OfferInfo> items)
        {
            // A new list replaces the old wrappers, sized to the incoming count.
            this.items = new List<ScrollerItem>(items.Count);
            foreach (OfferInfo item in items)
            {
                ScrollerItem scrollerItem = new ScrollerItem();
                scrollerItem.offer = item;
                DataFromApi.ThingDetails thingDetails = GameResources.GetThingInfo(item.offerItem.itemId);
                // Without details the type keeps the enum's default value, so the offer appears
                // only under that filter.
                if (thingDetails != null)
                {
                    scrollerItem.type = thingDetails.type;
                }

                this.items.Add(scrollerItem);
            }

            MakeItems(currentType);
        }
        //====================================================================================
        private void MakeItems(ThingTypes.Type type)
        {
            // Previous rows are removed before rows for the new type are created.
            RemoveOldItems();

            // Shown first and hidden as soon as one row is created. For example, 3 offers with
            // none of the selected type leave it visible.
            empty.SetActive(true);

            if (items != null)
            {
                foreach (ScrollerItem item in items)
                {
                    if (item.type == type)
                    {
                        TradeScrollerItem createdItem = CreateScrollItem();
                        createdItem.SetInfo(CreateTenderItemData(item.offer));
                        createdItem.OnPressItem = OnPressItem;

                        empty.SetActive(false);
                    }
                }
            }
        }
        //====================================================================================
        private TenderItemData CreateTenderItemData(OfferInfo offer)
        {
            // The offered item becomes offerThing with countOfferThings, and the counter offer
            // becomes exchangeToThing with countExchangeToThing. Only idName is set on each
            // ThingInfo.
            TenderItemData tenderItemData = new TenderItemData();
            tenderItemData.offerThing = new DataFromApi.ThingInfo();
            tenderItemData.offerThing.idName = offer.offerItem.itemId;
            tenderItemData.exchangeToThing = new DataFromApi.ThingInfo();
            tenderItemData.exchangeToThing.idName = offer.counterOffer.itemId;
            tenderItemData.countExchangeToThing = offer.counterOffer.count;
            tenderItemData.countOfferThings = offer.offerItem.count;
            tenderItemData.offerId = offer.offerId;
            return tenderItemData;
        }
    }
    //====================================================================================
}
