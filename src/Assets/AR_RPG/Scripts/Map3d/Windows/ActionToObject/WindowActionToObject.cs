/*
 * Modal window that shows details and an action button for a tapped map marker. ShowWindowStart
 * picks a handler by looking up the marker id among characters, power places and stashes in
 * GlobalGameInfo. Power places instead open the creation window, enter the place, or show a
 * too-far message, and never show this window. While the window is open, Update calls the
 * handler's delayed hook every timeUpdate seconds and its per-frame hook each frame. The handler
 * writes back through the public text, button, progress and avatar members.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;

using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.UI;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.UI.Window;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.ActionToObject
{
    public class WindowActionToObject : ModalWindowBase
    {
        public Text headerText;
        public Text description;
        public Text descriptionAndProgress;
        public Text buttonText;
        public Button rootButton;

        public Image avatarImage;
        public Transform rootAvatar;

        public ProgressLine progressLine;
        public PressedButton pressedButton;

        public ActionToObjectHandler actionToObjectHandler;
        public WindowCreatePowerPlace windowCreatePowerPlace;

        public ModalQuestionWindow modalQuestionWindow;

        public AutosizeContent autosizeContent;

        public long objectId;

        public MapMarkers mapMarkers;

        InfoGameMarkerBase infoGameMarkerBase;

        public float timeUpdate = 0.3f;
        /// <summary>
        /// Starts at float.MaxValue so the first Update fires the delayed hook at once; MaxValue
        /// plus deltaTime stays above timeUpdate.
        /// </summary>
        float currentTime = float.MaxValue;

        /// <summary>
        /// Callback of the running avatar download, kept so the same delegate can be passed to
        /// ImageDowloader.StopLoad.
        /// </summary>
        Action<Sprite, bool> OnLoadImage;
        string avatarUrl;
        /// <summary>
        /// The sprite the avatar image had when the window first opened, restored while a new
        /// avatar downloads.
        /// </summary>
        Sprite defaultAvatar;

        public void ShowWindowStart(GameMarkerBase gameMarkerBase)
        {
            this.objectId = gameMarkerBase.objectId;
            if (defaultAvatar == null)
            {
                defaultAvatar = this.avatarImage.sprite;
            }

            // Cancels an avatar download left from the previous object so its callback cannot
            // overwrite this object's avatar.
            ImageDowloader.StopLoad(OnLoadImage);
            pressedButton.OnStartPress = OnStartPressEvent;
            pressedButton.OnEndPress = OnEndPressEvent;

            SetInfo();

            // Forcing the timer and calling Update directly fills the text before the background
            // is resized, so the new size fits the new content.
            currentTime = float.MaxValue;
            this.Update();
            autosizeContent.UpdateBackgroundSize();
        }

        public void OnPressButton()
        {
            // The button click and the press-start event lead to the same handler call.
            infoGameMarkerBase.OnStartPress();
        }

        void OnStartPressEvent()
        {
            infoGameMarkerBase.OnStartPress();
        }

        void OnEndPressEvent()
        {
            // The handler is null after OnPressButtonClose or when none was set, and the release
            // is then ignored.
            infoGameMarkerBase?.OnEndPress();
        }

        public void OnPressButtonClose()
        {
            // Clearing the handler stops Update from calling its hooks after the window closes.
            this.infoGameMarkerBase = null;
            Hide();
        }

        void SetInfo()
        {
            CharInfo charInfo = GlobalGameInfo.GetCharInfoById(objectId);
            if (charInfo != null)
            {
                // A character match is assigned here, but the id is still checked against places
                // and stashes below, and a stash match replaces it.
                infoGameMarkerBase = new InfoByCharacter();
            }

            PlaceInfo powerPlaceInfo = GlobalGameInfo.GetPlaceInfoById(objectId);

            if (powerPlaceInfo != null)
            {
                // A place with a foundation date but no commissioning date (-1) goes to the
                // item-adding step of power place creation; otherwise the player enters the place
                // if it is in range.
                if (powerPlaceInfo.foundationDate != -1 && powerPlaceInfo.commissioningDate == -1)
                {
                    windowCreatePowerPlace.OnStartAddThingsToClot(powerPlaceInfo.objectId);
                }
                else {
                    var marker = this.mapMarkers.GetMarkerToId(this.objectId);

                    if (marker != null)
                    {
                        if (MapUtils.CheckActionDistance(marker))
                        {
                            actionToObjectHandler.OnComeInPowerPlace(this.objectId);
                        }
                        else {
                            ShowMessageIsFar();
                        }
                    }
                    else {
                        ShowMessageIsFar();
                    }
                }

                // Power places never open this window, so the method returns before Show.
                return;
            }

            StashInfo itemStashInfo = GlobalGameInfo.GetStashInfoById(objectId);
            if (itemStashInfo != null)
            {
                infoGameMarkerBase = new InfoByStash();
            }

            // With no handler set, the window is not shown.
            if (infoGameMarkerBase == null)
            {
                return;
            }

            // The handler's StartUpdate runs before Show, so the button text and progress
            // visibility are already set when the window appears.
            infoGameMarkerBase.SetInfo(this, this.objectId);
            Show();
        }

        void ShowMessageIsFar() {
            modalQuestionWindow.Show(Localization.Localization.GetCommon("aim_too_far"),false);
            // Only the centre button gets a label; both it and the close button just hide the
            // message.
            modalQuestionWindow.SetTextButtons(string.Empty,string.Empty, Localization.Localization.GetCommon("ok"));
            modalQuestionWindow.OnPressCenter = new Action(() => {
                modalQuestionWindow.Hide();
            });

            modalQuestionWindow.OnPressClose = new Action(() => {
                modalQuestionWindow.Hide();
            });
        }

        void Update()
        {
            currentTime += Time.deltaTime;
            // With timeUpdate at 0.3, the delayed hook runs about three times per second while the
            // per-frame hook runs every frame.
            if (currentTime > timeUpdate)
            {
                currentTime = 0;
                UpdateInfo();
            }

            if (infoGameMarkerBase != null)
            {
                infoGameMarkerBase.CustomUpdateEvetFrame();
            }
        }

        void UpdateInfo()
        {
            if (infoGameMarkerBase != null)
                infoGameMarkerBase.CustomUpdateDelay();
        }

        public void DisableAvatar()
        {
            this.rootAvatar.gameObject.SetActive(false);
        }

        public void SetButtonText(string text)
        {
            this.buttonText.text = text;
        }

        public void ShowButton()
        {
            this.rootButton.interactable = true;
        }

        public void HideButton()
        {
            this.rootButton.interactable = false;
        }

        public void LoadImageAvatar(string avatar)
        {
            rootAvatar.gameObject.SetActive(true);

            // InfoByCharacter calls this on every delayed tick, so a repeated url is skipped and
            // the loaded sprite stays.
            if (avatarUrl != avatar)
            {
                ImageDowloader.StopLoad(OnLoadImage);
                // Showing the default sprite during the new download keeps the previous object's
                // avatar from appearing.
                avatarImage.sprite = defaultAvatar;

                avatarUrl = avatar;
                string fullUrl = GlobalApiValues.GetUrlWithRootServer(avatar);
                SetLoadAvatar(fullUrl);
            }
        }
        void SetLoadAvatar(string fullUrl)
        {
            // The sprite is applied only when the download reports success.
            this.OnLoadImage = new Action<Sprite, bool>((sprite, isLoad) =>
            {
                if (isLoad)
                {
                    avatarImage.sprite = sprite;
                }
            });

            ImageDowloader.LoadImage(fullUrl, OnLoadImage);
        }

        public void ShowProgressBar()
        {
            progressLine.gameObject.SetActive(true);
            // The progress text is shown together with the bar, but HideProgressBar hides only the
            // bar, so InfoByStash can show its block message there while the bar is hidden.
            descriptionAndProgress.gameObject.SetActive(true);
        }

        public void HideProgressBar()
        {
            progressLine.gameObject.SetActive(false);
        }
    }
}
