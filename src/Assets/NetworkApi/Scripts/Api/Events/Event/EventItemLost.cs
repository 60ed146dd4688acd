/*
 * Declares "event.item_lost", the counterpart to item_gained: the object, the item id and the
 * count lost.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventItemLost : WebSocketEventBase<EventItemLost.EventReply> {
        public EventItemLost(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.item_lost";

        public class EventReply {
            public long objectId;

            public string itemId;
            public int count;
        }
    }
}
