/*
 * Holds seconds since 1970-01-01 UTC and converts between that count and DateTime, giving results
 * back in local time.
 */
using Assets.NetworkApi.Scripts.Api.Scripts;
using System;

namespace Assets.NetworkApi.Scripts.Api
{
    [PrintedClass]
    public class TimeStampUnix
    {
        public long timestamp;
        public TimeStampUnix() { }
        public TimeStampUnix(string str) {
            // Unparsable text leaves timestamp at 0, which GetDateTime turns into the epoch in
            // local time.
            long.TryParse(str, out timestamp);
        }

        public DateTime GetDateTime()
        {
            return ConvertToTimeUnix(timestamp);
        }

        public static long ConvertToUnixTime(DateTime datetime)
        {
            datetime = datetime.ToUniversalTime();
            var sTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The cast truncates, so 1.9 seconds past the epoch becomes 1.
            return (long)(datetime - sTime).TotalSeconds;
        }
        public static DateTime ConvertToTimeUnix(long unixDate)
        {
            var sTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            return sTime.AddSeconds(unixDate).ToLocalTime();
        }
    }
}
