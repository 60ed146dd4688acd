/*
 * Builds a battle_state event that switches each of the five battle slots on or off by the
 * inspector flags, and hands it to BattleController's OnEventBattleEvent for the current
 * character. Run as a step it sends once and exits; TSBattleCycle calls SendEvent directly on two
 * differently configured instances.
 */
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena
{
	public class TSEnableDisableSlots : TutorialStepBase
	{
		[Header("Slots")]
		public bool weapon1;
		public bool weapon2;
		public bool artefact1;
		public bool artefact2;
		public bool artefact3;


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
			// Slot ids 0 to 2 take the artefact flags and ids 3 and 4 take the weapon flags.
			playerData.slots = new EventBattleInfo.BattleSlotChangeData[]
			{
				new EventBattleInfo.BattleSlotChangeData() {slotId = 0, enabled = artefact1},
				new EventBattleInfo.BattleSlotChangeData() {slotId = 1, enabled = artefact2},
				new EventBattleInfo.BattleSlotChangeData() {slotId = 2, enabled = artefact3},
				new EventBattleInfo.BattleSlotChangeData() {slotId = 3, enabled = weapon1},
				new EventBattleInfo.BattleSlotChangeData() {slotId = 4, enabled = weapon2},
			};
			// The character id always comes from GlobalGameInfo's current player character.
			playerData.characterId = GlobalGameInfo.currentPlayerCharacterInfo.characterId;

			battleStateData.players = new EventBattleInfo.BattlePlayerChangeData[] {playerData};
			battleEvent.action = battleStateData;
			
			battleStateData.type = EventBattleInfo.BattleEventType.battle_state;
			AccessController<Assets.AR_RPG.Scripts.GameControllerScripts.BattleController>.instance.OnEventBattleEvent(battleEvent);
		}
	}
}
