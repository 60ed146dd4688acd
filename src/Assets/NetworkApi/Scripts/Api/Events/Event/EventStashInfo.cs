/*
 * Binds the name "event.stash_info" to a callback that takes StashInfo, passed straight to the
 * base constructor.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventStashInfo : WebSocketEventBase<StashInfo> {
        public EventStashInfo(Action<StashInfo> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.stash_info";
    }
}
