/*
 * Rebuilds the arena offers list from the latest server result. CreateItems stores the result and
 * recreates every row from it. Each row is reset, given its offer, and wired to the scroller's
 * press handler. Clear empties the list without changing the stored result.
 */
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.NetworkApi.Scripts.Api.Commands.Game;

namespace Assets.AR_RPG.Scripts.ArenasList
{
    public class ArenasListScroller : ScrollerBase<ArenasListScrollerItem>
    {
        private ArenaGetOffers.ArenaGetOffersResult offers;

        public void CreateItems(ArenaGetOffers.ArenaGetOffersResult offers)
        {
            this.offers = offers;
            MakeItems();
        }

        private void MakeItems()
        {
            // Old rows are removed first so repeated refreshes do not stack rows.
            RemoveOldItems();

            // A null result leaves an empty list.
            if (offers != null)
                foreach (var resultContent in offers.content)
                {
                    ArenasListScrollerItem newItem = CreateScrollItem();
                    // Reset clears earlier data and cancels any pending avatar download before the
                    // new offer is applied.
                    newItem.ResetItem();
                    newItem.SetInfo(resultContent);
                    newItem.OnPressItem = OnPressItem;
                }
        }

        public void Clear()
        {
            RemoveOldItems();
        }
    }
}
