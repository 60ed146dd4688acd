/*
 * Fills a scroll list with one ThingScrollerItem for each ItemThing in the array given to SetInfo,
 * clearing old entries first and creating new ones through the base class.
 */
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.DataFromApi;
using UnityEngine.UI;
using UnityEngine;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Localization;
using static ServerTypes;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.AR_RPG.Scripts.GameInformation;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller
{
    public class ThingScroller : ScrollerBase<ThingScrollerItem>
    {
        /// <summary>
        /// The last array passed to SetInfo.
        /// </summary>
        NetworkApi.Scripts.Api.Commands.Game.ItemThing[] items;

        public void SetInfo(NetworkApi.Scripts.Api.Commands.Game.ItemThing[] items)
        {
            this.items = items;
            MakeItems();
        }

        /// <summary>
        /// A null array leaves the existing entries in place, while an empty array clears the list.
        /// </summary>
        void MakeItems()
        {
            if (items == null)
                return;

            RemoveOldItems();

            foreach (NetworkApi.Scripts.Api.Commands.Game.ItemThing itemInfo in items)
            {
                ThingScrollerItem item = CreateScrollItem();
                item.SetInfo(itemInfo);
            }
        }

        public void RemoveItems()
        {
            RemoveOldItems();
        }
    }
}
