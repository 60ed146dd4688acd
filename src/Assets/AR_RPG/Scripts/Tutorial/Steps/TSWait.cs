/*
 * Ends the step after waitTime seconds, measured in scaled game time, so a time scale of zero
 * holds the step.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using System.Collections;
    using UnityEngine;

    public class TSWait : TutorialStepBase
    {
        public float waitTime;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            StartCoroutine(this.Wait(this.waitTime));
        }

        private IEnumerator Wait(float delay)
        {
            yield return new WaitForSeconds(delay);
            ExitStep();
        }
    }
}
