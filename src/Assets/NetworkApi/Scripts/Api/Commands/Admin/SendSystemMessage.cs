/*
 * Admin command that posts a system message: Params carries the message text in payload for
 * /admin.send_system_message, and the empty Reply adds nothing beyond BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Admin
{
    public class SendSystemMessage : Scripts.CommandApi
    {
        public SendSystemMessage(){}

        public SendSystemMessage(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/admin.send_system_message"; }
        }
        
        public class Params : BaseParams{
            public string payload;
        }

        public class Reply : BaseReply{
        }
    }
}
