/*
 * Defines the "event.battle_event" event. Its payload type, BattleEvent, pairs a battleId with an
 * action typed as the IBattleEventData interface. The constructor passes the Action<BattleEvent>
 * handler to WebSocketEventBase.
 */
using System;
using Assets.NetworkApi.Scripts.Api.Scripts;

namespace Assets.NetworkApi.Scripts.Api.Events.Event
{
    public class EventBattleEvent : WebSocketEventBase<EventBattleEvent.BattleEvent>
    {
        public class BattleEvent
        {
            public int battleId;
            /// <summary>
            /// Interface-typed, so the concrete action class is not fixed here.
            /// </summary>
            public EventBattleInfo.IBattleEventData action;
        }

        public EventBattleEvent(Action<BattleEvent> OnEvent) : base(OnEvent)
        {
        }

        public override string name // действия в бите
        {
            get 
            {
                return "event.battle_event";
            }
        }
    }
}
