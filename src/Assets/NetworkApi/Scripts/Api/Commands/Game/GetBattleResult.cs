/*
 * Fetches a battle's outcome by battleId through /game.get_battle_result. Its Reply derives from
 * ServerTypes.BattleSnap, reached through the static using, rather than directly from BaseReply,
 * so it has the snapshot's shape.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
using static ServerTypes;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class GetBattleResult : Scripts.CommandApi
    {
        
        public GetBattleResult(){}

        public GetBattleResult(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.get_battle_result"; }
        }

        public class Params : BaseParams{
            public long battleId;
        }

        public class Reply : BattleSnap
        {
        }
    }
}
