/*
 * Collects the icon, name and description for a new group into info, and enables the create button
 * only when all three are non-empty. The avatar's UrlReady callback supplies the icon URL, and the
 * input fields pass their text to SetName and SetDescription. Each of these calls re-evaluates the
 * button state.
 */
using Assets.AR_RPG.Scripts.UserData;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Group
{
    public class MakeInfo : AboutFields
    {
        [SerializeField]
        public CreationInfo info;
        [SerializeField]
        public UserData.Avatar avatar;
        [SerializeField]
        public Button btnCreate;
        [SerializeField]
        public Sprite plus;

        private void Awake()
        {
            avatar.UrlReady = SetIcon;
        }

        /// <summary>
        /// Each time the panel is enabled, the create button, icon and texts are reset; the values
        /// already stored in info are left as they are.
        /// </summary>
        private void OnEnable()
        {
            btnCreate.interactable = false;
            icon.sprite = plus;
            icon.SetNativeSize();
            name.text = string.Empty;
            description.text = string.Empty;
        }

        public void SetIcon(string iconUrl)
        {
            info.iconUrl = iconUrl;
            var url = "https://game-server.example/" + iconUrl;
            ImageDowloader.LoadImage(url, (sprite, isOk) =>
            {
                icon.sprite = sprite;
            });
            btnCreate.interactable = NotNullCreateInfo();
        }
        public void SetName(InputField name)
        {
            info.name = name.text;
            btnCreate.interactable = NotNullCreateInfo();
        }
        public void SetDescription(InputField description)
        {
            info.description = description.text;
            btnCreate.interactable = NotNullCreateInfo();
        }
        private bool NotNullCreateInfo()
        {
            // Example: with iconUrl set, name "A" and an empty description this returns false, so
            // the button stays disabled; itemObjectId is not checked here.
            if (string.IsNullOrEmpty(info.iconUrl) || string.IsNullOrEmpty(info.name) || string.IsNullOrEmpty(info.description))
            {
                return false;
            }
            return true;
        }
    }
}
