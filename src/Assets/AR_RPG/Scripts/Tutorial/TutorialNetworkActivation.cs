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

        /// <summary>
        /// Only the none state sends an activation request, and only once per run through the
        /// static flag; activated and completed just set the global flag that other scripts read.
        /// </summary>
        private void OnAccountInfoEvent(ServerTypes.AccountInfoEvent obj)
        {
            if (obj.tutorialState == ServerTypes.TutorialState.none)
            {
                if (!isSend)
                {
                    isSend = true;
                    SendActivateTutorial();
                }
            }
            else if (obj.tutorialState == ServerTypes.TutorialState.activated)
            {
                GlobalValues.isTutorialActive = true;
            }
            else if (obj.tutorialState == ServerTypes.TutorialState.completed)
            {
                GlobalValues.isTutorialActive = false;
            }
        }

        /// <summary>
        /// The reply is ignored; the resulting state is expected to come back through an account
        /// info event.
        /// </summary>
        public static void SendActivateTutorial()
        {
            var p = new ActivateTutorial.Params()
            {

            };
            var add = new ActivateTutorial(p);
            NetworkController.SendBackToReply(add, delegate (ActivateTutorial.Reply obj) { });
        }

        /// <summary>
        /// OnEnd may be null; the reply is passed on unchanged.
        /// </summary>
        public static void SendUpdateTutorial(bool isComplite, System.Action<UpdateTutorial.Reply> OnEnd)
        {
            var p = new UpdateTutorial.Params()
            {
                complete = isComplite
            };
            var add = new UpdateTutorial(p);
            NetworkController.SendBackToReply(add, delegate (UpdateTutorial.Reply obj) { OnEnd?.Invoke(obj); });
        }

        /// <summary>
        /// Static, so the once-only activation holds across every instance and scene reload within
        /// a run.
        /// </summary>
        static bool isSend;

        public static void SendRepeatConnectEvents(System.Action<RepeatConnectEvents.Reply> OnEnd = null)
        {
            var p = new RepeatConnectEvents.Params()
            {
                
            };
            var add = new RepeatConnectEvents(p);
            NetworkController.SendBackToReply(add, delegate (RepeatConnectEvents.Reply obj) { OnEnd?.Invoke(obj); });
        }
    }
}
