/*
 * Wraps the quest activation request. Params and Reply are both empty, so the request carries only
 * what BaseParams and BaseReply hold.
 */
using Assets.AR_RPG.Scripts;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Inventory
{
    public class QuestsActivate : CommandApi
    {
        public class Params : BaseParams
        {
        }

        public class Reply : BaseReply
        {
        }

        public QuestsActivate(){}

        public QuestsActivate(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref { get { return "/game.quests_activate"; }}
    }
}
