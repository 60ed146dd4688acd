// Stand-in for the Unity engine's InputField: holds and shows its text, raises its events; Type is the user typing on the keyboard.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>What InputField and TMP_InputField share: the text, its events and the user's typing.</summary>
    public abstract class TextInputBase : Selectable, IPointerClickHandler
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        string value = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public string text
        {
            get { return value; }
            set
            {
                string v = value ?? "";
                if (v == this.value) return;
                this.value = v;
                Show(v);
                onValueChanged.Invoke(v);
            }
        }

        protected abstract void Show(string shown);

        protected override void Start() { base.Start(); Show(value); }

        /// <summary>The user taps the field, types the given text in place of what was there and
        /// closes the keyboard: onValueChanged, then onEndEdit. Nothing happens if the field is
        /// inactive or not interactable.</summary>
        public void Type(string typed)
        {
            if (!IsActive() || !IsInteractable()) return;
            EventSystem.Click(gameObject);
            text = typed;
            onEndEdit.Invoke(text);
        }

        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public class InputField : TextInputBase
    {
        public Text textComponent { get; set; }

        protected override void Show(string shown)
        {
            if (textComponent != null) textComponent.text = shown;
        }
    }
}
