/*
 * Declares "event.item_gained", reporting which object gained an item, its library id and the
 * count.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventItemGained : WebSocketEventBase<EventItemGained.EventReply> {
        public EventItemGained(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.item_gained";

        public class EventReply {
            public long objectId;

            public string itemId;
            public int count;
        }
    }
}
