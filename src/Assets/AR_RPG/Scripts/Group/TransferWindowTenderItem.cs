/*
 * Displays one item slot: a localized name, an icon and an adjustable count held by ButtonsIncDec.
 * Awake caches the scene sprite as the default that SetInfo and ClearInfo fall back to. SetInfo by
 * Item records the item in thingInfo for the owning window to read, while SetInfo by name id only
 * changes what is shown. The last requested icon URL is kept so OnDestroy can stop that download.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Inventory;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Trade;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Group
{
    public class TransferWindowTenderItem : MonoBehaviour
    {
        [SerializeField]
        public Image imageItem;
        [SerializeField]
        public Text textName;
        [SerializeField]
        public ButtonsIncDec buttonsIncDec;
        [SerializeField]
        public Button buttonImage;
        public System.Action<TransferWindowTenderItem> OnPressImageItem;
        Sprite defaultSprite;
        string imageUrl;
        public InventoryMain.Item thingInfo
        {
            get;
            private set;
        }
        /// <summary>
        /// Not stored: it reads the counter each time, so it reflects the player's latest presses
        /// on the count buttons.
        /// </summary>
        public int count
        {
            get
            {
                return buttonsIncDec.currentCounter;
            }
        }

        public void OnPressImage()
        {
            if (OnPressImageItem != null)
            {
                OnPressImageItem(this);
            }
        }

        private void Awake()
        {
            defaultSprite = imageItem.sprite;
        }

        public void SetInfo(string nameId, int count)
        {
            textName.text = Localization.Localization.GetThingName(nameId);
            buttonsIncDec.SetCount(count);

            imageItem.sprite = defaultSprite;
            // An unknown id keeps the default icon, and imageUrl keeps its previous value for
            // OnDestroy.
            var detailsThing = GameResources.GetThingInfo(nameId);
            if (detailsThing != null)
            {
                imageUrl = GlobalApiValues.GetUrlWithRootServer(detailsThing.icon);
                ImageDowloader.LoadImage(imageUrl, (sprite, success) =>
                {
                    // Only a successful download replaces the sprite; a failure leaves the default
                    // set above.
                    if (success)
                    {
                        imageItem.sprite = sprite;
                    }
                });
            }
        }

        public void SetInfo(InventoryMain.Item info, int count)
        {
            thingInfo = info;
            textName.text = Localization.Localization.GetThingName(info.info.id);
            buttonsIncDec.SetCount(count);

            imageItem.sprite = defaultSprite;
            imageUrl = GlobalApiValues.GetUrlWithRootServer(info.info.icon);
            ImageDowloader.LoadImage(imageUrl, (sprite, success) =>
            {
                if (success)
                {
                    imageItem.sprite = sprite;
                }
            });
        }

        private void OnDestroy()
        {
            ImageDowloader.StopLoad(imageUrl);
        }

        public void EnableButtonImage(bool isEnable)
        {
            buttonImage.enabled = isEnable;
        }
        public void EnableCountButtons(bool isEnable)
        {
            if(isEnable)
            {
                buttonsIncDec.EnableButtons();
            }
            else
            {
                buttonsIncDec.DisableButtons();
            }
        }

        public void ClearInfo()
        {
            // defaultSprite is null before Awake or when the image had no sprite; in that case the
            // current sprite stays.
            if(defaultSprite != null)
            {
                imageItem.sprite = defaultSprite;
            }
           
            // Clearing thingInfo is what makes TransferItemTender refuse to confirm until a new
            // item is picked.
            thingInfo = null;
            textName.text = "-";
            buttonsIncDec.ResetCounter();
        }
    }
}
