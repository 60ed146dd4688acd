/*
 * Binds the name "event.account_info" to a callback that takes a ServerTypes.AccountInfoEvent,
 * which is handed unchanged to the base constructor.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventAccountInfo : WebSocketEventBase<ServerTypes.AccountInfoEvent> {
        public EventAccountInfo(Action<ServerTypes.AccountInfoEvent> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.account_info";
    }
}
