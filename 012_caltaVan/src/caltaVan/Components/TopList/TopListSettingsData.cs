/*
 * Holds the saved state of one top list. That state is the exchange (US by default), the sort
 * choice, the filter text, two panel toggles and an optional column layout that may be null.
 */
using caltaVan.Core.Columns;
using RalvoLio.Models.DataClient.Enums;

namespace caltaVan.Components.TopList;

public class TopListSettingsData
{
    public int Version { get; set; } = 1; // Bump this version number when TopListSettingsData model changes.
    public ExchangeEnum SelectedExchange { get; set; } = ExchangeEnum.US;
    public TopListEnum SelectedSortOption { get; set; }
    public string Filter { get; set; } = string.Empty;
    public bool ShowFilterPanel { get; set; }
    public bool ShowAutoFilterRow{ get; set; }
    public List<ColumnSettings>? Columns { get; set; }
}
