/*
 * Records saveName in the comma-separated list of passed steps that TSCheckAndSkip reads, then
 * ends.
 */
namespace Assets.AR_RPG.Scripts.Tutorial.Steps
{
    using Assets.AR_RPG.Scripts.SavePrefs;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class TSSaveString : TutorialStepBase
    {
        public string saveName;

        public override void EnterStep(TutorialSteps learningSteps)
        {
            base.EnterStep(learningSteps);
            ExitStep();
        }

        /// <summary>
        /// The write sits in ExitStep so it happens on any path through ExitStep. A stored "a,b"
        /// with saveName "c" becomes "a,b,c"; with "b", the list is unchanged and nothing is saved.
        /// </summary>
        public override void ExitStep()
        {
            var str = SavedSettings.stringPassedLearningSteps;

            List<string> list = new List<string>();

            if (!string.IsNullOrEmpty(str))
            {
                list = str.Split(',').ToList();
            }

            if (!list.Contains(saveName))
            {
                list.Add(saveName);

                SavedSettings.stringPassedLearningSteps = string.Join(",", list.ToArray());
                SavedSettings.Save(false);
            }

            base.ExitStep();
        }
    }
}
