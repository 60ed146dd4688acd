/*
 * Reacts to account blocking pushed over the web socket. Init must be called to set the singleton
 * instance and register the listener, and OnDestroy removes that listener again. A block event
 * shows the ban message unless the modal window is already open; ShowBanWindow can also be called
 * directly. Confirming the message covers the game with the blocking window and quits the
 * application.
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;

namespace Assets.AR_RPG.Scripts
{
    public class BanController : AccessController<BanController>
    {
        /// <summary>
        ///     Окно, которое блокирует всю игру
        /// </summary>
        public Transform blockingWindow;

        /// <summary>
        ///     Событие, которое обрабатывает блокировку аккаунта
        /// </summary>
        private WebSocketEvent eventAccountBlocked;

        public ModalQuestionWindow modalQuestionWindow;

        public LString youBanedTextL;

        public void Init()
        {
            instance = this;

            eventAccountBlocked = new EventAccountBlocked(OnEventAccountBlocked);
            WebSocketClient.AddEventListener(eventAccountBlocked);
        }

        private void OnEventAccountBlocked(EventAccountBlocked.EventReply obj)
        {
            // If the modal window is already showing, the event is ignored, so the open dialog is
            // left as it is.
            if (modalQuestionWindow.isShow())
            {
                return;
            }

            ShowBanWindow();
        }

        public void ShowBanWindow()
        {
            // Clears the disconnect flag and hides any disconnect window first, so that window is
            // not left up alongside the ban message.
            NetworkController.isShowDisconnect = false;
            NetworkController.instance.HideDiconnectWindowIfNeed();

            modalQuestionWindow.ShowMessageWindow(youBanedTextL, () =>
            {
                blockingWindow.gameObject.SetActive(true);

                //Для того, чтобы выйти из этого состояния, требуется перезапустить приложение
                Application.Quit();
            });

            // Called after the window is shown: the first two button labels are set empty and the
            // third gets the common "exit" text.
            modalQuestionWindow.SetTextButtons(string.Empty, string.Empty,
                Localization.Localization.GetCommon("exit"));
        }

        private void OnDestroy()
        {
            WebSocketClient.RemoveEventListener(eventAccountBlocked);
        }
    }
}
