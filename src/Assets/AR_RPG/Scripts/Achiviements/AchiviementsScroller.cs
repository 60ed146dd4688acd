/*
 * Stores the achievement array and rebuilds the scroll items from it, one item per entry.
 * RemoveOldItems is called before each rebuild.
 */
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using static ServerTypes;

namespace Assets.AR_RPG.Scripts.Achiviements
{
    public class AchiviementsScroller : ScrollerBase<AchiviementsScrollerItem>
    {
        private AchievementInfo[] items;

        public void CreateItems(AchievementInfo[] items)
        {
            this.items = items;
            MakeItems();
        }

        private void MakeItems()
        {
            RemoveOldItems();

            foreach (var item in items)
            {
                var newItem = CreateScrollItem();
                // Each new item is reset before it is filled and given the shared press handler.
                newItem.ResetItem();
                newItem.SetInfo(item);
                newItem.OnPressItem = OnPressItem;
            }
        }
    }
}
