/*
 * One row of the arena offers list showing the owner's name, level, staked gold and avatar.
 * SetInfo fills the labels and starts an avatar download. The sprite found on the first load is
 * kept as the default, so it shows while the new image loads and returns on reset. ResetItem
 * cancels the pending download through the stored delegate.
 */
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Utils;
using static ServerTypes;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.ArenasList
{
    public class ArenasListScrollerItem : UI.ScrollItems.ScrollerItemBase
    {
        public ImageAutoSetSizeAspect avatarImage;
        public Text characterNameLabel;
        public Text countGoldLabel;
        public Text levelLabel;

        public ArenaOfferData itemInfo { get; private set; }

        /// <summary>
        /// Captured from the avatar's sprite the first time an icon loads.
        /// </summary>
        private Sprite defaultSprite;
        private System.Action<Sprite, bool> OnLoadImage;

        public override void ResetItem()
        {
            itemInfo = null;
            if (defaultSprite != null)
                avatarImage.sprite = defaultSprite;

           // Cancelled so that a late download cannot replace the reset row's default sprite.
           ImageDowloader.StopLoad(OnLoadImage);
        }

        public void SetInfo(ArenaOfferData itemInfo)
        {
            this.itemInfo = itemInfo;

            characterNameLabel.text = itemInfo.owner.name;
            countGoldLabel.text = itemInfo.rate.ToString();
            // Level 12 is shown as the localized short word followed by ". 12".
            levelLabel.text = Localization.Localization.GetCommon("level_short") + ". " +itemInfo.owner.level;

            LoadIcon(itemInfo.owner.avatarUrl);
        }
        
        private void LoadIcon(string url)
        {
            if (defaultSprite == null)
                defaultSprite = avatarImage.sprite;

            avatarImage.sprite = defaultSprite;

            // The avatar URL is converted by CreateUrlSmallImage before the download.
            url = GlobalApiValues.CreateUrlSmallImage(url);

            // A failed load keeps the default sprite.
            OnLoadImage = (sprite, isLoaded) =>
            {
                if (isLoaded)
                    avatarImage.sprite = sprite;
            };
            ImageDowloader.LoadImage(url, OnLoadImage);
        }
    }
}
