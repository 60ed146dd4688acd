/*
 * Polls every 0.2 seconds until every listed object is inactive, then ends the step.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using System.Collections;
    using UnityEngine;

    public class TSWaitDisableObjects : TutorialStepBase
    {
        public GameObject[] gameObjects;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            StartCoroutine(WaitDisableOnjects());
        }

        private IEnumerator WaitDisableOnjects()
        {
            while (true)
            {
                // A null array never ends the step, while an empty one ends it on the first check.
                if (gameObjects != null)
                {
                    bool allInactive = true;

                    for (int i = 0; i < gameObjects.Length; i++)
                    {
                        // activeSelf reads the object's own flag, so an object hidden only by an
                        // inactive parent still counts as active.
                        if (gameObjects[i].activeSelf)
                        {
                            // allInactive becomes false as soon as one object is still active; it
                            // stays true only if all are inactive.
                            allInactive = false;
                            break;
                        }
                    }

                    if (allInactive)
                    {
                        ExitStep();
                        yield break;
                    }
                }

                yield return new WaitForSeconds(0.2f);
            }
        }
    }
}
