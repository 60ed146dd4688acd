/*
 * Base for rewarded-ad backends: callers start an ad and receive its outcome through OnShowResult.
 */
using System;
using UnityEngine;

public abstract class IAdImpl : MonoBehaviour 
{
    public enum AdsResult
    {
        Failed,
        Skipped,
        Finished
    }

    public Action<AdsResult> OnShowResult;
    public virtual bool isReady { get; protected set; }

	public abstract void ShowRewardedAd(bool isResurrectionToAd);
}
