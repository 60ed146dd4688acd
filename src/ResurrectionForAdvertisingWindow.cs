/*
 * Offers an ad-based option in a modal window whose buttons reflect saved ad limits. Each Show
 * runs SelectLogic, which hides all three buttons and then shows one of them: the over-limit
 * button, a countdown until the minimum delay between ads has passed, or the play button. Pressing
 * play records the ad count and the start of the delay before calling OnPressShowAds.
 */
using Assets.AR_RPG.Scripts.UI.Window;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Ads;

public class ResurrectionForAdvertisingWindow : ModalWindowBase
{
    public Button buttonIsOverLimit;
	public Transform buttonTimer;
	public Button butttonPlayAds;
	public Text textLabel;
	public Text textTimer;

    public Action OnPressShowAds;

    public void SetTextWindow(string textWindow)
    {
        textLabel.text = textWindow;
    }

    void OnDisableButtons()
    {
        buttonIsOverLimit.gameObject.SetActive(false);
        buttonTimer.gameObject.SetActive(false);
        butttonPlayAds.gameObject.SetActive(false);
    }

    public override void Show()
    {
        base.Show();
        SelectLogic();
    }

    void SelectLogic()
    {
        OnDisableButtons();

        if (AdsTimeUtils.IsOverLimitAds(AdsTimeSaveValue.shareAdTime))
        {
            buttonIsOverLimit.gameObject.SetActive(true);          
        }
        else
        {
            if (AdsTimeUtils.IsWaitMinDelayBetweenAds(AdsTimeSaveValue.shareAdTime))
            {
                StartCoroutine(WaitTimeAds());
            }
            else
            {
                butttonPlayAds.gameObject.SetActive(true);
                // Listeners are removed before one is added, so repeated Show calls don't stack
                // handlers that would count a single press several times.
                butttonPlayAds.onClick.RemoveAllListeners();
                butttonPlayAds.onClick.AddListener(() =>
                {
                    // With no OnPressShowAds assigned, a press does nothing and nothing is
                    // recorded.
                    if (OnPressShowAds != null)
                    {
                        AdsTimeUtils.IncrementCountPlayAds(AdsTimeSaveValue.shareAdTime);
                        AdsTimeUtils.SaveWaitDelayBetweenAds(AdsTimeSaveValue.shareAdTime);
                        
                        OnPressShowAds();
                    }
                });
            }
        }
    }

	/// <summary>
	/// Refreshes the countdown every 0.2 s as mm:ss and clamps negative waits to zero; at zero it
	/// reruns SelectLogic to show the right button. Only TimeSpan.Minutes and Seconds are shown, so
	/// 3700 s displays as 01:40.
	/// </summary>
	IEnumerator WaitTimeAds()
    {
        buttonTimer.gameObject.SetActive(true);
        
        while (true)
        {
            double waitTime = AdsTimeUtils.GetWaitSeconds(AdsTimeSaveValue.shareAdTime);

            if (waitTime < 0.0)
                waitTime = 0.0;

            TimeSpan ts = TimeSpan.FromSeconds(waitTime);
            textTimer.text = String.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);

            if (waitTime <= 0.0)
            {
                yield return new WaitForSeconds(0.2f);
                OnDisableButtons();
                SelectLogic();
                break;
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

   
}
