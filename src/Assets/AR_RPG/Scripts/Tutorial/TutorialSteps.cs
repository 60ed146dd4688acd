/*
 * Runs one chapter made of the TutorialStepBase components found under this object, in the order
 * GetComponentsInChildren returns them. StartSteps checks the skip flag and an optional
 * prerequisite save name, then enters the step at indexStep. Each step calls ExitStep when done,
 * which advances the index, and running past the last step ends the chapter. Ending hides the
 * overlay and, when playOnce is set, records saveNameLearning in the comma-separated list of
 * passed chapters. It then calls OnEndSteps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.Tutorial.Steps;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    /// <summary>
    /// SAMPLE
    /// [ base.StartSteps(); ]
    /// </summary>
    public class TutorialSteps : MonoBehaviour
    {
        [Header("Can be empty")]
        public string checkStartWhenSaveString;
        public bool autoStart;
        public TutorialGameInterface learningGameInterface;
        protected TutorialStepBase[] steps;
        public string saveNameLearning;
        [Header("Optional")]
        public bool playOnce = true;

        /// <summary>
        /// indexStep is never reset, so calling StartSteps again resumes after the last exited
        /// step, or ends at once if every step was done.
        /// </summary>
        private int indexStep;
        private bool isSkipLearning;
        public Action<TutorialSteps> OnEndSteps;
        private int mainStep;
        private int subStep;

        protected void InitStepsIfNeed()
        {
            // Steps are gathered on the first start. A non-empty array is kept even if children
            // change later.
            if (steps == null || steps.Length <= 0)
                steps = GetComponentsInChildren<TutorialStepBase>();
        }

        public virtual bool CheckIsPlayed()
        {
            return CheckIsContainsSaveString(saveNameLearning);
        }

        /// <summary>
        /// Matches whole entries only. With saved data "intro,shop", the name "shop" matches but
        /// "sho" does not.
        /// </summary>
        protected virtual bool CheckIsContainsSaveString(string str)
        {
            string data = SavedSettings.stringPassedLearningSteps;
            if (!string.IsNullOrEmpty(data))
            {
                string[] arr = data.Split(',');
                if (arr.Contains(str))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Appends value to the comma-separated list and saves, skipping duplicates. A value
        /// containing a comma is read back later as two entries.
        /// </summary>
        public static void SavedSettingsValue(string value)
        {
            string data = SavedSettings.stringPassedLearningSteps;
            List<string> learnings = new List<string>();
            if (!string.IsNullOrEmpty(data))
            {
                learnings = data.Split(',').ToList();
            }
            if (!learnings.Contains(value))
            {
                learnings.Add(value);
                SavedSettings.stringPassedLearningSteps = string.Join(",", learnings.ToArray());
                SavedSettings.Save(false);
            }
        }

        protected virtual void SaveIsPlayed()
        {
            SavedSettingsValue(saveNameLearning);
        }


        /// <summary>
        /// базовый метод для запуска обучения
        /// </summary>
        public virtual bool StartSteps(int mainStep = 0, int subStep = 0)
        {
            if (isSkipLearning)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(checkStartWhenSaveString))
            {
                if (!CheckIsContainsSaveString(checkStartWhenSaveString))
                {
                    return false;
                }
            }
            InitStepsIfNeed();
            if (steps.Length > 0)
            {
                this.mainStep = mainStep;
                this.subStep = subStep;
                // Analytics records only main steps above 0.
                if (mainStep > 0)
                {
                    UnityAnalytics.SendDictionaryEvent(GlobalEventName.eTutorialStep,
                        new Dictionary<string, object>()
                        {
                        {GlobalEventName.pTutorialIndexStep,mainStep},
                        });
                }
                EnterStep(indexStep);
                return true;
            }
            else
                Debug.LogError("Steps in LearningSteps is steps.Length > 0");
            return false;
        }

        protected virtual void EnterStep(int index)
        {
            
            if (steps.Length > index)
            {
                steps[index].Init(this);
                steps[index].EnterStep(this);
            }
            else
                EndSteps();
        }

        protected virtual void EndSteps()
        {
            learningGameInterface.Hide();
            
            if (!string.IsNullOrEmpty(saveNameLearning) && playOnce)
            {
                SaveIsPlayed();
            }
            if (OnEndSteps != null)
                OnEndSteps(this);
        }

        public virtual void ExitStep(TutorialStepBase learningStepBase)
        {
            indexStep = indexStep + 1;
            EnterStep(indexStep);
        }

        /// <summary>
        /// Marks the chapter skipped, so later StartSteps calls return false. It then ends the
        /// chapter now, saving and notifying as a normal finish does.
        /// </summary>
        public virtual void SkipSteps(TutorialStepBase learningStepBase)
        {
            isSkipLearning = true;
            EndSteps();
        }

        public void Stop()
        {
            
        }
    }
}
