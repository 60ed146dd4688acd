/*
 * Stops the current step sequence and sets where the tutorial resumes: nextStep and nextSubStep
 * become current, and nextStep is saved. ExitStep is not called.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using Assets.AR_RPG.Scripts.SavePrefs;

    public class TSStopStep : TutorialStepBase
    {
        public int nextStep;
        public int nextSubStep;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            TutorialStartStep.currentMainStep = nextStep;
            TutorialStartStep.currentSubStep = nextSubStep;

            SavedSettings.tutorialStepNumber = nextStep;
            SavedSettings.Save(false);

            learningSteps.Stop();
        }
    }
}
