/*
 * Sends a chat message through /game.send_chat_message. Params carries the message type as a
 * string, a characterId and the text payload, and the empty Reply adds nothing to BaseReply.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Commands.Chat
{
    public class SendChatMessage : Scripts.CommandApi
    {
        public SendChatMessage(){}
        public SendChatMessage(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.send_chat_message"; }
        }

        public class Params : BaseParams
        {
            public string type;
            public long characterId;
            public string payload;
        }

        public class Reply : BaseReply
        {
        }
    }
}
