/*
 * Keeps the language buttons' highlights in step with the current language. On enable it clears
 * every highlight and marks the buttons matching the current localization language. On press it
 * highlights the pressed button and switches the language.
 */
using I2.Loc;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Settings.Language
{
    /// <summary>
    /// Скрипт для управления кнопками выбора языка
    /// </summary>
    public class LanguageSelect : MonoBehaviour
    {
        public LanguageButton[] languageButtons;

        public void OnPressButton(LanguageButton pressButton)
        {
            Unselect();
            pressButton.Select();
            // The pressed button stays highlighted even if SetLang finds no such language and
            // keeps the current one.
            SetLang(pressButton.setLanguage._Language);
        }

        private void OnEnable()
        {
            Unselect();
            SetButton(LocalizationManager.CurrentLanguage);
        }

        void SetButton(string lang)
        {
            foreach (var languageButton in languageButtons)
            {
                // Matching uses Contains, so a button matches when its language name includes the
                // current one. For example, "English (United States)" matches "English", and
                // several buttons can end up selected.
                if (languageButton.setLanguage._Language.Contains(lang))
                {
                    languageButton.Select();
                }
            }
        }

        /// <summary>
        /// Убрать Select в кнопках
        /// </summary>
        void Unselect()
        {
            foreach (var languageButton in languageButtons)
            {
                languageButton.Unselect();
            }
        }

        void SetLang(string _Language)
        {
            Debug.Log(_Language);
            // The language changes only when LocalizationManager reports it as available;
            // otherwise the call has no effect.
            if (LocalizationManager.HasLanguage(_Language, true, true, true))
            {
                LocalizationManager.CurrentLanguage = _Language;
            }
        }
    }
}
