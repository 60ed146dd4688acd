/*
 * Lists the inventory items matching the selected type filter, creating one scroll entry per match
 * through the base scroller and showing an empty marker when nothing matches. Items arrive through
 * SetInfo, and the filter switch calls OnSwitchFilterByType.
 */
using System.Collections.Generic;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventoryScroller : ScrollerBase<InventoryScrollerItem>
    {
        public InventorySwitchFilterItems switchTypeFilter;

        public Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type currentType;

        public ScrollRect scrollRectFix;

        public GameObject empty;

        void Start()
        {
            switchTypeFilter.OnFilterByType = OnSwitchFilterByType;
            switchTypeFilter.SetCurrentFilter(currentType);
        }
         
        public void OnSwitchFilterByType(Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type itemType)
        {
            currentType = itemType;
            MakeItems(itemType);
        }

        /// <summary>
        /// Same list object as InventoryMain.items, so it holds whatever that list last contained.
        /// </summary>
        private List<InventoryMain.Item> items;
        public void SetInfo(List<InventoryMain.Item> items)
        {
            this.items = items;
            MakeItems(currentType);
        }

        void MakeItems(Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type type)
        {
            // Nothing is built until SetInfo has supplied items.
            if (items == null)
                return;

            RemoveOldItems();

            // The marker is shown first and hidden on the first match, so it stays only when no
            // item passes the filter.
            if (empty != null)
                empty.SetActive(true);
            
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // Items of type None pass every filter. The index passed on is the position in the
                // full list, not among the shown entries.
                if (item.info.type == type || item.info.type == GameInformation.ThingTypes.Type.None)
                {
                    var itemInScroll = CreateScrollItem();
                    itemInScroll.SetInfo(item, i);
                    itemInScroll.OnPressItem = OnPressItem;
                    if (empty != null)
                        empty.SetActive(false);
                }
            }
        }
    }
}
