/*
 * Invokes each inspector-configured UnityEvent in array order and then ends the step in the same
 * call; a null array only ends the step.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using UnityEngine;
    using UnityEngine.Events;

    public class TSCallMethods : TutorialStepBase
    {
        [System.Serializable]
        public class CallEvent : UnityEvent { }
        public CallEvent[] callEvents;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            if (callEvents != null)
            {
                foreach (var cEvent in callEvents)
                {
                    cEvent.Invoke();
                }
            }

            ExitStep();
        }
    }
}
