/*
 * Fetches chat messages for one channel from /game.get_chat_messages. Params names the channel as
 * a string. Each returned MessageGet carries the channel as a ChatMessageType, a sender
 * participant type taken from EventChatMessage, a timestamp and the text payload.
 */
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.Api.Scripts;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.NetworkApi.Scripts.Api.Commands.Chat
{
    public class GetChatMessages : Scripts.CommandApi
    {
        public GetChatMessages(){}
        public GetChatMessages(BaseParams param) : base(param)
        {
        }

        protected override string UrlPref
        {
            get { return "/game.get_chat_messages"; }
        }

        public class Params : BaseParams
        {
            public string channel;
        }

        public class Reply : BaseReply
        {
            public MessageGet[] messages;
        }

        public class MessageGet
        {
            public EventChatMessage.ChatMessageParticipant sender;
            public ChatMessageType channel;
            public long timestamp;
            public string payload;
        }
    }
}
