/*
 * Polls the active-quests window from QuestsController every 0.2 seconds and ends the step once
 * the window is no longer shown.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
    using Assets.AR_RPG.Scripts.Quests;
    using Assets.AR_RPG.Scripts.Utils;
    using System.Collections;
    using UnityEngine;

    public class TSWaitCloseQuestWindow : TutorialStepBase
    {
        public override void EnterStep(TutorialSteps learningSteps)
        {
            // StartCoroutine runs up to the first yield at once, so a window that is already
            // closed ends the step inside this call.
            StartCoroutine(WaitCloseQuestWindow());
        }

        private IEnumerator WaitCloseQuestWindow()
        {
            while (true)
            {
                var windowActiveQuests = AccessController<QuestsController>.instance.windowActiveQuests;

                // The window closes by turning off its root (ModalWindowBase.IsShow), not its own
                // object.
                bool isActive = windowActiveQuests.IsShow();

                if (!isActive)
                {
                    ExitStep();
                    yield break;
                }

                // This is the polling interval, so a close can be noticed up to 0.2 seconds late.
                yield return new WaitForSeconds(0.2f);
            }
        }
    }
}
