/*
 * Supplies the Eastern time zone, resolved through TZConvert, and a settable LastTime that starts
 * at creation time.
 */
using System;
using TimeZoneConverter;

namespace RalvoLio.DataClient.Subscriptions;

public class DateTimeProvider : IDateTimeProvider
{
    public const string TimeZoneName = "Eastern Standard Time";

    public TimeZoneInfo Timezone { get; } = TZConvert.GetTimeZoneInfo(TimeZoneName);
    public DateTime LastTime { get; set; } = DateTime.UtcNow;
}
