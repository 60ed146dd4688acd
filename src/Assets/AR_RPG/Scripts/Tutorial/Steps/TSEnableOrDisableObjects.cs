/*
 * Activates or deactivates the GameObject of each listed Transform according to isEnable, then
 * ends the step; a null array skips straight to the end.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using UnityEngine;

    public class TSEnableOrDisableObjects : TutorialStepBase
    {
        public bool isEnable;
        public Transform[] objects;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            if (objects != null)
            {
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i].gameObject.SetActive(isEnable);
                }
            }

            ExitStep();
        }
    }
}
