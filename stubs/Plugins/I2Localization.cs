// Stands in for I2 Localization (I2.Loc): languages and terms. Until the Player or a test registers a
// language source (LocalizationManager.AddSource), every language is available and a term translates
// to itself; after that, a term missing from the current language translates to null.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string currentLanguage = "English";
        static readonly Dictionary<string, Dictionary<string, string>> sources = new Dictionary<string, Dictionary<string, string>>();
        internal static readonly HashSet<Localize> active = new HashSet<Localize>();

        public static event Action OnLocalizeEvent;

        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set { if (value == currentLanguage) return; currentLanguage = value; LocalizeAll(); }
        }

        public static bool HasLanguage(string language, bool allowDiscartingRegion = true, bool initialize = true, bool skipDisabled = true)
        {
            return !string.IsNullOrEmpty(language) && (sources.Count == 0 || sources.ContainsKey(language));
        }

        /// <summary>Terms of a category ("Category/..."), from the registered sources.</summary>
        public static List<string> GetTermsList(string category = null)
        {
            return sources.Values.SelectMany(t => t.Keys)
                .Where(t => string.IsNullOrEmpty(category) || t.StartsWith(category + "/")).Distinct().ToList();
        }

        /// <summary>Hook for the Player and tests: registers (or extends) a language with its translations.</summary>
        public static void AddSource(string language, IDictionary<string, string> translations)
        {
            Dictionary<string, string> terms;
            if (!sources.TryGetValue(language, out terms)) sources[language] = terms = new Dictionary<string, string>();
            foreach (var pair in translations) terms[pair.Key] = pair.Value;
            LocalizeAll();
        }

        internal static string Translate(string term)
        {
            if (sources.Count == 0) return term;
            Dictionary<string, string> terms;
            string text;
            return term != null && sources.TryGetValue(currentLanguage, out terms) && terms.TryGetValue(term, out text) ? text : null;
        }

        static void LocalizeAll()
        {
            foreach (var localize in active.ToArray()) localize.OnLocalize();
            if (OnLocalizeEvent != null) OnLocalizeEvent();
        }
    }

    public static class ScriptLocalization
    {
        public static string Get(string term) { return LocalizationManager.Translate(term); }
    }

    /// <summary>Puts its term's translation into the Text or TextMeshPro text on its object.</summary>
    public class Localize : MonoBehaviour
    {
        public string Term;

        public void SetTerm(string primary)
        {
            Term = primary;
            OnLocalize();
        }

        internal void OnLocalize()
        {
            string text = string.IsNullOrEmpty(Term) ? null : ScriptLocalization.Get(Term);
            if (text == null) return;
            var uiText = GetComponent<Text>();
            if (uiText != null) uiText.text = text;
            var tmpText = GetComponent<TMPro.TMP_Text>();
            if (tmpText != null) tmpText.text = text;
        }

        void OnEnable() { LocalizationManager.active.Add(this); OnLocalize(); }
        void OnDisable() { LocalizationManager.active.Remove(this); }
    }

    public class SetLanguage : MonoBehaviour
    {
        public string _Language;

        public void ApplyLanguage()
        {
            if (LocalizationManager.HasLanguage(_Language)) LocalizationManager.CurrentLanguage = _Language;
        }
    }
}
