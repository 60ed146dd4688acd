/*
 * Runs a lesson made of TutorialStepBase steps one after another. StartSteps enters the step at
 * indexStep, each step calls ExitStep to move to the next, and running past the last step ends the
 * lesson. The static isPlayNow is shared by every InfoSteps instance, so only one lesson runs at a
 * time. When playOnce is set and saveNameLearning is not empty, a finished lesson's name is saved
 * to a comma-separated string that blocks it later.
 */
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.Tutorial.Steps;
using Assets.AR_RPG.Scripts.Utils;
using System.Linq;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class InfoSteps : TutorialSteps
    {
        private int indexStep;

        private static bool isPlayNow;
        private bool isSkipLearning;

        private void OnEnable()
        {
            // Nothing starts while the follow-bot tutorial flag is on.
            if (GlobalValues.isTutorialActive)
            {
                return;
            }

            InitStepsIfNeed();

            // если не пустая строка сохранения урока и урок был пройден, игнорируем его
            if (!string.IsNullOrEmpty(saveNameLearning))
            {
                if (playOnce)
                {
                    isSkipLearning = CheckIsPlayed();
                }
            }

            if (autoStart)
            {
                StartSteps();
            }
        }

        /// <summary>
        /// Проверяет был ли пройден урок. Требуется указать строку при сохранении можно задавать ее в SaveNameLearning.
        /// </summary>
        public override bool CheckIsPlayed()
        {
            return CheckIsContainsSaveString(saveNameLearning);
        }

        protected override bool CheckIsContainsSaveString(string str)
        {
            string savedString = SavedSettings.stringPassedLearningSteps;

            if (!string.IsNullOrEmpty(savedString))
            {
                // Matches whole names among the comma-separated entries: with "arena,trade" saved,
                // "trade" matches but "trad" does not.
                var passedNames = savedString.Split(',');
                if (passedNames.Contains(str))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Задается в начале SavedSettingsValue(saveNameLearning);
        /// </summary>
        protected override void SaveIsPlayed()
        {
            SavedSettingsValue(saveNameLearning);
        }

        /// <summary>
        /// Запускает урок.
        /// </summary>
        public override bool StartSteps(int mainStep = 0, int subStep = 0)
        {
            if (isPlayNow || isSkipLearning)
            {
                return false;
            }

            // A lesson with checkStartWhenSaveString runs only after that other lesson name has
            // been saved as passed.
            if (!string.IsNullOrEmpty(checkStartWhenSaveString) && !CheckIsContainsSaveString(checkStartWhenSaveString))
            {
                return false;
            }

            InitStepsIfNeed();

            isPlayNow = true;

            if (steps.Length > 0)
            {
                EnterStep(indexStep);
                return true;
            }

            // With no steps, the shared flag is released again so other lessons are not blocked.
            isPlayNow = false;
            Debug.LogError("Steps in LearningSteps is steps.Length > 0");
            return false;
        }

        protected override void EnterStep(int index)
        {
            // Each step is initialised just before it is entered; an index past the end finishes
            // the lesson instead.
            if (steps.Length > index)
            {
                steps[index].Init(this);
                steps[index].EnterStep(this);
            }
            else
            {
                EndSteps();
            }
        }

        protected override void EndSteps()
        {
            isPlayNow = false;
            learningGameInterface.Hide();
            if (!string.IsNullOrEmpty(saveNameLearning))
            {
                if (playOnce)
                {
                    SaveIsPlayed();
                }
            }
        }

        public override void ExitStep(TutorialStepBase learningStepBase)
        {
            indexStep++;
            EnterStep(indexStep);
        }

        public override void SkipSteps(TutorialStepBase learningStepBase)
        {
            // Also blocks later StartSteps calls on this instance, and EndSteps still marks the
            // lesson as passed when playOnce is set.
            isSkipLearning = true;
            EndSteps();
        }
    }
}
