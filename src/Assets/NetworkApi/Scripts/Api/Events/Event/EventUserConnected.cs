/*
 * Declares an event under the name "event.connected" whose reply carries an integer userId.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventUserConnected : WebSocketEventBase<EventUserConnected.EventReply> {
        public EventUserConnected(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.connected";

        public class EventReply {
            public int userId;
        }
    }
}
