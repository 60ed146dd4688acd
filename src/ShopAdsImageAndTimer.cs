/*
 * Shows whether an ad offer is available. It uses the stored AdTime and AdsTimeUtils to pick one
 * of three states. When the ad limit is reached, the timer image is shown without a countdown.
 * While the minimum delay between ads runs, the timer image is shown with an mm:ss countdown
 * refreshed every 0.1 s. Otherwise the normal image is shown. When the countdown reaches one
 * second or less, the coroutine calls Show again to re-evaluate the state.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.Ads;
using System;
using Assets.AR_RPG.Scripts.Utils;
using System.Collections;

public class ShopAdsImageAndTimer : MonoBehaviour
{
    public Transform normalImage;
    public Transform imageTimerEnable;
    public Text timerText;

    AdsTimeSaveValue.AdTime adTime;

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(AdsTimeSaveValue.AdTime adTime)
    {
        // A null adTime changes nothing, not even visibility, and the previous adTime is kept.
        if (adTime == null) { return; }

        this.adTime = adTime;
        gameObject.SetActive(true);

        if (AdsTimeUtils.IsOverLimitAds(adTime))
        {
            imageTimerEnable.gameObject.SetActive(true);
            normalImage.gameObject.SetActive(false);
            timerText.gameObject.SetActive(false);
        }
        else if (AdsTimeUtils.IsWaitMinDelayBetweenAds(adTime))
        {
            imageTimerEnable.gameObject.SetActive(true);
            normalImage.gameObject.SetActive(false);
            timerText.gameObject.SetActive(true);
            // Each Show in the waiting state starts a new coroutine, including calls made from the
            // coroutine itself.
            StartCoroutine(WaitTimeAds());
        }
        else
        {
            imageTimerEnable.gameObject.SetActive(false);
            normalImage.gameObject.SetActive(true);
            timerText.gameObject.SetActive(false);
        }
    }

    IEnumerator WaitTimeAds()
    {
        while (true)
        {
            if (adTime != null)
            {
                double waitTime = AdsTimeUtils.GetWaitSeconds(adTime);
                // Negative waits are clamped so the timer shows 00:00.
                if (waitTime < 0) { waitTime = 0; }
                TimeSpan ts = TimeSpan.FromSeconds(waitTime);
                // Only the minute and second parts are shown: 3725 s (1 h 2 min 5 s) displays as
                // "02:05".
                timerText.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);

                // After a short pause, Show re-checks the limits and switches the images; yield
                // break then ends this coroutine.
                if (waitTime <= 1)
                {
                    yield return new WaitForSeconds(0.1f);
                    Show(adTime);
                    yield break;
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Uses the adTime stored by the last non-null Show.
    /// </summary>
    public bool IsEnableAds()
    {
       return !AdsTimeUtils.IsOverLimitAds(adTime) && !AdsTimeUtils.IsWaitMinDelayBetweenAds(adTime);
    }
}
