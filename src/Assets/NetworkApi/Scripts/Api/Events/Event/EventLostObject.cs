/*
 * Declares "event.lost_object", whose reply carries only the id of the object concerned.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventLostObject : WebSocketEventBase<EventLostObject.EventReply> {
        public EventLostObject(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.lost_object";

        public class EventReply {
            public long objectId;
        }
    }
}
