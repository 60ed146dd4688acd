/*
 * One language option in the settings. Clicking its Button raises OnPressLanguage with this
 * button, and Select or Unselect toggle its highlight image. The language it stands for is the
 * _Language of its SetLanguage reference.
 */
using Assets.AR_RPG.Scripts.Utils;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Settings.Language
{
    /// <summary>
    /// Скрипт для кнопок языка
    /// </summary>
    public class LanguageButton : MonoBehaviour
    {
        [System.Serializable]
        public class PressLanguage : UnityEvent<LanguageButton>
        {
        }

        public PressLanguage OnPressLanguage;
        public SetLanguage setLanguage;
        public Image imageSelect;

        private void Awake()
        {
            Button button = GetComponent<Button>();
            // Without a Button component nothing is wired, so this button never raises
            // OnPressLanguage.
            if (button != null)
            {
                button.onClick.AddListener(() =>
                {
                    if (OnPressLanguage != null)
                        OnPressLanguage.Invoke(this);
                });
            }
        }

        public void Unselect()
        {
            imageSelect.enabled = false;
        }

        public void Select()
        {
            imageSelect.enabled = true;
        }
    }
}
