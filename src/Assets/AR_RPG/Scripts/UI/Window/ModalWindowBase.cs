/*
 * Base for modal windows. Show activates the input-blocking layer and the window root, then plays
 * animationShowHide forward; Hide, when the window is shown, blocks input again and plays the
 * animation in reverse. After showing, the completion callback unblocks input and raises
 * OnEndAnimationShow. After hiding, it deactivates rootAll and raises the close and hide events.
 * IsShow reads rootAll's own active flag.
 */
using System;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.UI.Window
{
    public class ModalWindowBase : MonoBehaviour
    {
        /// <summary>
        /// Изображение которое занимает все поле, активное во время закрытия окна, и не позволяет взаимодействовать с
        /// полем.
        /// </summary>
        public BlockingInputLayer blockingInputLayer;

        public Transform rootWindow, rootAll;
        /// <summary>
        /// ModalWindowImageBase assigns OnEndAnimationShow outright, which replaces any earlier
        /// handler.
        /// </summary>
        public Action OnCloseEvent, OnEndAnimationShow, OnEndAnimationHide;

        public AnimationToTimeMassive animationShowHide;

        public bool IsShow()
        {
            if (rootAll != null)
            {
                return rootAll.gameObject.activeSelf;
            }

            return false;
        }

        public virtual void OnPressClose()
        {
            Hide();
        }

        public virtual void Show()
        {
            // Input stays blocked until the show animation finishes, so the window cannot be used
            // mid-animation.
            blockingInputLayer.gameObject.SetActive(true);
            rootAll.gameObject.SetActive(true);
            ShowAnimation();
        }

        public virtual void Hide()
        {
            // A window that is not shown has nothing to hide, and its close events must not fire
            // again (OnClose handlers that call Hide would loop).
            if (!IsShow())
                return;
            blockingInputLayer.gameObject.SetActive(true);
            HideAnimation();
        }

        private void ShowAnimation()
        {
            if (animationShowHide != null)
            {
                StartCoroutine(CoroutinesHalpers.WaitCoroutine(this, animationShowHide.PlayToTime(0.2f, null),
                    (_) =>
                    {
                        blockingInputLayer.gameObject.SetActive(false);
                        OnEndAnimationShow?.Invoke();
                    }));
            }
        }

        private void HideAnimation()
        {
            if (animationShowHide != null)
            {
                StartCoroutine(CoroutinesHalpers.WaitCoroutine(this, animationShowHide.PlayToTime(0.2f, null, true),
                    (_) =>
                    {
                        // rootAll is deactivated before the events fire, so handlers already see
                        // IsShow as false.
                        rootAll.gameObject.SetActive(false);
                        OnCloseEvent?.Invoke();
                        OnEndAnimationHide?.Invoke();
                        ImageDowloader.StartClearCacheIfMax();
                    }));
            }
        }
    }
}
