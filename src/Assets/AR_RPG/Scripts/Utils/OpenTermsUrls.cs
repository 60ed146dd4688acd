/*
 * Button handlers that open the terms of use, privacy policy and rules pages, whose addresses are
 * held in GlobalApiValues, through Application.OpenURL.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.GameInformation;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class OpenTermsUrls:MonoBehaviour
    {
        public void OnPressTermsOfUse()
        {
            Open(GlobalApiValues.agreementUrl);
        }

        public void OnPressPrivacyPolicy()
        {
            Open(GlobalApiValues.privacyUrl);
        }

        public void OnPressRules()
        {
            Open(GlobalApiValues.rulesUrl);
        }

        public void Open(string url)
        {
            Application.OpenURL(url);
        }
    }
}
