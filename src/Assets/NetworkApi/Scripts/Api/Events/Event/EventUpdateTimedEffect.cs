/*
 * Declares "event.update_timed_effect". The reply carries an object id, a
 * ServerTypes.TimedEffectInfo and the ChangeAction applied to that effect.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventUpdateTimedEffect : WebSocketEventBase<EventUpdateTimedEffect.UpdateTimedEffectEvent> {
        public EventUpdateTimedEffect(Action<UpdateTimedEffectEvent> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.update_timed_effect";

        public class UpdateTimedEffectEvent {
            public long objectId;
            public ServerTypes.TimedEffectInfo effect;
            public ServerTypes.ChangeAction action;
        }
    }
}
