/*
 * Base for one tutorial step. The owning TutorialSteps passes itself in through Init and
 * EnterStep, and entering hides any view hole. ExitStep hands control back so the owner moves on
 * to its next step.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    public class TutorialStepBase : MonoBehaviour
    {
        protected TutorialSteps learningSteps;

        public virtual void Init(TutorialSteps learningSteps)
        {
            this.learningSteps = learningSteps;
        }

        public void SelectViewHoleRectTransform(RectTransform rectTransform)
        {
            learningSteps.learningGameInterface.SelectViewHoleRectTransform(rectTransform);
        }

        public virtual void EnterStep(TutorialSteps learningSteps)
        {
            this.learningSteps = learningSteps;
            learningSteps.learningGameInterface.HideViewHole();
        }

        public virtual void ExitStep()
        {
            learningSteps.ExitStep(this);
        }
    }
}
