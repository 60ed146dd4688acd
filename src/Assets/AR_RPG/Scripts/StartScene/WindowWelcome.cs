/*
 * ShowWindow replaces the welcome modal's OnPressCenter with a handler that hides it and raises
 * OnClose, so only the latest caller is notified. ModalWindowWelcome runs that handler after its
 * hide animation. The three press handlers open the agreement, privacy and rules pages in the web
 * view.
 */
using System;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.StartScene
{
    public class WindowWelcome : MonoBehaviour
    {
        public ModalWindowWelcome modalWindowWelcome;
        public WebViewWindow webViewWindow;

        public void ShowWindow(Action OnClose)
        {
            modalWindowWelcome.OnPressCenter = () =>
            {
                modalWindowWelcome.Hide();
                if (OnClose != null)
                {
                    OnClose();
                }
            };
            modalWindowWelcome.Show();
        }

        public void OnPressTermsOfUse()
        {
            webViewWindow.StartShowWebPage(GlobalApiValues.agreementUrl);
        }

        public void OnPressPrivacyPolicy()
        {
            webViewWindow.StartShowWebPage(GlobalApiValues.privacyUrl);
        }

        public void OnPressRules()
        {
            webViewWindow.StartShowWebPage(GlobalApiValues.rulesUrl);
        }
    }
}
