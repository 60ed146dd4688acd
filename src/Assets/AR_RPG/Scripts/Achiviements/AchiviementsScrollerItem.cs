/*
 * Fills one achievement row: stars for its level, its localized name, and a progress text. The
 * progress text compares the achievement's value with the target of the level being worked toward,
 * read from the game resources.
 */
using System;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using static ServerTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Achiviements
{
    public class AchiviementsScrollerItem : ScrollerItemBase
    {
        public AchievementInfo achiviementsInfo { get; private set; }

        public Text textLabel;
        public Text progressText;

        public AchiviementsImageStars achiviementsImageStars;

        public void SetInfo(AchievementInfo achiviementsInfo)
        {
            this.achiviementsInfo = achiviementsInfo;
            achiviementsImageStars.SetInfo(achiviementsInfo.level);
            textLabel.text = Localization.Localization.GetAchievementName(achiviementsInfo.id);

            // A failed lookup is logged and leaves the progress text as it was, so the row still
            // shows its name and stars.
            try
            {
                var resourcesInfo = GameResources.GetAchievementsInfoById(achiviementsInfo.id);
                if (resourcesInfo != null)
                {
                    var levelTargets = new[]
                    {
                        resourcesInfo.levels.level1.value,
                        resourcesInfo.levels.level2.value,
                        resourcesInfo.levels.level3.value
                    };

                    // The level is used as the index. At level 1 with targets 5, 10, 20 and value
                    // 7, this shows "7/10". At level 3 or above, only the value shows.
                    if (levelTargets.Length > achiviementsInfo.level)
                    {
                        progressText.text = achiviementsInfo.value + "/" + levelTargets[achiviementsInfo.level];
                    }
                    else
                    {
                        progressText.text = achiviementsInfo.value + string.Empty;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Only the texts are cleared; the stars keep their last state.
        /// </summary>
        public override void ResetItem()
        {
            textLabel.text = string.Empty;
            progressText.text = string.Empty;
        }
    }
}
