/*
 * Binds the name "event.account_update" to a callback that takes a ServerTypes.AccountUpdateEvent,
 * passed straight to the base constructor.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventAccountUpdate : WebSocketEventBase<ServerTypes.AccountUpdateEvent> {
        public EventAccountUpdate(Action<ServerTypes.AccountUpdateEvent> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.account_update";
    }
}
