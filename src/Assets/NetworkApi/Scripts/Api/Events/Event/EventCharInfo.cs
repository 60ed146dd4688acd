/*
 * Binds the name "event.char_info" to a callback that takes CharInfo from the DataFromApi
 * namespace, passed straight to the base constructor.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventCharInfo : WebSocketEventBase<CharInfo> {
        public EventCharInfo(Action<CharInfo> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.char_info";
    }
}
