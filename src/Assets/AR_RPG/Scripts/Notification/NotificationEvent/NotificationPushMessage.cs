/*
 * A common notification with its own PushMessage type and a separate body text, which the
 * controller shows in its modal when the row is pressed.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Notification.NotificationEvent
{
    public class NotificationPushMessage : NotificationCommon
    {
        /// <summary>
        /// Set after construction; it is kept apart from the header and description that the list
        /// row displays.
        /// </summary>
        public string message;

        public NotificationPushMessage(string header, string description, Sprite icon, string sceneGo)
            : base(header, description, icon, sceneGo)
        {
        }

        public override NotificationEventType type
        {
            get { return NotificationEventType.PushMessage; }
        }
    }
}
