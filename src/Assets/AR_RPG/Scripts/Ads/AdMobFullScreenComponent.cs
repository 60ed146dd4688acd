/*
 * Drives the single shared Google Mobile Ads rewarded-video instance and turns its events into an
 * AdsResult. ShowRewardedAd either shows an already loaded ad, or requests one and polls for up to
 * seven seconds behind a wait indicator. When the poll ends, it shows the ad or reports Failed.
 * adMobResult starts each attempt as Skipped, becomes Finished when the reward event fires, and is
 * passed on when the ad closes. SDK handlers are attached in OnEnable and detached in OnDisable,
 * and a static flag keeps SDK initialization to one call.
 */
using UnityEngine;
using System;
using System.Collections;
using Assets.AR_RPG.Scripts.Ads;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Utils;
using GoogleMobileAds.Api;

namespace Assets.AR_RPG.Scripts.Ads
{
    /// <summary>
    /// Rewarded video through Google Mobile Ads; reports results through OnShowResult when the ad
    /// closes or fails to load in time.
    /// </summary>
    public class AdMobFullScreenComponent : IAdImpl
    {
        public enum AdMobResult
        {
            Finished,
            Skipped,
            Failed
        }
        public AdmobConfigAsset admobConfigAsset;
        public WaitIndicator waitIndicator;

        /// <summary>
        /// Asks the SDK's shared rewarded-video instance, which every request in this class loads
        /// into.
        /// </summary>
        public override bool isReady{get{ return RewardBasedVideoAd.Instance.IsLoaded();}}
        /// <summary>
        /// Static, so MobileAds.Initialize runs at most once across all instances and scene loads.
        /// </summary>
        private static bool isInit;
        /// <summary>
        /// Built in Awake. The timeout path and OnAdClosed report through it rather than calling
        /// OnShowResult directly.
        /// </summary>
        private ActionThreadSafe<AdMobResult> OnShowResultSafe;
        /// <summary>
        /// Outcome of the current attempt. It is reset to Skipped at each show and overwritten by
        /// the reward or load-failure events.
        /// </summary>
        private AdMobResult adMobResult;
        /// <summary>
        /// True while a requested ad is awaited; ShowRewardedAd ignores calls until
        /// HideWaitIndicator clears it.
        /// </summary>
        private bool isWaitIniyRewardedVideo;

        public override void ShowRewardedAd(bool isResurrectionToAd)
        {
            if (!isWaitIniyRewardedVideo)
            {
                adMobResult = AdMobResult.Skipped;
                if (RewardBasedVideoAd.Instance.IsLoaded())
                    RewardBasedVideoAd.Instance.Show();
                else
                {
                    isWaitIniyRewardedVideo = true;
                    RequestAndPlayVideo(isResurrectionToAd);
                }
            }
        }

        private void RequestAndPlayVideo(bool isResurrectionToAd)
        {
            RequestRewardedVideo(isResurrectionToAd);
            // Stops any earlier wait, so only one polling loop runs at a time.
            StopAllCoroutines();
            StartCoroutine(WaitLoadAndPlay());
        }

        private IEnumerator WaitLoadAndPlay()
        {
            waitIndicator.Show();
            // Seconds to wait for loading, counted down once per frame; at 60 fps this is about
            // 420 frames.
            var timer = 7f;
            while (!RewardBasedVideoAd.Instance.IsLoaded() && 0f < timer)
            {
                timer -= Time.deltaTime;
                yield return null;
            }
            // Show is called only if the ad loaded; otherwise the result is reported as failed.
            if (RewardBasedVideoAd.Instance.IsLoaded())
                RewardBasedVideoAd.Instance.Show();
            else
            {
                adMobResult = AdMobResult.Failed;
                if (OnShowResultSafe != null)
                    OnShowResultSafe.Invoke(adMobResult);
            }
            // Runs on both outcomes so that a new request is accepted again; after a shown ad,
            // OnAdClosed hides the indicator again.
            HideWaitIndicator();
        }

        private void HideWaitIndicator()
        {
            waitIndicator.Hide();
            isWaitIniyRewardedVideo = false;
        }

        //Initialize
        private void Awake()
        {
            OnShowResultSafe = new ActionThreadSafe<AdMobResult>();
            // The lambda ignores its argument and maps the adMobResult field as it stands when the
            // action runs; the default branch reports Finished.
            OnShowResultSafe.SetAction(result =>
            {
                if(OnShowResult != null)
                {
                    switch(adMobResult)
                    {
                        case AdMobResult.Finished:
                            OnShowResult(AdsResult.Finished);
                            break;
                        case AdMobResult.Skipped:
                            OnShowResult(AdsResult.Skipped);
                            break;
                        case AdMobResult.Failed:
                            OnShowResult(AdsResult.Failed);
                            break;
                        default:
                            OnShowResult(AdsResult.Finished);
                            break;
                    }
                }
            });
            InitAppId();
        }

        private void InitAppId()
        {
            if (!isInit)
            {
                isInit = true;
                var appId = admobConfigAsset.androidAppId;
                // Initialize the Google Mobile Ads SDK.
                MobileAds.Initialize(appId);
            }
        }

        private void RequestRewardedVideo(bool isResurrectionToAd)
        {
            if (isResurrectionToAd)
            {
                // The flag picks the resurrection ad unit or the money ad unit. Platforms other
                // than Android and iOS get a fixed string instead of a configured id.
                var videoId = (Application.platform == RuntimePlatform.Android) ? admobConfigAsset.androidResurrectionVideoId :
                    (Application.platform == RuntimePlatform.IPhonePlayer) ? admobConfigAsset.iosResurrectionVideoId : "unexpected_platform";
                RewardBasedVideoAd.Instance.LoadAd(CreateAdRequest(), videoId);
            }
            else
            {
                var videoId = (Application.platform == RuntimePlatform.Android) ? admobConfigAsset.androidMoneyVideoId :
                    (Application.platform == RuntimePlatform.IPhonePlayer) ? admobConfigAsset.iosMoneyVideoId : "unexpected_platform";
                RewardBasedVideoAd.Instance.LoadAd(CreateAdRequest(), videoId);
            }
        }

        private AdRequest CreateAdRequest()
        {
            AdRequest request;
            var builder = new AdRequest.Builder();
            // Listed test devices receive test ads; when none are configured, a request without
            // test devices is built.
            if (admobConfigAsset.idsTestDevices != null && 0 < admobConfigAsset.idsTestDevices.Length)
            {
                foreach (var deviceAdId in admobConfigAsset.idsTestDevices)
                {
                    builder.AddTestDevice(deviceAdId);
                }
                request = builder.Build();
            }
            else
            {
                request = new AdRequest.Builder().Build();
            }

            return request;
        }

        private void OnEnable()
        {
            // Guarded by isInit, so this call does nothing after Awake has run.
            InitAppId();
            // Handlers stay attached only while the component is enabled, so a disabled component
            // reports nothing and leaves the indicator as it is.
            ConnectEvents();
        }

        private void OnDisable()
        {
            DisconnectEvents();
        }

        private void ConnectEvents()
        {
            var r = RewardBasedVideoAd.Instance;
            r.OnAdLoaded += OnAdLoaded;
            r.OnAdClosed += OnAdClosed;
            r.OnAdOpening += OnAdOpening;
            r.OnAdStarted += OnAdStarted;
            r.OnAdFailedToLoad += OnAdFailedToLoad;
            r.OnAdRewarded += OnAdRewarded;
            r.OnAdLeavingApplication += OnAdLeavingApplication;
        }

        private void DisconnectEvents()
        {
            var r = RewardBasedVideoAd.Instance;
            r.OnAdLoaded -= OnAdLoaded;
            r.OnAdClosed -= OnAdClosed;
            r.OnAdOpening -= OnAdOpening;
            r.OnAdStarted -= OnAdStarted;
            r.OnAdFailedToLoad -= OnAdFailedToLoad;
            r.OnAdRewarded -= OnAdRewarded;
            r.OnAdLeavingApplication -= OnAdLeavingApplication;
        }

        private void OnAdRewarded(object sender, Reward reward)
        {
            // Only records the result; listeners receive it when OnAdClosed fires.
            adMobResult = AdMobResult.Finished;
            HideWaitIndicator();
            Debug.Log("OnAdRewarded");
        }

        private void OnAdStarted(object sender, EventArgs eventArgs)
        {
            Debug.Log("OnAdStarted");
        }

        private void OnAdOpening(object sender, EventArgs eventArgs)
        {
            Debug.Log("OnAdOpening");
        }

        private void OnAdLeavingApplication(object sender, EventArgs eventArgs)
        {
            Debug.Log("OnAdLeavingApplication");
        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs adFailedToLoadEventArgs)
        {
            // Nothing is reported here. The polling loop keeps running until its seven seconds
            // end, then reports this Failed result.
            adMobResult = AdMobResult.Failed;
            Debug.Log("OnAdFailedToLoad - " + adFailedToLoadEventArgs.Message);
            HideWaitIndicator();
        }

        /// <summary>
        /// Reports the result to listeners when a shown ad closes.
        /// </summary>
        private void OnAdClosed(object sender, EventArgs eventArgs)
        {
            if(OnShowResultSafe != null)
            {
                OnShowResultSafe.Invoke(adMobResult);
            }
            Debug.Log("OnAdClosed");
            HideWaitIndicator();
        }

        private void OnAdLoaded(object sender, EventArgs eventArgs)
        {
            Debug.Log("OnAdLoaded");
        }
    }
}
