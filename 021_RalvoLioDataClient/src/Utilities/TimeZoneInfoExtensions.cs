using System;
using TimeZoneConverter;

namespace RalvoLio.DataClient.Utilities;

/// <summary>
/// US Eastern time, the zone the data servers stamp their records in.
/// </summary>
public static class TimeZoneInfoExtensions
{
    public static readonly TimeZoneInfo EstTimeZoneInfo = TZConvert.GetTimeZoneInfo("Eastern Standard Time");
}
