/*
 * Skips ahead when saveName is already in the comma-separated list of passed steps; otherwise it
 * just ends.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using Assets.AR_RPG.Scripts.SavePrefs;
    using System.Linq;
    using UnityEngine;

    public class TSCheckAndSkip : TutorialStepBase
    {
        public string saveName;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);

            var str = SavedSettings.stringPassedLearningSteps;
            if (!string.IsNullOrEmpty(str))
            {
                var arr = str.Split(',');

                // Matches whole entries only: the list "intro,shop" matches "shop" but not "sho".
                // On a match, ExitStep is not called.
                if (arr.Contains(saveName))
                {
                    learningSteps.SkipSteps(this);
                    return;
                }
            }

            ExitStep();
        }
    }
}
