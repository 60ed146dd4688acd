/*
 * Parameterless battle command that signals readiness for a turn through /battle.ready_for_turn;
 * no battle id is sent, and Params and Reply add no fields.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class BattleReadyForTurn : Scripts.CommandApi
    {
        
        public BattleReadyForTurn(){}

        public BattleReadyForTurn(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/battle.ready_for_turn"; }
        }

        public class Params : BaseParams{
        }

        public class Reply : BaseReply
        {
        }
    }
}
