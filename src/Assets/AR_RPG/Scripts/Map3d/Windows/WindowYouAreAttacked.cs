/*
 * Fills a modal window with the opponent's details from a battle state reply: nickname, level,
 * fraction and an avatar image loaded asynchronously. ShowWindow reads the other player's property
 * set and starts the download. The callback is kept in a field so that OnDestroy can hand the same
 * delegate to StopLoad and cancel a pending download.
 */
using Assets.AR_RPG.Scripts.UI.Window;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Events.Event;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class WindowYouAreAttacked : ModalWindowBase
    {
        public Image avatarImage;

        public Text nickText;

        public Text levelText;

        public Text fractionText;

        public Text groupText;

        public ProgressLine progressLine;

        private System.Action<Sprite, bool> OnLoadImage;

        private string avatarFullUrl;

        public void ShowWindow(EventBattleInfo.BattleStateInfo reply, int indexPlayer)
        {
            Show();

            // The enemy is whichever of the two indexes the local player does not hold:
            // indexPlayer 0 gives 1, and any other value gives 0.
            var indexEnemyPlayer = indexPlayer == 0 ? 1 : 0;
            var props = reply.players[indexEnemyPlayer].props;
            Debug.Log("Show");
            var urlAvatar = props.GetString("avatar_url");
            if(urlAvatar!=null)
                LoadAvatar(urlAvatar);

            var name = props.GetString("name");
            nickText.text = name == null ? string.Empty : name;

            var level = props.GetInt("level");
            // A level of 5 shows as "Lvl.5", and a missing level leaves the text empty.
            levelText.text = level.HasValue ? "Lvl." + level : string.Empty;
            var fraction = props.GetEnum<GameEnums.Fraction>("fraction");
            fractionText.text = fraction.ToString();
        }

        private void LoadAvatar(string url)
        {
            avatarFullUrl = GlobalApiValues.GetUrlWithRootServer(url);
            OnLoadImage = (sprite, isOk) =>
            {
                if (isOk)
                {
                    avatarImage.gameObject.SetActive(true);
                    avatarImage.sprite = sprite;
                }
            };
            ImageDowloader.LoadImage(avatarFullUrl,OnLoadImage);
        }

        private void OnDestroy()
        {
            if (OnLoadImage != null)
            {
                ImageDowloader.StopLoad(OnLoadImage);
                OnLoadImage = null;
            }
        }
    }
}
