/*
 * A slot-picker modal for equipping an item on the paper doll. SetInfo stores the item, resets the
 * doll to the character's equipped items, hides the confirm button and enables only the slots that
 * match the item's type. Tapping a slot, wired in Awake, resets the doll again, previews the
 * item's icon in that slot with a selector, records the slot as selectItem and reveals the confirm
 * button. Confirming raises OnPressButton, and the owner reads selectItem.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using Assets.AR_RPG.Scripts.UI.Window;
using static Assets.AR_RPG.Scripts.GameEnums;
using System.Linq;
using UnityEngine;
using Type = Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class WindowSelectPaperDollSlot : ModalWindowBase
    {
        public Action OnPressButton;

        public InventorySlotOnDoll selectItem { get; private set; }
        public InventoryMain.Item itemInfo { get; private set; }
        public Transform button;
        public InventoryPaperDollAndSlots manAndItems;

        private void EnableSlots(Type itemType)
        {
            manAndItems.EnableSlots(itemType);
        }

        private void SetSlotsInfo()
        {
        }


        private void Awake()
        {
            manAndItems.OnPressSlotOnDoll = OnPressPointOnMan;
        }


        private void OnPressPointOnMan(InventorySlotOnDoll putOnItem)
        {
            Debug.Log("OnPressPointOnMan");
            // Resetting first clears any earlier preview, so only the tapped slot shows the new
            // icon.
            SetDefaulItems(GetInventory());
            putOnItem.SetImage(itemInfo.info.icon);
            putOnItem.EnableSelector();
            selectItem = putOnItem;
            button.gameObject.SetActive(true);
        }

        private void SetDefaulItems(InventoryItem[] itemsInSlot)
        {
            manAndItems.SetDefaulItems(itemsInSlot);
        }

        public void OnPressButtonDown()
        {
            if (OnPressButton != null)
                OnPressButton();
        }


        public void SetInfo(InventoryMain.Item itemInfo)
        {
            this.itemInfo = itemInfo;
            SetDefaulItems(GetInventory());
            button.gameObject.SetActive(false);
            EnableSlots(itemInfo.info.type);
        }

        private InventoryItem[] GetInventory()
        {
            var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            if (charInfo.inventory != null)
            {
                // Equipped items are those with a slot index of 0 or more; the rest are excluded.
                return charInfo.inventory.items.Where(x => x.slot > -1).ToArray();
            }

            // With no inventory, null is passed on to the doll's reset.
            return null;
        }
    }
}
