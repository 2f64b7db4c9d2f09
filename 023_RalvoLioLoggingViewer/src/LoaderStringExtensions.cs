using System;
using BaseUtils;

namespace RalvoLio.Logging.Viewer
{
    /// <summary>
    /// The text reads the loaders make on log fields, with the program's lenient rules
    /// (ConvertUtils): text that is no number or time gives the default.
    /// </summary>
    internal static class LoaderStringExtensions
    {
        public static int ToInt(this string value, int defaultValue)
        {
            return ConvertUtils.ToInt(value, defaultValue);
        }

        public static TimeSpan ToTimeSpan(this string value)
        {
            return ConvertUtils.ToTimeSpan(value);
        }
    }
}
