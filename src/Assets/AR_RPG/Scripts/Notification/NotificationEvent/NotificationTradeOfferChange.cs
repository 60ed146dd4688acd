/*
 * Wraps a trade offer reply as a notification. Both the header and the description are the
 * localized "trade" text, whatever the reply contains.
 */
using UnityEngine;
using Assets.NetworkApi.Scripts.Api.Events.Event;

namespace Assets.AR_RPG.Scripts.Notification.NotificationEvent
{
    public class NotificationTradeOfferChange : NotificationT<EventTradeOfferChange.EventReply>
    {
        public NotificationTradeOfferChange(EventTradeOfferChange.EventReply value)
            : base(value)
        {
            
        }

        public override NotificationEventType type
        {
            get { return NotificationEventType.LevelChange; }
        }

        public override string GetTextHeader()
        {
            return Localization.Localization.GetNotification("trade");
        }

        public override string GetTextDescription()
        {
            return Localization.Localization.GetNotification("trade");
        }
    }
}
