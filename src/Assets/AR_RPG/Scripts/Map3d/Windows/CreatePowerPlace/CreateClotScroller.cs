/*
 * Holds the requirement list for the creation window and rebuilds one scroll row per entry on each
 * SetInfo call; a null list leaves the existing rows untouched.
 */
using Assets.AR_RPG.Scripts.UI.ScrollItems;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.CreatePowerPlace
{
    public class CreateClotScroller : ScrollerBase<CreateClotScrollerItem>
    {
        private DataCreateCloc[] items;

        public void SetInfo(DataCreateCloc[] items)
        {
            this.items = items;
            MakeItems();
        }

        private void MakeItems()
        {
            if (items == null)
                return;
            // Old rows are removed before new ones are made, so rows do not pile up across calls.
            RemoveOldItems();
            foreach (var item in items)
            {
                var scrollItem = CreateScrollItem();
                scrollItem.SetInfo(item);
            }
        }

    }
}
