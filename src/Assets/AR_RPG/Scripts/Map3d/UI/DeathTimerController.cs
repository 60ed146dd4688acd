using System;
using System.Linq;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.UI
{
    /// <summary>
    /// Shows how long the player stays dead: the time left on the current character's timed
    /// effect that sets "is_dead". When that time runs out, or the effect goes, OnEndTime runs
    /// once.
    /// </summary>
    public class DeathTimerController : MonoBehaviour
    {
        public Text textTime;
        public Action OnEndTime;

        private bool isRunTime;

        private void Update()
        {
            var timeLeft = GetDeathTimeLeft();

            if (timeLeft > 0)
            {
                isRunTime = true;
                textTime.text = TimeSpanToStringFormater.FormatForZero(TimeSpan.FromSeconds(timeLeft));
            }
            else if (isRunTime)
            {
                isRunTime = false;
                textTime.text = string.Empty;

                if (OnEndTime != null)
                {
                    OnEndTime();
                }
            }
        }

        /// <summary>
        /// Seconds left on the death effect; 0 when the character has none. The effects count down
        /// in UpdateCharacterEffects.
        /// </summary>
        private float GetDeathTimeLeft()
        {
            var charInfo = GlobalGameInfo.currentPlayerCharacterInfo;

            if (charInfo == null || charInfo.timedEffects == null)
            {
                return 0;
            }

            var effect = charInfo.timedEffects.FirstOrDefault(x =>
                x.statValue != null && x.statValue.stat == GameInformation.StatNames.bIsDead);

            return effect != null ? effect.duration : 0;
        }
    }
}
