/*
 * Drives the inventory screen: it keeps the paper doll, the slot picker's paper doll, the list of
 * bag items and the character stat texts in step with the active character's data, and turns
 * presses into equip and unequip commands. InitSceneAwake subscribes to the update events and
 * draws the current data; each later update goes through UpdateToAll. Presses flow from the list
 * or the doll into InventoryWindows, whose OnPressButton is reassigned at each step, and end in a
 * network command. The reply only opens an error window; new data arrives through the update
 * events.
 */
using System;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Inventory;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventoryMain : AwakeAfterCharInitBase
    {
        public InventoryPaperDollAndSlots manAndItems;

        public InventoryScroller listItemsPanel;

        public InventoryWindows inventoryWindows;

        public ModalQuestionWindow modalWindow;

        /// <summary>
        /// Bag items only, rebuilt by CreateItems on every update; the scroller keeps a reference
        /// to this same list.
        /// </summary>
        public List<Item> items = new List<Item>();

        public InventoryInfoCharText inventoryInfoCharText;


        public InventoryInfoCharWeaponText leftInfoWeapon;

        public InventoryInfoCharWeaponText rightInfoWeapon;

        /// <summary>
        /// Pairs an inventory entry with the thing details returned by GameResources.GetThingInfo
        /// for its item id.
        /// </summary>
        public class Item
        {
            public InventoryItem inventoryItem;
            public ThingDetails info;
        }

        private void UpdateInfoToItems()
        {
            listItemsPanel.SetInfo(items);
        }


        public Action<InventoryScrollerItem> OnPressItem;

        /// <summary>
        /// Items of type None get only the information window; others get the put-on window, whose
        /// button then opens the slot picker. Because OnPressButton is replaced rather than added
        /// to, only the handler for the latest window runs.
        /// </summary>
        public void OnPressItemInScrollList(InventoryScrollerItem itemInScroll)
        {
            if (OnPressItem != null)
                OnPressItem(itemInScroll);

            inventoryWindows.SetInfo(itemInScroll.itemInfo);
            if (itemInScroll.itemInfo.info.type == Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type.None)
            {
                inventoryWindows.ShowInfoWindowInformationToItem();
            }
            else
            {
                inventoryWindows.ShowtInfoWindowPutOn(itemInScroll.itemInfo.inventoryItem);
                inventoryWindows.OnPressButton = (itemMan) =>
                {
                    inventoryWindows.HideInfoWindow();
                    ShowWindowPutOnThing(itemInScroll.itemInfo);
                };
            }
        }

        /// <summary>
        /// The chosen doll slot's indexSlot becomes the equip target, so slot indexes must already
        /// have been set by UpdatePaperDollIndexPositions.
        /// </summary>
        private void ShowWindowPutOnThing(InventoryMain.Item itemInfo)
        {
            inventoryWindows.ShowWindowSelectManSlot(itemInfo);
            inventoryWindows.OnPressButton = (itemMan) =>
            {
                inventoryWindows.HideWindowSelectManSlot();
                NetworkEquip(itemInfo.inventoryItem.objectId, itemMan.indexSlot);
            };
        }

        private void OnPressPointToPaperDoll(InventorySlotOnDoll slotOnDoll)
        {
            // Pressing an empty doll slot does nothing beyond a log line.
            if (slotOnDoll.itemInventory == null)
            {
                Debug.Log("Empty.");
                return;
            }

            inventoryWindows.ShowInfoWindowPutOff(slotOnDoll.itemInventory);
            inventoryWindows.OnPressButton = (slot) =>
            {
                NetworkUnEquip(slotOnDoll.itemInventory.objectId);
                inventoryWindows.HideInfoWindow();
            };
        }


        /// <summary>
        /// Plain assignment, so enabling again replaces the handlers instead of stacking them.
        /// </summary>
        void OnEnable()
        {
            listItemsPanel.OnPressItemInScroller = OnPressItemInScrollList;
            manAndItems.OnPressSlotOnDoll = OnPressPointToPaperDoll;
        }

        /// <summary>
        /// The events are static, so without unsubscribing they would keep calling this destroyed
        /// component.
        /// </summary>
        private void OnDestroy()
        {
            UpdateObjectsFromApi.OnInventoryUpdate -= OnInventoryUpdateEvent;
            UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateCurrentPlayerCharInfo;
        }

        private void OnInventoryUpdateEvent(CharInfo charInfo)
        {
            // Updates for other characters are ignored.
            if (charInfo.characterId == GlobalGameInfo.activeCharacterId)
            {
                UpdateToAll(charInfo.inventory.items);
            }
        }

        private void NetworkEquip(long objectId, int slot)
        {
            var args = new Equip.Params()
            {
                objectId = objectId,
                slot = slot,
            };
            var command = new Equip(args);
            NetworkController.SendBackToReply<Equip.Reply>(
                command,
                (reply) =>
                {
                    ShowErrorWindowIfNeed(reply);
                });
        }

        private void NetworkUnEquip(long objectId)
        {
            var args = new UnEquip.Params()
            {
                objectId = objectId,
            };
            var command = new UnEquip(args);
            NetworkController.SendBackToReply<UnEquip.Reply>(
                command,
                (reply) =>
                {
                    ShowErrorWindowIfNeed(reply);
                });
        }




        /// <summary>
        /// Without current character info nothing is drawn here; the screen waits for an update
        /// event.
        /// </summary>
        private void GetInventory()
        {
            var activeCharInfo = GlobalGameInfo.currentPlayerCharacterInfo;

            if (activeCharInfo == null)
            {
                Debug.Log("CharInfoError");
                return;
            }

            UpdateToAll(activeCharInfo.inventory.items);
            UpdateCharacterInfo(activeCharInfo);
        }


        private void ShowErrorWindowIfNeed(NetworkApi.Scripts.Api.Scripts.BaseReply reply)
        {
            // A code of 0 is success; any other code opens the error window for that reply.
            if (reply.code != 0)
            {
                modalWindow.ShowReplyErrorWindow(reply, null);
            }
        }

        protected override void InitSceneAwake()
        {
            UpdateObjectsFromApi.OnInventoryUpdate += OnInventoryUpdateEvent;
            UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo += OnUpdateCurrentPlayerCharInfo;
            OnLoadGameInfoOk();
        }

        private void OnUpdateCurrentPlayerCharInfo(CharInfo charInfo)
        {
            UpdateToAll(charInfo.inventory.items);
            UpdateCharacterInfo(charInfo);
        }

        private void UpdateCharacterInfo(CharInfo charInfo)
        {
            inventoryInfoCharText.SetCharInfo(charInfo);
            leftInfoWeapon.SetCharInfo(charInfo);
            rightInfoWeapon.SetCharInfo(charInfo);
        }


        public void StartLoadInfo()
        {
        }

        void OnLoadGameInfoOk()
        {
            GetInventory();
        }

        public void UpdateToAll(InventoryItem[] items)
        {
            var activeCharInfo = GlobalGameInfo.currentPlayerCharacterInfo;

            // Order matters: indexes are assigned (which also clears the doll) before items are
            // placed by slot index, and the list is built before the scroller reads it. The stat
            // texts use the globally stored character info, not the items passed in.
            UpdatePaperDollIndexPositions();

            UpdatePaperDollSlotsInfo(items);

            CreateItems(items);

            UpdateInfoToItems();

            UpdateCharacterInfo(activeCharInfo);
        }

        void UpdatePaperDollSlotsInfo(InventoryItem[] inventoryItems)
        {
            manAndItems.SetInfoPaperDoll(inventoryItems);
            inventoryWindows.windowSelectManSlot.manAndItems.SetInfoPaperDoll(inventoryItems);
        }

        void UpdatePaperDollIndexPositions()
        {
            CharacterDetails activeChar = GameResources.characterDetails;


            manAndItems.UpdateIndexSlots(activeChar.character.paperDoll.slots);
            inventoryWindows.UpdateIndexSlots(activeChar.character.paperDoll.slots);
        }

        /// <summary>
        /// An item with slot -1 is in the bag; any value above -1 means equipped, so it belongs on
        /// the doll instead. Items for which ThingsUtils.CheckIsShow returns false are left out.
        /// </summary>
        void CreateItems(InventoryItem[] inventoryItems)
        {
            this.items.Clear();

            foreach (var item in inventoryItems)
            {
                if (item.slot > -1)
                    continue;

                if (!ThingsUtils.CheckIsShow(item.itemId))
                {
                    continue;
                }

                var newItem = new Item();
                newItem.inventoryItem = item;

                newItem.info = GameResources.GetThingInfo(item.itemId);

                this.items.Add(newItem);
            }
        }

        public void DebugCreateItems()
        {
        }
    }
}
