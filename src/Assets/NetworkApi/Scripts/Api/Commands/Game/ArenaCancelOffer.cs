/*
 * Cancels an arena offer identified by a string offerId through /game.arena_cancel_offer; Params
 * carries only that id, and the Reply adds no fields to BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class ArenaCancelOffer : Scripts.CommandApi
    {
        public ArenaCancelOffer(){}
        public ArenaCancelOffer(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.arena_cancel_offer"; }
        }

        public class Params : BaseParams{
            public string offerId;
        }

        public class Reply : BaseReply{
        }
    }
}
