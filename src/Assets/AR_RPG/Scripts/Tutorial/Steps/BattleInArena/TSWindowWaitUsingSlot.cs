/*
 * Shows the info window from the base step, hides its buttons, and waits until arenaThingItem is
 * pressed, then hides the interface and exits. The press handler stays assigned after exit.
 */
using System.Collections;
using Assets.AR_RPG.Scripts.Arena;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.BattleInArena
{
	public class TSWindowWaitUsingSlot : TSShowInfoWindow
	{
		public ArenaThingItem arenaThingItem;

		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);

			arenaThingItem.OnPressItem = item =>
			{
				learningSteps.learningGameInterface.Hide();
				ExitStep();
			};
			learningSteps.learningGameInterface.HideAllButtons();
		}


		private IEnumerator SetEnable()
		{
			while (true)
			{
				arenaThingItem.isEnable = true;
				yield return new WaitForSeconds(0.1f);
			}
		}

	}
}
