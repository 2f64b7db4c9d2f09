namespace caltaVan.UI.Enums;

using System;

/// <summary>
/// Change of group symbol request stages
/// </summary>
[Flags]
public enum GroupSymbolChangeStatus
{
    /// <summary>
    /// Despite Flags, 3 is a value in its own right, not Seconds combined with bit 1, and 2 with 4
    /// gives 6, which no member names.
    /// </summary>
    NoChartsRequested = 0,
    SecondsChartRequested = 2,
    MinutesChartRequested = 3,
    DailyChartRequested = 4
}
