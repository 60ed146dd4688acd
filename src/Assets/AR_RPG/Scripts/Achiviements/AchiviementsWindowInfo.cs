/*
 * Fills and opens the modal window for one achievement: stars for its level, its localized name,
 * and a description in which N is replaced by a target number from the game resources. Show is
 * called only after every text has been set.
 */
using System;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.Window;
using static ServerTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Achiviements
{
    public class AchiviementsWindowInfo : ModalWindowBase
    {
        public Text textName;
        public AchiviementsImageStars achiviementsImageStars;
        public Text textDescription;

        public void ShowWindow(AchievementInfo achiviementsInfo)
        {
            achiviementsImageStars.SetInfo(achiviementsInfo.level);
            textName.text = Assets.AR_RPG.Scripts.Localization.Localization.GetAchievementName(achiviementsInfo.id);

            SetDescription(achiviementsInfo);

            Show();
        }

        public void SetDescription(AchievementInfo achiviementsInfo)
        {
            var sourceDescription = Localization.Localization.GetAchievementDescription(achiviementsInfo.id);
            // Cleared first, so a failed or missing lookup leaves an empty description rather than
            // the previous achievement's text.
            textDescription.text = string.Empty;
            try
            {
                var resourcesInfo = GameResources.GetAchievementsInfoById(achiviementsInfo.id);
                if (resourcesInfo != null)
                {
                    int toNumber = 0;
                    var levelTargets = new[]
                    {
                        resourcesInfo.levels.level1.value,
                        resourcesInfo.levels.level2.value,
                        resourcesInfo.levels.level3.value
                    };
                    // The current level picks the target being worked toward. Past the last level,
                    // the final target is used; for example, level 3 with targets 5, 10, 20 gives
                    // 20.
                    if (levelTargets.Length > achiviementsInfo.level)
                    {
                        toNumber = levelTargets[achiviementsInfo.level];
                    }
                    else if(levelTargets.Length > 0)
                    {
                        toNumber = levelTargets[levelTargets.Length - 1];
                    }
                    // Replace swaps every capital N, so the description should contain that letter
                    // only where the number goes.
                    if (sourceDescription.Contains("N"))
                    {
                        sourceDescription = sourceDescription.Replace("N", toNumber.ToString());
                    }
                    textDescription.text = sourceDescription;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
