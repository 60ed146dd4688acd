/*
 * Ends the step on the next click of the button. With singly set, the click event is swapped for
 * an empty one so the button's usual listeners do not run on that click; the saved event is put
 * back afterwards.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TSWaitPressButton : TutorialStepBase
    {
        public bool singly;
        public Button button;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            var oldClick = button.onClick;

            if (singly)
            {
                button.onClick = new Button.ButtonClickedEvent();
            }

            UnityEngine.Events.UnityAction actionButton = null;
            actionButton = () =>
            {
                // The tutorial listener takes itself off so later presses do not run it again.
                button.onClick.RemoveListener(actionButton);
                button.onClick = oldClick;
                ExitStep();
            };

            button.onClick.AddListener(actionButton);
        }
    }
}
