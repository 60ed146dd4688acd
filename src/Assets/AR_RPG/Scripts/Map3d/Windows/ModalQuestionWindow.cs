/*
 * Shows a modal text box with either a left/right button pair or a single center button, and
 * scales its window up on show and down before a press is handled. Callers assign the OnPress
 * delegates and call Show, or use ShowMessageWindow and ShowReplyErrorWindow, which assign the
 * delegates themselves. Button events go through OnPressButton, which starts the hide scale and
 * calls the delegate for the pressed index only after the scale finishes. The isAnimated flag is
 * shared by the press handler and the animations so that presses during a hide are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using Assets.NetworkApi.Scripts.Api.Scripts;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Utils;
using System.Collections.Generic;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class ModalQuestionWindow : MonoBehaviour
    {
        /// <summary>
        /// Callbacks that OnPressButton runs after the hide animation: index 0 runs OnPressLeft, 1
        /// runs OnPressRight, 2 runs OnPressCenter and 3 runs OnPressClose; unassigned ones are
        /// skipped.
        /// </summary>
        public System.Action OnPressClose;
        public System.Action OnPressLeft;
        public System.Action OnPressCenter;
        public System.Action OnPressRight;

        public Text textMessage;
        public Text textLeftButton;
        public Text textRightButton;
        public Text textCenterButton;
        public Transform buttonLeftButton;
        public Transform buttonRightButton;
        public Transform buttonCenterButton;
        public CanvasScaler canvasScaler;

        public Transform root;
        public Transform windowRoot; // нужно чтоб всплывала анимация
        public RectTransform contentScrollerRoot;
        public RectTransform backgroundSize;

        public float minSizeBackground;
        public float minSizeBottomAndTopWindow;

        /// <summary>
        /// True from a button press until its hide animation ends, and blocks further presses
        /// meanwhile; AnimationShow also clears it.
        /// </summary>
        protected bool isAnimated;

        public bool isShow()
        {
            return (root.gameObject.activeSelf);
        }

        /// <summary>
        /// A nonzero code replaces the text with the localized error for that code. Otherwise
        /// details is used, falling back to message when details is null or empty; for example,
        /// code 0 with empty details shows message.
        /// </summary>
        public void ShowReplyErrorWindow(BaseReply reply, System.Action OnClose = null)
        {
            UnityAnalytics.SendDictionaryEvent("error_window", new Dictionary<string, object> { { "code", reply.code } });
            Sound.PlayUssuccessfulActionSound();

            string message = reply.details;
            if (string.IsNullOrEmpty(message))
                message = reply.message;

            if (reply.code != 0)
                message = Localization.Localization.GetErrorByNumber(reply.code);

            ShowMessageWindow(message, OnClose);
        }

        /// <summary>
        /// Close and Center share one action that hides the window at once, without animation, and
        /// then calls OnClose; the side labels are cleared because only the center button is shown.
        /// </summary>
        public virtual void ShowMessageWindow(string message, System.Action OnClose = null)
        {
            OnPressClose
              = OnPressCenter
              = new System.Action(delegate
                  {
                      Hide();
                      if (OnClose != null)
                          OnClose();
                  }
                 );
            
            Show(message, false);

            SetTextButtons(string.Empty, string.Empty
                   ,Localization.Localization.Get("Close", false)
                   );
        }

        /// <summary>
        /// Stopping all coroutines cancels any hide still running, so its press callback never
        /// fires, and isAnimated is cleared so the buttons respond again.
        /// </summary>
        void AnimationShow(System.Action OnEnd = null)
        {
            StopAllCoroutines();
            isAnimated = false;
            windowRoot.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            StartCoroutine(ShowWindow(windowRoot.transform, 1.0f, 0.2f, OnEnd));
        }

        protected void AnimationHide(System.Action OnEnd = null)
        {
            StopAllCoroutines();

            windowRoot.transform.localScale = new Vector3(1, 1, 1);
            StartCoroutine(ShowWindow(windowRoot.transform, 0.001f, 0.2f, OnEnd));
        }

        /// <summary>
        /// Moves scaleObj toward (scaleTo, scaleTo, 1) at constant speed in unscaled time, so it
        /// also runs while Time.timeScale is 0. Speed is the starting x/y distance divided by time;
        /// for example, from 0.1 to 1 over 0.2 s gives 1.273 / 0.2 ≈ 6.36 per second. Distance is
        /// measured before each step, so OnEnd runs one frame after the target is reached, or at
        /// once if the start already matches in x and y.
        /// </summary>
        public IEnumerator ShowWindow(Transform scaleObj, float scaleTo, float time, System.Action OnEnd = null)
        {
            Vector3 vScaleTo = new Vector3(scaleTo, scaleTo, 1.0f);
            float distance = Vector2.Distance(vScaleTo, scaleObj.localScale);

            float speedScale = distance / time;
            while(distance > 0)
            {
                distance = Vector3.Distance(vScaleTo, scaleObj.localScale);
                Vector3 scale = Vector3.MoveTowards(scaleObj.localScale, vScaleTo, speedScale * Time.unscaledDeltaTime);
                scaleObj.localScale = scale;

                yield return null;
            }
            if (OnEnd != null)
                OnEnd();
        }

        public void Show(string message, bool isTwoButtons)
        {
            textMessage.text = message;

            if (root != null)
            {
                root.gameObject.SetActive(true);
            }
            UpdateBackgroundSize();
            AnimationShow();
            HideAllButtons();
            if (isTwoButtons)
            {
                buttonLeftButton.gameObject.SetActive(true);
                buttonRightButton.gameObject.SetActive(true);
            }
            else
                buttonCenterButton.gameObject.SetActive(true);
        }

        public void HideAllButtons()
        {
            buttonLeftButton.gameObject.SetActive(false);
            buttonRightButton.gameObject.SetActive(false);
            buttonCenterButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// The flag is set after AnimationHide starts, which works because the hide begins at scale
        /// 1 and so yields at least one frame before its callback clears the flag. The root stays
        /// active; the delegate that runs decides whether to call Hide.
        /// </summary>
        public virtual void OnPressButton(int index)
        {
            if (isAnimated)
                return;

            AnimationHide(() => 
                { 
                    isAnimated = false;
                    switch (index)
                    {
                        case 0: LanchAction(OnPressLeft);    break;
                        case 1: LanchAction(OnPressRight);   break;
                        case 2: LanchAction(OnPressCenter);  break;
                        case 3: LanchAction(OnPressClose);   break;
                    }
                });
            isAnimated = true;
        }

        /// <summary>
        /// Background height is the text's preferred height plus minSizeBackground, capped at the
        /// reference height minus minSizeBottomAndTopWindow; the scroller content always gets the
        /// full text height, so long text scrolls. Example: reference height 1920 and margin 400
        /// give a cap of 1520; with minSizeBackground 200, text of 500 gives 700, while text of
        /// 1400 exceeds 1320 and gives 1520.
        /// </summary>
        public void UpdateBackgroundSize()
        {
            if (textMessage != null && backgroundSize != null)
            {
                float height = canvasScaler.referenceResolution.y - minSizeBottomAndTopWindow;
                float heightText = LayoutUtility.GetPreferredHeight(textMessage.rectTransform);

                // обновление вмодального окна только когда надо
                if (Math.Abs(backgroundSize.sizeDelta.y - heightText) > 0.01f)
                {
                    if (heightText > (height - minSizeBackground))
                    {
                        backgroundSize.sizeDelta = new Vector2(backgroundSize.sizeDelta.x, height);
                    }
                    else
                    {
                        backgroundSize.sizeDelta = new Vector2(backgroundSize.sizeDelta.x, heightText + minSizeBackground);
                    }

                    contentScrollerRoot.sizeDelta = new Vector2(contentScrollerRoot.sizeDelta.x, heightText);
                }
            }
        }

        protected void LanchAction(System.Action OnAction)
        {
            if (OnAction != null)
                OnAction();
        }

        public void SetText(string text)
        {
            textMessage.text = text;

            UpdateBackgroundSize();
        }

        public void SetTextButtons(string left, string right, string center)
        {
            textLeftButton.text = left;
            textRightButton.text = right;
            textCenterButton.text = center;
        }

        public void Hide()
        {
            if (root != null)
            {
                root.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Refits every frame, so text that is set directly or laid out later still sizes the
        /// background.
        /// </summary>
        void Update()
        {
            UpdateBackgroundSize();
        }
    }
}
