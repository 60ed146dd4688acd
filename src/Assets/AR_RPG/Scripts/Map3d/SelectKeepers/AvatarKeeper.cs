/*
 * Shows one keeper's name, level, group and avatar in a card that UpdateInfo activates and Hide
 * deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Utils;

namespace Assets.AR_RPG.Scripts.Map3d.SelectKeepers
{
    public class AvatarKeeper : MonoBehaviour {
        public Image avatarImage;
        public Text textName;
        public Text textGroup;
        public Text level;

        private Sprite defaultSprite;

        /// <summary>
        /// The group text stays "-" unless the keeper's character info is known locally and has a
        /// group_name stat.
        /// </summary>
        public void UpdateInfo(PlaceInfo.Keeper keeper) {
            gameObject.SetActive(true);
            this.textName.text = keeper.name;
            this.textGroup.text = "-";
            this.level.text = keeper.level.ToString();

            CharInfo charInfo = GlobalGameInfo.GetCharInfoById(keeper.objectId);
            if (charInfo != null) {
                string groupName = charInfo.stats.GetString("group_name");
                if (groupName != null) {
                    this.textGroup.text = groupName;
                }
            }

            this.LoadAvatar(keeper.avatarUrl);
        }

       
        /// <summary>
        /// The sprite assigned in the scene is cached on first use and restored before each load.
        /// The previous keeper's avatar is therefore replaced by the default while the new one
        /// downloads, and a failed load leaves the default in place.
        /// </summary>
        private void LoadAvatar(string avatarUrl) {
            if (this.defaultSprite == null) {
                this.defaultSprite = this.avatarImage.sprite;
            }

            this.avatarImage.sprite = this.defaultSprite;

            string url = GlobalApiValues.GetUrlWithRootServer(avatarUrl);
            ImageDowloader.StopLoad(OnLoad);
            ImageDowloader.LoadImage(url, OnLoad);
        }

        private void OnLoad(Sprite sprite, bool isOk) {
            if (isOk) {
                this.avatarImage.sprite = sprite;
            }
        }
        public void Hide() {
            gameObject.SetActive(false);
        }
    }
}
