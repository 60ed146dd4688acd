/*
 * Declares the account-blocked event under the name "event.account_blocked". Its callback receives
 * an EventReply that has no fields.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventAccountBlocked : WebSocketEventBase<EventAccountBlocked.EventReply> {
        public EventAccountBlocked(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.account_blocked";

        public class EventReply {
        }
    }
}
