/*
 * Declares "event.disconnect", whose reply carries the cause of the disconnect as a free string.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventDisconnect : WebSocketEventBase<EventDisconnect.EventReply> {
        public EventDisconnect(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.disconnect";

        public class EventReply {
            public string cause;
        }
    }
}
