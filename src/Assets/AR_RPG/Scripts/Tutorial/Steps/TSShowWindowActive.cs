/*
 * Extends TSSelectGuiRect with an optional StapAction component. The action is entered before the
 * window appears and exited when the window's button is pressed, just before the step ends.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using Assets.AR_RPG.Scripts.Inventory;
    using UnityEngine;
    using UnityEngine.UI;

    public class TSShowWindowActive : TSSelectGuiRect
    {
        public StapAction stepAction;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            if (this.stepAction != null)
            {
                this.stepAction.EnterStep();
            }
            base.EnterStep(learningSteps); 
        }

        protected override void OnPressButtonWindow()
        {
            if (this.stepAction != null)
            {
                this.stepAction.ExitStep();
            }
            base.OnPressButtonWindow();
        }

        /// <summary>
        /// Setup and teardown pair that runs around the window, assigned to stepAction as a
        /// component.
        /// </summary>
        public abstract class StapAction : MonoBehaviour
        {
            public abstract void EnterStep();

            public abstract void ExitStep();
        }
    }
}
