/*
 * Sends two separate battle_state events to BattleController: one naming the active side, and one
 * starting a player-turn wait display. Entering the step sends both in that order and exits.
 * TSBattleCycle calls the two public methods itself before each player turn.
 */
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena
{
	public class TSRunTimer : TutorialStepBase
	{
		public bool isPlayer;
		public int  secondsWait = 5;

		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);

			SetActivePlayer();
			
			SentTimer();

			ExitStep();
		}


		public void SetActivePlayer()
		{
			var battleStateData = new EventBattleInfo.IBattleEventData();
			var battleEvent = new EventBattleEvent.BattleEvent();
			battleEvent.action = battleStateData;

			battleStateData.activePlayer = isPlayer ? 0 : 1;
			battleStateData.type = EventBattleInfo.BattleEventType.battle_state;
			AccessController<Assets.AR_RPG.Scripts.GameControllerScripts.BattleController>.instance.OnEventBattleEvent(battleEvent);
		}


		public void SentTimer()
		{
			var battleStateData = new EventBattleInfo.IBattleEventData();
			var battleEvent = new EventBattleEvent.BattleEvent();
			battleEvent.action = battleStateData;

			battleStateData.waitType = EventBattleInfo.BattleWaitType.wait_player_turn;
			// current and total both equal secondsWait, so the display starts full; with the
			// default 5 it shows 5 of 5 seconds. This class does no counting itself.
			battleStateData.waitDuration = new EventBattleInfo.DurationTotalData()
			{
				current = secondsWait,
				total = secondsWait
			};
			battleStateData.type = EventBattleInfo.BattleEventType.battle_state;
			AccessController<Assets.AR_RPG.Scripts.GameControllerScripts.BattleController>.instance.OnEventBattleEvent(battleEvent);
		}
	}
}
