/*
 * Shows the tutorial window and ends the step when the resurrection button is pressed or the death
 * timer runs out, whichever comes first. The button's whole click event is swapped for one that
 * only calls this step, and the saved event is restored afterwards.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.Map3d.UI;
    using UnityEngine;
    using UnityEngine.UI;
    using Assets.AR_RPG.Scripts;

    public class TSWaitPressResurrectionButton : TSShowInfoWindow
    {
        public Button button;
        public DeathTimerController deathTimerController;

        private Button.ButtonClickedEvent oldClick;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);

            learningSteps.learningGameInterface.HideAllButtons();

            oldClick = button.onClick;

            button.onClick = new Button.ButtonClickedEvent();
            button.onClick.AddListener(OnPressButton);

            deathTimerController.OnEndTime = OnPressButton;
        }

        private void OnPressButton()
        {
            // Both exits run this method, so it unhooks the timer and restores the saved event for
            // whichever came first.
            deathTimerController.OnEndTime = null;

            button.onClick = oldClick;

            learningSteps.learningGameInterface.Hide();

            ExitStep();
        }
    }
}
