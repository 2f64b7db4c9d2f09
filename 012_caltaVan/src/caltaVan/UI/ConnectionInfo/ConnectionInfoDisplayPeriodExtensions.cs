/*
 * Converts a display period to a time span and a label by reading the enum's integer value as
 * minutes. Values without a named label fall back to "N minutes", so a value of 60 reads "60
 * minutes".
 */
using System;

namespace caltaVan.UI.ConnectionInfo
{
    public static class ConnectionInfoDisplayPeriodExtensions
    {
        public static TimeSpan ToTimeSpan(this ConnectionInfoDisplayPeriod period) =>
            TimeSpan.FromMinutes((int)period);

        public static string ToDisplayString(this ConnectionInfoDisplayPeriod period) => period switch
        {
            ConnectionInfoDisplayPeriod.OneMinute => "1 minute",
            ConnectionInfoDisplayPeriod.FiveMinutes => "5 minutes",
            ConnectionInfoDisplayPeriod.FifteenMinutes => "15 minutes",
            ConnectionInfoDisplayPeriod.ThirtyMinutes => "30 minutes",
            _ => $"{(int)period} minutes"
        };
    }
}
