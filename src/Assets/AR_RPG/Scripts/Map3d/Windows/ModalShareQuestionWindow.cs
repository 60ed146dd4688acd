/*
 * Adds a share button to the question window, toggled by ShowShareButton and HideShareButton;
 * ShowMessageWindow hides the button before the base dialog opens, so callers must show it again
 * afterward if they want it.
 */
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class ModalShareQuestionWindow : ModalQuestionWindow
    {
        public Transform shareButton;

        public override void ShowMessageWindow(string message, Action OnClose = null)
        {
            HideShareButton();
            base.ShowMessageWindow(message, OnClose);
        }

        public void ShowShareButton()
        {
            shareButton.gameObject.SetActive(true);
        }

        public void HideShareButton()
        {
            shareButton.gameObject.SetActive(false);
        }

        public void OnPressShareButtnon()
        {

        }
    }
}
