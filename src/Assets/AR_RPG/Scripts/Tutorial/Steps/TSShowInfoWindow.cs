/*
 * Base step for tutorial windows: it shows a localized message and button label at the chosen
 * anchor and mentor positions, sets the background, and ends when the window's button is pressed.
 * Subclasses change the window by overriding ShowInfoWindow or the button callback.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using Assets.AR_RPG.Scripts.Localization;
    using UnityEngine;

    public class TSShowInfoWindow : TutorialStepBase
    {
        public LString textMessageWindowL;

        public LString textButtonL;

        public TutorialGameInterface.TypeBackground typeBackground;

        public ModaInfoTextLearningWindow.WindowAnchorPosition anchorPosition;

        public ModaInfoTextLearningWindow.MentorPosition mentorPosition;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);

            this.ShowInfoWindow();
        }

        protected virtual void ShowInfoWindow()
        {
            // The localized strings are turned into text when the window opens.
            learningSteps.learningGameInterface.ShowInfoWindow(textMessageWindowL, textButtonL, anchorPosition, mentorPosition, OnPressButtonWindow);
            learningSteps.learningGameInterface.SetBackground(this.typeBackground);
        }

        /// <summary>
        /// Overrides that call this base still end the step.
        /// </summary>
        protected virtual void OnPressButtonWindow()
        {
            ExitStep();
        }
    }
}
