/*
 * Switches a set of UI objects between disabled and enabled looks and input: every object tagged
 * DisableElements plus the gameObjects array. With isDisable true, each Image gets disableMaterial
 * and Buttons and CanvasGroups become non-interactable. With false, the default material and
 * interactivity are restored.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TSDisableAllByTag : TutorialStepBase
    {
        public Material disableMaterial;
        public bool isDisable;
        public GameObject[] gameObjects;

        string tagDisableElements = "DisableElements";

        private void SwitchAllTagsObjects()
        {
            // The search returns only active objects, so inactive tagged objects keep their
            // current state.
            GameObject[] arrObjects = GameObject.FindGameObjectsWithTag(tagDisableElements);

            this.SwitchObjects(arrObjects);
        }

        private void SwitchObjects(GameObject[] objects)
        {
            // This checks the gameObjects field and not the parameter: when that field is null,
            // the tagged objects are not switched either.
            if (gameObjects == null)
            {
                return;
            }

            for (int i = 0; i < objects.Length; i++)
            {
                var go = objects[i];

                Image img = go.GetComponent<Image>();
                if (img != null)
                {
                    if (isDisable)
                    {
                        img.material = disableMaterial;
                    }
                    else
                    {
                        // A null material makes the Image fall back to its default material.
                        img.material = null;
                    }
                }

                Button btn = go.GetComponent<Button>();
                if (btn != null)
                {
                    btn.interactable = !isDisable;
                }

                CanvasGroup cg = go.GetComponent<CanvasGroup>();
                if (cg != null)
                {
                    cg.interactable = !isDisable;
                }
            }
        }

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);
            SwitchAllTagsObjects();
            // The explicit list is processed after the tagged objects, so an object in both gets
            // the same settings twice.
            SwitchObjects(gameObjects);
            ExitStep();
        }
    }
}
