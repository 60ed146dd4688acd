/*
 * Listens for account info events from the web socket and keeps the global tutorial flag in step
 * with the server's tutorial state. When the state is none, it asks the server to activate the
 * tutorial. The activated and completed states set GlobalValues.isTutorialActive to true and
 * false. The static helpers send activation, progress update and repeat connect commands through
 * NetworkController and pass any reply to the optional callback.
 */
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Network;
using Assets.NetworkApi.Scripts.Api.Commands.Admin;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class TutorialNetworkActivation : MonoBehaviour
    {
        private WebSocketEvent webSocketEvent;

        public void Init()
        {
            webSocketEvent = new EventAccountInfo(OnAccountInfoEvent);
            WebSocketClient.AddEventListener(webSocketEvent);
        }

        private void OnAccountInfoEvent(ServerTypes.AccountInfoEvent accountInfo)
        {
            if (accountInfo.tutorialState == ServerTypes.TutorialState.none)
            {
                // isSend is static and never reset here, so the activation request is sent at most
                // once per run, however many none events arrive.
                if (!isSend)
                {
                    isSend = true;
                    SendActivateTutorial();
                }
            }
            else if (accountInfo.tutorialState == ServerTypes.TutorialState.activated)
            {
                GlobalValues.isTutorialActive = true;
            }
            else if (accountInfo.tutorialState == ServerTypes.TutorialState.completed)
            {
                GlobalValues.isTutorialActive = false;
            }
        }

        public static void SendActivateTutorial()
        {
            var parameters = new ActivateTutorial.Params()
            {

            };
            var command = new ActivateTutorial(parameters);
            // The empty reply handler discards the result. This class changes the local flag only
            // from account info events.
            NetworkController.SendBackToReply(command, delegate (ActivateTutorial.Reply obj) { });
        }

        public static void SendUpdateTutorial(bool isComplite, System.Action<UpdateTutorial.Reply> OnEnd)
        {
            var parameters = new UpdateTutorial.Params()
            {
                complete = isComplite
            };
            var command = new UpdateTutorial(parameters);
            // OnEnd may be null; the null-conditional call then skips it.
            NetworkController.SendBackToReply(command, delegate (UpdateTutorial.Reply obj) { OnEnd?.Invoke(obj); });
        }

        static bool isSend;

        public static void SendRepeatConnectEvents(System.Action<RepeatConnectEvents.Reply> OnEnd = null)
        {
            var parameters = new RepeatConnectEvents.Params()
            {
                
            };
            var command = new RepeatConnectEvents(parameters);
            NetworkController.SendBackToReply(command, delegate (RepeatConnectEvents.Reply obj) { OnEnd?.Invoke(obj); });
        }
    }
}
