/*
 * Contributes items to a place through /game.contribute_to_place. Params names the place by
 * placeObjectId and lists ItemThing entries, each a string itemId with a count. The Reply is
 * empty.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class ContributeToPlace : Scripts.CommandApi
    {
        public ContributeToPlace(){}
        public ContributeToPlace(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.contribute_to_place"; }
        }

        public class Params : BaseParams{
            public long placeObjectId;
            public ItemThing[] items;
        }

        public class Reply : BaseReply{
        }
    }
}
