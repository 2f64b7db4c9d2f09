using System;
using System.Collections.Generic;
using System.Text;

namespace BaseUtils
{
    /// <summary>
    /// Small helpers the charts use on prices, lists and durations.
    /// </summary>
    public static class ChartValueExtensions
    {
        /// <summary>
        /// A price is valid when it is a finite number above zero and not the missing-value marker
        /// (-999999).
        /// </summary>
        public static bool IsPriceValid(this double price)
        {
            return !double.IsNaN(price) && !double.IsInfinity(price) && price > 0 && price != -999999;
        }

        /// <summary>
        /// The items from last to first, read by index without copying the list.
        /// </summary>
        public static IEnumerable<T> FastReverse<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                yield return list[i];
            }
        }

        /// <summary>
        /// The duration in units, leading and trailing zero units left out: 1:05:03 with ("h", "m",
        /// "s", " ") gives "1h 5m 3s", 0:00:42 gives "42s", 0:05:00 gives "5m" (a bar size), and
        /// zero gives "0s".
        /// </summary>
        public static string ToHumanizedFormat(this TimeSpan span, string hours = "h", string minutes = "m", string seconds = "s", string separator = " ")
        {
            if (span < TimeSpan.Zero)
            {
                span = TimeSpan.Zero;
            }

            var units = new[] { ((int)span.TotalHours, hours), (span.Minutes, minutes), (span.Seconds, seconds) };
            int first = Array.FindIndex(units, unit => unit.Item1 > 0);
            if (first < 0)
            {
                return 0 + seconds;
            }

            int last = Array.FindLastIndex(units, unit => unit.Item1 > 0);
            var text = new StringBuilder();
            for (int i = first; i <= last; i++)
            {
                if (text.Length > 0) text.Append(separator);
                text.Append(units[i].Item1).Append(units[i].Item2);
            }
            return text.ToString();
        }

        /// <summary>
        /// The duration as a clock: "h:mm:ss" from an hour up, else "mm:ss".
        /// </summary>
        public static string ToShortTimeFormat(this TimeSpan span)
        {
            if (span < TimeSpan.Zero)
            {
                span = TimeSpan.Zero;
            }

            int totalHours = (int)span.TotalHours;
            return totalHours > 0 ? $"{totalHours}:{span.Minutes:00}:{span.Seconds:00}" : $"{span.Minutes:00}:{span.Seconds:00}";
        }
    }
}
