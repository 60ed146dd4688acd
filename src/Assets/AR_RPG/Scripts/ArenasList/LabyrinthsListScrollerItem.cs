/*
 * One row of the labyrinth list: it holds one labyrinth's server data, shows its picture, level
 * and key icon, and reports whether the current character owns the key. SetInfo fills the row,
 * looking up a local sprite by template id in the shared image table and starting an asynchronous
 * download of the key icon. ResetItem puts the default sprites back and cancels that download. The
 * defaults are captured from the prefab on the first LoadIcons call, so a reset before the first
 * fill leaves the sprites untouched.
 */
using System;
using System.Linq;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using static ServerTypes;
using Assets.AR_RPG.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.ArenasList
{
    public class LabyrinthsListScrollerItem : ScrollerItemBase
    {
        public Image keyImage;
        public Image labyrinthImage;
        public Text textLabel;
        public Text levelLabel;
        public Text labelComplite;
        public Button buttonPressItem;

        /// <summary>
        /// Sprites assigned in the prefab, remembered on the first LoadIcons so later resets can
        /// restore them.
        /// </summary>
        private Sprite defaultSpriteKey;
        private Sprite defaultSpriteLabyrinth;
        /// <summary>
        /// Kept in a field so ResetItem can pass the same delegate to ImageDowloader.StopLoad.
        /// </summary>
        private Action<Sprite, bool> OnLoadKeyImage;
        private LabyrinthsListImages images;

        public LabyrinthGetListData itemInfo { get; private set; }

        public override void ResetItem()
        {
            itemInfo = null;

            if (defaultSpriteKey != null)
            {
                keyImage.sprite = defaultSpriteKey;
            }

            if (defaultSpriteLabyrinth != null)
            {
                labyrinthImage.sprite = defaultSpriteLabyrinth;
            }

            ImageDowloader.StopLoad(OnLoadKeyImage);
        }

        public void SetInfo(LabyrinthsListImages images, LabyrinthGetListData itemInfo)
        {
            this.itemInfo = itemInfo;
            this.images = images;

            if (itemInfo != null)
            {
                var imageResource = FindItemById(itemInfo.templateId);
                
                LoadIcons(imageResource);

                // The button is disabled for a visited labyrinth, and the completed label shows
                // exactly when the button is disabled; level and title texts are filled only for
                // rows that can still be pressed.
                buttonPressItem.interactable = !IsVisited();
                labelComplite.gameObject.SetActive(!buttonPressItem.interactable);

                if (buttonPressItem.interactable)
                {
                    // For example, level 3 gives the localized "level_half" text followed by " 3".
                    levelLabel.text = Localization.Localization.GetCommon("level_half") + " " + itemInfo.level;
                    textLabel.text = Localization.Localization.GetCommon("labyrinth_label");
                }
                else
                {
                    levelLabel.text = string.Empty;
                    textLabel.text = string.Empty;
                }
            }
            else
            {
                Debug.LogError("ServerTypes.LabyrinthGetListData == null");
            }
        }

        private bool InCanUseLabyrinth()
        {
            return IsHasKey() && (IsVisited() == false);
        }


        /// <summary>
        /// Returns the first table entry whose labyrinthId equals the template id, or null when the
        /// table is missing or nothing matches.
        /// </summary>
        private LabyrinthsListImages.ImageKeyToLabyrinth FindItemById(string id)
        {
            if (images != null && images.imageKeyToLabyrinths != null)
            {
                return images.imageKeyToLabyrinths.FirstOrDefault(x => x.labyrinthId == id);
            }
            return null;
        }

        void LoadIcons(LabyrinthsListImages.ImageKeyToLabyrinth item)
        {
            if (defaultSpriteKey == null)
            {
                defaultSpriteKey = keyImage.sprite;
            }

            if (defaultSpriteLabyrinth == null)
            {
                defaultSpriteLabyrinth = labyrinthImage.sprite;
            }


            // Both sprites go back to their defaults before loading, so a reused row never keeps
            // the previous labyrinth's images.
            keyImage.sprite = defaultSpriteKey;
            labyrinthImage.sprite = defaultSpriteLabyrinth;

            if (item != null)
            {
                labyrinthImage.sprite = item.labyrinths;
            }

            if (itemInfo != null)
            {
                // Only the first entrance fee entry is treated as the key; with no fee, or no
                // thing info for it, the key image stays the default.
                if (itemInfo.entranceFee != null && itemInfo.entranceFee.Length > 0)
                {
                    var keyFee = itemInfo.entranceFee[0];

                    var keyInfo = GameResources.GetThingInfo(keyFee.itemId);
                    if (keyInfo != null)
                    {
                        var url = GlobalApiValues.CreateUrlSmallImage(keyInfo.icon);
                        OnLoadKeyImage = (sprite, isLoaded) =>
                        {
                            // The download finishes later; keyImage is checked so the callback
                            // does nothing if the Image has been destroyed in the meantime.
                            if (isLoaded && keyImage != null)
                            {
                                keyImage.sprite = sprite;
                            }
                        };
                        ImageDowloader.LoadImage(url, OnLoadKeyImage);
                    }
                }
            }
        }
        
        public bool IsVisited()
        {
            return false;
        }

        /// <summary>
        /// Returns true when there is no entrance fee or no current character info. Otherwise the
        /// fee item must be in the inventory with at least the fee's count: a fee of 2 with 1 held
        /// gives false, and a missing inventory entry also gives false.
        /// </summary>
        public bool IsHasKey()
        {
            bool isHasKey = true;
            if (itemInfo != null && itemInfo.entranceFee != null && itemInfo.entranceFee.Length > 0)
            {
                var itemKey = itemInfo.entranceFee[0];

                if (GlobalGameInfo.currentPlayerCharacterInfo != null)
                {
                    var inventory = GlobalGameInfo.currentPlayerCharacterInfo.inventory;

                    var findItem = inventory.items.FirstOrDefault(x => x.itemId == itemKey.itemId);
                    if (findItem != null)
                    {
                        isHasKey = findItem.count >= itemKey.count;
                    }
                    else
                    {
                        isHasKey = false;
                    }
                }
            }
            return isHasKey;
        }
    }
}
