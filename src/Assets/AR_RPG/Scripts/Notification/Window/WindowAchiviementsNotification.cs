/*
 * Modal that announces an unlocked achievement. Show plays a success sound, fills the name,
 * description, reward items, gold, experience and star level from the reply, and then opens. While
 * the window is already open, Show returns at once, so an achievement arriving then is not
 * displayed. The description is built by putting the reached level's threshold into the localized
 * text, and reward rows are rebuilt from a prefab on every showing.
 */
using Assets.AR_RPG.Scripts.Achiviements;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.NetworkApi.Scripts.Api.Events;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Notification.Window
{
    public class WindowAchiviementsNotification : ModalWindowBase
    {
        public Text textName;
        public Text textDescription;
        public Text textCountExp;
        public Text textCountGold;
        public Transform rootItems;
        public Transform prefItem;
        public AchiviementsImageStars achiviementsImageStars;

        /// <summary>
        /// Returns before the sound and data setup when already open, so the displayed achievement
        /// is not overwritten.
        /// </summary>
        public void Show(Assets.NetworkApi.Scripts.Api.Events.Event.EventAchievementUnlocked.EventReply eventReply)
        {
            if (IsShow())
                return;
            Assets.AR_RPG.Scripts.Sfx.Sound.PlaySuccessfulActionSound();
            SetInfo(eventReply);
            Show();
        }

        void SetInfo(Assets.NetworkApi.Scripts.Api.Events.Event.EventAchievementUnlocked.EventReply value)
        {
            SetTextHeader(value);
            SetTextDescription(value);
            SetItems(value);
            SetGoldAndExp(value);
            SetImageStat(value);
        }

        void SetImageStat(Assets.NetworkApi.Scripts.Api.Events.Event.EventAchievementUnlocked.EventReply value)
        {
            achiviementsImageStars.SetInfo(value.level);
        }

        void SetTextHeader(Assets.NetworkApi.Scripts.Api.Events.Event.EventAchievementUnlocked.EventReply value)
        {
            textName.text = Localization.Localization.GetAchievementName(value.achievementId);
        }

        void SetTextDescription(Assets.NetworkApi.Scripts.Api.Events.Event.EventAchievementUnlocked.EventReply value)
        {
            string description = Localization.Localization.GetAchievementDescription(value.achievementId);
            // Cleared first so that a missing achievement info or an exception leaves an empty
            // description instead of the previous achievement's.
            textDescription.text = string.Empty;
            int level = value.level;
            try
            {
                AchievementInfo info = GameInformation.GameResources.GetAchievementsInfoById(value.achievementId);
                if (info != null)
                {
                    int threshold = 0;
                    int[] thresholds = new int[]{
                        info.levels.level1.value,
                        info.levels.level2.value,
                        info.levels.level3.value,
                    };
                    // The reply level is 1-based against the three thresholds. Level 2 gives index
                    // 1, the level2 value. Level 0 still passes the test, and Clamp turns -1 into
                    // index 0. Level 4 fails the test (3 > 3 is false) and takes the last
                    // threshold.
                    if (thresholds.Length > level - 1)
                    {
                        level = Mathf.Clamp(level - 1, 0, thresholds.Length - 1);
                        threshold = thresholds[level];
                    }
                    else if (thresholds.Length > 0)
                    {
                        threshold = thresholds[thresholds.Length - 1];
                    }
                    // Every "N" in the localized description is replaced with the chosen
                    // threshold; for example, a threshold of 50 turns "N" into "50".
                    if (description.Contains("N"))
                    {
                        description = description.Replace("N", threshold.ToString());
                    }

                    textDescription.text = description;
                }
            }
            catch (Exception exDescription)
            {
                Debug.LogException(exDescription);
            }
        }

        void RemoveItems(Transform rootItems)
        {
            // Each child is deactivated before Destroy because Destroy takes effect only at the
            // end of the frame; this hides the old rows at once.
            rootItems.Cast<Transform>().ForEach((x) =>
            {
                x.gameObject.SetActive(false);
                Destroy(x.gameObject);
            });
        }

        void SetItems(Assets.NetworkApi.Scripts.Api.Events.Event.EventAchievementUnlocked.EventReply value)
        {
            RemoveItems(rootItems);
            // One row is created from prefItem for each award item, after the rows of the previous
            // achievement are removed.
            foreach (var item in value.award.items)
            {
                Transform itemTransform = Instantiate(prefItem);
                ItemWindowAchiviementsInfo itemDisplay = itemTransform.GetComponent<ItemWindowAchiviementsInfo>();
                itemDisplay.SetInfo(item);
                // Setting Transform.parent keeps the world position and scale, so local position
                // and scale are reset afterwards to put the row at the root's origin at unit size.
                itemTransform.parent = rootItems;
                itemTransform.localPosition = Vector3.zero;
                itemTransform.localScale = new Vector3(1, 1, 1);
            }
        }

        void SetGoldAndExp(Assets.NetworkApi.Scripts.Api.Events.Event.EventAchievementUnlocked.EventReply value)
        {
            // Experience and gold are shown as plain numbers, without formatting.
            textCountExp.text = value.award.exp.ToString();
            textCountGold.text = value.award.gold.ToString();
        }
    }
}
