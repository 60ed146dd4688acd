/*
 * Turns an array of quests into scroll rows. It wires each row's press handler and shows a
 * separator line under every row except the last.
 */
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using System.Collections.Generic;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.DayTasks
{
    public class WindowActiveQuestsScroller : ScrollerBase<WindowActiveQuestsScrollerItem>
    {
        private ServerTypes.QuestInfo[] items;

        public void SetInfo(ServerTypes.QuestInfo[] items)
        {
            // The rows are built from a new array, so later changes to the caller's array do not
            // alter what this scroller keeps.
            var copy = new List<ServerTypes.QuestInfo>(items);
            this.items = copy.ToArray();
            MakeItems();
        }

        private void MakeItems()
        {
            if (items == null)
                return;
            RemoveOldItems();
            for (int i = 0; i < items.Length; i++)
            {
                var scrollItem = CreateScrollItem();
                scrollItem.SetInfo(items[i]);
                scrollItem.OnPressItem = OnPressItem;
                // For three quests, the line shows under rows 0 and 1 and is hidden under row 2.
                scrollItem.ShowLine(i < items.Length - 1);
            }
        }

    }
}
