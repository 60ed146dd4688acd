/*
 * Declares "event.achievement_unlocked". The reply names the object, the achievement id and the
 * level reached, and carries the ServerTypes.LootSnap award.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventAchievementUnlocked : WebSocketEventBase<EventAchievementUnlocked.EventReply> {
        public EventAchievementUnlocked(Action<EventReply> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.achievement_unlocked";

        public class EventReply {
            public long objectId;

            public string achievementId;
            public int level;

            public ServerTypes.LootSnap award;
        }
    }
}
