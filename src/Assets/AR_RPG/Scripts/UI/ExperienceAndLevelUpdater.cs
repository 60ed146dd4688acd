/*
 * Keeps an experience fill bar and a level label in step with player stat updates, and plays a
 * level-up animation. The component registers with UpdateStateHandler in Awake and unregisters in
 * OnDestroy, and only OnPlayerCharUpdate reacts. The first player update just sets the values and
 * then sets isInit. Later updates that contain "level" play the animation after a half-second
 * delay. If the object is inactive, they set GlobalValues.isLevelUpAnimation instead, so the next
 * Awake of this component plays it.
 */
using System.Collections;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using Assets.AR_RPG.Scripts.Utils.StatsUtils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UpdateEvents = Assets.AR_RPG.Scripts.UI.UpdateEvents;

namespace Assets.AR_RPG.Scripts.UI
{
    public class ExperienceAndLevelUpdater : MonoBehaviour, UpdateEvents.IListenerCharUpdate
    {
        [SerializeField]
        private Image expProgress;

        [SerializeField]
        private Text textLevel;

        [SerializeField]
        private AnimationToTimeMassive animationLevelUp;

        /// <summary>
        /// Cached so an update that carries "exp" without "exp_for_next_level" divides by the last
        /// known value.
        /// </summary>
        private int expToNextLevel;
        private bool isInit = false;

        public bool isUpdateStatToInit
        {
            get { return true; }
        }


        public void OnCharUpdate(long objectId, StatsCollection stats)
        {
        }

        public void OnPlayerCharUpdate(long objectId, StatsCollection stats)
        {
            UpdateStatChanged(stats);
            // Set after UpdateStatChanged so the first update shows the current level without
            // playing the level-up animation.
            isInit = true;
        }

        private void Awake()
        {
            // Plays an animation deferred by an inactive instance, then clears the flag so it
            // plays only once.
            if (GlobalValues.isLevelUpAnimation)
            {
                PlayAnimationLevelUp();
            }

            GlobalValues.isLevelUpAnimation = false;

            UpdateEvents.UpdateStateHandler.AddListener(this);
        }

        private void OnDestroy()
        {
            UpdateEvents.UpdateStateHandler.RemoveListener(this);
        }

        private void UpdateExp(int exp, int expToNextLevel)
        {
            // The float cast avoids integer division; for example, exp 30 of 120 gives a fill of
            // 0.25 instead of 0.
            float progress = (float) exp/expToNextLevel;

            expProgress.fillAmount = progress;
        }

        private void UpdateLevel(int level)
        {
            textLevel.text = level.ToString();
        }

        private void UpdateStatChanged(StatsCollection stats)
        {
            var exp = stats.GetInt("exp");

            if (exp != null)
            {
                var expForNextLevel = stats.GetInt("exp_for_next_level");

                if (expForNextLevel != null)
                {
                    expToNextLevel = expForNextLevel.Value;
                }

                UpdateExp(exp.Value, expToNextLevel);
            }

            var level = stats.GetInt("level");
            if (level != null)
            {
                // Cleared first and set again below only when the animation cannot start now.
                GlobalValues.isLevelUpAnimation = false;

                if (isInit)
                {
                    // StartCoroutine needs an active GameObject, so an inactive one leaves the
                    // flag for the next Awake.
                    if (gameObject.activeInHierarchy)
                    {
                        PlayAnimationLevelUp();
                    }
                    else
                    {
                        GlobalValues.isLevelUpAnimation = true;
                    }
                }


                UpdateLevel(level.Value);
            }
        }

        private void PlayAnimationLevelUp()
        {
            StartCoroutine(PlayAnimationLevelUpToDelay());
        }

        private IEnumerator PlayAnimationLevelUpToDelay()
        {
            // Waits 0.5 s, then waits until animationLevelUp.PlayToTime, called with 2f, has
            // finished.
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(animationLevelUp.PlayToTime(2f, null, false));
        }
    }


}
