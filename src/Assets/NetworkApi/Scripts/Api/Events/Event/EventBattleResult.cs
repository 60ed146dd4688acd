/*
 * Binds the name "event.battle_result" to a callback that takes a ServerTypes.BattleSnap, handed
 * unchanged to the base constructor.
 */
using System;

namespace Assets.NetworkApi.Scripts.Api.Events.Event {
    public class EventBattleResult : WebSocketEventBase<ServerTypes.BattleSnap> {
        public EventBattleResult(Action<ServerTypes.BattleSnap> OnEvent) : base(OnEvent) {
        }

        public override string name => "event.battle_result";
    }
}
