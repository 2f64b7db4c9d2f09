/*
 * Kinds of high/low alarm, each with a Description attribute giving its display label. Members
 * pair a high with a low for the 52-week, day, pre-market and post-market ranges and take implicit
 * values 0 to 7.
 */
namespace caltaVan.UI.HiLowTicker;

using System.ComponentModel;

/// <summary>
/// Enumeration of the alarm types
/// </summary>
public enum AlarmType
{
    [Description("52 Week High")]
    YearHigh,

    [Description("52 Week Low")]
    YearLow,

    [Description("Day High")]
    DayHigh,

    [Description("Day Low")]
    DayLow,

    [Description("Pre-Market High")]
    PreMarketHigh,

    [Description("Pre-Market Low")]
    PreMarketLow,

    [Description("Post-Market High")]
    PostMarketHigh,

    [Description("Post-Market Low")]
    PostMarketLow,
}
