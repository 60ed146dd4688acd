/*
 * Shows the tutorial info window after passing rectTransform to SelectViewHoleRectTransform. It
 * first switches the tutorial interface to a custom camera and canvas when both are given.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using UnityEngine;

    public class TSSelectGuiRect : TSShowInfoWindow
    {
        public RectTransform rectTransform;

        //Optional
        [Header("Optional")]
        public Camera caustomCamera;
        public Canvas customGui;

        private void SetCustomCamera(TutorialSteps learningSteps)
        {
            // Either one alone is ignored; both must be set.
            if (caustomCamera == null || customGui == null)
            {
                return;
            }

            learningSteps.learningGameInterface.SetCustomCamereAndCanvas(caustomCamera, customGui);
        }

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);

            SetCustomCamera(learningSteps);
            SelectViewHoleRectTransform(rectTransform);
            ShowInfoWindow();
        }
    }
}
