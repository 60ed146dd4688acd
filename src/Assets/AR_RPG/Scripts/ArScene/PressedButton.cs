/*
 * Turns the UI button into a press-and-hold control. It reports the start and end of a press
 * through callbacks and tracks isPress. It plays its own click sound on press, and disables the
 * attached ButtonSound component in Start so that component does not also play.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.ArScene
{
    public class PressedButton : Button
    {
        public bool isPress { get; private set; }

        public Action OnStartPress;
        public Action OnEndPress;

        protected override void Start()
        {
            var buttonSound = this.GetComponent<ButtonSound>();
            buttonSound.enabled = false;
            base.Start();
        }
        public override void OnPointerDown(PointerEventData eventData)
        {
            // A press cannot start while the button is non-interactable.
            if (interactable == false)
            {
                return;
            }

            // The start callback runs before isPress is set, so handlers still read isPress as
            // false.
            OnStartPress?.Invoke();
            isPress = true;
            base.OnPointerDown(eventData);
            OnPressButton();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            // A release is ignored only when the button is non-interactable and not pressed, so a
            // press that began while interactable still ends after the button is disabled.
            if (interactable == false && isPress == false)
            {
                return;
            }

            OnEndPress?.Invoke();
            isPress = false;
            base.OnPointerUp(eventData);
        }

        private void OnPressButton()
        {
            Sfx.Sound.PlayButtonClick();
        }
    }
}
