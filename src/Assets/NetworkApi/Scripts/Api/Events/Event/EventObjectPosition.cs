/*
 * Declares "event.object_position". The reply pairs an object id with its ServerTypes.GeoPosition.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventObjectPosition : WebSocketEventBase<EventObjectPosition.EventReply> {
        public EventObjectPosition(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.object_position";

        public class EventReply {
            public long objectId;

            public ServerTypes.GeoPosition position;
        }
    }
}
