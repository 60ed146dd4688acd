/*
 * Declares "event.delete_object", whose reply carries only the id of the affected object.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventDeleteObject : WebSocketEventBase<EventDeleteObject.EventReply> {
        public EventDeleteObject(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.delete_object";

        public class EventReply {
            public long objectId;
        }
    }
}
