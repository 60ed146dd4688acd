/*
 * Ends itself at once and, after delay seconds, starts another TutorialSteps sequence with both
 * StartSteps arguments set to zero.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using System.Collections;
    using UnityEngine;

    public class TSPlayNextSteps : TutorialStepBase
    {
        public TutorialSteps steps;
        public float delay;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);
            ExitStep();
        }

        public override void ExitStep()
        {
            base.ExitStep();
            // The coroutine runs on this component, so disabling or destroying its object before
            // the delay cancels the start.
            StartCoroutine(StartDelay());
        }

        private IEnumerator StartDelay()
        {
            yield return new WaitForSeconds(delay);

            this.steps.StartSteps(0, 0);
        }
    }
}
