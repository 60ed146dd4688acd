// Stand-in for the Unity engine's Analytics: calls are recorded, nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }
    public enum Gender { Male, Female, Unknown }

    public static class Analytics
    {
        /// <summary>Every custom event sent, in order: its name and its data (null when none).</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> sentEvents = new List<KeyValuePair<string, IDictionary<string, object>>>();
        /// <summary>The gender last set.</summary>
        public static Gender userGender = Gender.Unknown;

        public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            lock (sentEvents) sentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData == null ? null : new Dictionary<string, object>(eventData)));
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult SetUserGender(Gender gender) { userGender = gender; return AnalyticsResult.Ok; }
    }
}
