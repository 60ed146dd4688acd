/*
 * Modal list of every pending notification. UpdateInfo flattens the per-type lists into one array,
 * grouped by type in each list's arrival order, and passes it to the scroller. ShowWindow does
 * this, routes the base close event to OnClose, and then opens. OnPressClear hides the window
 * before calling OnClear, which the controller uses to empty its store.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Notification.NotificationEvent;

namespace Assets.AR_RPG.Scripts.Notification
{
    public class NotificationWindowInfo : ModalWindowBase
    {
        public NotificationScroller scrollerItems;

        public System.Action OnClose;
        public System.Action OnClear;

        void Close()
        {
            if (OnClose != null)
                OnClose();
        }

        public void OnPressClear()
        {
            Hide();
            if (OnClear != null)
                OnClear();
        }

        public void ShowWindow(Dictionary<NotificationEventType, List<NotificationEventBase>> dictNotifications)
        {
            UpdateInfo(dictNotifications);
            OnCloseEvent = Close;
            Show();
        }

        public void UpdateInfo(Dictionary<NotificationEventType, List<NotificationEventBase>> dictNotifications)
        {
            List<NotificationEventBase> result = new List<NotificationEventBase>();

            foreach (var d in dictNotifications)
            {
                // ToList copies each list, so later adds or removes in the controller do not
                // change the array already handed to the scroller.
                result.AddRange(d.Value.ToList());
            }

            scrollerItems.SetInfo(result.ToArray());
        }
    }
}
