/*
 * Binds "event.place_info" to a callback that takes PlaceInfo. A second constructor builds an
 * instance without a handler.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventPlaceInfo : WebSocketEventBase<PlaceInfo> {
        public EventPlaceInfo(Action<PlaceInfo> OnEvent) : base(OnEvent) {
        }

        /// <summary>
        /// Passes null as the callback, so an instance built this way has no handler of its own.
        /// </summary>
        public EventPlaceInfo() : base(null) {
        }

        public override string name => "event.place_info";
    }
}
