/*
 * Pushes one battle_state event that sets the hit points of the player (id 0) or the opponent (id
 * 1) to hpLevel. TSBattleCycle writes hpLevel before each SendEvent call.
 */
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena
{
	public class TSSetHpLevel : TutorialStepBase
	{
		
		public bool isPlayer;
		public int hpLevel;

		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);

			SendEvent();

			ExitStep();
		}

		public void SendEvent()
		{
			var battleEvent = new EventBattleEvent.BattleEvent();
			var battleStateData = new EventBattleInfo.IBattleEventData();
			var playerData = new EventBattleInfo.BattlePlayerChangeData();
			playerData.playerId = isPlayer ? 0 : 1;
			playerData.hp = hpLevel;
			// The character id is the current player's even when isPlayer is false.
			playerData.characterId = GlobalGameInfo.currentPlayerCharacterInfo.characterId;
			battleStateData.players = new EventBattleInfo.BattlePlayerChangeData[] { playerData };
			battleEvent.action = battleStateData;
			
			battleStateData.type = EventBattleInfo.BattleEventType.battle_state;
			AccessController<Assets.AR_RPG.Scripts.GameControllerScripts.BattleController>.instance.OnEventBattleEvent(battleEvent);
		}
	}
}
