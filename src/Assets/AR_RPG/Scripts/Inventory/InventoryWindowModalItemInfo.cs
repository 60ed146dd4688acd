/*
 * Fills a modal with an item's details, looked up by item id. The SetInfo overloads clear the
 * lifetime label, set the header and button text where given, and then call UpdateInfo. UpdateInfo
 * finds the item's info, builds the text from the localized description plus extra info lines, and
 * sets the caption and icon. Before each lookup the icon is reset to a fallback sprite. The owner
 * can call SetTimeLive again and again to refresh the remaining-lifetime label, and pressing the
 * lower button raises OnPressButton.
 */
using System;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Inventory
{
    public class InventoryWindowModalItemInfo : ModalWindowImageBase
    {
        public DescriptionInfoText descriptionInfoText;
        public Text textHeader;
        public TextMeshProUGUI textInfo;
        public Text buttonText;

        public Text textCaptionImage;

        public Text lifeTimeThingText;

        public Transform buttonDown;

        /// <summary>
        /// Set by the owning controller; the lower button's handler invokes it only when it is not
        /// null.
        /// </summary>
        public Action OnPressButton;
        /// <summary>
        /// Taken from imageItem the first time UpdateInfo runs, then restored before every lookup,
        /// so an unknown id shows this sprite rather than the previous item's icon.
        /// </summary>
        private Sprite defaultSprite;

        public void SetText(string textHeader, string buttonText)
        {
            SetTimeLive(string.Empty);

            this.textHeader.text = textHeader;
            this.buttonText.text = buttonText;
            this.textHeader.gameObject.SetActive(!string.IsNullOrEmpty(textHeader));
            // An empty button text hides the whole button, which is how callers offer an item view
            // with no action.
            buttonDown.gameObject.SetActive(!string.IsNullOrEmpty(buttonText));

            this.textHeader.gameObject.SetActive(!string.IsNullOrEmpty(buttonText));
        }

        /// <summary>
        /// The null check lets the window work without a caption object; an empty name hides the
        /// caption.
        /// </summary>
        public void SetName(string textCaption = "")
        {
            if (textCaptionImage != null)
            {
                textCaptionImage.gameObject.SetActive(!string.IsNullOrEmpty(textCaption));
                textCaptionImage.text = textCaption;
            }
        }

        public void OnPressButtonDown()
        {
            if (OnPressButton != null)
                OnPressButton();
        }

        public void SetInfo(string itemId, string textHeader, string buttonText)
        {
            SetTimeLive(string.Empty);
            SetText(textHeader, buttonText);
            UpdateInfo(itemId);
        }

        public void SetInfo(DataFromApi.InventoryItem inventoryItem, string textHeader, string buttonText)
        {
            SetTimeLive(string.Empty);
            SetText(textHeader, buttonText);
            UpdateInfo(inventoryItem.itemId);
        }

        /// <summary>
        /// This overload leaves the header and button as they were and only refreshes the lifetime
        /// label and the item content.
        /// </summary>
        public void SetInfo(InventoryMain.Item itemInfo)
        {
            SetTimeLive(string.Empty);
            UpdateInfo(itemInfo.info.id);
        }

        public void SetTimeLive(string timeLiveString)
        {
            lifeTimeThingText.text = timeLiveString;
            lifeTimeThingText.gameObject.SetActive(!string.IsNullOrEmpty(timeLiveString));
        }

        private void UpdateInfo(string itemId)
        {
            if (defaultSprite == null)
                defaultSprite = imageItem.sprite;
            imageItem.sprite = defaultSprite;

            var itemInfo = GameResources.GetThingInfo(itemId);
            // For an unknown id, text and name stay as they were; the icon shows the fallback.
            if (itemInfo == null)
                return;

            var text = Localization.Localization.GetThingDescriptionNew(itemInfo.id, true);

            // The extra info is always appended after a newline, so an empty info string leaves a
            // trailing line break.
            text = text + '\n' + descriptionInfoText.GetThingsLocalizeInfo(itemInfo.id);

            textInfo.text = text;
            SetName(Localization.Localization.GetThingName(itemInfo.id));
            SetImage(itemInfo.icon);
        }
    }
}
