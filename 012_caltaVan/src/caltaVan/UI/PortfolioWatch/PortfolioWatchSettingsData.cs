/*
 * Holds Portfolio Watch preferences: hidden and ordered navigator fields, dock layout XML and the
 * aggregated open-positions mode.
 */
using System.Collections.Generic;

namespace caltaVan.UI.PortfolioWatch;

public sealed class PortfolioWatchSettingsData
{
    public int Version { get; set; } = 1;

    public List<string> HiddenNavigatorFields { get; set; } = [];

    public List<string> NavigatorFieldOrder { get; set; } = [];

    public string? DockLayoutXml { get; set; }

    public bool ShowAggregatedOpenPositions { get; set; }
}
