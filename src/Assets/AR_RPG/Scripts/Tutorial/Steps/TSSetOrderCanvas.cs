/*
 * Sets the canvas's sortingOrder and ends the step; within a sorting layer, a higher value draws
 * on top.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TSSetOrderCanvas : TutorialStepBase
    {
        public Canvas canvas;
        public int sortingOrder;
        
        public override void EnterStep(TutorialSteps learningSteps)
        {
            canvas.sortingOrder = sortingOrder;
            ExitStep();
        }
    }
}
