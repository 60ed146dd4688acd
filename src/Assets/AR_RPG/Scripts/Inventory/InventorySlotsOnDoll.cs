/*
 * Manages the set of doll slots: maps each slot to an index in the character's slot type list,
 * finds slots by that index, shows only slots fitting an item type, previews items and routes slot
 * presses to OnPressPositionOnPaperDoll.
 */
using System;
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using static Assets.AR_RPG.Scripts.GameInformation.ThingTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventorySlotsOnDoll : MonoBehaviour
    {
        public Action<InventorySlotOnDoll> OnPressPositionOnPaperDoll;
        /// <summary>
        /// If left null it is filled from child components on the first ConnectEvents call.
        /// </summary>
        public InventorySlotOnDoll[] slots;

        public InventorySlotOnDoll FindSlotBySlotIndex(int indexSlot)
        {
            // Returns the first slot with this index, or null if none has it.
            return slots.FirstOrDefault(x => x.indexSlot == indexSlot);
        }

        public void EnableSlots(Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type itemType)
        {
            // Rewired on each call so the slots are hooked up even if this runs before Awake.
            ConnectEvents();

            foreach (var slot in slots)
            {
                slot.ChackSlotItem(itemType);
            }
        }

        void Awake()
        {
            ConnectEvents();
        }

        void ConnectEvents()
        {
            if (slots == null)
                slots = GetComponentsInChildren<InventorySlotOnDoll>();

            foreach (var slot in slots)
            {
                slot.OnPressItem = OnPressPoint;
            }
        }

        public void OnPressPoint(InventorySlotOnDoll item)
        {
            if (OnPressPositionOnPaperDoll != null)
                OnPressPositionOnPaperDoll(item);
        }

        public void SetDefaulItems(InventoryItem[] itemsInSlot)
        {
            foreach (var slot in slots)
            {
                // Slots with a matching item show its icon at 0.8 alpha with the selector off;
                // slots without one, or all slots when the array is null, are reset to empty.
                if (itemsInSlot != null)
                {
                    var itemInInventory =
                        itemsInSlot.FirstOrDefault(x => x.slot == slot.indexSlot);

                    if (itemInInventory != null)
                    {
                        slot.SetImageByItemStringId(itemInInventory.itemId,
                            new UnityEngine.Color(1, 1, 1, 0.8f));
                        slot.DisableSelector();
                    }
                    else
                    {
                        slot.SetDefaultImage();
                    }
                }
                else
                {
                    slot.SetDefaultImage();
                }
            }

            PrettyJson.ForEach(slots, x =>
            {
            });
        }


        public void ClearItemInfo()
        {
            PrettyJson.ForEach(slots, x =>
            {
                x.SetInfo(null);
                x.SetDefaultImage();
            });
        }


        /// <summary>
        /// Each type at position i goes to the first slot of that type that has no index yet, so
        /// repeated types fill slots in order: the same type at positions 2 and 5 gives the first
        /// matching slot index 2 and the next index 5. A type with no free matching slot gets no
        /// doll slot, and leftover slots keep -1.
        /// </summary>
        public void UpdateIndexSlots(Assets.AR_RPG.Scripts.GameInformation.ThingTypes.Type[] types)
        {
            ClearItemInfo();
            PrettyJson.ForEach(slots, x =>
            {
                x.indexSlot = -1;
            });

            for (int i = 0; i < types.Length; i++)
            {
                var slot = types[i];
                var slotOnDoll = slots.FirstOrDefault(x => x.typePutOn == slot && x.indexSlot == -1);

                // Unity object conversion to bool: false when no slot matched.
                if (slotOnDoll)
                {
                    slotOnDoll.indexSlot = i;
                }
            }
        }
    }
}
