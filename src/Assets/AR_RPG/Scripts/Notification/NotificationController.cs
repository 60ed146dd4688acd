/*
 * Collects game notifications into a static store keyed by type, keeps a running count, and shows
 * them in a list window. Server events are registered through WebSocketClient in ConnectEvents.
 * The On* handlers turn them into notification objects and pass them to AddNotification, which
 * appends the entry, raises the count, reports it to the connected INotificationEvent and
 * refreshes the window if it is open. Pressing a row calls that notification's
 * OnPressNotification. For most types this is OnPressItem, which removes the entry, lowers the
 * count and loads the notification's scene. Init sets the instance that the static entry points
 * use, while the store and count are static and outlive any one controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using Assets.AR_RPG.Scripts.Notification.Window;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.AR_RPG.Scripts.Notification.NotificationEvent;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Achiviements;
using Assets.AR_RPG.Scripts.Map3d.Windows;

namespace Assets.AR_RPG.Scripts.Notification
{
    public class NotificationController : AccessController<NotificationController>
    {
        public NotificationWindowInfo windowNotificationInfo;
        public WindowAchiviementsNotification windowAchiviementsNotification;
        public ModalQuestionWindow modalQuestionWindow;

        [Header("Sprites")]
        public Sprite itemTransferredSprite;
        public Sprite groupSprite;
        public Sprite youAreAliveSprite;
        public Sprite levelUpSprite;
        public Sprite pushMessageSprite;

        /// <summary>
        /// The single listener for count changes; null means nobody is told, and a new
        /// ConnectNotification replaces the previous listener.
        /// </summary>
        static INotificationEvent iNotificationInGame;
        /// <summary>
        /// Pending notifications grouped by their type, each list in arrival order; a list is
        /// created on the first notification of its type and is emptied but kept by
        /// RemoveNotification.
        /// </summary>
        static Dictionary<NotificationEventType, List<NotificationEventBase>> dictNotifications = new Dictionary<NotificationEventType, List<NotificationEventBase>>();
        /// <summary>
        /// Kept separately from the lists: raised by AddNotification, lowered by OnPressItem, and
        /// set back to zero only by OnClearListNotifications.
        /// </summary>
        static int countNotifications = 0;
        /// <summary>
        /// Guards Init so the event subscriptions in ConnectEvents are made once per controller.
        /// </summary>
        bool isInit = false;

        /// <summary>
        /// While true, trade offer events are dropped outright; nothing is stored to show later.
        /// </summary>
        public static bool BlockTrade { get; set; }

        /// <summary>
        /// Note the argument order: the message body comes first and the title second.
        /// </summary>
        public static void AddPushMessage(string message, string title)
        {
            AccessController<NotificationController>.instance.AddPushMessageInternal(message, title);
        }

        /// <summary>
        /// The listener is told the count only on the next add, remove or clear, so a caller that
        /// needs the current value should also read CountNotifications.
        /// </summary>
        public static void ConnectNotification(INotificationEvent notif)
        {
            iNotificationInGame = notif;
            if (AccessController<NotificationController>.instance != null)
                AccessController<NotificationController>.instance.InternalConnectNotification();
        }

        /// <summary>
        /// The argument is not compared with the stored listener, so any call detaches whichever
        /// listener is connected.
        /// </summary>
        public static void DisconnectNotification(INotificationEvent notif)
        {
            iNotificationInGame = null;
            if (AccessController<NotificationController>.instance != null)
                AccessController<NotificationController>.instance.InternalConnectNotification();
        }

        /// <summary>
        /// Reports 0 while no instance is set, even if the static count is above zero.
        /// </summary>
        public static int CountNotifications()
        {
            if (AccessController<NotificationController>.instance != null)
                return AccessController<NotificationController>.instance.GetCountNotifications();
            return 0;
        }

        public static void ShowWindowListNotifications()
        {
            if (AccessController<NotificationController>.instance != null)
                AccessController<NotificationController>.instance.ShowWindowNotificationsInternal();
        }

        /// <summary>
        /// Opens only when the window is closed, and rebinds the clear and row-press callbacks on
        /// each opening.
        /// </summary>
        void ShowWindowNotificationsInternal()
        {
            if (!windowNotificationInfo.IsShow())
            {
                windowNotificationInfo.ShowWindow(dictNotifications);
                windowNotificationInfo.OnClear = OnClearListNotifications;
                windowNotificationInfo.scrollerItems.OnPressItem = OnPressButtonGoScene;
            }
        }

        /// <summary>
        /// Forwards a row press to the notification's own callback. For push messages this opens
        /// the modal, and for the other types it goes to OnPressItem.
        /// </summary>
        void OnPressButtonGoScene(NotificationScrollerItem item)
        {
            Debug.Log(item.sceneGo);
            if (item.itemInfo != null && item.itemInfo.OnPressNotification != null)
                item.itemInfo.OnPressNotification(item.itemInfo);
        }

        /// <summary>
        /// Runs from the window's clear button after the window has hidden itself; it drops every
        /// list and resets the count to zero.
        /// </summary>
        void OnClearListNotifications()
        {
            dictNotifications.Clear();
            countNotifications = 0;
            SendChangeCountNotifications(countNotifications);
        }

        int GetCountNotifications()
        {
            return countNotifications;
            
        }

        void InternalConnectNotification()
        {

        }

        /// <summary>
        /// Subscribes five handlers, one per server event type; it is called only from Init, behind
        /// the isInit guard.
        /// </summary>
        void ConnectEvents()
        {
            WebSocketEvent[] events = new WebSocketEvent[]    
            {
                new EventAchievementUnlocked(OnAchievementUnlocked),
                new EventUpdateStat(OnUpdateStat),
                new EventTradeOfferChange(OnTradeOfferChange),
                new EventGroupPartChange(OnGroupPartChange),
                new EventItemTransferred(OnItemTransferred),
            };
            foreach (var e in events)
                WebSocketClient.AddEventListener(e);
        }

        /// <summary>
        /// The scene and description are empty, so OnPressItem would ignore this notification. It
        /// gets its own press handler instead, which opens the modal and leaves the entry in the
        /// list.
        /// </summary>
        public void AddPushMessageInternal(string message, string title)
        {
            var notification = new NotificationPushMessage(
                title,
                string.Empty,
                pushMessageSprite,
                string.Empty
            );
            notification.message = message;
            notification.OnPressNotification = OnPressNotificationPushMessage;

            AddNotification(notification);
        }

        /// <summary>
        /// The cast holds because this handler is attached only to NotificationPushMessage. Both
        /// the centre and close buttons just hide the modal, and only the third button gets a
        /// label.
        /// </summary>
        void OnPressNotificationPushMessage(NotificationEventBase notificationEventBase)
        {
            NotificationPushMessage notification = ((NotificationPushMessage)notificationEventBase);
            modalQuestionWindow.OnPressCenter = () => { modalQuestionWindow.Hide(); };
            modalQuestionWindow.OnPressClose = () => { modalQuestionWindow.Hide(); };
            modalQuestionWindow.Show(notification.message, false);
            modalQuestionWindow.SetTextButtons(string.Empty, string.Empty, Localization.Localization.GetCommon("close"));
        }

        /// <summary>
        /// The reply's contents are not read, so every transfer produces the same header, and
        /// pressing it opens the "Inventory" scene.
        /// </summary>
        void OnItemTransferred(EventItemTransferred.EventReply eventReply)
        {
            string header = Localization.Localization.GetNotification("transferred_item");
            string description = string.Empty;
            var icon = itemTransferredSprite;
            var notification = new NotificationCommon(
                header,
                description,
                icon,
                "Inventory"
            );
            notification.OnPressNotification += OnPressItem;
            AddNotification(notification);
        }

        void OnGroupPartChange(EventGroupPartChange.EventReply eventReply)
        {
            string header = string.Empty;
            string description = string.Empty;
            var icon = groupSprite;
            // A change value not listed below leaves the header empty, but the notification is
            // still added.
            switch (eventReply.change)
            {
                case EventGroupPartChange.GroupChangeState.request_added:
                    header = Localization.Localization.GetNotification("request_added");
                    break;
                case EventGroupPartChange.GroupChangeState.rejected:
                    header = Localization.Localization.GetNotification("rejected");
                    break;
                case EventGroupPartChange.GroupChangeState.accepted:
                    header = Localization.Localization.GetNotification("accepted");
                    break;
                case EventGroupPartChange.GroupChangeState.canceled:
                    header = Localization.Localization.GetNotification("canceled");
                    break;
                case EventGroupPartChange.GroupChangeState.joined:
                    header = Localization.Localization.GetNotification("joined");
                    break;
                case EventGroupPartChange.GroupChangeState.leaved:
                    header = Localization.Localization.GetNotification("leaved");
                    break;
                default:
                    break;
            }

            var notification = new NotificationCommon(
                header,
                description,
                icon,
                "Group"
            );
            notification.OnPressNotification += OnPressItem;
            AddNotification(notification);
        }

        /// <summary>
        /// Only offers whose action is Remove produce a notification, with the transaction sound
        /// played before it is added; all other actions are ignored.
        /// </summary>
        void OnTradeOfferChange(EventTradeOfferChange.EventReply eventReply)
        {
            if (BlockTrade)
                return;
            if (eventReply.action == EventTradeOfferChange.Action.Remove)
            {
                var notification = new NotificationTradeOfferChange(
                    eventReply
                );
                notification.spriteNotification = itemTransferredSprite;
                notification.OnPressNotification += OnPressItem;
                Assets.AR_RPG.Scripts.Sfx.Sound.PlayTransactionCompletedSound();
                AddNotification(notification);
            }
        }

        /// <summary>
        /// Achievements skip the list and the count entirely and go straight to their own modal.
        /// </summary>
        void OnAchievementUnlocked(EventAchievementUnlocked.EventReply eventReply)
        {
            windowAchiviementsNotification.Show(eventReply);
        }

        /// <summary>
        /// Only events for the current player's character count. A present "level" stat adds a
        /// level notification, and an "is_dead" stat that is explicitly false adds an alive
        /// notification, so one event can add both. A missing stat reads as null and adds nothing.
        /// </summary>
        void OnUpdateStat(EventUpdateStat.EventReply eventReply)
        {
            var playerInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            if (playerInfo != null && playerInfo.objectId == eventReply.objectId)
            {
                int? level = eventReply.stats.GetInt("level");
                if (level != null)
                {
                    var notification = new NotificationLevelChange(
                        eventReply
                    );
                    notification.spriteNotification = levelUpSprite;
                    notification.OnPressNotification += OnPressItem;
                    AddNotification(notification);
                }
                bool? isDead = eventReply.stats.GetBool("is_dead");
                if (isDead != null && isDead == false)
                {

                    // The scene name is empty, so OnPressItem returns without removing this entry,
                    // even though the row shows a button.
                    var notification = new NotificationCommon(Localization.Localization.GetNotification("you_are_alive"),
                        Localization.Localization.GetNotification("you_are_alive"),
                        youAreAliveSprite, string.Empty
                        );
                    notification.spriteNotification = youAreAliveSprite;
                    notification.OnPressNotification += OnPressItem;
                    AddNotification(notification);
                }
            }
        }

        /// <summary>
        /// Does nothing for notifications without a scene. Otherwise it removes the entry, reports
        /// the lowered count, closes the list window and loads the scene; for example, a
        /// transferred item leads to "Inventory".
        /// </summary>
        public void OnPressItem(NotificationEventBase item)
        {
            string sceneGo = item.GetSceneLoad();
            if (!string.IsNullOrEmpty(sceneGo))
            {
                if (RemoveNotification(item))
                {
                    countNotifications--;
                    SendChangeCountNotifications(countNotifications);
                }
                windowNotificationInfo.OnPressClose();
                Utils.LoadScene.Load(sceneGo, false);
            }
        }

        /// <summary>
        /// Returns true whenever a list exists for the item's type, whether or not List.Remove
        /// found the item. The window is refreshed even when it is closed.
        /// </summary>
        private bool RemoveNotification(NotificationEventBase item)
        {
            bool isRemoveNow = false;
            List<NotificationEventBase> listEvents = null;
            if (dictNotifications.TryGetValue(item.type, out listEvents))
            {
                listEvents.Remove(item);
                windowNotificationInfo.UpdateInfo(dictNotifications);
                isRemoveNow = true;
            }

            return isRemoveNow;
        }

        /// <summary>
        /// Example: with 2 pending, a new notification makes the count 3, which is sent to the
        /// listener before the open window redraws.
        /// </summary>
        void AddNotification(NotificationEventBase notification)
        {
            NotificationEventType type = notification.type;
            List<NotificationEventBase> listEvents = null;
            if (!dictNotifications.TryGetValue(type, out listEvents))
            {
                listEvents = new List<NotificationEventBase>();
                dictNotifications.Add(type, listEvents);
            }
            listEvents.Add(notification);
            countNotifications++;
            SendChangeCountNotifications(countNotifications);
            if (windowNotificationInfo.IsShow())
                windowNotificationInfo.UpdateInfo(dictNotifications);
        }

        /// <summary>
        /// With no listener connected, the count change is silently dropped.
        /// </summary>
        void SendChangeCountNotifications(int count)
        {
            if (iNotificationInGame != null)
                iNotificationInGame.ChangeCountNotifications(count);
        }

        /// <summary>
        /// The first call registers this object as the shared instance and subscribes to server
        /// events. Later calls do nothing, so handlers are never added twice for one controller.
        /// </summary>
        public void Init()
        {
            if (!isInit)
            {
                AccessController<NotificationController>.instance = this;
                isInit = true;
                ConnectEvents();
            }
        }

        /// <summary>
        /// Adds one push message with fixed text.
        /// </summary>
        public void OnSendDebugAllNotifications()
        {
            AddPushMessage("Объявление.", "Привет это сообщение.");
        }
    }
}
