/*
 * A modal picker that lists things for one side of a new offer. ShowAllGameThings lists every game
 * thing that passes ThingsUtils.CheckIsShow, with count -1. ShowMyThings lists only the given
 * inventory items that pass, copying each item's count and objectId. Both clear items, hand them
 * to the InventoryScroller, and show the window. Pressing an entry passes it to OnPressItem and
 * hides the picker. The scroller callback is connected only while this component is enabled.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Assets.AR_RPG.Scripts.Trade
{
    //================================================================================
    public class TradeWindowSelectThing : ModalWindowBase
    {
        public InventoryScroller listItemsPanel;
        public Text headerText;


        /// <summary>
        /// Replaced by the caller before each show, so a pick is reported to the side the picker
        /// was opened for.
        /// </summary>
        public Action<InventoryMain.Item> OnPressItem;
        //================================================================================
  

        public List<InventoryMain.Item> items = new List<InventoryMain.Item>();
        //================================================================================
        public void DebugCreateItems()
        {
        }
        //================================================================================
        private void UpdateInfoToItems()
        {
            if (items == null)
            {
                return;
            }

            listItemsPanel.SetInfo(items);
        }
        //================================================================================
        private void OnEnable()
        {
            // Connected in OnEnable and removed in OnDisable, so presses reach this window only
            // while it is enabled.
            listItemsPanel.OnPressItemInScroller = OnPressItemInScrollList;
        }

        //================================================================================
        private void OnPressItemInScrollList(InventoryScrollerItem item)
        {
            // Invoked before Hide, so the receiver gets the item while the picker is still open.
            OnPressItem?.Invoke(item.itemInfo);
            Hide();
        }
        //================================================================================
        private void OnDisable()
        {
            listItemsPanel.OnPressItemInScroller  =null;
        }
        //================================================================================
        void Start()
        {
            // Fills the scroller with whatever items holds when the component first starts.
            DebugCreateItems();
            UpdateInfoToItems();
        }
        //================================================================================
        public void SetTextHeader(string text)
        {
            headerText.text = text;
        }
        //================================================================================
        public void ShowAllGameThings()
        {
            items.Clear();
            if (GameResources.dictThingsDetails != null)
            {
                // The dictionary key becomes the item id.
                foreach (KeyValuePair<string, DataFromApi.ThingDetails> info in GameResources.dictThingsDetails)
                {
                    if (ThingsUtils.CheckIsShow(info.Value.id) == false)
                    {
                        continue;
                    }

                    InventoryMain.Item item = new InventoryMain.Item();
                    item.info = info.Value;
                    item.inventoryItem = new InventoryItem();
                    // A count of -1 marks a thing that does not come from the inventory. The side
                    // it fills takes its range from TradeWindowTender, 1 to 999, not from this
                    // count.
                    item.inventoryItem.count = -1;
                    item.inventoryItem.itemId = info.Key;
                    items.Add(item);
                }

                // Show runs only when the dictionary exists. UpdateInfoToItems still runs, so a
                // null dictionary hands the scroller an empty list without showing the window.
                Show();
            }
            else
            {
                Debug.LogError("GlobalGameInfo.dictThingsDetails == null in trader");
            }

            UpdateInfoToItems();
        }
        //================================================================================
        public void ShowMyThings(InventoryItem[] inventoryItems)
        {
            items.Clear();

            // This only logs. The loop runs anyway, and each item's info comes from GetThingInfo.
            if (GameResources.dictThingsDetails == null)
            {
                Debug.LogError("GlobalGameInfo.dictThingsDetails == null in trader");
            }

            foreach (InventoryItem inventoryItem in inventoryItems)
            {
                if (ThingsUtils.CheckIsShow(inventoryItem.itemId) == false)
                {
                    continue;
                }

                InventoryMain.Item item = new InventoryMain.Item();
                item.info = GameResources.GetThingInfo(inventoryItem.itemId);
                // A new InventoryItem is filled, so the pick does not reference the objects passed
                // in.
                item.inventoryItem = new InventoryItem();
                item.inventoryItem.count = inventoryItem.count;
                item.inventoryItem.itemId = inventoryItem.itemId;
                item.inventoryItem.objectId = inventoryItem.objectId;
                items.Add(item);
            }

            // Unlike ShowAllGameThings, this fills the scroller before showing the window.
            UpdateInfoToItems();
            Show();
        }
        //================================================================================
    }
    //================================================================================
}
