/*
 * Shows the player character's avatar in a UI Image. It listens to UpdateStateHandler for
 * character updates, and when a player update carries a non-empty avatar_url it adds the root
 * server and downloads the image. The image is fitted to the Image's original size while a wait
 * indicator is shown.
 */
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.UI.UpdateEvents;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.StatsUtils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class AvatarLoader : MonoBehaviour, IListenerCharUpdate
    {
        public WaitIndicator waitIndicator;
        public Image avatarImage;

        public bool isUpdateStatToInit { get { return true; } }

        private Vector2 startSizeAvatar = new Vector2();

        /// <summary>
        /// Updates for other characters are ignored; only OnPlayerCharUpdate changes the avatar.
        /// </summary>
        public void OnCharUpdate(long objectId, StatsCollection stats)
        {
        }

        public void OnPlayerCharUpdate(long objectId, StatsCollection stats)
        {
            string url = stats.GetString("avatar_url");
            if (!string.IsNullOrEmpty(url))
            {
                SetAvatar(GlobalApiValues.GetUrlWithRootServer(url));
            }
        }

        void Awake()
        {
            // Captured before any download, so each later sprite is fitted to the designed size
            // and not to the previous image's size.
            startSizeAvatar = avatarImage.rectTransform.sizeDelta;
            UpdateStateHandler.AddListener(this);
        }

        void OnDestroy()
        {
            UpdateStateHandler.RemoveListener(this);
        }

        public void SetAvatar(string imageUrl)
        {
            waitIndicator.Show();
            ImageDowloader.LoadImage(imageUrl, (sprite, isOk) =>
            {
                if (isOk)
                {
                    TextureResizer.SetSprite(sprite.texture, avatarImage, startSizeAvatar);
                }
                // Hidden on failure too; a failed load leaves the old sprite in place.
                waitIndicator.Hide();
            });
        }
    }
}
