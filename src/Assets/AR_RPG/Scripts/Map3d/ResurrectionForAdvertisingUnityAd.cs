/*
 * Runs the resurrection-for-ad flow on a shared ModalQuestionWindow instead of a dedicated window.
 * Start applies the same automatic rule as the other resurrection component, but Awake is empty,
 * so this component never increments deadCounter and only reads it. Every opening requires a
 * loaded character whose is_dead stat is true, with no editor exception. The center button hides
 * the modal and plays a rewarded ad if adImpl reports ready; otherwise it shows an error message.
 * A Finished ad is reported to the server as "resurrect", only an error-free reply calls
 * OnEventAfterAds, and Skipped or Failed results show a localized message.
 */
using System;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Network;
using Assets.AR_RPG.Scripts.Utils;
using static Assets.NetworkApi.Scripts.Api.Commands.Game.ViewedAds;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.AR_RPG.Scripts.Map3d
{
    public class ResurrectionForAdvertisingUnityAd : MonoBehaviour {
        public IAdImpl adImpl;
        public NetworkCommands network;
        public ModalQuestionWindow modalWindow;
        public Action OnEventAfterAds;

        public LString textFirstDeadL;
        public LString textPressAvatarL;

        private void Awake() {

        }

        private void Start() {
            // Example: with countShowAdWindow at 4, deadCounter values 1, 4 and 8 open the window,
            // and 2, 3 and 5 do not. The flag is saved as false first, so later Starts show
            // nothing automatically while it stays false.
            if (AR_RPG.Scripts.SavePrefs.SavedSettings.isShowdAutoWindowAd) {
                if (AR_RPG.Scripts.SavePrefs.SavedSettings.deadCounter == 1) {
                    AR_RPG.Scripts.SavePrefs.SavedSettings.isShowdAutoWindowAd = false;
                    Assets.AR_RPG.Scripts.SavePrefs.SaveInPlayerPref<Assets.AR_RPG.Scripts.SavePrefs.SavedSettings>.Save(false);
                    OnResurrection(true);
                }
                else if (AR_RPG.Scripts.SavePrefs.SavedSettings.deadCounter > 1 && AR_RPG.Scripts.SavePrefs.SavedSettings.deadCounter % GlobalValues.countShowAdWindow == 0) {
                    AR_RPG.Scripts.SavePrefs.SavedSettings.isShowdAutoWindowAd = false;
                    Assets.AR_RPG.Scripts.SavePrefs.SaveInPlayerPref<Assets.AR_RPG.Scripts.SavePrefs.SavedSettings>.Save(false);
                    OnResurrection(true);
                }
            }
        }

        public void OnStartResurrection() {
            OnResurrection(false);
        }

        /// <summary>
        /// Returns without showing anything when no character info is loaded, or when is_dead is
        /// missing or false.
        /// </summary>
        private void OnResurrection(bool showFirstAdText) {
            CharInfo charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
            if (charInfo == null) {
                return;
            }

            bool? isDeadValue = charInfo.stats.GetBool("is_dead");
            if (isDeadValue != null && (bool)isDeadValue) {
                UnityAnalytics.SendStringEvent("show_resurrection_window");
                modalWindow.Show(GetTextWindow(showFirstAdText), false);
                // Only the center button receives a label, and it is wired to ShowAdsVideo below.
                modalWindow.SetTextButtons(string.Empty, string.Empty, Localization.Localization.GetCommon("advertising"));

                // Handlers are reassigned on each opening, so a repeat call replaces the previous
                // ones.
                Action OnClose = () => {
                    modalWindow.Hide();
                };
                modalWindow.OnPressClose = OnClose;
                modalWindow.OnPressCenter = ShowAdsVideo;
                
                
            }
        }
        public string GetTextWindow(bool isShowFirstDeadText) {
            if (isShowFirstDeadText) {
                return textFirstDeadL;
            }
            return textPressAvatarL;
        }

        /// <summary>
        /// Reuses the same modal: the caller's optional callback runs first, then the modal is
        /// hidden, whatever the message was.
        /// </summary>
        public void ShowMessageWindow(string text, Action OnClose = null) {
            modalWindow.ShowMessageWindow(text, () => {
                if (OnClose != null) {
                    OnClose();
                }
                modalWindow.Hide();
            });
        }
        private void ShowAdsVideo() {
            modalWindow.Hide();
            // The readiness check comes after hiding the modal, so the error message replaces the
            // resurrection prompt in the same window.
            if (adImpl.isReady){
                UnityAnalytics.SendStringEvent("show_ads_video_in_resurrection");
                // OnShowResult is assigned before the ad starts, so the outcome arrives here.
                adImpl.OnShowResult = OnShowResult;
                adImpl.ShowRewardedAd(true);    
            }
            else{
                  Assets.AR_RPG.Scripts.Utils.UnityAnalytics.SendStringEvent("error_ads_video_in_resurrection");
                  this.ShowMessageWindow(Localization.Localization.GetCommon("error_advertising"));
                  
                  Debug.Log("ShowAds not ready.");
            }
        }
       
       

        private void FinishedShowAds() {
            // Any non-zero reply error drops the callback without a message.
            this.network.SendViewedAds("resurrect", (Reply reply) => {
                if (reply.error == 0) {
                    if (this.OnEventAfterAds != null) {
                        this.OnEventAfterAds();
                    }
                }
            }, true);
        }

        /// <summary>
        /// Only Finished leads to the reward; the other two outcomes explain the failure to the
        /// player through ShowMessageWindow.
        /// </summary>
        private void OnShowResult(IAdImpl.AdsResult adsResult) {
            switch (adsResult) {
                case IAdImpl.AdsResult.Finished:
                    // Reward the user for watching the ad to completion.
                    this.FinishedShowAds();
                    Debug.Log("The ad was successfully shown.");
                    break;
                case IAdImpl.AdsResult.Skipped:
                    // Do not reward the user for skipping the ad.
                    this.ShowMessageWindow(Localization.Localization.GetCommon("ads_interrupted"));
                    
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case IAdImpl.AdsResult.Failed:
                    this.ShowMessageWindow(Localization.Localization.GetCommon("error_viewing_ads"));
                    Debug.LogError("The ad failed to be shown.");
                    
                    break;
            }
        }

    }
}
