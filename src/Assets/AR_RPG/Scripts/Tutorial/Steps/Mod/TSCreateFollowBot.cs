/*
 * Has followBot create its bot and ends the step at once without calling base.EnterStep.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSCreateFollowBot : TutorialStepBase
	{
		public FollowBot followBot;
		public override void EnterStep(TutorialSteps learningSteps)
		{
			followBot.CreateFollowBot();
			
			ExitStep();
		}
	}
}
