/*
 * Fighter panel in the arena that shows a name, an avatar image downloaded from the server, a
 * poisoning icon and a health bar. Setting either health property refreshes the bar's fill as
 * current health divided by start health.
 */
using Assets.AR_RPG.Scripts.GameInformation;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Arena
{
    public class AvatarArena : MonoBehaviour
    {
        public Image imagePoisoning;
        [SerializeField]
        private Image avatarImage;
        [SerializeField]
        private Image healthLine;
        [SerializeField]
        private Text characterName;
        private string avatarFullUrl;

        private float _startHealthValue, _currentHealth;

        public float startHealth
        {
            get
            {
                return _startHealthValue;
            }
            set
            {
                _startHealthValue = value;
                // Fill is current/start clamped to 0–1; for example, 30 of 120 gives 25%, so the
                // fill is 0.25. Current health above start health still shows a full bar.
                SetHealthLineProgress(currentHealth / startHealth * 100f);
            }
        }

        public float currentHealth
        {
            get
            {
                return _currentHealth;
            }
            set
            {
                _currentHealth = value;
                SetHealthLineProgress(currentHealth / startHealth * 100f);
            }
        }


        public void RemovePoisoning()
        {
            imagePoisoning.gameObject.SetActive(false);
        }

        public void SetPoisoning()
        {
            imagePoisoning.gameObject.SetActive(true);
        }

        public void SetName(string name)
        {
            characterName.text = name;
        }

        public void SetAvatar(string avatarUrl)
        {
            avatarFullUrl = GlobalApiValues.GetUrlWithRootServer(avatarUrl);
            // The avatar image is shown only after a successful download. A failure leaves it
            // unchanged.
            ImageDowloader.LoadImage(avatarFullUrl, (sprite, isOk) =>
            {
                if (isOk)
                {
                    avatarImage.gameObject.SetActive(true);
                    avatarImage.sprite = sprite;
                }
            });
        }

        private void SetHealthLineProgress(float percent)
        {
            // The percent is turned back into a 0–1 fraction and clamped, so values below 0 or
            // above 100 pin the bar empty or full.
            var value = Mathf.Clamp01(percent / 100f);
            healthLine.fillAmount = value;
        }

        void Start()
        {
            // The poisoning icon starts hidden until SetPoisoning is called.
            RemovePoisoning();
        }
    }
}
