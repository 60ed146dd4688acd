// The host's part: what the screen shows, as text. Each active root object with something to see,
// then its visible texts, buttons, input fields and toggles in hierarchy order; a map marker as {name: info}.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class ScreenPrinter
    {
        public static string Describe()
        {
            var text = new StringBuilder();
            text.Append("---- screen (").Append(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name).Append(") ----");
            foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
            {
                var lines = new List<string>();
                Walk(root, lines);
                if (lines.Count == 0) continue;
                text.Append('\n').Append("[").Append(root.name).Append("]");
                foreach (var line in lines) text.Append("\n  ").Append(line);
            }
            return text.ToString();
        }

        static void Walk(Transform t, List<string> lines)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var marker = t.GetComponent<GameMarkerBase>();
            if (marker != null)
            {
                // A marker on the map, with what the game tells of it (GetInfo, as the AR bubble shows it).
                string name = Shown(t.name), info = Regex.Replace(marker.GetInfo() ?? "", "<[^>]*>", "").Trim().Replace("\n", " / ");
                lines.Add("{" + name + (info.Length > 0 && info != name ? ": " + info : "") + "}");
                return;
            }
            var button = t.GetComponent<Button>();
            var input = t.GetComponent<InputField>();
            var tmpInput = t.GetComponent<TMP_InputField>();
            var toggle = t.GetComponent<Toggle>();
            if (button != null)
            {
                string label = Label(t);
                lines.Add("<" + t.name + (label.Length > 0 && label != t.name ? ": " + label : "") + ">" + (button.interactable ? "" : " (off)"));
                return;
            }
            if (input != null || tmpInput != null)
            {
                lines.Add("[" + t.name + ": " + (input != null ? input.text : tmpInput.text) + "]");
                return;
            }
            if (toggle != null)
            {
                lines.Add("(" + (toggle.isOn ? "x" : " ") + ") " + t.name + Suffix(Label(t)));
                return;
            }
            var own = t.GetComponent<Text>();
            var ownTmp = t.GetComponent<TMP_Text>();
            string shown = own != null && own.enabled ? own.text : ownTmp != null && ownTmp.enabled ? ownTmp.text : null;
            if (!string.IsNullOrEmpty(shown)) lines.Add(t.name + ": " + shown.Replace("\n", " / "));
            foreach (Transform child in t) Walk(child, lines);
        }

        /// <summary>An object's name as the screen reads it: a copy made from a prefab loses "(Clone)".</summary>
        public static string Shown(string name) { return name.Replace("(Clone)", ""); }

        static string Suffix(string label) { return label.Length > 0 ? " " + label : ""; }

        static string Label(Transform t)
        {
            var texts = t.GetComponentsInChildren<Text>().Where(x => x.enabled && !string.IsNullOrEmpty(x.text)).Select(x => x.text)
                .Concat(t.GetComponentsInChildren<TMP_Text>().Where(x => x.enabled && !string.IsNullOrEmpty(x.text)).Select(x => x.text));
            return string.Join(" ", texts).Replace("\n", " / ");
        }
    }
}
