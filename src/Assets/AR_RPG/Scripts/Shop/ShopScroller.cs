/*
 * Turns the shop's item list into scroller entries for one filter at a time. ShopMain passes the
 * full list through CreateItems, and the filter switcher calls back into the same MakeItems path.
 * That path clears the old entries, picks the matching items, creates an entry for each and
 * reorders them with SortItems. After ShowOnlyByItems is called, entries are also marked active or
 * inactive: under the Other filter every shown entry is inactive, and under the other filters an
 * entry is active only when the player's gold covers its cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopScroller : ScrollerBase<ShopScrollerItem>
    {
        public ShopSwitcherFilterList switchTypeFilter;
        public ShopItemType currentFilterType;
        /// <summary>
        /// Once set by ShowOnlyByItems, it stays true for every later rebuild.
        /// </summary>
        bool showOnlyByItems = false;

        private List<ShopItem> items;
        
        void Start()
        {
            // Filter changes from the switcher rebuild the list, and the switcher starts on the
            // scroller's own currentFilterType.
            switchTypeFilter.OnFilterByType = OnSwitchFilterByType;
            switchTypeFilter.SetCurrentFilter(currentFilterType);
        }

        public void ShowOnlyByItems()
        {
            showOnlyByItems = true;
            OnSwitchFilterByType(currentFilterType);
        }

        void OnSwitchFilterByType(ShopItemType shopFilter)
        {
            MakeItems(shopFilter);
        }
        
        public void CreateItems(List<ShopItem> items, ShopItemType filter)
        {
            this.items = items;
            
            MakeItems(filter);
        }

        void MakeItems(ShopItemType type)
        {
            RemoveOldItems();

            currentFilterType = type;

            // Until CreateItems has supplied a list, a rebuild only clears the old entries.
            if (items != null)
            {
                var newList = new List<ShopScrollerItem>();

                var isNotOtherType = false;
                foreach (var shopItem in items)
                {
                    // Other is matched against a fixed set of types, not by the flag test the
                    // other filters use.
                    if (type == ShopItemType.Other)
                    {
                        if (shopItem.shopItemType == ShopItemType.Gold ||
                            shopItem.shopItemType == ShopItemType.Resource ||
                            shopItem.shopItemType == ShopItemType.Set ||
                            shopItem.shopItemType == ShopItemType.Ads)
                        {
                            if (showOnlyByItems)
                            {
                                // isActive is written on the shared ShopItem, so it carries into
                                // later rebuilds.
                                shopItem.isActive = false;
                            }
                            newList.Add(CreateItem(shopItem));
                        }

                        isNotOtherType = false;
                    }
                    else
                    {
                        // Bitwise test: an item shows when it shares any flag with the filter, so
                        // an item whose type is 0 shows under no filter.
                        if ((shopItem.shopItemType & type) != 0)
                        {
                            if (showOnlyByItems)
                            {
                                var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
                                int? countGold = charInfo.stats.GetInt("gold");
                                // Active only when gold and cost are both known and gold covers
                                // the cost: 100 gold against a cost of 120 gives an inactive
                                // entry.
                                shopItem.isActive = countGold != null && shopItem.cost != null &&
                                                    countGold >= shopItem.cost;
                            }
                            newList.Add(CreateItem(shopItem));
                        }

                        isNotOtherType = true;
                    }
                }
                
                SortItems(newList);
            }
        }

        ShopScrollerItem CreateItem(ShopItem shopItem)
        {
            var shopItemScroll = CreateScrollItem();
            shopItemScroll.ResetItem();
            shopItemScroll.SetInfo(shopItem);
            shopItemScroll.OnPressItem = OnPressItem;

            return shopItemScroll;
        }

        /// <summary>
        /// Groups the entries by sortLevel from the highest down to 0, then orders each group by
        /// ascending cost; with levels 10, 9 and 8, ads come first, then gold, then sets.
        /// </summary>
        void SortItems(List<ShopScrollerItem> scrollItems)
        {
            if (scrollItems.Count == 0)
            {
                return;
            }

            var newScrollItems = new List<List<ShopScrollerItem>>();
            int maxSortLevel = scrollItems.Max(x => x.itemInfo.sortLevel);
            for (int i = maxSortLevel; i >= 0; i--)
            {
                var listWithSortLevel = new List<ShopScrollerItem>();
                foreach (var item in scrollItems)
                {
                    if (item.itemInfo.sortLevel == i)
                    {
                        listWithSortLevel.Add(item);
                    }
                }

                if (listWithSortLevel.Count > 0)
                {
                    listWithSortLevel.Sort((x, y) =>
                    {
                        var costX = x.itemInfo.cost;
                        var costY = y.itemInfo.cost;

                        // A null cost compares equal to everything, so such an entry has no fixed
                        // place in its group.
                        if (costX != null && costY != null && costX > costY)
                        {
                            return 1;
                        }
                        else if (costX != null && costY != null && costX < costY)
                        {
                            return -1;
                        }

                        return 0;
                    });

                    newScrollItems.Add(listWithSortLevel);
                }
            }

            // The caller's list is refilled in place in the grouped order.
            scrollItems.Clear();

            foreach (var item in newScrollItems)
            {
                scrollItems.AddRange(item);
            }
            
            for(int i = 0; i < scrollItems.Count; i++)
            {
                // Moves each entry's transform to its index in the sorted list, so the order on
                // screen follows the sort.
                scrollItems[i].transform.SetSiblingIndex(i);
            }
        }
    }
}
