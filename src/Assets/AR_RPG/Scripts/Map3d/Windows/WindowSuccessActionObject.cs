/*
 * Routes action results to two windows: messages, errors and capture results go to the shared
 * question window, and cache results go to the cache window.
 */
using System;
using Assets.AR_RPG.Scripts.Localization;
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using Assets.NetworkApi.Scripts.Api.Scripts;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d.Windows
{
    public class WindowSuccessActionObject : MonoBehaviour
    {
        public ModalQuestionWindow modalQuestionWindow;
        public WindowCacheSuccess windowCacheSuccess;

        /// <summary>
        /// Unlike ModalQuestionWindow.ShowMessageWindow, this sets only the center action, runs
        /// OnClose before hiding, and labels the button with the common close text; OnPressClose
        /// keeps its previous value.
        /// </summary>
        public void ShowWindowMessage(string text, Action OnClose = null)
        {
            modalQuestionWindow.Show(text, false);

            modalQuestionWindow.OnPressCenter = delegate ()
            {
                if (OnClose != null)
                    OnClose();

                modalQuestionWindow.Hide();
            };

            modalQuestionWindow.SetTextButtons(string.Empty, string.Empty, Localization.Localization.GetCommon("close"));
        }

        public void ShowReplyErrorWindow(BaseReply reply, Action OnClose = null)
        {
            modalQuestionWindow.ShowReplyErrorWindow(reply, OnClose);
        }

        public void ShowCacheSuccess(Assets.NetworkApi.Scripts.Api.Commands.Game.CleanOut.Reply reply, System.Action OnClose = null)
        {
            windowCacheSuccess.ShowCacheSuccess(reply);
        }

        /// <summary>
        /// Builds the text as the localized success line followed by one localized thing name per
        /// line; a null or empty list gives only the first line, and two items give three lines.
        /// </summary>
        public void ShowCaptureSuccess(ItemThing[] items, System.Action OnClose = null)
        {
            string message = Localization.Localization.Get("CaptureSuccess", false);
            message += "\n";
            if (items != null && items.Length > 0)
            {
                foreach(ItemThing thing in items)
                {
                    message += Localization.Localization.GetThingName(thing.itemId) + "\n";
                }
            }

            modalQuestionWindow.ShowMessageWindow(message, OnClose);
        }
    }
}
