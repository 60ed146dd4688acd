/*
 * Fakes the end of a battle by pushing two local events to BattleController: first a battle_state
 * carrying the player's result, then battle_complete naming the winner. Entering the step sends
 * both and exits. TSBattleCycle calls SendEvent once the player's hit points reach zero.
 */
using System.Collections.Generic;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Events.Event;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena
{
	public class TSResultWindow : TutorialStepBase
	{
		public bool isPlayerWiner;
		public string[] gainedThings;

		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);

			SendEvent();
			ExitStep();
		}


		public void SendEvent()
		{
			OnSendResultThings();
			OnSendEventBattleComplite();
		}


		private void OnSendResultThings()
		{
			var battleEvent = new EventBattleEvent.BattleEvent();
			var battleStateData = new EventBattleInfo.IBattleEventData();

			var player = new EventBattleInfo.BattlePlayerChangeData();
			// Only gained items are filled in; broken and dropped items are always empty arrays.
			player.result = new EventBattleInfo.BattleResultData()
			{
				gained = GetGainedThings(),
				brokenItems = new EventBattleInfo.ItemData[0]
				,droppedItems = new ItemThing[0]
			};
			player.characterId = GlobalGameInfo.currentPlayerCharacterInfo.characterId;

			// The same player object fills both entries of the players array.
			battleStateData.players = new EventBattleInfo.BattlePlayerChangeData[] { player, player };
			battleEvent.action = battleStateData;
			
			battleStateData.type = EventBattleInfo.BattleEventType.battle_state;
			AccessController<Assets.AR_RPG.Scripts.GameControllerScripts.BattleController>.instance.OnEventBattleEvent(battleEvent);
		}


		/// <summary>
		/// A null gainedThings gives an empty array. Each id becomes one entry with count 1, so an
		/// id listed twice gives two entries rather than one entry with count 2.
		/// </summary>
		private ItemThing[] GetGainedThings()
		{
			var lst = new List<ItemThing>();
			
			if (gainedThings != null)
			{
				foreach (var t in gainedThings)
				{
					lst.Add(new ItemThing() {count = 1, itemId = t});
				}
			}
			return lst.ToArray();
		}


		private void OnSendEventBattleComplite()
		{
			var battleEvent = new EventBattleEvent.BattleEvent();
			var battleStateData = new EventBattleInfo.IBattleEventData();

			// 0 stands for the player and 1 for the opponent, as in the other battle steps here.
			battleStateData.winnerId = isPlayerWiner ? 0 : 1;
			battleEvent.action = battleStateData;
			
			battleStateData.type = EventBattleInfo.BattleEventType.battle_complete;

			AccessController<Assets.AR_RPG.Scripts.GameControllerScripts.BattleController>.instance.OnEventBattleEvent(battleEvent);
		}
	}
}
