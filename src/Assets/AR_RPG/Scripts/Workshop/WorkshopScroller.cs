/*
 * Fills the workshop scroll list with one entry per recipe whose thing matches the chosen type.
 * Entries above the character's level are dimmed, then the list is ordered. CreateItems stores the
 * recipe list so later filter switches from the toggle switcher can rebuild from it. Each rebuild
 * removes the old entries first. The All filter sorts by cost copied onto the thing details; every
 * other filter sorts by level.
 */
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.Extensions;
using System;
using System.Collections.Generic;
using UnityEngine;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopScroller : ScrollerBase<WorkshopScrollerItem>
    {
        public WorkshopSwitcherFilterList switchTypeFilter;
        public Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type currentFilterType;

        private List<ReceiptItem> items;

        private void Start()
        {
            // Registers the filter callback before selecting the inspector's starting filter.
            switchTypeFilter.OnFilterByType = OnSwitchFilterByType;
            switchTypeFilter.SetCurrentFilter(currentFilterType);
        }

        private void OnSwitchFilterByType(ThingTypes.Type type)
        {
            MakeItems(type);
        }

        public void CreateItems(List<ReceiptItem> items, ThingTypes.Type filter)
        {
            this.items = items;
            MakeItems(filter);
        }

        private void MakeItems(ThingTypes.Type type)
        {
            RemoveOldItems();
            // Before CreateItems has stored a list, a rebuild only clears old entries.
            if (this.items != null)
            {
                List<WorkshopScrollerItem> scrollItems = new List<WorkshopScrollerItem>();

                foreach (var itemInfo in items)
                {
                    bool create = false;

                    var thingDetails = GameResources.GetThingInfo(itemInfo.item);
                    if (thingDetails != null)
                    {
                        // Under All, only things whose own type is All are listed, and only if the
                        // recipe table has an entry keyed by the thing id. Their cost is copied
                        // into customSortInWorkShop as this view's sort key.
                        if (type == ThingTypes.Type.All)
                        {
                            if (thingDetails.type == type)
                            {
                                create = GameResources.dictReceiptItems.ContainsKey(thingDetails.id);
                                thingDetails.customSortInWorkShop = thingDetails.cost;
                            }
                        }
                        else
                        {
                            // Other filters list things whose type equals the filter exactly.
                            create = thingDetails.type == type;
                        }
                    }
                    else
                    {
                        Debug.LogError("Dont find thing info - " + itemInfo.item);
                    }

                    if (create)
                    {
                        var item = CreateScrollItem();
                        item.ResetItem();
                        item.SetInfo(itemInfo, thingDetails);
                        item.OnPressItem = OnPressItem;
                        scrollItems.Add(item);
                        // Over-level entries stay listed but lose interaction; a level 12 thing at
                        // character level 10 is deactivated, at level 12 it is not. A missing
                        // level on either side leaves the entry active.
                        if (GlobalGameInfo.currentPlayerCharacterInfo != null)
                        {
                            int? currentLevel = GlobalGameInfo.currentPlayerCharacterInfo.stats.GetInt("level");
                            if (currentLevel.HasValue)
                            {
                                var thingLevel = thingDetails.level;
                                if (thingLevel.HasValue)
                                {
                                    if (thingLevel > currentLevel.Value)
                                    {
                                        item.SetDeactive();
                                    }
                                }
                            }
                        }
                    }
                }

                // All uses the cost key set above; any other filter orders by level.
                if (type == ThingTypes.Type.All)
                {
                    SortItemsCustomSort(scrollItems);
                }
                else
                {
                    SortItemsByLevel(scrollItems);
                }
            }
        }

        private void SortItemsCustomSort(List<WorkshopScrollerItem> scrollItems)
        {
            scrollItems.Sort((x, y) =>
            {
                // A missing cost counts as 0, so such things come before any positive cost.
                int sortKey1 = x.thingDetails.customSortInWorkShop.GetValueOrDefault();
                int sortKey2 = y.thingDetails.customSortInWorkShop.GetValueOrDefault();

                if (sortKey1 > sortKey2) return 1;
                else if (sortKey1 < sortKey2) return -1;
                else return 0;
            });

            // Writing sibling indexes 0..n-1 in sorted order makes the layout show the entries in
            // that order.
            for (int i = 0; i < scrollItems.Count; i++)
            {
                scrollItems[i].transform.SetSiblingIndex(i);
            }
        }

        private void SortItemsByLevel(List<WorkshopScrollerItem> scrollItems)
        {
            scrollItems.Sort((x, y) =>
            {
                var level1 = x.thingDetails.level;
                var level2 = y.thingDetails.level;
                // A pair where either level is missing compares as equal, and List.Sort is not
                // stable, so those entries have no guaranteed place.
                if(level1.HasValue && level2.HasValue && level1.Value > level2.Value) return 1;
                else if (level1.HasValue && level2.HasValue && level1.Value < level2.Value) return -1;
                else return 0;
            });

            for (int i = 0; i < scrollItems.Count; i++)
            {
                scrollItems[i].transform.SetSiblingIndex(i);
            }
        }
    }
}
