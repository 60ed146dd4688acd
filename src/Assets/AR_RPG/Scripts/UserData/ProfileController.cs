/*
 * Fills the profile screen from the stats in GlobalGameInfo.currentPlayerCharacterInfo and passes
 * user actions to Profile. Awake draws the fields, requests avatar images for the character's
 * fraction and sex, and registers ChangeAvatar so a picked avatar is sent to the server; the
 * refresh that follows calls SetInfo again.
 */
using Assets.AR_RPG.Scripts.Map3d.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UserData
{
    public class ProfileController : MonoBehaviour
    {
        public ModalQuestionWindow logoutWindow;
        public AvatarLoader avatarLoader;
        public Avatar avatar;
        public Profile profile;
        public GameObject group;
        public Text groupName;
        public Text nickname;
        public I2.Loc.Localize fraction;

        void Awake()
        {
            SetInfo();
            avatar.SetImagesWithServer(new[] {
                GlobalGameInfo.currentPlayerCharacterInfo.stats.GetEnum<GameEnums.Fraction>("fraction").ToString(),
                "character",
                GlobalGameInfo.currentPlayerCharacterInfo.stats.GetEnum<GameEnums.Sex>("sex").ToString()
            });
            avatar.UrlReady = ChangeAvatar;
        }

        public void ChangeAvatar(string path)
        {
            StartCoroutine(profile.UpdateCharacterInfo(nickname.text, path));
        }

        public void GetCharacterInfo()
        {
            StartCoroutine(profile.GetCharacterInfo(GlobalGameInfo.selfInfo.activeCharacterId));
        }

        public void Logout()
        {
            // Handlers are set before Show, replacing any left from earlier use; only the right
            // button logs out.
            logoutWindow.OnPressClose = () => logoutWindow.Hide();
            logoutWindow.OnPressLeft = () => logoutWindow.Hide();
            logoutWindow.OnPressRight = () =>
            {
                profile.LogoutCharacter();
                logoutWindow.Hide();
            };
            // Reuses the message text already in the window.
            logoutWindow.Show(logoutWindow.textMessage.text, true);
        }

        public void SetInfo()
        {
            nickname.text = GlobalGameInfo.currentPlayerCharacterInfo.stats.GetString("name");
            fraction.SetTerm("Fraction/" + GlobalGameInfo.currentPlayerCharacterInfo.stats.GetEnum<GameEnums.Fraction>("fraction").ToString());
            long? guildID = GlobalGameInfo.currentPlayerCharacterInfo.stats.GetLong("group_id");
            // A group_id of -1 hides the group; a null id is not equal to -1, so it takes the else
            // branch and reads group_name.
            if (guildID == -1)
            {
                group.SetActive(false);
            }
            else
            {
                groupName.text = GlobalGameInfo.currentPlayerCharacterInfo.stats.GetString("group_name");
            }
        }

        public void SendEmail()
        {
            string email = "info@game-studio.example";
            string subject = MyEscapeURL("Report");
            string body = MyEscapeURL("");
            // Opens the device mail client with subject Report and an empty body.
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }

        string MyEscapeURL(string url)
        {
            // EscapeURL encodes spaces as plus signs; replacing them with %20 keeps spaces
            // readable in the mail client, so a b becomes a%20b.
            return WWW.EscapeURL(url).Replace("+", "%20");
        }
    }
}
