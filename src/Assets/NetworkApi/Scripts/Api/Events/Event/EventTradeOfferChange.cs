/*
 * Declares "event.trade_offer_change". The reply pairs an object id with an offer and the action
 * applied to it.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventTradeOfferChange : WebSocketEventBase<EventTradeOfferChange.EventReply> {
        public EventTradeOfferChange(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.trade_offer_change";

        public class EventReply {
            public long objectId;
            public Action action;
            public ServerTypes.OfferInfo offer;
        }

        /// <summary>
        /// These members are capitalized, unlike the lowercase Action enums in the other event
        /// files.
        /// </summary>
        public enum Action {
            Add,
            Remove,
            Update
        }
    }
}
