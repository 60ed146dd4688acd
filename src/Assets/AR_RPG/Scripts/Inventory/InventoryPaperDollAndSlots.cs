/*
 * Wraps the doll slot set: it forwards slot presses to OnPressSlotOnDoll and places equipped items
 * into slots by slot index after clearing them all. InventoryMain fills it with current items
 * after the slot indexes are set.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventoryPaperDollAndSlots : MonoBehaviour
    {
        public Action<InventorySlotOnDoll> OnPressSlotOnDoll;
        public InventorySlotsOnDoll items;

        void Awake()
        {
            // Routes every doll slot press through this component, which passes it on only when a
            // listener is set.
            items.OnPressPositionOnPaperDoll = OnPressPointOnManAction;
        }

        private void OnPressPointOnManAction(InventorySlotOnDoll putOnItem)
        {
            if (OnPressSlotOnDoll != null)
                OnPressSlotOnDoll(putOnItem);
        }

        public void UpdateIndexSlots(Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type[] slots)
        {
            items.UpdateIndexSlots(slots);
        }

        public void SetInfoPaperDoll(InventoryItem[] inventoryItems)
        {
            // Clearing first means a slot whose item was taken off goes empty instead of keeping
            // the old icon.
            items.ClearItemInfo();

            foreach (var inventoryItem in inventoryItems)
            {
                // Slot -1 marks a bag item, which has no place on the doll.
                if (inventoryItem.slot == -1)
                    continue;

                // Returns null when no doll slot has this index, and such items are then
                // skipped.
                var slotOnDoll = items.FindSlotBySlotIndex(inventoryItem.slot);
                if (slotOnDoll != null)
                    slotOnDoll.SetInfo(inventoryItem);

            }
        }


        public void EnableSlots(Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type itemType)
        {
            items.EnableSlots(itemType);
        }

        public void SetDefaulItems(InventoryItem[] itemsInSlot = null)
        {
            items.SetDefaulItems(itemsInSlot);
        }
    }
}
