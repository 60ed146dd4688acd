/*
 * Stores 100 as the saved tutorial step, saves the settings, and calls learningSteps.Stop instead
 * of ExitStep.
 */
using Assets.AR_RPG.Scripts.SavePrefs;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSEndTutorial : TutorialStepBase
	{
		public override void EnterStep(TutorialSteps learningSteps)
		{
			base.EnterStep(learningSteps);

			SavedSettings.tutorialStepNumber = 100;
			SaveInPlayerPref<SavedSettings>.Save(false);
			learningSteps.Stop();
		}
	}
}
