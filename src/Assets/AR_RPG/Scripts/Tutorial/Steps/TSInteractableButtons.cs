/*
 * Freezes the optional ButtonsIncDec, then sets each listed button's interactable flag and its
 * look together, and ends the step.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using Assets.AR_RPG.Scripts.Trade;
    using UnityEngine;
    using UnityEngine.UI;

    public class TSInteractableButtons : TutorialStepBase
    {
        public bool isInteractable;

        public Material disableMaterial;

        public Button[] buttons;
        public ButtonsIncDec buttonsIncDec;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            if (buttonsIncDec != null)
            {
                // This is frozen whatever isInteractable is, and this step never unfreezes it.
                buttonsIncDec.FreezeButtons();
            }

            foreach (var btn in buttons)
            {
                btn.interactable = isInteractable;

                // Non-interactable buttons get disableMaterial, while interactable ones get a null
                // material, which puts the Image back on its default.
                Image img = btn.GetComponent<Image>();
                if (img != null)
                {
                    if (!isInteractable)
                    {
                        img.material = this.disableMaterial;
                    }
                    else
                    {
                        img.material = null;
                    }
                }
            }

            ExitStep();
        }
    }
}
