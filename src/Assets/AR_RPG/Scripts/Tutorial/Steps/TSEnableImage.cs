/*
 * Gives every listed Image setMaterial and ends the step. A null setMaterial puts the images back
 * on their default material, and a null array does nothing.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TSEnableImage : TutorialStepBase
    {
        public Image[] images;
        public Material setMaterial;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);
            
            if (images != null)
            {
                foreach (var image in images)
                {
                    image.material = setMaterial;
                }
            }

            ExitStep();
        }
    }
}
