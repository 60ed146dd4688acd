/*
 * Offers a dead player a resurrection in exchange for watching a rewarded video ad. Awake counts
 * each time the component wakes as a death and saves the count. Start may then open the window
 * automatically on the first death or on multiples of GlobalValues.countShowAdWindow, while
 * OnStartResurrection opens it on demand. Pressing the ad button hides the window and plays the ad
 * through adImpl. Only a Finished result reports the viewing to the server as "resurrect", and
 * only an error-free reply invokes OnEventAfterAds.
 */
using System;
using UnityEngine;
using Assets.AR_RPG.Scripts.Localization;
using Assets.AR_RPG.Scripts.Map3d.Windows;
using Assets.AR_RPG.Scripts.Sfx;
using Assets.AR_RPG.Scripts.Tutorial;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine.UI;
using static Assets.NetworkApi.Scripts.Api.Commands.Game.ViewedAds;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Network;

namespace Assets.AR_RPG.Scripts.Map3d
{
	public class ResurrectionForAdvertising : MonoBehaviour {
		public IAdImpl adImpl;
		public NetworkCommands network;
		public ResurrectionForAdvertisingWindow resurrectionWindow;
		/// <summary>
		/// Invoked only after the server accepts the viewed-ad report; if it is left null, a
		/// successful resurrection triggers nothing here.
		/// </summary>
		public Action OnEventAfterAds;

		public LString textFirstDeadL;
		public LString textPressAvatarL;

		private void Awake() {
			// Awake runs before Start, so the automatic check below already sees this death, and
			// saving right away keeps the count in player prefs.
			Assets.AR_RPG.Scripts.SavePrefs.SavedSettings.deadCounter++;
			Assets.AR_RPG.Scripts.SavePrefs.SaveInPlayerPref<Assets.AR_RPG.Scripts.SavePrefs.SavedSettings>.Save(false);
		
		}
		private void Start() {
			// Automatic display needs the flag set, and the flag is cleared and saved before the
			// window opens, so Start shows nothing more while it stays false. Example: if
			// countShowAdWindow were 3, counts 1, 3 and 6 qualify and 2, 4 and 5 do not.
			if(AR_RPG.Scripts.SavePrefs.SavedSettings.isShowdAutoWindowAd){
				if(AR_RPG.Scripts.SavePrefs.SavedSettings.deadCounter == 1){
					AR_RPG.Scripts.SavePrefs.SavedSettings.isShowdAutoWindowAd = false;
					Assets.AR_RPG.Scripts.SavePrefs.SaveInPlayerPref<Assets.AR_RPG.Scripts.SavePrefs.SavedSettings>.Save(false);
					OnResurrection(true);
				}
				else if(AR_RPG.Scripts.SavePrefs.SavedSettings.deadCounter>1 && AR_RPG.Scripts.SavePrefs.SavedSettings.deadCounter%GlobalValues.countShowAdWindow==0){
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
		/// In the editor the window opens unconditionally; on devices it opens only for a dead
		/// character.
		/// </summary>
		private void OnResurrection(bool showFirstAdText) {
			if (Application.isEditor) {
				OnResurrectionInEditor(showFirstAdText);
			} else {
				OnResurrectionInMobile(showFirstAdText);
			}
		}

		private void OnResurrectionInEditor(bool showFirstAdText) {
			resurrectionWindow.Show();
			resurrectionWindow.SetTextWindow(GetTextWindow(showFirstAdText));

			// Handlers are reassigned on every opening, replacing any earlier ones rather than
			// stacking them.
			resurrectionWindow.OnPressShowAds = () => {
				ShowAdsVideo();
			};
			resurrectionWindow.OnCloseEvent = () => {
				this.resurrectionWindow.Hide();
			};
		}

		private void OnResurrectionInMobile(bool showFirstAdText) {
			CharInfo charInfo = GlobalGameInfo.currentPlayerCharacterInfo;
			if (charInfo == null) {
				return;
			}

			// A missing is_dead stat (null) is treated as alive, and nothing is shown.
			bool? isDeadValue = charInfo.stats.GetBool("is_dead");
			if (isDeadValue != null && (bool)isDeadValue) {
				UnityAnalytics.SendStringEvent("show_resurrection_window");
				resurrectionWindow.Show();
				resurrectionWindow.SetTextWindow(GetTextWindow(showFirstAdText));

				resurrectionWindow.OnPressShowAds = () => {
					ShowAdsVideo();
				};
				resurrectionWindow.OnCloseEvent = () => {
					this.resurrectionWindow.Hide();
				};
			}
		}
		/// <summary>
		/// The LString fields are returned through their implicit conversion to string.
		/// </summary>
		public string GetTextWindow(bool isShowFirstDeadText){
			if(isShowFirstDeadText){
				return textFirstDeadL;
			}
			return textPressAvatarL;
		}
		private void ShowAdsVideo() {
			this.resurrectionWindow.Hide();
			UnityAnalytics.SendStringEvent("show_ads_video_in_resurrection");
			// The result callback is assigned before the ad starts, so the outcome reaches
			// OnShowResult.
			adImpl.OnShowResult = OnShowResult;
			adImpl.ShowRewardedAd(true);
		}

		private void FinishedShowAds() {
			// Reply error 0 means success; any other error skips OnEventAfterAds without a
			// message.
			this.network.SendViewedAds("resurrect", (Reply reply) => {
				if (reply.error == 0) {
					if (this.OnEventAfterAds != null) {
						this.OnEventAfterAds();
					}
				}
			}, true);
		}

		/// <summary>
		/// Only Finished grants the reward; Skipped and Failed just log.
		/// </summary>
		private void OnShowResult(IAdImpl.AdsResult adsResult) 
		{
			switch (adsResult)
			{
				case IAdImpl.AdsResult.Finished:
                    // Reward the user for watching the ad to completion.
                    this.FinishedShowAds();
                    Debug.Log("The ad was successfully shown.");
					break;
				case IAdImpl.AdsResult.Skipped:
					// Do not reward the user for skipping the ad.
					Debug.Log("The ad was skipped before reaching the end.");
					break;
				case IAdImpl.AdsResult.Failed:
					Debug.LogError("The ad failed to be shown.");
					break;
			}
		}

	}
}
