/*
 * Settings model for an option chain view. Its defaults are version 1, twelve strikes, compact
 * display and empty metric lists. Columns stays null until assigned, unlike the metric lists.
 */
using System.Collections.Generic;
using caltaVan.Core.Columns;

namespace caltaVan.UI.OptionChain;

public class OptionChainSettingsData
{
    public int Version { get; set; } = 1;

    public int StrikeCount { get; set; } = 12;

    public OptionChainDisplayMode DisplayMode { get; set; } = OptionChainDisplayMode.Compact;

    public int MontageColumnsSelection { get; set; }

    public bool UseCustomColumnTemplate { get; set; }

    public int CustomBaseMontageColumns { get; set; }

    public List<OptionChainColumnMetric> VisibleColumnMetrics { get; set; } = new();

    public List<OptionChainColumnMetric> CustomVisibleColumnMetrics { get; set; } = new();

    public FlashUpdateMode FlashUpdateMode { get; set; }

    public List<ColumnSettings>? Columns { get; set; }
}
