/*
 * Runs the tutorial's chapters in order, each a TutorialSteps object keyed by a main and sub step
 * number. When a chapter ends, the next sub step is tried, and if none exists the next main step
 * starts at sub step 0. Progress is kept in static fields, and the main step is saved each time a
 * chapter starts, so a later enable resumes from that main step. Unless alwaysStart is set, the
 * first chapter waits until the player's character info is loaded.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameControllerScripts;
using Assets.AR_RPG.Scripts.GameControllerScripts.DailyAwardScripts;
using Assets.AR_RPG.Scripts.SavePrefs;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class TutorialStartStep : AccessController<DailyAwardConroller>
    {
        [Serializable]
        public class TutorialSubStep
        {
            public int mainStep;
            public int subStep;
            public TutorialSteps steps;
        }

        public bool alwaysStart;
        public bool isSartHookServer;
        public int startStep = 6;
        public int startSubStep;
        public bool isStartDebug;

        /// <summary>
        /// Update copies the static progress into these fields each frame, so edits made here are
        /// overwritten.
        /// </summary>
        public int MainStep;
        public int SubStep;

        public TutorialSubStep[] tutorialSubSteps;

        public static int currentMainStep = 6;

        public static int currentSubStep;

        /// <summary>
        /// test is on start Learning
        /// </summary>
        private void Awake()
        {
            if (isStartDebug)
            {
                if (GlobalValues.IsDebug)
                {
                    currentMainStep = startStep;
                    currentSubStep = startSubStep;
                }
            }
            
        }

        private void Update()
        {
            MainStep = currentMainStep;
            SubStep = currentSubStep;
        }

        /// <summary>
        /// Script Learning
        /// </summary>
        private void Init()
        {
            // The hook server is started and emptied only when a chapter exists for the current
            // position.
            var step = FindStep(currentMainStep, currentSubStep);
            if (step != null)
            {
                if (isSartHookServer)
                {
                    LocalHookServer.instance.StartServerMessagesHook();
                    LocalHookServer.instance.RemoveAllObjects();
                }
            }
            PlaySubStep(currentMainStep, currentSubStep);
        }

        /// <summary>
        /// The main step is saved before the lookup, so it is stored even when no chapter matches
        /// and false is returned.
        /// </summary>
        private bool PlaySubStep(int mainStep, int subStep)
        {
            SavedSettings.tutorialStepNumber = mainStep;
            SavedSettings.Save(false);

            var step = FindStep(mainStep, subStep);
            if (step != null)
            {
                step.steps.OnEndSteps = OnEndSteps;
                step.steps.StartSteps(mainStep, subStep);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Example: after chapter 6/2 ends, 6/3 is tried. With no such entry the position becomes
        /// 7/0, and if that is missing too, no chapter plays.
        /// </summary>
        void OnEndSteps(TutorialSteps tutorialSteps)
        {
            currentSubStep++;
            if (!PlaySubStep(currentMainStep, currentSubStep))
            {
                currentSubStep = 0;
                currentMainStep++;
                PlaySubStep(currentMainStep, currentSubStep);
            }
        }

        TutorialSubStep FindStep(int mainStep, int subStep)
        {
            for (int i = 0; i < tutorialSubSteps.Length; i++)
            {
                if (tutorialSubSteps[i].mainStep == mainStep && tutorialSubSteps[i].subStep == subStep)
                    return tutorialSubSteps[i];
            }
            return null;
        }

        private void OnEnable()
        {
            // Outside debug start, nothing runs unless the tutorial is flagged active.
            if (!isStartDebug)
                if (!GlobalValues.isTutorialActive)
                    return;
            currentMainStep = SavedSettings.tutorialStepNumber;
            if (alwaysStart)
            {
                Init();
                return;
            }
            GlobalGameController.InitController();
            
            if (GlobalGameInfo.currentPlayerCharacterInfo != null)
            {
                OnUpdateChar(GlobalGameInfo.currentPlayerCharacterInfo);
            }
            else
            {
                // Removing before adding keeps at most one subscription even if OnEnable runs
                // repeatedly.
                UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateChar;
                UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo += OnUpdateChar;
            }
        }

        void OnUpdateChar(CharInfo charInfo)
        {
            UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateChar;
            Init();
        }

        private void OnDisable()
        {
            UpdateObjectsFromApi.OnUpdateCurrentPlayerCharInfo -= OnUpdateChar;
        }
    }
}
