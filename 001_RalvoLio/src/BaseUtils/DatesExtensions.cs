using System;
using TimeZoneConverter;

namespace BaseUtils
{
    public static class DatesExtensions
    {
        private static readonly TimeZoneInfo NewYorkZone = TZConvert.GetTimeZoneInfo("America/New_York");

        /// <summary>
        /// The New York wall-clock time of the given moment; its Kind says which zone it is in
        /// (UTC, or local for Local and Unspecified).
        /// </summary>
        public static DateTime GetNewYorkDateTimeFromAnotherZoneDateTime(DateTime dateTime)
        {
            return DateTime.SpecifyKind(TimeZoneInfo.ConvertTime(dateTime, NewYorkZone), DateTimeKind.Unspecified);
        }

        /// <summary>
        /// An OLE automation date (days since 30 Dec 1899, the form the charts and the session
        /// calculator keep times in) as a DateTime.
        /// </summary>
        public static DateTime ToDate(this double oaDate)
        {
            return DateTime.FromOADate(oaDate);
        }
    }
}
