/*
 * Builds the labyrinth list's scroll items from a server reply, replacing any previous items and
 * then reordering them by labyrinth level.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using static ServerTypes;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.ArenasList
{
    public class LabyrinthsListScroller : ScrollerBase<LabyrinthsListScrollerItem>
    {
        [SerializeField]
        private LabyrinthsListImages labyrinthsListImages;

        private LabyrinthGetList.Reply reply;

        /// <summary>
        /// The reply is kept in a field so MakeItems can rebuild from it; each call replaces the
        /// whole list.
        /// </summary>
        public void CreateItems(LabyrinthGetList.Reply reply)
        {
            this.reply = reply;
            MakeItems();
        }

        void MakeItems()
        {
            // Old items are removed first so repeated refreshes don't pile up duplicates; a null
            // reply leaves the list empty.
            RemoveOldItems();
            if (reply != null)
            {
                List<LabyrinthsListScrollerItem> listItems = new List<LabyrinthsListScrollerItem>();
                foreach (var labyrinthInfo in reply.items)
                {
                    var newItem = CreateScrollItem();
                    newItem.ResetItem();
                    newItem.SetInfo(labyrinthsListImages, labyrinthInfo);
                    newItem.OnPressItem = OnPressItem;
                    listItems.Add(newItem);
                }
                Sort(listItems);
            }
        }

        /// <summary>
        /// Each item, in list order, is moved to the sibling index equal to its level. For example,
        /// items A (level 1) and B (level 0): A goes to index 1, giving B,A, then B goes to index
        /// 0, so level 0 ends first.
        /// </summary>
        void Sort(List<LabyrinthsListScrollerItem> items)
        {
            foreach (var item in items)
            {
                item.transform.SetSiblingIndex(item.itemInfo.level);
            }
        }

        public void Clear()
        {
            RemoveOldItems();
        }
    }
}
