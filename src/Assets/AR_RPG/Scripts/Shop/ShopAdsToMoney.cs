/*
 * Shows a rewarded ad for a placement and reports completion through OnEndShowAds with that
 * placement id. In the editor no ad is played and completion is reported at once. On a device the
 * result arrives through IAdImpl.OnShowResult. A skipped or failed ad shows a localized message in
 * modalWindow instead, and OnEndShowAds is not raised. The placement id is held in a single field,
 * so a second ShowAds before the result overwrites it.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopAdsToMoney : MonoBehaviour
    {
        public IAdImpl adImpl;
        public ResurrectionForAdvertisingWindow resurrectionWindow;
        public Localization.LString stringInWindow;
        public Network.NetworkCommands network;
        public Map3d.Windows.ModalQuestionWindow modalWindow;

        /// <summary>
        /// Raised only for a finished ad or in the editor.
        /// </summary>
        public System.Action<string> OnEndShowAds;

        private string placementId;

        public void ShowAds(string placementId)
        {
            this.placementId = placementId;
            ShowAdsVideo();
        }
           
        public string GetTextWindow()
        {
            // Relies on LString converting implicitly to string.
            return stringInWindow;
        }

        void ShowAdsVideo()
        {
            if (Application.isEditor)
            {
                FinishedShowAds();
            }
            else
            {
                // Assigning the handler replaces any earlier OnShowResult before the ad starts.
                adImpl.OnShowResult = OnShowResult;
                adImpl.ShowRewardedAd(false);
            }
        }

        public void ShowMessageWindow(string text, System.Action OnClose = null)

        {
            // When the message is closed, the caller's OnClose runs first, then the window hides.
            modalWindow.ShowMessageWindow(text, () =>
            {
                if (OnClose != null) { OnClose(); }
                modalWindow.Hide();
            });
        }

        void FinishedShowAds()
        {
            if (OnEndShowAds != null)
            {
                OnEndShowAds(placementId);
            }
        }

        private void OnShowResult(IAdImpl.AdsResult adsResult)
        {
            // Result values other than these three are ignored.
            switch (adsResult)
            {
                case IAdImpl.AdsResult.Finished:
                    FinishedShowAds();
                    Debug.Log("The ad was successfully shown.");
                    break;
                case IAdImpl.AdsResult.Skipped:
                    ShowMessageWindow(Localization.Localization.GetCommon("ads_skipped"));
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case IAdImpl.AdsResult.Failed:
                    ShowMessageWindow(Localization.Localization.GetCommon("error_viewing_ads"));
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
        }
    }
}
