/*
 * A tutorial dialog box with a message and one button. Show sets the message, activates the root
 * and button holders, and grows windowRoot from scale 0.1 to 1 over about 0.2 seconds. PressButton
 * forwards the button press to OnPressCenter, and Hide deactivates root at once, without an
 * animation.
 */
using System;
using System.Collections;
using Assets.AR_RPG.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Tutorial
{
    public class ModalTraiingWindow : MonoBehaviour
    {
        /// <summary>
        /// In window text.
        /// </summary>
        public Text textInWindow;
        public Text textButton;

        public Transform buttonRoot;
        public Transform root;
        public Transform windowRoot;

        public Action OnPressCenter;

        public void SetText(string text)
        {
            textInWindow.text = text;
        }

        public void PressButton()
        {
            if (OnPressCenter != null) OnPressCenter();
        }

        /// <summary>
        /// Показывает сообщение пользователю.
        /// </summary>
        public void Show(string message)
        {
            textInWindow.text = message;
            // root is optional here, while buttonRoot and windowRoot are used without a null
            // check.
            if (root != null) root.gameObject.SetActive(true);
            buttonRoot.gameObject.SetActive(true);
            AnimationShow();
        }

        private void AnimationShow(Action OnEnd = null)
        {
            // Stopping running coroutines first keeps two scale animations from acting on the same
            // transform at once.
            StopAllCoroutines();
            windowRoot.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            StartCoroutine(ShowWindow(windowRoot.transform, 1, 0.2f, OnEnd));
        }

        private void AnimationHide(Action OnEnd = null)
        {
            StopAllCoroutines();
            windowRoot.transform.localScale = new Vector3(1, 1, 1);
            StartCoroutine(ShowWindow(windowRoot.transform, 0.001f, 0.2f, OnEnd));
        }

        public IEnumerator ShowWindow(Transform scaleObj, float scaleTo, float time, Action OnEnd = null)
        {
            Vector3 vScaleTo = new Vector3(scaleTo, scaleTo, 1);
            float distance = Vector2.Distance(vScaleTo, scaleObj.localScale);
            // The constant speed is chosen so the whole gap closes in about time seconds. From 0.1
            // to 1 on x and y the gap is about 1.27, so the speed is about 6.4 per second.
            float speedScale = distance / time;

            while (distance > 0)
            {
                distance = Vector3.Distance(vScaleTo, scaleObj.localScale);
                // Unscaled time keeps the animation running when Time.timeScale is 0.
                Vector3 scale = Vector3.MoveTowards(scaleObj.localScale, vScaleTo, speedScale * Time.unscaledDeltaTime);
                scaleObj.localScale = scale;
                yield return null;
            }
            // Forces a layout rebuild so the final size is applied before OnEnd runs.
            Canvas.ForceUpdateCanvases();
            if (OnEnd != null) OnEnd();
        }

        public void HideAllButtons()
        {
            buttonRoot.gameObject.SetActive(false);
        }

        public void Hide()
        {
            if (root != null) root.gameObject.SetActive(false);
        }

        public void SetTextButtons(string buttonText)
        {
            textButton.text = buttonText;
            Canvas.ForceUpdateCanvases();
        }
    }
}
