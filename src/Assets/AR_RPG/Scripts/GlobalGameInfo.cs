/*
 * Holds the client's shared game state and global settings as static members. GlobalGameInfo keeps
 * four id-keyed dictionaries of positions, characters, places and stashes, plus the current
 * player's character, which its setters only accept from the character dictionary. Its static
 * constructor runs CustomImporters.Init, ClearAll and UpdateObjectsFromApi.Init once, before any
 * static member is first used. GlobalValues holds game distances and ad limits, copies the ad
 * limits into AdsTimeSaveValue in Init, and answers device questions such as gyroscope support and
 * night time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils.Extensions;
using UnityEngine;
using Assets.NetworkApi.Scripts.Api.Scripts;
using static ServerTypes;

namespace Assets.AR_RPG.Scripts
{
    public class GlobalGameInfo
    {
        /// <summary>
        /// Wraps a value in a class, so several holders of the same Ref see a change to val without
        /// the dictionary entry being replaced.
        /// </summary>
        public class Ref<T>
        {
            public T val;
        }

        public static long trackedObjectId = -1;
        public static int countUnreadMessages = 0;
        public static bool isFirstStart = true;
        public static long battleIdFromPush = -1;
        public static bool isPlayAnimationLevelUp = false;

        public static Dictionary<long, Ref<MapCoordinates>> dictObjectPositions { get; private set; }
        public static Dictionary<long, CharInfo> dictCharactersInfo { get; private set; }
        public static Dictionary<long, PlaceInfo> dictPlaceInfo { get; private set; }
        public static Dictionary<long, StashInfo> dictStashInfo { get; private set; }

        public static SelfInfo selfInfo = null;
        public static AccountInfoEvent accountInfo = null;
        public static TutorialState tutorialState = TutorialState.notSet;

        static GlobalGameInfo()
        {
            CustomImporters.Init();
            ClearAll();
            UpdateObjectsFromApi.Init();
        }
        
        public static LabyrinthData labyrinthData { get; set; }

        /// <summary>
        /// Replaces all four dictionaries with new empty ones, so references taken earlier keep the
        /// old contents; the current character and active id are left as they were.
        /// </summary>
        public static void ClearAll()
        {
            dictObjectPositions = new Dictionary<long, Ref<MapCoordinates>>();
            dictCharactersInfo = new Dictionary<long, CharInfo>();
            dictPlaceInfo = new Dictionary<long, PlaceInfo>();
            dictStashInfo = new Dictionary<long, StashInfo>();
        }

        /// <summary>
        /// For correctly work need previusly add currentPlayerCharacterInfo to Dictionary dictCharactersInfo
        /// </summary>
        public static CharInfo currentPlayerCharacterInfo
        {
            get
            {
                return _currentPlayerCharacterInfo;
            }

            // Accepts only a CharInfo already present as a value in dictCharactersInfo, compared
            // with ==; otherwise it logs an error and keeps the previous value, so the dictionary
            // must be filled first.
            set
            {
                if (dictCharactersInfo != null)
                {
                    foreach (var item in dictCharactersInfo)
                    {
                        if (item.Value == value)
                        {
                            _currentPlayerCharacterInfo = item.Value;
                            return;
                        }
                    }
                }

                Debug.LogError("currentPlayerCharacterInfo only get to Dictionary dictCharactersInfo");
            }
        }

        public static long activeCharacterId
        {
            get { return _activeCharacterId; }
            // Scans the characters for the first one whose characterId matches and makes it the
            // current character; the id is stored even when nothing matches, and then the current
            // character is left unchanged.
            set
            {
                if (dictCharactersInfo != null)
                {
                    foreach (var pair in dictCharactersInfo)
                    {
                        if (pair.Value.characterId == value)
                        {
                            currentPlayerCharacterInfo = pair.Value;
                            break;
                        }
                    }
                }

                _activeCharacterId = value;
            }
        }

        /// <summary>
        /// Re-runs the activeCharacterId setter with the stored id, so the current character is
        /// looked up again after dictCharactersInfo has been refilled.
        /// </summary>
        public static void UpdateActiveCharacter()
        {
            activeCharacterId = activeCharacterId;
        }

        public static HashSet<long> playerCharacterIds = new HashSet<long>();

        private static long _activeCharacterId = -1;

        private static CharInfo _currentPlayerCharacterInfo;

        /// <summary>
        /// Returns false when the set is null instead of throwing.
        /// </summary>
        public static bool IsIdContainsPlayerCharacterIds(long id)
        {
            return playerCharacterIds?.Contains(id) ?? false;
        }

        /// <summary>
        /// Empty on purpose: calling it is enough to make the runtime run the static constructor if
        /// it has not run yet.
        /// </summary>
        public static void Init()
        {
        }

        /// <summary>
        /// This lookup and the three below pass the object id to the GetValueOrReturnNull extension
        /// on the matching dictionary.
        /// </summary>
        public static PlaceInfo GetPlaceInfoById(long objectId)
        {
            return dictPlaceInfo.GetValueOrReturnNull<PlaceInfo>(objectId);
        }

        public static CharInfo GetCharInfoById(long objectId)
        {
            return dictCharactersInfo.GetValueOrReturnNull<CharInfo>(objectId);
        }

        public static StashInfo GetStashInfoById(long objectId)
        {
            return dictStashInfo.GetValueOrReturnNull<StashInfo>(objectId);
        }

        public static Ref<MapCoordinates> GetPositionById(long objectId)
        {
            return dictObjectPositions.GetValueOrReturnNull<Ref<MapCoordinates>>(objectId);
        }

        /// <summary>
        /// Linear search by characterId rather than a lookup by dictionary key; it returns the
        /// first match, or null when none matches.
        /// </summary>
        public static CharInfo FindCharInfoByCharacterId(long characterId)
        {
            foreach (var charInfo in dictCharactersInfo.Values)
            {
                if (charInfo.characterId == characterId)
                {
                    return charInfo;
                }
            }

            return null;
        }
    }

    public static class GlobalValues
    {
        public const int countShowAdWindow = 5;
        public static int arenaMinRate = 0;
        public static int arenaMinLevel = 0;
        public static float arenaCommission = 0.0f;

        public static float attackDistanceKm = 0.03f;
        public static float stashCleanOutDistanceKm = 0.03f;
        public static float placeCreateDistanceKm = 0.03f;
        public static float placeContributeDistanceKm = 0.03f;
        public static float maxViewInArKm = 0.1f;
        public const string SocialShare = "social_share";
        public const int maxCountLettersInNameToMap = 16;
        public const int maxCountCommonAdsInDay = 20;
        public const int maxCountAdsKeyInDay = 5;
        public const double minDelayBetweenCommonAdsSenonds = 5 * 60;
        public const double minDelayBetweenKeyAdsSenonds = 1;
        public const string idNameSpellOpenChess = "chess_open_spell";

        public static bool isTutorialActive = true;

        /// <summary>
        /// Reports no gyroscope when the device model matches an excluded entry and the Android SDK
        /// level is above 23. Where the level can't be read it is -1, so that check fails and the
        /// value from SystemInfo is used.
        /// </summary>
        public static bool isSupportGyroscope
        {
            get
            {
                if (IsExcludedDevices() && GetSDKLevel() > 23)
                {
                    Debug.Log("Forced gyro switching off due to device");
                    return false;
                }

                return SystemInfo.supportsGyroscope;
            }
        }
        
        /// <summary>
        /// Matched as substrings of the lowercased device model, so entries must be lowercase to
        /// match.
        /// </summary>
        public static string[] ExcludedDevicesStrings = { "samsung" };

        public static bool isSupportLocationService
        {
            get { return SystemInfo.supportsLocationService; }
        }

        public static bool isLevelUpAnimation = false;
        
        public static bool? isForceEnableDebug = null;
        /// <summary>
        /// A non-null isForceEnableDebug overrides the build flag either way.
        /// </summary>
        public static bool IsDebug => isForceEnableDebug ?? Debug.isDebugBuild;

        /// <summary>
        /// The window runs from 20:00 to 08:00 and crosses midnight, so TimeBetween takes its
        /// inverse branch.
        /// </summary>
        private static readonly TimeSpan startNight = new TimeSpan(20, 00, 00);
        private static readonly TimeSpan endNight = new TimeSpan(08, 00, 00);

        /// <summary>
        /// Check night time
        /// </summary>
        /// <returns>true == now is night</returns>
        public static bool CheckIsNightNow()
        {
            DateTime time = DateTime.Now;

            return TimeBetween(time, startNight, endNight);

        }

        /// <summary>
        /// When start &lt; end it is a plain inclusive range. Otherwise the time counts as inside
        /// unless it lies strictly between end and start. For 20:00 to 08:00: 23:30 gives true,
        /// 12:00 gives false, and exactly 08:00 or 20:00 gives true.
        /// </summary>
        private static bool TimeBetween(DateTime datetime, TimeSpan start, TimeSpan end)
        {
            // convert datetime to a TimeSpan
            TimeSpan now = datetime.TimeOfDay;
            // see if start comes before end
            if (start < end)
                return start <= now && now <= end;
            // start is after end, so do the inverse comparison
            return !(end < now && now < start);
        }

        /// <summary>
        /// Runs GlobalGameInfo's static setup, then sets the ad limits: key ads get at most 5 a day
        /// with a 1 second gap, and share ads get at most 20 a day with a 300 second gap (5 * 60).
        /// </summary>
        public static void Init()
        {
            GlobalGameInfo.Init();
            UpdateObjectsFromApi.Init();
            Assets.AR_RPG.Scripts.Ads.AdsTimeSaveValue.shopKeysToAdTime.maxCountAdsInDay = maxCountAdsKeyInDay;
            Assets.AR_RPG.Scripts.Ads.AdsTimeSaveValue.shareAdTime.maxCountAdsInDay = maxCountCommonAdsInDay;
            Assets.AR_RPG.Scripts.Ads.AdsTimeSaveValue.shopKeysToAdTime.minDelayBetweenAdsSenonds = minDelayBetweenKeyAdsSenonds;
            Assets.AR_RPG.Scripts.Ads.AdsTimeSaveValue.shareAdTime.minDelayBetweenAdsSenonds = minDelayBetweenCommonAdsSenonds;
        }

        private static int sdkVersion = -1;

        /// <summary>
        /// Caches the level in sdkVersion, using -1 as "not read". A failed read also returns -1,
        /// so the Android query is tried again on every call.
        /// </summary>
        private static int GetSDKLevel()
        {
            if (sdkVersion == -1)
            {
                sdkVersion = getSDKInt();
            }
            Debug.Log("sdk + " + sdkVersion);
            return sdkVersion;
    }

        /// <summary>
        /// Reads android.os.Build.VERSION.SDK_INT through JNI. Any exception, for example when no
        /// Android Java class is available, yields -1.
        /// </summary>
        private static int getSDKInt()
        {
            try
            {
                using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
                {
                    return version.GetStatic<int>("SDK_INT");
                }
            }
            catch (Exception)
            {
            }

            return -1;
        }

        public static string GetDeviceId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        private static bool IsExcludedDevices()
        {
            string deviceName = SystemInfo.deviceModel.ToLower();

            for (var i = 0; i < ExcludedDevicesStrings.Length; i++)
            {
                var str = ExcludedDevicesStrings[i];

                if (deviceName.ToLower().Contains(str))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
