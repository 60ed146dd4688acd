/*
 * Declares "event.achievement_update", which reports an achievement's current value and level for
 * an object. Unlike the unlocked event, it carries no award.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventAchievementUpdate : WebSocketEventBase<EventAchievementUpdate.EventReply> {
        public EventAchievementUpdate(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.achievement_update";

        public class EventReply {
            public long objectId;

            public string achievementId;
            public int value;

            public int level;
        }
    }
}
