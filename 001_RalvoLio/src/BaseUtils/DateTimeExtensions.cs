using System;

namespace BaseUtils
{
    /// <summary>
    /// Times the servers send as seconds since 1 Jan 1970 UTC (the Unix epoch), and back.
    /// </summary>
    public static partial class DateTimeExtensions
    {
        /// <summary>
        /// The epoch itself: what a time of 0 reads as, so callers take it for "no time sent".
        /// </summary>
        public static readonly DateTime UnixBaseUTCTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The moment <paramref name="secondsSinceEpoch"/> seconds after the epoch, in UTC; with
        /// <paramref name="toLocalTime"/> in this machine's time instead. The UTC result has Kind
        /// Utc when <paramref name="utcKind"/> is set, else Unspecified. A value beyond the
        /// DateTime range throws ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime ToDateTimeFromEpoch(this double secondsSinceEpoch, bool toLocalTime = false, bool utcKind = false)
        {
            DateTime utc = UnixBaseUTCTime.AddSeconds(secondsSinceEpoch);
            if (toLocalTime)
            {
                return utc.ToLocalTime();
            }
            return utcKind ? utc : DateTime.SpecifyKind(utc, DateTimeKind.Unspecified);
        }

        /// <summary>
        /// Whole seconds since the epoch; a local time is taken to UTC first, an unspecified one
        /// is read as UTC.
        /// </summary>
        public static long ToEpochFromDate(this DateTime dateTime)
        {
            return (long)Math.Floor((AsUtc(dateTime) - UnixBaseUTCTime).TotalSeconds);
        }

        /// <summary>
        /// Whole milliseconds since the epoch, read as in <see cref="ToEpochFromDate"/>.
        /// </summary>
        public static long ToMillisecondsFromEpoch(this DateTime dateTime)
        {
            return (long)Math.Floor((AsUtc(dateTime) - UnixBaseUTCTime).TotalMilliseconds);
        }

        private static DateTime AsUtc(DateTime dateTime)
        {
            return dateTime.Kind == DateTimeKind.Local ? dateTime.ToUniversalTime() : DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }
    }
}
