using System;

namespace caltaVan.Extenders
{
    public static class DateTimeExtenders
    {
        /// <summary>
        /// The third Friday of its month (days 15 to 21), the day monthly options expire.
        /// </summary>
        public static bool IsThirdFriday(this DateTime date)
            => date.DayOfWeek == DayOfWeek.Friday && date.Day >= 15 && date.Day <= 21;
    }
}
