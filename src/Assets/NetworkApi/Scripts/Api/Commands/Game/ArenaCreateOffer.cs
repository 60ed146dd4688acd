/*
 * Creates an arena offer with an integer rate through /game.arena_create_offer. The Reply returns
 * the new offer's offerId as a string, the same type the accept and cancel commands take.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class ArenaCreateOffer : Scripts.CommandApi
    {
        public ArenaCreateOffer(){}
        public ArenaCreateOffer(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.arena_create_offer"; }
        }

        public class Params : BaseParams{
            public int rate;
        }

        public class Reply : BaseReply{
            public string offerId;
        }
    }
}
