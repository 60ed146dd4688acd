/*
 * Listens for websocket disconnect events and reacts only to the one whose cause is
 * connected_from_another_device. In that case it suppresses the usual disconnect window and shows
 * a message. When the message is confirmed, it turns on a blocking overlay and quits the
 * application. Init must run before any such event can be received, because it registers the
 * listener and sets the shared instance.
 */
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
    public class ConnectedFromAnotherDeviceController : AccessController<ConnectedFromAnotherDeviceController>
    {
        private const string connected_from_another_device = "connected_from_another_device";
        public Transform blockingWindow;
        public LString connectanOtherDeviceTextL;
        private WebSocketEvent disconnectEvent;

        public ModalQuestionWindow modalQuestionWindow;
        public void Init()
        {
            // Makes this object the instance returned through AccessController.
            instance = this;
            disconnectEvent = new EventDisconnect(OnEventDisconnect);
            WebSocketClient.AddEventListener(disconnectEvent);
        }

        private void OnEventDisconnect(EventDisconnect.EventReply eventReply)
        {
            if (!string.IsNullOrEmpty(eventReply.cause) && eventReply.cause == connected_from_another_device)
            {
                // If the modal window is already showing, the event is ignored, so repeated
                // disconnect events do not stack messages.
                if (modalQuestionWindow.isShow())
                {
                    return;
                }
                // Turns off the generic disconnect window and hides it if it is open, so only this
                // message stays on screen.
                NetworkController.isShowDisconnect = false;
                NetworkController.instance.HideDiconnectWindowIfNeed();
                modalQuestionWindow.ShowMessageWindow(connectanOtherDeviceTextL, () =>
                {
                    // The blocking window covers the screen while the application quits.
                    blockingWindow.gameObject.SetActive(true);
                    Application.Quit();
                });
            }
        }
    }
}
