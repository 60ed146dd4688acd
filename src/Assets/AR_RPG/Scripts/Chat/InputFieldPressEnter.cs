/*
 * Extends the TextMeshPro input field with plain C# callbacks for select, deselect and text
 * change, and with an event that fires only when editing ends through an Enter or Submit key
 * press. Text changes are found by comparing the text with a saved copy every frame.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Assets.AR_RPG.Scripts.Chat
{
    public class InputFieldPressEnter : TMP_InputField

    {
        [Serializable]
        public class EventPressEnter : UnityEvent<string>
        {
        }

        public Action OnSelectAction;
        public Action OnDeselectAction;
        public Action OnChange;


        public Action<string> OnEndEdit;
        public EventPressEnter OnPressEnter;



        public override void OnSubmit(BaseEventData eventData)
        {
            Debug.Log("OnSubmit");
            base.OnSubmit(eventData);
        }

        string currentString;

        protected override void Start()
        {
            onEndEdit.AddListener((string str) =>
            {
                // End-edit also fires when the field loses focus. This key check for the current
                // frame keeps OnPressEnter to Enter, keypad Enter or the Submit button. It passes
                // the field's current text.
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) ||
                    Input.GetButtonDown("Submit"))
                {
                    if (OnPressEnter != null) OnPressEnter.Invoke(text);
                }
            });

            // Starts empty, so a field that already holds text raises OnChange on its first
            // Update.
            currentString = string.Empty;
            base.Start();
        }

        void Update()
        {
            if (currentString != text)
            {
                currentString = text;
                LanchAction(OnChange);
            }
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            LanchAction(OnSelectAction);
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            LanchAction(OnDeselectAction);
        }

        /// <summary>
        /// Runs the action only when it is non-null.
        /// </summary>
        private void LanchAction(Action action)
        {
            if (action != null)
            {
                action();
            }
        }
    }
}
