/*
 * Lists arena offers through /game.arena_get_my_offers with empty Params. Its result class is
 * named ArenaGetOffersResult, not Reply, and holds an array of ServerTypes.ArenaOfferData with no
 * totalElements count.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class ArenaGetMyOffers : Scripts.CommandApi
    {
        public ArenaGetMyOffers(){}
        public ArenaGetMyOffers(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.arena_get_my_offers"; }
        }

        public class Params : BaseParams{
        }

        public class ArenaGetOffersResult : BaseReply{
            public ServerTypes.ArenaOfferData[] content;
        }
    }
}
