/*
 * Declares "event.update_stat". The reply pairs an object id with a StatsCollection from the
 * aliased Utils namespace.
 */
using System;
using Utils = Assets.AR_RPG.Scripts.Utils;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventUpdateStat : WebSocketEventBase<EventUpdateStat.EventReply> {
        public EventUpdateStat(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.update_stat";

        public class EventReply {
            public long objectId;
            public Utils.StatsUtils.StatsCollection stats;
        }
    }
}
