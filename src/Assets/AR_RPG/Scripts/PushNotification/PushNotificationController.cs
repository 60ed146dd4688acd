/*
 * Hooks Firebase Cloud Messaging into the game. After Init sets the shared instance, StartFirebase
 * checks the Firebase dependencies, tries to fix them if needed, and then subscribes to token and
 * message events. A received token is stored in GlobalApiValues and sent to the server with
 * SetPushId. A message carrying a battleId is recorded once in GlobalGameInfo, guarded by
 * isPlayed; other messages become in-game notifications, taken either from the notification
 * payload or from data keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Notification;
using Firebase.Messaging;

using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Authorization;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.PushNotification
{
    public class PushNotificationController : AccessController<PushNotificationController>
    {
        public ModalQuestionWindow modalWindow;
        /// <summary>
        /// Set after the first battleId is taken, so later battle pushes fall through to the
        /// notification branches; NonSerialized keeps it out of Unity's serialized data.
        /// </summary>
        [NonSerialized] public bool isPlayed;
        
        private Firebase.DependencyStatus dependencyStatus;

        public void Init()
        {
            // Stays unavailable until StartFirebase checks the real status.
            dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
            instance = this;
        }

        public void  StartFirebase()
        {
            dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
            if (dependencyStatus != Firebase.DependencyStatus.Available)
            {
                // The continuation runs after the asynchronous fix, possibly off Unity's main
                // thread, and subscribes only if the check now passes.
                Firebase.FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    dependencyStatus = Firebase.FirebaseApp.CheckDependencies();
                    if (dependencyStatus == Firebase.DependencyStatus.Available)
                    {
                        InitFirebase();
                    }
                    else
                    {
                        Debug.LogError(
                            "Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
            }
            else
            {
                InitFirebase();
            }
        }

        private void InitFirebase()
        {
            // These subscriptions are removed again in OnDestroy.
            FirebaseMessaging.TokenReceived += OnTokenReceived;
            FirebaseMessaging.MessageReceived += OnMessageReceived;
        }

        private void OnTokenReceived(object sender, TokenReceivedEventArgs e)
        {
            GlobalApiValues.tokenFirebasePush = e.Token;
            SendPushId(e.Token);
        }

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            string battleIdText = string.Empty;

            // A battleId takes priority over any notification text. For example, data battleId
            // "42" sets battleIdFromPush to 42, and text that does not parse stores 0 because
            // TryParse leaves the value at 0.
            if (!isPlayed && e.Message.Data.TryGetValue("battleId", out battleIdText))
            {
                long battleId;
                long.TryParse(battleIdText, out battleId);
                GlobalGameInfo.battleIdFromPush = battleId;
                isPlayed = true;
            }
            else if (!e.Message.NotificationOpened && e.Message.Notification != null)
            {
                // A message received in the foreground carries its text in Notification; one
                // opened from the tray, or one without Notification, is read from the data keys below.
                string pushMessageTitle = e.Message.Notification.Title;
                // An empty title is replaced with the localized system-message title.
                if (string.IsNullOrEmpty(pushMessageTitle))
                {
                    pushMessageTitle = Localization.Localization.GetNotification("system_message");
                }

                NotificationController.AddPushMessage(e.Message.Notification.Body, pushMessageTitle);
            }
            else
            {
                string messageTitle;
                string messageBody;

                // Both keys must be present; a message with only one of them adds nothing.
                if (e.Message.Data.TryGetValue("PushMessageTite", out messageTitle) &&
                    e.Message.Data.TryGetValue("PushMessageBody", out messageBody))
                {
                    NotificationController.AddPushMessage(messageBody, messageTitle);
                }
            }
        }

        /// <summary>
        /// Debug helper that logs each string.
        /// </summary>
        private void PrintMessages(IEnumerable<string> messages)
        {
            Debug.Log("PrintMessages");

            foreach (var message in messages)
            {
                Debug.Log(message);
            }
        }

        private void PrintInfoDict(IDictionary<string, string> Data)
        {
            Debug.Log("PrintInfoDict");

            foreach (KeyValuePair<string, string> val in Data)
            {
                Debug.Log("val.Key -" + val.Key + " ; val.Value - " + val.Value);
            }
        }

        private void OnDestroy()
        {
            FirebaseMessaging.TokenReceived -= OnTokenReceived;
            FirebaseMessaging.MessageReceived -= OnMessageReceived;
        }

        private void SendPushId(string token)
        {
            Debug.Log("SendPushId: " + token);
            var setPushParams = new SetPushId.Params
            {
                pushId = token
            };

            var command = new SetPushId(setPushParams);
            // Code 0 means success; any other code shows the reply's error window, and its close
            // action then just hides the window.
            NetworkController.SendBackToReply<SetPushId.Reply>(command,
                (reply) =>
                {
                    if (reply.code == 0)
                    {
                        Debug.Log("Has been get Reply");
                    }
                    else
                    {
                        modalWindow.ShowReplyErrorWindow(reply, null);
                        modalWindow.OnPressClose = () => { modalWindow.Hide(); };
                    }
                });
        }
    }
}
