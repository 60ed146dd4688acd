/*
 * Parameterless battle command calling /battle.give_up; no battle id is sent, and Params and Reply
 * add no fields to their base classes.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Game
{
    public class BattleGiveUp : Scripts.CommandApi
    {
        
        public BattleGiveUp(){}

        public BattleGiveUp(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/battle.give_up"; }
        }

        public class Params : BaseParams{
        }

        public class Reply : BaseReply
        {
        }
    }
}
