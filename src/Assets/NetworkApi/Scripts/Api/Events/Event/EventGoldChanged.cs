/*
 * Declares "event.gold_changed" for an object. delta is a signed long, so it can be negative as
 * well as positive.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventGoldChanged : WebSocketEventBase<EventGoldChanged.EventReply> {
        public EventGoldChanged(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.gold_changed";

        public class EventReply {
            public long objectId;
            public long delta;
        }
    }
}
