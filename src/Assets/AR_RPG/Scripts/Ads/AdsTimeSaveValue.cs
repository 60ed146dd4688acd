/*
 * Keeps two persisted AdTime records. Each is loaded from the persistent data path on first use of
 * the class, or created empty when nothing is stored, and keeps its file name so its Save writes
 * back to the same file.
 */
using System;

namespace Assets.AR_RPG.Scripts.Ads
{
    public static class AdsTimeSaveValue
    {
        static AdsTimeSaveValue()
        {
            shareAdTime = LoadTime(shareAdTime, "shareAdTime");
            shopKeysToAdTime = LoadTime(shopKeysToAdTime, "shopKeysToAdTime");
        }

        static AdTime LoadTime(AdTime save, string name)
        {
            // The properties are still unset when the static constructor runs, so this branch
            // always reads the file.
            if(save == null)
            {
                save = SaveObjectToPersistentDataPath.Load(name) as AdTime;
                if (save == null)
                {
                    save = new AdTime();
                }
            }
            // saveName is marked NonSerialized, so it is assigned again after each load.
            save.saveName = name;
            return save;
        }

        static void Save(AdTime saved)
        {
            if (saved != null)
            {
                SaveObjectToPersistentDataPath.Save(saved, saved.saveName);
            }
        }

        public static AdTime shareAdTime { get; private set; }
        public static AdTime shopKeysToAdTime { get; private set; }

        [Serializable]
        public class AdTime
        {
            public DateTime oldDataTimeAds = DateTime.MinValue;
            public int countAdsPlayed;
            [NonSerialized]
            public string saveName;
            /// <summary>
            /// The limits are not saved and start at zero after a load unless the code using the
            /// record sets them.
            /// </summary>
            [NonSerialized]
            public int maxCountAdsInDay;
            [NonSerialized]
            public double minDelayBetweenAdsSenonds;
            public DateTime dataStartDelayBetweenAds = DateTime.MinValue;

            public void Save()
            {
                AdsTimeSaveValue.Save(this);
            }
        }
    }
}
