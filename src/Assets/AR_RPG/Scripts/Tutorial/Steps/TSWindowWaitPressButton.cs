using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    public class TSWindowWaitPressButton : TSShowInfoWindow
    {
        public bool singly;
        public Button button;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);
            Button.ButtonClickedEvent originalClick = button.onClick;
            if (singly)
            {
                // Replacing the click event sets aside every listener wired in the scene or by earlier
                // code until the press, so only this step reacts to the press.
                button.onClick = new Button.ButtonClickedEvent();
            }
            UnityAction onPress = null;
            // Declared first and assigned after so the lambda can remove itself; the handler fires
            // once and later clicks no longer advance the step.
            onPress = () =>
            {
                button.onClick.RemoveListener(onPress);
                if (singly)
                {
                    button.onClick = originalClick;
                }

                learningSteps.learningGameInterface.Hide();
                ExitStep();
            };

            button.onClick.AddListener(onPress);
            // Runs after the base call has shown the hint window, so the window stays up but the
            // tap on the target button is the only way forward.
            learningSteps.learningGameInterface.HideAllButtons();
        }
    }
}
