/*
 * Passes battle log entries to a scroller after filling in each entry's item icon URL.
 * PreloadSlots builds maps from slot id to item id for each side and starts icon downloads for
 * them. AddItems and AddItem then look up each entry's slot in the player or enemy map and set its
 * image URL before handing all entries to the scroller. Entries whose slot or item info is not
 * found pass through with their URL unchanged.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Arena.BattleLogScripts
{
    public class BattleLog : MonoBehaviour
    {
        Dictionary<int, string> playerSlotToItem = new Dictionary<int, string>();
        Dictionary<int, string> enemySlotToItem = new Dictionary<int, string>();
        public BattleLogScroller battleLogScroller;

        /// <summary>
        /// With isCreateItems true, or with null slots, the map is filled with five fixed item ids
        /// for slots 0 to 4 instead. When slot ids repeat, the first item is kept.
        /// </summary>
        void CreateDictSlotToItem(Dictionary<int, string> dict, EventBattleInfo.BattleSlotData[] slots, bool isCreateItems = false)
        {
            dict.Clear();
            if (slots != null && !isCreateItems)
            {
                foreach (var e in slots)
                {
                    if (e.item != null && !dict.ContainsKey(e.slotId))
                    {
                        dict.Add(e.slotId, e.item.itemId);
                    }
                }
            }
            else
            {
                dict.Add(0, "the_golden_ring_of_the_sun");
                dict.Add(1, "braided_bracelet_of_the_sun");
                dict.Add(2, "braided_pendant_of_the_sun");
                dict.Add(3, "wooden_stake");
                dict.Add(4, "vervain_grenade");
            }
        }

        void PreloadImages(Dictionary<int, string> dict)
        {
            foreach (var pair in dict)
            {
                var thingInfo = GameResources.GetThingInfo(pair.Value);
                if (thingInfo != null)
                {
                    var icon = GlobalApiValues.CreateUrlSmallImage(thingInfo.icon);
                    // The load result is ignored; the call only starts the download.
                    ImageDowloader.LoadImage(icon, (sprite, b) => { });
                }
            }
        }

        public void PreloadSlots(EventBattleInfo.BattleSlotData[] player, EventBattleInfo.BattleSlotData[] enemy, bool isCreateItems = false)
        {
            CreateDictSlotToItem(playerSlotToItem, player, isCreateItems);
            CreateDictSlotToItem(enemySlotToItem, enemy, isCreateItems);
            PreloadImages(playerSlotToItem);
            PreloadImages(enemySlotToItem);
        }

        public void AddItems(BattleLogScroller.BattleItemInfo[] items)
        {
            AddItemsInternal(items);
        }

        public void AddItem(BattleLogScroller.BattleItemInfo item)
        {
            // A single entry is wrapped in a one-element array so it follows the same path as a
            // batch.
            AddItemsInternal(new BattleLogScroller.BattleItemInfo[]{item});
        }

        void AddItemsInternal(BattleLogScroller.BattleItemInfo[] items)
        {
            foreach (var info in items)
            {
                string thingName;
                // info.isPlayer selects which side's map is used for the lookup.
                var dict = info.isPlayer ? playerSlotToItem : enemySlotToItem;
                if (dict.TryGetValue(info.slotThing, out thingName))
                {
                    var thingInfo = GameResources.GetThingInfo(thingName);
                    if (thingInfo != null)
                    {
                        info.imageFullUrl = GlobalApiValues.CreateUrlSmallImage(thingInfo.icon);
                    }
                }
            }
            // Every entry is passed on, including those without an image URL.
            battleLogScroller.AddItems(items);
        }
    }
}
