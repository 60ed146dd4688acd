/*
 * Declares "event.chat_message". The reply carries the sender and the recipient, the channel, a
 * numeric timestamp and the message payload as a string.
 */
using System;
using Assets.NetworkApi.Scripts.Api.Commands.Chat;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventChatMessage : WebSocketEventBase<EventChatMessage.EventReply> {
        public EventChatMessage(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.chat_message";

        /// <summary>
        /// Sender or recipient of a message. type is a free string, given alongside a character id,
        /// a display name and an avatar URL.
        /// </summary>
        public class ChatMessageParticipant {
            public string type;
            public long characterId;

            public string name;
            public string avatarUrl;
        }

        public class EventReply {
            public ChatMessageParticipant sender;

            public ChatMessageParticipant recipient;

            /// <summary>
            /// ChatMessageType comes from the chat commands namespace imported above.
            /// </summary>
            public ChatMessageType channel;

            public long timestamp;

            public string payload;
        }
    }
}
