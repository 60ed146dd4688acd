/*
 * Declares "event.item_transferred". The reply pairs the sending character's short info with the
 * ServerTypes.ItemInfo of the item transferred.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventItemTransferred : WebSocketEventBase<EventItemTransferred.EventReply> {
        public EventItemTransferred(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.item_transferred";

        public class EventReply {
            public ServerTypes.CharShortInfo sender;

            public ServerTypes.ItemInfo item;
        }
    }
}
