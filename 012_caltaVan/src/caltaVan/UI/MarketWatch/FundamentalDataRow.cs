/*
 * Exposes fundamental figures from one level 1 snapshot as read-only, nullable grid columns. The
 * column attributes supply each header, width, alignment, format and humanize mode. Every getter
 * reads straight from the current snapshot, so there is no cached state. When there is no
 * snapshot, every column yields null. SetLevel1 replaces the snapshot and tells bindings to
 * re-read every property at once.
 */
using System;
using BaseUtils.Markets;
using caltaVan.Core;
using caltaVan.Core.Columns;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.MarketWatch;

/// <summary>
/// Puts every column declared below under a single "Fundamentals" column group.
/// </summary>
[ColumnGroup("Fundamentals")]
public class FundamentalDataRow : AbstractPricingElement
{
    /// <summary>
    /// The only state this row holds. It can be replaced through SetLevel1, and it may be null both
    /// at construction and afterwards.
    /// </summary>
    private ILevel1DataEx? _level1Data;

    /// <summary>
    /// The snapshot is optional, so a row can be created empty and filled in later through
    /// SetLevel1.
    /// </summary>
    public FundamentalDataRow(ILevel1DataEx? level1Data = null)
    {
        _level1Data = level1Data;
    }

    [ColumnDefinition("Sector", Width = 80)]
    public string? Sector
    {
        get => _level1Data?.Sector;
    }

    [ColumnDefinition("Industry", Width = 80)]
    public string? Industry
    {
        get => _level1Data?.Industry;
    }

    [ColumnDefinition("Domicile", Width = 80)]
    public string? Domicile
    {
        get => _level1Data?.CountryDomicile;
    }

    /// <summary>
    /// This format has three sections: positive, negative and zero. The empty zero section makes a
    /// value of 0 display as blank. For example, 1234.5 shows as "1,234.500" and -2 shows as
    /// "-2.000".
    /// </summary>
    [ColumnDefinition("Earnings", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public double? Earnings
    {
        get => _level1Data?.PriceEarnings;
    }

    [ColumnDefinition("Earnings Per Share", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
    public decimal? EarningsPerShare
    {
        get => _level1Data?.EarningsPerShare;
    }

    [ColumnDefinition("Free Float Market Cap", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;-#,##0.00;''")]
    public double? FreeFloatMarketCap
    {
        get => _level1Data?.FreeFloatMarketCap;
    }

    [ColumnDefinition("Float", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
    public long? Float
    {
        get => _level1Data?.Float;
    }

    /// <summary>
    /// The escaped \% is a literal percent sign, so the value is not multiplied by 100; 12.5 shows
    /// as "12.50%". With only two sections, zero shows as "0.00%" rather than blank.
    /// </summary>
    [ColumnDefinition("Float %", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00\\%;-#,##0.00\\%")]
    public decimal? FloatPercentage
    {
        get => _level1Data?.FloatPercentage;
    }

    [ColumnDefinition("Outstanding Shares", Width = 80, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
    public long? OutstandingShares
    {
        get => _level1Data?.OutstandingShares;
    }

    [ColumnDefinition("Market Cap", Width = 50, ColumnType = ColumnType.Humanize, Format = "#,##0;-#,##0;''", Alignment = ColumnContentAlignment.Right)]
    public long? MarketCap
    {
        get => _level1Data?.MarketCap;
    }

    [ColumnDefinition("Range %", Width = 90, Format = "#,##0.00\\%;-#,##0.00\\%", Alignment = ColumnContentAlignment.Right)]
    public double? RangePercentage
    {
        get => _level1Data?.RangePercentage;
    }

    [ColumnDefinition("Short Interest", Width = 50, ColumnType = ColumnType.Humanize, Alignment = ColumnContentAlignment.Right, Format = "#,##0;-#,##0;''")]
    public long? ShortInterest
    {
        // The explicit cast turns the provider's value into a long? so it matches the property
        // type. A null snapshot still produces null.
        get => (long?)_level1Data?.ShortInterest;
    }

    [ColumnDefinition("Short Interest Ratio", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00\\%;-#,##0.00\\%")]
    public decimal? ShortInterestRatio
    {
        get => _level1Data?.ShortInterestRatio;
    }

    [ColumnDefinition("Institutional Ownership", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00\\%;-#,##0.00\\%")]
    public decimal? InstitutionalOwnership
    {
        get => _level1Data?.PercentOwnedByInstitution;
    }

    [ColumnDefinition("Insider Ownership", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00\\%;-#,##0.00\\%")]
    public decimal? InsiderOwnership
    {
        get => _level1Data?.PercentOwnedByInsider;
    }

    [ColumnDefinition("Dividend Rate", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00\\%;-#,##0.00\\%")]
    public decimal? DividendRate
    {
        get => _level1Data?.DividendRate;
    }

    [ColumnDefinition("Dividend Yield", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00\\%;-#,##0.00\\%")]
    public decimal? DividendYield
    {
        get => _level1Data?.DividendYield;
    }

    [ColumnDefinition("Forward Dividend Yield", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00\\%;-#,##0.00\\%")]
    public decimal? ForwardDividendYield
    {
        get => _level1Data?.ForwardDividendYield;
    }

    [ColumnDefinition("Trailing Dividend Yield", Width = 50, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00\\%;-#,##0.00\\%")]
    public decimal? TrailingDividendYield
    {
        get => _level1Data?.TrailingDividendYield;
    }

    [ColumnDefinition("Country", Width = 50)]
    public string? Country
    {
        // Reads Country through the BaseUtils.Markets.ILevel1Data view of the snapshot. Currency
        // below does the same.
        get => ((BaseUtils.Markets.ILevel1Data?)_level1Data)?.Country;
    }

    [ColumnDefinition("Currency", Width = 50)]
    public string? Currency
    {
        get => ((BaseUtils.Markets.ILevel1Data?)_level1Data)?.Currency;
    }

    /// <summary>
    /// Swapping the snapshot raises a change of every column, as the live pricing row does.
    /// </summary>
    public void SetLevel1(ILevel1DataEx? level1Data)
    {
        // The field is assigned before notification is raised, so bindings re-read the new
        // snapshot.
        _level1Data = level1Data;
        // In WPF an empty property name means all properties changed, so one call refreshes every
        // column.
        OnPropertyChanged(string.Empty);
    }
}
