// Stand-in for TextMesh Pro (TMPro): texts that keep their string and style, and TMP_InputField, which works as InputField does.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public abstract class TMP_Text : MaskableGraphic
    {
        string value = "";

        /// <summary>
        /// Only stores the string in this stub; TextMesh Pro also marks the text's layout and mesh
        /// to be rebuilt.
        /// </summary>
        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
        public FontStyles fontStyle { get; set; }
        public void SetText(string sourceText) { text = sourceText; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : TextInputBase, ISubmitHandler
    {
        public TMP_Text textComponent { get; set; }

        protected override void Show(string shown)
        {
            if (textComponent != null) textComponent.text = shown;
        }

        public virtual void OnSubmit(BaseEventData eventData) { }
    }
}
