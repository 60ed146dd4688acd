/*
 * Fetches a page of arena offers through /game.arena_get_offers. Params gives offset and limit as
 * longs, and ArenaGetOffersResult returns the offers in content together with a totalElements
 * count, as a long.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class ArenaGetOffers : Scripts.CommandApi
    {
        public ArenaGetOffers(){}
        public ArenaGetOffers(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.arena_get_offers"; }
        }

        public class Params : BaseParams{
            public long offset;
            public long limit;
        }

        public class ArenaGetOffersResult : BaseReply{
            public ServerTypes.ArenaOfferData[] content;
            public long totalElements;
        }
    }
}
