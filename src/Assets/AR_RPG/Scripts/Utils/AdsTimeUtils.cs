/*
 * Applies a daily ad cap and a minimum gap between ads to an AdTime record, saving the record
 * after every change.
 */
using System;
using Assets.AR_RPG.Scripts.Ads;

namespace Assets.AR_RPG.Scripts.Utils
{
    public class AdsTimeUtils
    {
        public static bool IsOverLimitAds(AdsTimeSaveValue.AdTime time)
        {
            var dTimeSpan = (DateTime.Now - time.oldDataTimeAds).TotalDays;
            // The day window restarts when more than a day has passed or the clock went backwards;
            // for example, 1.5 days after the window's start, countAdsPlayed resets to 0.
            if(1.0 < dTimeSpan || dTimeSpan < 0.0)
            {
                time.oldDataTimeAds = DateTime.Now;
                time.countAdsPlayed = 0;
                time.Save();
            }
            // With maxCountAdsInDay left at 0, this is true.
            return time.maxCountAdsInDay <= time.countAdsPlayed;
        }

        public static void IncrementCountPlayAds(AdsTimeSaveValue.AdTime time)
        {
            time.countAdsPlayed++;
            time.Save();
        }

        public static bool IsWaitMinDelayBetweenAds(AdsTimeSaveValue.AdTime time)
        {
            var dTimeSpan = (DateTime.Now - time.dataStartDelayBetweenAds).TotalSeconds;
            return dTimeSpan < time.minDelayBetweenAdsSenonds;
        }

        public static double GetWaitSeconds(AdsTimeSaveValue.AdTime time)
        {
            var dTimeSpan = (DateTime.Now - time.dataStartDelayBetweenAds).TotalSeconds;
            // Positive while still waiting; for example, a 30 s delay started 12 s ago gives 18.
            return time.minDelayBetweenAdsSenonds - dTimeSpan;
        }
        
        public static void SaveWaitDelayBetweenAds(AdsTimeSaveValue.AdTime time)
        {
            time.dataStartDelayBetweenAds = DateTime.Now;
            time.Save();
        }
    }
}
