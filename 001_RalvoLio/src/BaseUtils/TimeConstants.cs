using System;
using TimeZoneConverter;

namespace BaseUtils
{
    /// <summary>
    /// Time-zone conversions the data client applies to server times.
    /// </summary>
    public static class TimeConstants
    {
        /// <summary>
        /// US Eastern time (New York), with its daylight-saving rules, from the OS zone database.
        /// </summary>
        public static readonly TimeZoneInfo EasternTimeZone = TZConvert.GetTimeZoneInfo("Eastern Standard Time");

        /// <summary>
        /// The Eastern wall-clock time of a server time. The servers send UTC: an unspecified time
        /// is read as UTC, a local one as this machine's time.
        /// </summary>
        public static DateTime ConvertToESTByOS(DateTime dateTime)
        {
            DateTime source = dateTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dateTime, DateTimeKind.Utc) : dateTime;
            return DateTime.SpecifyKind(TimeZoneInfo.ConvertTime(source, EasternTimeZone), DateTimeKind.Unspecified);
        }

        /// <summary>
        /// A UTC time as US Eastern time with that day's offset, so its date and clock are New
        /// York's (news story times are shown and grouped by day this way).
        /// </summary>
        public static DateTimeOffset ToEasternTime(DateTime utc) => utc.GetNewYorkDateTimeOffsetFromDateTimeInUtc();
    }
}
