/*
 * Shows a modal with textLimit and a single centre button captioned with the common "get" text;
 * dismissing it hides the modal and raises OnCloseButton.
 */
using System;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class WindowLimitOnArea:MonoBehaviour
    {
        [TextArea(1,3)]
        public string textLimit;
        public ModalQuestionWindow modalWindow;
        public Action OnCloseButton;

        public void ShowWindow()
        {
            Action OnEnd = () =>
            {
                modalWindow.Hide();
                if (OnCloseButton != null)
                {
                    OnCloseButton();
                }
            };
            // The centre and close buttons share one handler, so either way of dismissing the
            // modal reports the close.
            modalWindow.OnPressCenter = OnEnd;
            modalWindow.OnPressClose = OnEnd;
            modalWindow.Show(textLimit, false);
            modalWindow.SetTextButtons(string.Empty,string.Empty,Localization.Localization.GetCommon("get"));
        }
    }
}
