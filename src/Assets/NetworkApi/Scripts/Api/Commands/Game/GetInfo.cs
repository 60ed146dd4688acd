/*
 * Fetches battle state through /battle.get_info without parameters. The Reply gives battleId, the
 * state as a string, and the ids of the active player and of the winner as longs.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class GetInfo : Scripts.CommandApi
    {
        
        public GetInfo(){}

        public GetInfo(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/battle.get_info"; }
        }

        public class Params : BaseParams{
        }

        public class Reply : BaseReply
        {
            public long battleId;
            public string state;
            public long activePlayer;
            public long winner;
        }
    }
}
