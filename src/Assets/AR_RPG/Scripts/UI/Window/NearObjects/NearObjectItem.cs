/*
 * A scroll-list row for one nearby map object, identified only by objectId. CustomUpdate looks the
 * id up in GlobalGameInfo, first as a power place, then as a stash, then as a character, and stops
 * at the first match. That match sets the range within which the object can be used, and when
 * isDraw is true it also fills the description text, the sprite and the coin marker, and
 * recomputes the distance in meters. IsCanUse compares that range with the last drawn distance.
 * SetInfo is called when a row is reassigned, to reset the range and the selection.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using static ServerTypes;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI.Window.NearObjects
{
    public class NearObjectItem : ScrollerItemBase
    {
        /// <summary>
        /// The selection image and the compass image are always toggled together by SetSelect, so
        /// IsSelect reads only this one.
        /// </summary>
        public Image selectImage;
        public Image selectCompas;
        public Image imageItem;
        public Text textDescription;
        public RectTransform rectTransform;
        private Sprite defaultSprite;

        private string urlIcon;
        /// <summary>
        /// Key used for every GlobalGameInfo lookup; it decides which of the three kinds of object
        /// the row shows.
        /// </summary>
        public long objectId;
        /// <summary>
        /// Distance to the player in whole meters from the last drawn update; it is not refreshed
        /// when CustomUpdate runs with isDraw false.
        /// </summary>
        public int distance;

        public CanvasGroup canvasGroup;
        public Transform coinRoot;

        [Header("Image stashes")]
        public Sprite spriteStashForest;
        public Sprite spriteStashCave;
        public Sprite spriteStashRift;

        [Header("Image power places")]
        public Sprite spriteNoSetPowerPlace;
        public Sprite spriteBluePowerPlace;
        public Sprite spriteGreenPowerPlace;
        public Sprite spriteOrangePowerPlace;
        public Sprite spriteRedPowerPlace;
        public Sprite spriteClotPlace;

        /// <summary>
        /// Use range in meters; -1 means no range is known yet. Characters never set it, so
        /// IsCanUse stays false for them while distance is zero or more.
        /// </summary>
        private float distancePlaceUse = -1;

        public void SetInfo(long objectId)
        {
            this.objectId = objectId;
            distancePlaceUse = -1;
            SetSelect(false);
        }

        public void SetSelect(bool isSelect)
        {
            selectImage.enabled = isSelect;
            selectCompas.enabled = isSelect;
        }

        public bool IsSelect()
        {
            return selectImage.enabled;
        }

        /// <summary>
        /// Cancels any icon download still pending for this row, so it does not finish after the
        /// row has been destroyed.
        /// </summary>
        private void OnDestroy()
        {
            if (!string.IsNullOrEmpty(urlIcon))
            {
                ImageDowloader.StopLoad(urlIcon);
            }
        }

        /// <summary>
        /// True only when the object lies strictly inside its use range, for example a range of 50
        /// m and a distance of 30 m.
        /// </summary>
        public bool IsCanUse()
        {
            return distancePlaceUse > distance;
        }

        /// <summary>
        /// Converts kilometers to meters by truncating. For example, 0.1237 km becomes 123 m. A
        /// missing position gives 0.
        /// </summary>
        public int GetDistanceToPlayerM(MapCoordinates playerLocation, GeoPosition positionObject)
        {
            if (positionObject != null)
            {
                MapCoordinates position = new MapCoordinates(positionObject.lat, positionObject.lon);
                double distanceD = MapUtils.DistanceBetweenPointsKm(position, playerLocation);
                return (int)(distanceD * 1000);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Seconds until the stash refreshes. refreshVia is counted from the stash's own now
        /// timestamp, so local time elapsed since then is subtracted. For example, 600 s with 120 s
        /// elapsed gives 480. The result is 0 when there is no stash or no refreshVia, and it turns
        /// negative once the time has passed.
        /// </summary>
        public double GetTimeBlock()
        {
            var stash = GlobalGameInfo.GetStashInfoById(objectId);
            if (stash != null)
            {
                if (stash.refreshVia != null)
                {
                    TimeSpan curentTime = DateTime.Now - stash.now;
                    return stash.refreshVia.Value - curentTime.TotalSeconds;
                }
            }

            return 0;
        }

        private bool UpdateCharInfo(MapCoordinates playerLocation, bool isDraw)
        {
            var charInfo = GlobalGameInfo.GetCharInfoById(objectId);

            if (charInfo != null)
            {
                // The lookup is the only result wanted here, so the text is left unchanged.
                if (!isDraw)
                {
                    return true;
                }

                StringBuilder sb = new StringBuilder();
                
                sb.AppendLine(Localization.Localization.GetCommon("character"));

                distance = GetDistanceToPlayerM(playerLocation, charInfo.position);
                sb.AppendLine(Localization.Localization.GetCommon("distance") + ": " + distance + " m.");

                textDescription.text = sb.ToString();

                return true;
            }

            return false;
        }

        public void ShowHideCoin(bool isShow)
        {
            this.coinRoot.gameObject.SetActive(isShow);
        }

        private bool UpdateStashInfo(MapCoordinates playerLocation, bool isDraw)
        {
            var stash = GlobalGameInfo.GetStashInfoById(objectId);
            
            if (stash != null)
            {
                // The range is set before the isDraw check, so IsCanUse stays correct even when
                // nothing is drawn.
                distancePlaceUse = GlobalValues.stashCleanOutDistanceKm * 1000;

                if (!isDraw)
                {
                    return true;
                }

                // The coin marker is only meaningful for power places, so it is hidden here in
                // case the row showed one before.
                ShowHideCoin(false);

                StringBuilder sb = new StringBuilder();

                // stash_all_items and stash_cave share the cave label and sprite. Unlisted
                // subtypes add no label and keep the previous sprite.
                switch (stash.subType)
                {
                    case StashInfo.StashType.stash_all_items:
                        sb.AppendLine(Localization.Localization.GetCommon("cave"));
                        SetSprite(spriteStashCave);
                        break;
                    case StashInfo.StashType.stash_forest:
                        sb.AppendLine(Localization.Localization.GetCommon("edge_of_forest"));
                        SetSprite(spriteStashForest);
                        break;
                    case StashInfo.StashType.stash_cave:
                        sb.AppendLine(Localization.Localization.GetCommon("cave"));
                        SetSprite(spriteStashCave);
                        break;
                    case StashInfo.StashType.stash_rift:
                        sb.AppendLine(Localization.Localization.GetCommon("rift"));
                        SetSprite(spriteStashRift);
                        break;
                    default:
                        break;
                }

                distance = GetDistanceToPlayerM(playerLocation, stash.position);
                sb.AppendLine(Localization.Localization.GetCommon("distance") + ": " + distance + " m.");

                double timeBlock = GetTimeBlock();
                // Zero or negative means the refresh time has passed, so the stash is shown as
                // available.
                if (timeBlock > 0)
                {
                    TimeSpan t = TimeSpan.FromSeconds(timeBlock);
                    string formattedTime = TimeSpanToStringFormater.FormatForZero(t);
                    sb.AppendLine("<color=#808080ff>" + Localization.Localization.GetCommon("not_available\uFEFF") + ": " + formattedTime + " </color>");
                }
                else
                {
                    sb.AppendLine(Localization.Localization.GetCommon("you_can_see"));
                }

                textDescription.text = sb.ToString();

                return true;
            }

            return false;
        }

        private bool UpdatePowerPlace(MapCoordinates playerLocation, bool isDraw)
        {
            var placeInfo = GlobalGameInfo.GetPlaceInfoById(objectId);
            if (placeInfo != null)
            {
                distancePlaceUse = GlobalValues.placeContributeDistanceKm *1000;

                if (!isDraw)
                {
                    return true;
                }

                ShowHideCoin(false);

                StringBuilder sb = new StringBuilder();

                bool isClot = false;
                // A place that has a foundation date but still lacks a commissioning date (-1)
                // counts as under construction. It gets the clot sprite, and the keeper-colour
                // sprite is skipped for it.
                if (placeInfo.foundationDate != -1 && placeInfo.commissioningDate == -1)
                {
                    //строится
                    sb.AppendLine(Localization.Localization.GetByEnum("clot"));
                    SetSprite(spriteClotPlace);
                    isClot = true;
                }
                else //если не строится то пытаемся опрделить силовое место по фракциям
                {
                    sb.AppendLine(Localization.Localization.GetByEnum("power_place"));
                }


                // Without the current character no keeper check runs, so only the clot sprite can
                // change here.
                var currentChar = GlobalGameInfo.currentPlayerCharacterInfo;
                if (currentChar != null)
                {
                    // The coin marks places where the player is a keeper. A non-empty keeper list
                    // still goes on to the colour switch below.
                    if (placeInfo.keepers != null && placeInfo.keepers.Any(x => x.objectId == currentChar.objectId))
                    {
                        ShowHideCoin(true);
                    }
                    else if (placeInfo.keepers == null || (placeInfo.keepers.Length <= 0 && !isClot))
                    {
                        SetSprite(spriteNoSetPowerPlace);
                    }


                    if (placeInfo.keepers != null && placeInfo.keepers.Length > 0 && !isClot)
                    {
                        // Only the first keeper's faction picks the colour. Undead and unlisted
                        // factions keep whatever sprite the row already had.
                        switch (placeInfo.keepers[0].fraction)
                        {
                            case GameEnums.Fraction.hunter:
                                SetSprite(spriteBluePowerPlace);
                                break;
                            case GameEnums.Fraction.witch:
                                SetSprite(spriteGreenPowerPlace);
                                break;
                            case GameEnums.Fraction.werewolf:
                                SetSprite(spriteOrangePowerPlace);
                                break;
                            case GameEnums.Fraction.vampire:
                                SetSprite(spriteRedPowerPlace);
                                break;
                            case GameEnums.Fraction.undead:
                                break;
                            default:
                                break;
                        }
                    }
                }

                distance = GetDistanceToPlayerM(playerLocation, placeInfo.position);
                sb.AppendLine("<color=#993E00FF>" + Localization.Localization.GetCommon("distance") + ": " + distance + " m.</color>");

                textDescription.text = sb.ToString();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Assigns only when the sprite differs, which avoids needless reassignments during
        /// frequent redraws.
        /// </summary>
        public void SetSprite(Sprite sprite)
        {
            if (imageItem.sprite != sprite)
            {
                imageItem.sprite = sprite;
            }
        }



        /// <summary>
        /// The order matters: an id found as a power place is never treated as a stash or a
        /// character. The method returns false when the id matches none of the three, and then
        /// nothing on the row changes.
        /// </summary>
        public bool CustomUpdate(MapCoordinates playerLocation, bool isDraw)
        {
            if (UpdatePowerPlace(playerLocation, isDraw))
            {
                return true;
            }

            if (UpdateStashInfo(playerLocation, isDraw))
            {
                return true;
            }

            if (UpdateCharInfo(playerLocation, isDraw))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Prepares the row for reuse. It restores the default sprite when one is set, re-enables
        /// interaction and clears the selection.
        /// </summary>
        public override void ResetItem()
        {
            if (defaultSprite != null)
            {
                imageItem.sprite = defaultSprite;
            }
            canvasGroup.interactable = true;
            SetSelect(false);
        }
    }
}
