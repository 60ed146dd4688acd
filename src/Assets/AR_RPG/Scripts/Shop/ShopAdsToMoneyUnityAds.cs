/*
 * Plays a rewarded ad through UnityAds for a placement and credits gold through the server.
 * ShowAds first checks isReady and shows a localized message if no ad is available. A finished ad
 * sends SendViewedAds with the stored placement id, and a successful reply shows the gold
 * received. A skipped or failed ad only shows a message. No event is raised for callers.
 */
using Assets.AR_RPG.Scripts.Ads;
using System;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Shop
{
    public class ShopAdsToMoneyUnityAds : MonoBehaviour
    {
        public UnityAds unityAds;
        public Network.NetworkCommands network;
        public Map3d.Windows.ModalQuestionWindow modalWindow;
        private string placementId;

        public void ShowAds(string placementId)
        {
            this.placementId = placementId;

            // When not ready, placementId is still stored, but no ad handler is installed.
            if (unityAds.isReady)
            {
                unityAds.OnShowResult = OnShowResult;
                unityAds.ShowRewardedAd(false);
            }
            else
            {
                ShowMessageWindow(Localization.Localization.GetCommon("ads_not_redy"));
                Debug.Log("ShowAds not ready.");
            }
        }

        public void ShowMessageWindow(string text, System.Action OnClose = null)

        {
            modalWindow.ShowMessageWindow(text, () =>
            {
                if (OnClose != null) { OnClose(); }
                modalWindow.Hide();
            });
        }

        void FinishedShowAds()
        {
            // A reply with any error other than NoError shows nothing.
            network.SendViewedAds(placementId, (NetworkApi.Scripts.Api.Commands.Game.ViewedAds.Reply reply) =>
            {
                if (reply.error == (byte)NetworkAnswerErrorType.NoError)
                {
                    // The gold count is appended after a space: localized text "X" with reply.gold
                    // 50 gives "X 50".
                    string message = string.Format(Localization.Localization.GetCommon("you_get_gold_count") + " {0}", reply.gold);
                    ShowMessageWindow(message);
                }
            });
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
