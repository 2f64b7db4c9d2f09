/*
 * Holds the market-data columns of a holdings row: quote prices, day change, instrument name and
 * the five Greeks. Apply copies every value straight from one IPortfolioPositionLeg with no
 * NullIfDefault mapping. The private setters leave Apply as the only writer.
 */
using caltaVan.Core;
using caltaVan.Core.Columns;
using caltaVan.Core.FormatConditions;
using caltaVan.UI.PortfolioWatch.ViewModels;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.Models;

/// <summary>
/// Holdings leaf <b>Market Data</b>: latest quote envelope and (for options) Greeks when available.
/// </summary>
[ColumnGroup("Market Data")]
public sealed class PositionQuotePart
{
    /// <summary>
    /// Only DayChange and DayChangePct get signed format conditions, each named by its property
    /// name.
    /// </summary>
    public static IReadOnlyList<FormatConditionDefinition> FormatConditions { get; } =
        [.. FormatConditionDefinition.Signed("DayChange"),.. FormatConditionDefinition.Signed("DayChangePct")];

    /// <summary>
    /// The third section is an empty literal, so a zero price shows as blank text rather than
    /// "0.000", while negatives keep a minus sign.
    /// </summary>
    [ColumnDefinition("Last", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal? LastPrice { get; private set; }

    /// <summary>
    /// Non-nullable, unlike Last, High and Low, so a zero bid shows blank through the format's
    /// third section.
    /// </summary>
    [ColumnDefinition("Bid", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal Bid { get; private set; }

    [ColumnDefinition("Ask", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal Ask { get; private set; }

    [ColumnDefinition("High", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal? High { get; private set; }

    [ColumnDefinition("Low", Width = 70, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal? Low { get; private set; }

    /// <summary>
    /// A double, unlike the decimal prices around it, though it shares their format.
    /// </summary>
    [ColumnDefinition("Prev Close", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public double? PrevClose { get; private set; }

    /// <summary>
    /// With two sections and no zero section, zero shows "+0.000".
    /// </summary>
    [ColumnDefinition("Day Change", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "+#,##0.000;-#,##0.000")]
    public double DayChange { get; private set; }

    /// <summary>
    /// The escaped percent is literal, so 1.25 shows "+1.25%" without being multiplied by 100.
    /// </summary>
    [ColumnDefinition("Day Change %", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "+#,##0.00\\%;-#,##0.00\\%")]
    public decimal DayChangePct { get; private set; }

    [ColumnDefinition("Last Time", Width = 80)]
    public string LastTimeDisplay { get; private set; }

    [ColumnDefinition("Name", Width = 140)]
    public string FullName { get; private set; }

    /// <summary>
    /// Nullable like the other Greeks, so a row can hold null for them, and a zero value shows
    /// blank through the empty third section.
    /// </summary>
    [ColumnDefinition("Delta", Width = 60, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal? Delta { get; private set; }

    [ColumnDefinition("Gamma", Width = 60, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal? Gamma { get; private set; }

    [ColumnDefinition("Theta", Width = 60, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal? Theta { get; private set; }

    [ColumnDefinition("Vega", Width = 60, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal? Vega { get; private set; }

    [ColumnDefinition("Rho", Width = 60, Alignment = ColumnContentAlignment.Right, Format = "#,##0.000;-#,##0.000;''")]
    public decimal? Rho { get; private set; }

    /// <summary>
    /// Each call overwrites all fifteen fields from the leg, so a later call replaces the earlier
    /// quote entirely.
    /// </summary>
    public void Apply(IPortfolioPositionLeg position)
    {
        LastPrice = position.LastPrice;
        Bid = position.Bid;
        Ask = position.Ask;
        High = position.High;
        Low = position.Low;
        PrevClose = position.PrevClose;
        DayChange = position.DayChange;
        DayChangePct = position.DayChangePct;
        LastTimeDisplay = position.LastTimeDisplay;
        FullName = position.FullName;

        Delta = position.Delta;
        Gamma = position.Gamma;
        Theta = position.Theta;
        Vega = position.Vega;
        Rho = position.Rho;
    }
}
