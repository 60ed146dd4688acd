/*
 * Parameterless command with an empty reply for the game.repeat_connect_events endpoint; it sits
 * in the Admin namespace, but its endpoint string uses the game prefix, not the admin one.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Admin
{
    public class RepeatConnectEvents : Scripts.CommandApi
    {
        
        public RepeatConnectEvents(){}

        public RepeatConnectEvents(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.repeat_connect_events"; }
        }

        public class Params : BaseParams{
        }

        public class Reply : BaseReply
        {
        }
    }
}
