/*
 * Checks the daily ad limit on its own, without a game client. With maxCountAdsInDay 2, the limit
 * is not reached at first and is reached after two increments. A fresh Load by saveName then reads
 * the stored count back as 2.
 */
using System.IO;
using Assets.AR_RPG.Scripts.Ads;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AdsLimitTests
    {
        [Fact]
        public void DailyLimitCountsAdsAndTheCountSurvivesASaveAndLoad()
        {
            if (Isolated.Run(this)) return;
            // A new random temporary directory per run, so a count saved by an earlier run is
            // never loaded.
            var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
            Application.SetPersistentDataPath(dir);
            var time = new AdsTimeSaveValue.AdTime { saveName = "shopKeysToAdTime", maxCountAdsInDay = 2 };

            Assert.False(AdsTimeUtils.IsOverLimitAds(time));
            AdsTimeUtils.IncrementCountPlayAds(time);
            AdsTimeUtils.IncrementCountPlayAds(time);
            Assert.True(AdsTimeUtils.IsOverLimitAds(time));

            var loaded = (AdsTimeSaveValue.AdTime)SaveObjectToPersistentDataPath.Load("shopKeysToAdTime");
            Assert.Equal(2, loaded.countAdsPlayed);
        }
    }
}
