/*
 * Displays one keeper row with name, level and an avatar fetched by URL, and switches its
 * background between the select and unselect colours on request. The avatar callback is kept in a
 * field so ResetItem and OnDestroy can cancel a pending download. The sprite present at the first
 * SetInfo is kept as the fallback.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.UI.ScrollItems;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows.DefenderScroller
{
    public class DefenderItemScrollerItem : ScrollerItemBase
    {
        public Image imageAvatar;
        public Text textName;
        public Text textLevel;

        public Image imageBackground;
        public Color colorSelect;
        public Color colorUnselect;

        private Sprite defaultSprite;
        private string urlIcon;
        private System.Action<Sprite, bool> OnLoadImage;

        public PlaceInfo.Keeper keeper { get; private set; }

        public void SetInfo(PlaceInfo.Keeper keeper)
        {
            // Captured only on the first call, before any downloaded avatar can replace it.
            if (defaultSprite == null)
                defaultSprite = imageAvatar.sprite;

            this.keeper = keeper;
            UpdateInfo(keeper);
        }

        private void UpdateInfo(PlaceInfo.Keeper keeper)
        {
            textName.text = keeper.name;
            // A keeper at level 7 shows as "Lvl. 7".
            textLevel.text = "Lvl. " + keeper.level;
            // Without an avatar URL, no download starts.
            if (!string.IsNullOrEmpty(keeper.avatarUrl))
            {
                LoadAvatar(keeper.avatarUrl);
            }
        }

        private void LoadAvatar(string url)
        {
            // Resetting first cancels any earlier download and shows the default sprite until the
            // new avatar arrives.
            ResetItem();
            urlIcon = GlobalApiValues.GetUrlWithRootServer(url);
            OnLoadImage = (sprite, isOk) =>
            {
                if (isOk)
                {
                    imageAvatar.sprite = sprite;
                }
            };
            ImageDowloader.LoadImage(urlIcon, OnLoadImage);
        }

        private void OnDestroy()
        {
            // StopLoad ignores a null callback, so a row that never loaded an avatar is fine.
            ImageDowloader.StopLoad(OnLoadImage);
        }

        public override void ResetItem()
        {
            // Cancels the previous defender's avatar load, so its late callback cannot overwrite
            // this row's picture.
            ImageDowloader.StopLoad(OnLoadImage);
            if (defaultSprite != null)
                imageAvatar.sprite = defaultSprite;
        }

        public void UnselectItem()
        {
            // Only the background colour changes; the scroller decides which rows to unselect.
            imageBackground.color = colorUnselect;
        }

        public void SelectItem()
        {
            imageBackground.color = colorSelect;
        }
    }
}
