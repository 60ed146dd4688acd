/*
 * Shows the damage bonuses of the item equipped in one inventory slot, one "+value damage" line
 * per unconditional physical damage attack stat, or empty text when the slot is empty or the
 * inventory is missing.
 */
using System.Linq;
using System.Text;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using TMPro;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventoryInfoCharWeaponText : MonoBehaviour
    {
        public TextMeshProUGUI text;

        /// <summary>
        /// Slot number looked up among the character's items; the first item with this slot is
        /// used.
        /// </summary>
        public int slotInInventory;

        public void SetCharInfo(CharInfo charInfo)
        {
            string infoText = string.Empty;
            if (charInfo.inventory != null
                && charInfo.inventory.items != null)
            {
                var item = charInfo.inventory.items.FirstOrDefault(x => x.slot == slotInInventory);
                if (item != null)
                {
                    infoText = CreateInfoThing(item);
                }
            }

            text.text = infoText;
        }

        private string CreateInfoThing(InventoryItem item)
        {
            var sb = new StringBuilder();
            // An exception is logged and whatever lines were built before it are still returned.
            try
            {
                var info = GameResources.GetThingInfo(item.itemId);
                if (info != null && info.attackStats!=null)
                {
                    foreach (var attakStat in info.attackStats)
                    {
                        if (attakStat.stat != "phys_damage")
                            continue;

                        if (!string.IsNullOrEmpty(attakStat.cond))
                            continue;

                        // Drops the "base(0) + " prefix, so "base(0) + 12" is shown as "+12"
                        // followed by the localized damage word; a value without that prefix is
                        // shown whole.
                        string currentValue =attakStat.value.Replace("base(0) + ", string.Empty);
                        sb.AppendLine("+" + currentValue +" "+ Localization.Localization.GetCommon("damage"));
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }


            return sb.ToString();
        }
    }
}
