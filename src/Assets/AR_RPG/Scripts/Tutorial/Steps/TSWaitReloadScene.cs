/*
 * Advances to the next main tutorial step at sub-step 0, saves that number, and stops the
 * sequence; for example, main step 3 becomes 4 and 4 is saved.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using Assets.AR_RPG.Scripts.SavePrefs;

    public class TSWaitReloadScene : TutorialStepBase
    {
        public override void EnterStep(TutorialSteps learningSteps)
        {
            TutorialStartStep.currentMainStep++;
            TutorialStartStep.currentSubStep = 0;
            SavedSettings.tutorialStepNumber = TutorialStartStep.currentMainStep;
            SavedSettings.Save(false);

            learningSteps.Stop();
        }
    }
}
