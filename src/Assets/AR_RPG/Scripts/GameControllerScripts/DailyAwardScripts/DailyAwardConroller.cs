/*
 * Listens for daily-award events on the web socket and shows the award window unless the reply is
 * marked empty or the tutorial is running. Init registers the listener and OnDestroy removes it.
 */
using Assets.NetworkApi.Scripts.Api.Events;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using Assets.NetworkApi.Scripts.Api.Scripts;
using Assets.NetworkApi.Scripts.WebSocket;
using UnityEngine;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.GameControllerScripts.DailyAwardScripts
{
	public class DailyAwardConroller : AccessController<DailyAwardConroller>
	{
        public DailyAwardWindow dailyAwardWindow;

        WebSocketEvent socketEvent;
        public void Init()
        {
            socketEvent = new EventDailyAwardGained(OnEventDailyAwardGained);
            WebSocketClient.AddEventListener(socketEvent);
        }

        private void OnDestroy()
        {
            WebSocketClient.RemoveEventListener(socketEvent);
        }

        void OnEventDailyAwardGained(EventDailyAwardGained.EventReply eventReply)
        {
            // A null empty flag counts as not empty, so only an explicit true skips the window.
            if (eventReply.empty != null && (bool)eventReply.empty)
            {
                return;
            }

            if(!GlobalValues.isTutorialActive)
                dailyAwardWindow.ShowWindow(eventReply);
        }
    }
}
