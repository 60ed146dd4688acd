/*
 * Notification badge button that follows NotificationController's count. It registers with the
 * controller while enabled and snaps to the current state on enable; later count changes show or
 * hide it with an animation. isShow keeps OnPressButton attached at most once across Show,
 * ForceShowNotification and Hide.
 */
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Notification
{
    public class NotificationButton : MonoBehaviour, INotificationEvent
    {
        /// <summary>
        /// Показ скрытие ленты
        /// </summary>
        public AnimationToTimeMassive showHideAnimation;

        public Text countNotifications;

        public Button buttonPress;

        bool isShow = false;



       


        /// <summary>
        /// Logs the "show_notification_window" analytics event, then opens the notification list.
        /// </summary>
        public void OnPressButton()
        {
            Utils.UnityAnalytics.SendStringEvent("show_notification_window");
            NotificationController.ShowWindowListNotifications();
        }

        /// <summary>
        /// Jumps straight to the shown state with no animation and prints the count as given,
        /// without the 99 cap.
        /// </summary>
        void ForceShowNotification(int current)
        {
            showHideAnimation.ChangeValue(1f);
            if (!isShow)
                buttonPress.onClick.AddListener(OnPressButton);
            isShow = true;

            countNotifications.text = current.ToString();
        }

        public void ChangeCountNotifications(int current)
        {
            // The badge shows at most 99, so 150 shows as 99.
            if(current > 99)
            {
                current = 99;
            }

            countNotifications.text = current.ToString();
            if (current > 0)
            {
                Show();
            }
            else
            {
                Hide();
            }

        }

        public void Show()
        {
            if (isShow)
            {
                return;
            }

            isShow = true;
            buttonPress.onClick.AddListener(OnPressButton);
            StartCoroutine(showHideAnimation.PlayToTime(0.5f, null, false));

        }
        /// <summary>
        /// Runs even when already hidden. RemoveAllListeners drops every listener added to the
        /// button at runtime, not only OnPressButton.
        /// </summary>
        public void Hide()
        {
            isShow = false;
            buttonPress.onClick.RemoveAllListeners();
          StartCoroutine(showHideAnimation.PlayToTime(0.5f, null,true));
           
        }

        void OnEnable()
        {
            NotificationController.ConnectNotification(this);


            SetIfNeed();
        }

        void OnDisable()
        {
            NotificationController.DisconnectNotification(this);
        }



        void SetIfNeed()
        {
            // Resets to hidden at once without animating, then jumps to shown if notifications
            // already exist; with none, a later Show plays again.
            showHideAnimation.ChangeValue(0);

            var count = NotificationController.CountNotifications();
            if (count > 0)
            {
                ForceShowNotification(count);

            }
            else
            {
                showHideAnimation.ChangeValue(0);
                isShow = false;
                buttonPress.onClick.RemoveAllListeners();
            }
        }
    }

}
