/*
 * Renders one quest row in one of three states, chosen from the quest's done and awardTaken flags:
 * finished with the reward waiting, finished with the reward taken, or in progress. Only the
 * in-progress state shows the name, description and progress texts. The description comes from
 * localization keys picked by quest type and, for stash quests, by subtype. The icon is downloaded
 * by URL through a stored callback, so ResetItem can cancel it and restore the sprite captured on
 * the first SetInfo.
 */
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using static ServerTypes;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.DayTasks
{
    public class WindowActiveQuestsScrollerItem : ScrollerItemBase
    {
        public Image iconImage;
        public Image shineImage;
        public Transform rootTextComplite;
        public Transform rootTextButtonGetDoneQuest;

        public Transform rootAllText;
        public TextMeshProUGUI nameTaskText;
        public TextMeshProUGUI descriptionText;
        public TextMeshProUGUI progressText;

        public Sprite spriteDoneQuest;

        public Transform imageLine;
        public float alphaToNoActiveQuest = 0.5f;

        public CanvasGroup canvasGroup;

        /// <summary>
        /// Sprite the icon had before any quest was set; ResetItem restores it.
        /// </summary>
        private Sprite defaultImage;
        public QuestInfo itemInfo { get; private set; }

        /// <summary>
        /// Kept so the same delegate can be passed to StopLoad when the row is reset.
        /// </summary>
        private Action<Sprite, bool> OnLoad;

        public void ShowLine(bool isShow)
        {
            imageLine.gameObject.SetActive(isShow);
        }

        public void SetInfo(QuestInfo itemInfo)
        {
            // Captured only once, so later calls cannot record a downloaded icon as the default.
            if (defaultImage == null)
                defaultImage = iconImage.sprite;
            this.itemInfo = itemInfo;
            UpdateInfo();
        }

        /// <summary>
        /// Each state turns all three text groups off before enabling the one it needs.
        /// </summary>
        private void HideAllElements()
        {
            rootTextComplite.gameObject.SetActive(false);
            rootTextButtonGetDoneQuest.gameObject.SetActive(false);
            rootAllText.gameObject.SetActive(false);
        }

        private void MakeDescription()
        {
            string theme = string.Empty;
            string descriptionValue = string.Empty;

            theme = Localization.Localization.GetQuestName(itemInfo.questType.ToString());

            switch (itemInfo.questType)
            {
                // Stash quests build both the title and the description from the subtype; other
                // types use the generic quest description.
                case QuestType.clean_out_stash:
                    theme = Localization.Localization.GetQuestName(itemInfo.questType.ToString());
                    if (!string.IsNullOrEmpty(itemInfo.stashSubType))
                    {
                        // Subtypes are matched by substring in the order cave, forest, rift. A
                        // non-empty subtype that matches none keeps the generic title and an empty
                        // description.
                        if (itemInfo.stashSubType.Contains("cave"))
                        {
                            theme = Localization.Localization.GetQuest("mysterious_cave");
                            descriptionValue = string.Format(Localization.Localization.GetQuest("find_and_inspect_cave"), itemInfo.total);
                        }
                        else if (itemInfo.stashSubType.Contains("forest"))
                        {
                            theme = Localization.Localization.GetQuest("edge_forest");
                            descriptionValue = string.Format(Localization.Localization.GetQuest("find_and_inspect_forest"), itemInfo.total);
                        }
                        else if (itemInfo.stashSubType.Contains("rift"))
                        {
                            theme = Localization.Localization.GetQuest("rift_ground");
                            descriptionValue = string.Format(Localization.Localization.GetQuest("find_and_inspect_rground"), itemInfo.total);
                        }
                    }
                    else
                    {
                        // A missing or empty subtype falls back to the plain cache title and text.
                        theme = Localization.Localization.GetQuest("cache");
                        descriptionValue = string.Format(Localization.Localization.GetQuest("find_and_inspect_cache"), itemInfo.total);
                    }
                    break;
                default:
                    descriptionValue = Localization.Localization.GetQuestDescription(itemInfo.questType.ToString());
                    // If the localized template does not accept total, string.Format throws. The
                    // catch then leaves the unformatted template without the fraction suffix.
                    try
                    {
                        descriptionValue = string.Format(descriptionValue, itemInfo.total);
                        // The fraction name is appended only when the quest carries one.
                        if (itemInfo.fraction.HasValue)
                        {
                            descriptionValue += " " + Localization.Localization.GetFraction(itemInfo.fraction.ToString());
                        }
                    }
                    catch (Exception)
                    {

                    }
                    break;
            }
            nameTaskText.text = theme;
            descriptionText.text = descriptionValue;
        }

        private void UpdateInfo()
        {
            shineImage.enabled = false;

            // Finished but not yet rewarded: the row shows the shine, the done sprite and only the
            // claim button, and skips the icon download.
            if (itemInfo.done == true && itemInfo.awardTaken != true)
            {
                shineImage.enabled = true;
                iconImage.sprite = spriteDoneQuest;
                HideAllElements();
                rootTextButtonGetDoneQuest.gameObject.SetActive(true);
                return;
            }

            // Reached only when no reward is pending, so the quest's own icon is loaded.
            LoadImages(itemInfo.icon);
            // Alpha is reset so a row that was previously faded returns to full opacity.
            canvasGroup.alpha = 1;


            // Finished and rewarded: the row fades to alphaToNoActiveQuest and shows only the
            // complete text.
            if (itemInfo.done == true && itemInfo.awardTaken == true)
            {
                canvasGroup.alpha = alphaToNoActiveQuest;
                HideAllElements();
                rootTextComplite.gameObject.SetActive(true);
                return;
            }

            HideAllElements();
            rootAllText.gameObject.SetActive(true);
            MakeDescription();

            // With current 2 and total 5, the text is the localized done label followed by ": 2 /
            // 5".
            progressText.text = Localization.Localization.GetCommon("done") + ": " + itemInfo.current + " / " + itemInfo.total;


            // The font style is set in both branches, so a style from an earlier quest on this row
            // does not carry over.
            if (itemInfo.done == true)
            {
                nameTaskText.fontStyle = FontStyles.Strikethrough;
                descriptionText.fontStyle = FontStyles.Strikethrough;
                progressText.fontStyle = FontStyles.Strikethrough;
            }
            else
            {
                nameTaskText.fontStyle = FontStyles.Normal;
                descriptionText.fontStyle = FontStyles.Normal;
                progressText.fontStyle = FontStyles.Normal;
            }
        }

        private void LoadImages(string url)
        {
            // An empty URL starts no download and leaves the current sprite in place.
            if (!string.IsNullOrEmpty(url))
            {
                var fullUrl = GlobalApiValues.GetUrlWithRootServer(url);
                OnLoad = (sprite, isOk) =>
                {
                    if (isOk)
                    {
                        iconImage.sprite = sprite;
                    }
                };
                ImageDowloader.LoadImage(fullUrl, OnLoad);
            }
        }

        public override void ResetItem()
        {
            if (defaultImage != null)
                iconImage.sprite = defaultImage;
            // Cancels a download still pending for the previous quest, so it cannot replace the
            // restored sprite.
            ImageDowloader.StopLoad(OnLoad);
        }
    }
}
