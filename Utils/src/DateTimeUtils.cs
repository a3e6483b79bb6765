using System;
using System.Globalization;

namespace Utils
{
    public static class DateTimeUtils
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>The current local time as yyyyMMdd_HHmmss, for file names.</summary>
        public static string GetTimestamp()
        {
            return DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>Seconds since 1970-01-01 UTC; a local time is converted to UTC first.</summary>
        public static uint DateTimeToUnixTime(DateTime time)
        {
            return checked((uint)(time.ToUniversalTime() - UnixEpoch).TotalSeconds);
        }
    }
}
