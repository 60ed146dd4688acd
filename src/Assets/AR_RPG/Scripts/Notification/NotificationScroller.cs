/*
 * Scrolling list of notification rows. SetInfo stores the array and rebuilds the rows, one per
 * notification, and each row's button press is passed on to OnPressItem.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Notification.NotificationEvent;

namespace Assets.AR_RPG.Scripts.Notification
{
    public class NotificationScroller : ScrollerBase<NotificationScrollerItem>
    {
        public System.Action<NotificationScrollerItem> OnPressItem;

        NotificationEventBase[] items;

        public void SetInfo(NotificationEventBase[] items)
        {
            this.items = items;
            MakeItems();
        }

        void MakeItems()
        {
            // A null array returns before RemoveOldItems, so the rows already shown stay in place.
            if (items == null)
                return;
            RemoveOldItems();

            foreach (NotificationEventBase item in items)
            {
                var scrollerItem = CreateScrollItem();
                scrollerItem.SetInfo(item);
                scrollerItem.OnPressItem = PressButtonGoScene;
            }
        }

        void PressButtonGoScene(NotificationScrollerItem item)
        {
            if (OnPressItem != null)
                OnPressItem(item);
        }
    }
}
