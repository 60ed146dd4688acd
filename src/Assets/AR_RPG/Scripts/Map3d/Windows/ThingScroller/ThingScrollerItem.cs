/*
 * Shows one item's localized name, count and icon in a scroll list; the icon URL comes from the
 * thing-details table, and the image is swapped in only when the download succeeds.
 */
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using UnityEngine.UI;
using UnityEngine;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.NetworkApi.Scripts.Api.Commands.Game;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.ThingScroller
{
    public class ThingScrollerItem : ScrollerItemBase
    {
        public Image imageItem;
        public ItemThing itemInfo { get; private set; }
        public Text textName;
        public Text textCountItem;
        /// <summary>
        /// Sprite that ResetItem restores; if it is unset in the inspector, the image's current
        /// sprite is captured on the first SetIcon.
        /// </summary>
        public Sprite defaultSprite;

        /// <summary>
        /// URL of the current icon request, kept so that OnDestroy can stop the load.
        /// </summary>
        string urlIcon;

        public void SetInfo(ItemThing item)
        {
            itemInfo = item;
            textName.text = Localization.Localization.GetThingName(itemInfo.itemId);
            textCountItem.text = itemInfo.count.ToString();
            SetIcon(item);
        }

        void OnDestroy()
        {
            if (!string.IsNullOrEmpty(urlIcon))
                ImageDowloader.StopLoad(urlIcon);
        }

        /// <summary>
        /// Leaves the current sprite unchanged when the details table is not loaded or has no entry
        /// for the id.
        /// </summary>
        void SetIcon(ItemThing item)
        {
            if (defaultSprite == null)
                defaultSprite = imageItem.sprite;

            if (GameResources.dictThingsDetails == null)
                return;

            DataFromApi.ThingDetails detail = null;
            if (GameResources.dictThingsDetails.TryGetValue(item.itemId, out detail))
            {
                urlIcon = GlobalApiValues.CreateUrlSmallImage(detail.icon);
                // The callback checks imageItem because the download can finish after this object
                // has been destroyed.
                ImageDowloader.LoadImage(urlIcon,
                (sprite, isSecces) =>
                {
                    if (isSecces)
                        if (imageItem != null)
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
