using BaseUtils;

namespace caltaVan.UI.NewsFeed.Utils;

/// <summary>
/// Story times are shown, and grouped by day, in US Eastern time, the market's clock.
/// </summary>
public static class TimeConstants
{
    /// <summary>
    /// The UTC time as US Eastern time with that day's offset, so its date and clock are New York's.
    /// </summary>
    public static DateTimeOffset ToEasternTime(this DateTime utc) => utc.GetNewYorkDateTimeOffsetFromDateTimeInUtc();
}
