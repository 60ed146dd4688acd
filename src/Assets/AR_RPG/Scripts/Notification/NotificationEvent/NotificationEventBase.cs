/*
 * Base of every notification type. It holds the icon and the press callback, and by default
 * reports type None and no scene. The text getters log an error and return empty text, so a
 * subclass that is displayed must override them.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Notification.NotificationEvent
{
    public abstract class NotificationEventBase
    {
        public Sprite spriteNotification;
        public System.Action<NotificationEventBase> OnPressNotification;

        public virtual NotificationEventType type
        {
            get { return NotificationEventType.None; }
        }

        /// <summary>
        /// Invokes the press callback with this notification, or does nothing when no callback is
        /// attached.
        /// </summary>
        public virtual void PressItem()
        {
            if (OnPressNotification != null)
                OnPressNotification(this);
        }

        public virtual string GetTextHeader()
        {
            Debug.LogError("Method is not implemented");
            return string.Empty;
        }

        public virtual string GetTextDescription()
        {
            Debug.LogError("Method is not implemented");
            return string.Empty;
        }

        public virtual Sprite GetSpriteNotification()
        {
            return spriteNotification;
        }

        public virtual string GetSceneLoad()
        {
            return string.Empty;
        }
    }
}
