/*
 * Accepts an arena offer identified by a string offerId through /game.arena_accept_offer; Params
 * carries only that id, and the Reply adds no fields to BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class ArenaAcceptOffer : Scripts.CommandApi
    {
        public ArenaAcceptOffer(){}
        public ArenaAcceptOffer(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.arena_accept_offer"; }
        }

        public class Params : BaseParams{
            public string offerId;
        }

        public class Reply : BaseReply{
        }
    }
}
