/*
 * Wraps an achievement-unlocked reply as an AchievementUnlocked notification, whose header and
 * description are the localized achievement name and description looked up by the reply's
 * achievementId. List rows put the localized "get_achievement" text in front of this header.
 */
using UnityEngine;
using Assets.NetworkApi.Scripts.Api.Events.Event;

namespace Assets.AR_RPG.Scripts.Notification.NotificationEvent
{
    public class NotificationAchievementUnlocked
        : NotificationT<EventAchievementUnlocked.EventReply>
    {
        public NotificationAchievementUnlocked(EventAchievementUnlocked.EventReply value) : base(value)
        {

        }

        public override NotificationEventType type
        {
            get { return NotificationEventType.AchievementUnlocked; }
        }

        public override string GetTextHeader()
        {
            return Localization.Localization.GetAchievementName(value.achievementId);
        }

        public override string GetTextDescription()
        {
            return Localization.Localization.GetAchievementDescription(value.achievementId);
        }
    }
}
