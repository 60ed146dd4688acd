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

        public PlaceInfo.Keeper keeper { get; private set; }

        public void SetInfo(PlaceInfo.Keeper keeper)
        {
            if (defaultSprite == null)
                defaultSprite = imageAvatar.sprite;

            this.keeper = keeper;
            UpdateInfo(keeper);
        }

        private void UpdateInfo(PlaceInfo.Keeper keeper)
        {
            textName.text = keeper.name;
            textLevel.text = "Lvl. " + keeper.level;
            if (!string.IsNullOrEmpty(keeper.avatarUrl))
            {
                LoadAvatar(keeper.avatarUrl);
            }
        }

        private void LoadAvatar(string url)
        {
            // Restores the default avatar first so a reused row does not briefly show the previous
            // defender's picture.
            ResetItem();
            urlIcon = GlobalApiValues.GetUrlWithRootServer(url);
            ImageDowloader.LoadImage(urlIcon, (sprite, isOk) =>
            {
                if (isOk)
                {
                    imageAvatar.sprite = sprite;
                }
            });
        }

        private void OnDestroy()
        {
            // May be called when urlIcon was never set, because the avatar URL was empty.
            ImageDowloader.StopLoad(urlIcon);
        }

        public override void ResetItem()
        {
            if (defaultSprite != null)
                imageAvatar.sprite = defaultSprite;
        }

        public void UnselectItem()
        {
            imageBackground.color = colorUnselect;
        }

        public void SelectItem()
        {
            imageBackground.color = colorSelect;
        }
    }
}
