/*
 * One row in the notification list: it shows the notification's icon and header and passes its
 * button press to OnPressItem along with itself. SetInfo keeps the notification in itemInfo so the
 * press handler can reach its callback, and wires the button only when that callback exists. A
 * separate path, SetIcon(ItemThing), downloads a thing icon into imageItem and remembers the URL
 * so OnDestroy can stop an unfinished download. ResetItem restores the sprite imageItem had before
 * the first such download.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Notification.NotificationEvent;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.GameInformation;

namespace Assets.AR_RPG.Scripts.Notification
{
    public class NotificationScrollerItem : ScrollerItemBase
    {
        public Image imageItem;
        public Text descriptionText;
        public Button buttonGoToScene;
        [SerializeField]
        Image icon;
        public System.Action<NotificationScrollerItem> OnPressItem;
        public string sceneGo;
        public NotificationEventBase itemInfo { get; private set; }

        Sprite defaultSprite;
        string urlIcon;

        public void SetIcon(Sprite spriteIcon)
        {
            icon.sprite = spriteIcon;
        }

        public void SetInfo(NotificationEventBase item)
        {
            this.itemInfo = item;
            SetIcon(item.GetSpriteNotification());
            // Achievement rows get the localized "get_achievement" text and " - " in front of the
            // achievement name; other types show their header alone.
            if (item.type == NotificationEventType.AchievementUnlocked)
                descriptionText.text = Localization.Localization.GetNotification("get_achievement") + " - " + item.GetTextHeader();
            else
                descriptionText.text = item.GetTextHeader();
            ShowButton(item.OnPressNotification != null);
        }

        /// <summary>
        /// All listeners are removed first, so a row reused for another notification never collects
        /// several handlers; with show false the button is left with no listener.
        /// </summary>
        public void ShowButton(bool show)
        {
            buttonGoToScene.onClick.RemoveAllListeners();
            if (show)
                buttonGoToScene.onClick.AddListener(OnPressButtonGo);
            else
                buttonGoToScene.onClick.RemoveAllListeners();
        }

        void OnPressButtonGo()
        {
            if (OnPressItem != null)
                OnPressItem(this);
        }

        void OnDestroy()
        {
            if (!string.IsNullOrEmpty(urlIcon))
                ImageDowloader.StopLoad(urlIcon);
        }

        /// <summary>
        /// This binding is replaced as soon as SetInfo calls ShowButton.
        /// </summary>
        void Awake()
        {
            buttonGoToScene.onClick.AddListener(OnPressButtonGo);
        }

        void SetIcon(ItemThing item)
        {
            // The prefab's sprite is saved only once, before any downloaded icon overwrites it, so
            // ResetItem always goes back to the original.
            if (defaultSprite == null)
                defaultSprite = imageItem.sprite;

            // Without loaded thing details nothing is downloaded and urlIcon stays unset.
            if (GameResources.dictThingsDetails == null)
                return;

            ThingDetails thing = null;
            if (GameResources.dictThingsDetails.TryGetValue(item.itemId, out thing))
            {
                urlIcon = GlobalApiValues.GetUrlWithRootServer(thing.icon);
                ImageDowloader.LoadImage(urlIcon, (sprite, succes) =>
                {
                    // A failed download leaves the current sprite as it is.
                    if (succes)
                        imageItem.sprite = sprite;
                });
            }
        }

        public override void ResetItem()
        {
            if (defaultSprite != null)
                imageItem.sprite = defaultSprite;
        }
    }
}
