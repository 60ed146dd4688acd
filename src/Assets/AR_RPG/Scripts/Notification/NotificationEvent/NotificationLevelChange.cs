/*
 * Builds a LevelChange notification from a stat update reply. The header and description are the
 * same text: the localized "level_up" string, followed by " - " and the level when the reply's
 * stats contain one.
 */
using UnityEngine;
using Assets.NetworkApi.Scripts.Api.Events.Event;

namespace Assets.AR_RPG.Scripts.Notification.NotificationEvent
{
    public class NotificationLevelChange : NotificationT<EventUpdateStat.EventReply>
    {
        public NotificationLevelChange(EventUpdateStat.EventReply value)
            : base(value)
        {

        }

        public override NotificationEventType type
        {
            get { return NotificationEventType.LevelChange; }
        }

        public override string GetTextHeader()
        {
            // The stats are read again on each call. For example, a level of 7 gives "<level_up
            // text> - 7", and a missing level gives the localized text alone.
            int? level = value.stats.GetInt("level");
            if (level.HasValue)
                return Localization.Localization.GetNotification("level_up") + " - " + level.Value;
            return Localization.Localization.GetNotification("level_up");
        }

        public override string GetTextDescription()
        {
            int? level = value.stats.GetInt("level");
            if (level.HasValue)
                return Localization.Localization.GetNotification("level_up") + " - " + level.Value;
            return Localization.Localization.GetNotification("level_up");
        }
    }
}
