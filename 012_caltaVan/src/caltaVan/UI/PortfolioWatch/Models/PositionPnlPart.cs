/*
 * Holds the profit-and-loss columns of a holdings row, and Apply copies all eight figures from one
 * IPortfolioPositionLeg. The private setters leave Apply as the only writer. FormatConditions
 * names six of the columns by property name, and Exposure and MarketValue are not among them.
 */
using caltaVan.Core.Columns;
using caltaVan.Core.FormatConditions;
using caltaVan.Core;
using caltaVan.UI.PortfolioWatch.ViewModels;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.Models;

/// <summary>
/// Holdings leaf <b>PnL</b>: realized, unrealized, and gain/loss for a position row.
/// </summary>
[ColumnGroup("PnL")]
public sealed class PositionPnlPart
{
    /// <summary>
    /// Three sections show negatives in parentheses and zero as a dash, so -1234.5 shows
    /// "(1,234.50)" and 0 shows "-".
    /// </summary>
    [ColumnDefinition("Unrealized", Width = 90, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;(#,##0.00);-")]
    public decimal Unrealized { get; private set; }

    [ColumnDefinition("Realized", Width = 90, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;(#,##0.00);-")]
    public decimal Realized { get; private set; }

    [ColumnDefinition("Day Unrealized", Width = 100, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;(#,##0.00);-")]
    public decimal DayUnrealized { get; private set; }

    [ColumnDefinition("Day Realized", Width = 100, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;(#,##0.00);-")]
    public decimal DayRealized { get; private set; }

    /// <summary>
    /// Positive values carry an explicit plus: 12.3 shows "+12.30".
    /// </summary>
    [ColumnDefinition("Gain/Loss", Width = 90, Alignment = ColumnContentAlignment.Right, Format = "+#,##0.00;-#,##0.00;-")]
    public decimal GainLoss { get; private set; }

    /// <summary>
    /// The escaped percent sign is a literal, so the value is not multiplied by 100: 2.5 shows
    /// "+2.50%". With only two sections, zero shows "+0.00%".
    /// </summary>
    [ColumnDefinition("Gain/Loss %", Width = 80, Alignment = ColumnContentAlignment.Right, Format = "+#,##0.00\\%;-#,##0.00\\%")]
    public decimal GainLossPct { get; private set; }

    [ColumnDefinition("Exposure", Width = 90, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;(#,##0.00);-")]
    public decimal Exposure { get; private set; }

    [ColumnDefinition("Market Value", Width = 90, Alignment = ColumnContentAlignment.Right, Format = "#,##0.00;(#,##0.00);-")]
    public decimal MarketValue { get; private set; }

    /// <summary>
    /// The names are property names, not headers (for example "DayUnrealized", not "Day
    /// Unrealized"). Only Unrealized passes the extra true argument to Signed.
    /// </summary>
    public static IReadOnlyList<FormatConditionDefinition> FormatConditions { get; } =
        [.. FormatConditionDefinition.Signed("Unrealized",true),
        .. FormatConditionDefinition.Signed("DayUnrealized"),
        .. FormatConditionDefinition.Signed("DayRealized"),
        .. FormatConditionDefinition.Signed("GainLoss"),
        .. FormatConditionDefinition.Signed("Realized"),
        .. FormatConditionDefinition.Signed("GainLossPct"),
        ];

    public void Apply(IPortfolioPositionLeg position)
    {
        Unrealized = position.Unrealized;
        Realized = position.Realized;
        DayUnrealized = position.DayUnrealized;
        DayRealized = position.DayRealized;
        GainLoss = position.GainLoss;
        GainLossPct = position.GainLossPct;
        Exposure = position.Exposure;
        MarketValue = position.MarketValue;
    }
}
