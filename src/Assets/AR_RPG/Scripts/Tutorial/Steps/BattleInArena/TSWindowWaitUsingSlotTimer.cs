/*
 * Waits until any of the arena items is pressed or waitSeconds pass, then hides the interface and
 * exits once. On timeout the first item's handler is invoked as if that item were pressed, so both
 * paths share one cleanup.
 */
using System.Collections;
using Assets.AR_RPG.Scripts.Arena;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena
{
	public class TSWindowWaitUsingSlotTimer : TutorialStepBase
	{
		public ArenaThingItem[] arenaThingItem;
		public int waitSeconds;


		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);
			StartCoroutine(WaitTimerPress());
			foreach (var item in arenaThingItem)
			{
				item.OnPressItem = item1 =>
				{
					// Stopping coroutines cancels the pending timeout after a real press.
					StopAllCoroutines();
					learningSteps.learningGameInterface.Hide();
					foreach (var t in arenaThingItem)
					{
						t.OnPressItem = null;
					}
					ExitStep();
				};
			}
			learningSteps.learningGameInterface.HideAllButtons();
		}


		private IEnumerator WaitTimerPress()
		{
			yield return new WaitForSeconds(waitSeconds);
			// Needs at least one item in the array.
			arenaThingItem[0].OnPressItem(arenaThingItem[0]);
		}

	}
}
