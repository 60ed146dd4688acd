/*
 * Lists a place's keepers as selectable rows and tracks which keeper is selected. Each rebuild
 * clears the selection, creates one row per keeper, then highlights the first row. After a
 * rebuild, selectKeeper is null only when the keeper array was empty.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using System.Collections.Generic;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.DefenderScroller
{
    public class DefenderItemScroller : ScrollerBase<DefenderItemScrollerItem>
    {
        private PlaceInfo.Keeper[] keepers;
        private List<DefenderItemScrollerItem> listItems;

        public PlaceInfo.Keeper selectKeeper { get; private set; }

        public void SetInfo(PlaceInfo.Keeper[] keepers)
        {
            this.keepers = keepers;
            MakeItems();
        }

        private void MakeItems()
        {
            // A null array keeps the current rows and selection unchanged.
            if (keepers == null)
                return;
            RemoveOldItems();
            selectKeeper = null;
            listItems = new List<DefenderItemScrollerItem>(keepers.Length);
            foreach (var item in keepers)
            {
                var scrollItem = CreateScrollItem();
                scrollItem.SetInfo(item);
                scrollItem.OnPressItem = OnPressItem;
                listItems.Add(scrollItem);
            }
            if (listItems != null && listItems.Count > 0)
            {
                UnselectAllItems();
                SelectItem(listItems[0]);
                selectKeeper = listItems[0].keeper;
            }
        }

        public void UnselectAllItems()
        {
            if (listItems != null)
                foreach (var item in listItems)
                    item.UnselectItem();
        }

        /// <summary>
        /// Only highlights the given row. Callers clear the others first with UnselectAllItems so
        /// that a single row stays highlighted.
        /// </summary>
        public void SelectItem(DefenderItemScrollerItem item)
        {
            item.SelectItem();
            selectKeeper = item.keeper;
        }
    }
}
