/*
 * Sets raycastTarget on each listed Graphic to isEnableRaycastTarget, which decides whether UI
 * clicks can hit it, then ends the step; a null array is skipped.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TSDisableRaycastTarget : TutorialStepBase
    {
        public bool isEnableRaycastTarget;

        public Graphic[] graphicArray;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);

            if (graphicArray != null)
            {
                foreach (var graphic in graphicArray)
                {
                    graphic.raycastTarget = isEnableRaycastTarget;
                }
            }

            ExitStep();
        }
    }
}
