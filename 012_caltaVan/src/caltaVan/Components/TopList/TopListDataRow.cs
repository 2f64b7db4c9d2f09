/*
 * Wraps one optional level-1 data object as a top list grid row. Symbol and Description read
 * straight from it and fall back to empty strings when it or its values are null. Three child row
 * objects are built from the same object at construction.
 */
using BaseUtils.Markets;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.Core.Columns;
using caltaVan.UI.MarketWatch;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.Components.TopList;

[ColumnGroup("General")]
public class TopListDataRow(ILevel1DataEx? level1Data = null) : ObservableObject
{
    private readonly ILevel1DataEx? _level1Data = level1Data;

    [ColumnDefinition("Symbol", Width = 100, ColumnType = ColumnType.Symbol, FixedPosition = FixedPosition.Left, Alignment = ColumnContentAlignment.Left)]
    public string Symbol => ((ISubscriptionData?)_level1Data)?.Symbol ?? string.Empty;

    [ColumnDefinition("Description", Width = 200, Alignment = ColumnContentAlignment.Left)]
    public string Description => _level1Data?.Description ?? string.Empty;

    public InstrumentLivePricingDataRow LivePricing { get; } = new(level1Data);
    public InstrumentMetricsDataRow InstrumentMetrics { get; } = new(level1Data);
    public FundamentalDataRow InstrumentFundamentals { get; } = new(level1Data);
}
