using System;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.Window;
using static ServerTypes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Achiviements
{
    /// <summary>
    /// Popup with an achievement's name, stars and description.
    /// </summary>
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
            // Cleared first so that, if lookup fails, no previous achievement's text remains.
            textDescription.text = string.Empty;
            try
            {
                var resourcesInfo = GameResources.GetAchievementsInfoById(achiviementsInfo.id);
                if (resourcesInfo != null)
                {
                    // Stays 0 only if no target could be chosen.
                    int toNumber = 0;
                    var list1 = new[]
                    {
                        resourcesInfo.levels.level1.value,
                        resourcesInfo.levels.level2.value,
                        resourcesInfo.levels.level3.value
                    };
                    // Past the last level the last target is used, so level 3 or above shows level
                    // 3's value.
                    if (list1.Length > achiviementsInfo.level)
                    {
                        toNumber = list1[achiviementsInfo.level];
                    }
                    else if(list1.Length > 0)
                    {
                        toNumber = list1[list1.Length - 1];
                    }
                    // Every capital "N" in the localized text is replaced, including any inside
                    // words.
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
