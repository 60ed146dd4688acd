/*
 * Shows the tutorial info window through the TSShowInfoWindow path and ends when its button is
 * pressed; windowRect is not read here.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using UnityEngine;

    public class TSFreeRect : TSShowInfoWindow
    {
        public Rect windowRect;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);

            this.ShowInfoWindow();
        }

        public override void ExitStep()
        {
            base.ExitStep();
        }
    }
}
