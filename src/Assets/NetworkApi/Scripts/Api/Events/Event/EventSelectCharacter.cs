/*
 * Declares "event.select_character". The reply gives the selected object id and character id.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventSelectCharacter : WebSocketEventBase<EventSelectCharacter.EventReply> {
        public EventSelectCharacter(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.select_character";

        public class EventReply {
            /// <summary>
            /// Both ids start at -1 and keep that value unless a value is assigned.
            /// </summary>
            public long objectId = -1;

            public long characterId = -1;
        }
    }
}
