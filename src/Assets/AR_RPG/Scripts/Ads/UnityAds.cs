/*
 * Plays the rewardedVideo placement through Unity Ads and maps the SDK's ShowResult to AdsResult
 * for OnShowResult listeners. Awake initializes the SDK with debug mode and test mode following
 * Debug.isDebugBuild. The resurrection flag has no effect here.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Assets.AR_RPG.Scripts.Ads
{
    public class UnityAds : IAdImpl
    {
        private const string rewardedVideo = "rewardedVideo";

        /// <summary>
        /// Ready state of this one placement, as reported by the SDK.
        /// </summary>
        public override bool isReady { get { return Advertisement.IsReady(rewardedVideo); } }

        void Awake()
        {
            Advertisement.debugMode = UnityEngine.Debug.isDebugBuild;

            Advertisement.Initialize(rewardedVideo, UnityEngine.Debug.isDebugBuild);
        }

        public override void ShowRewardedAd(bool isResurrectionToAd)
        {
            // When the placement isn't ready, nothing is shown and no result is reported, so
            // callers should check isReady first.
            if (isReady)
            {
                var options = new ShowOptions()
                {
                    resultCallback = HandleShowResult
                };

                Advertisement.Show(rewardedVideo, options);
            }
        }

        private void HandleShowResult(ShowResult result)
        {
            // Only a starting value; each ShowResult case below overwrites it.
            AdsResult resultAdImpl = AdsResult.Finished;
            switch (result)
            {
                case ShowResult.Finished:
                    resultAdImpl = AdsResult.Finished;
                    break;
                case ShowResult.Skipped:
                    resultAdImpl = AdsResult.Skipped;
                    break;
                case ShowResult.Failed:
                    resultAdImpl = AdsResult.Failed;
                    break;
            }
            if (OnShowResult != null)
            {
                OnShowResult(resultAdImpl);
            }

            // Logging runs after listeners have been told the result.
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown.");
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
        }
    }
}
