/*
 * Holds a notification built from fixed strings: the header, description, icon and scene name
 * given to the constructor are returned unchanged by the getters.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Notification.NotificationEvent
{
    public class NotificationCommon : NotificationEventBase
    {
        string header;
        string description;
        string sceneGo;

        /// <summary>
        /// An empty sceneGo makes OnPressItem ignore presses on this notification. The controller
        /// passes "Inventory" or "Group" for scenes it wants opened.
        /// </summary>
        public NotificationCommon(string header, string description, Sprite icon, string sceneGo)
        {
            this.header = header;
            this.description = description;
            this.spriteNotification = icon;
            this.sceneGo = sceneGo;
        }

        public override NotificationEventType type
        {
            get { return NotificationEventType.Common; }
        }

        public override string GetTextHeader()
        {
            return this.header;
        }

        public override string GetTextDescription()
        {
            return this.description;
        }

        public override string GetSceneLoad()
        {
            return this.sceneGo;
        }
    }
}
