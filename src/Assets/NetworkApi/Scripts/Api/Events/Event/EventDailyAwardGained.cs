/*
 * Declares "event.daily_award_gained". The reply holds an array of items, plus gold and an empty
 * flag that are nullable so either can be absent.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventDailyAwardGained : WebSocketEventBase<EventDailyAwardGained.EventReply> {
        public EventDailyAwardGained(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.daily_award_gained";

        public class EventReply {
            public ServerTypes.ItemInfo[] items;
            public int? gold;
            public bool? empty;
        }
    }
}
