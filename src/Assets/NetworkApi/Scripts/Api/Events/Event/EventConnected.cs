/*
 * Declares the connection event under the name "event.connected". Its callback receives an
 * EventReply that has no fields.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventConnected : WebSocketEventBase<EventConnected.EventReply> {
        public EventConnected(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.connected";

        public class EventReply {
        }
    }
}
