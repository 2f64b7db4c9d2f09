/*
 * Sections of instrument fundamentals, each with a display Description; None is 0, the default
 * value, and Dividends is 6.
 */
namespace caltaVan.UI.InstrumentFundamentals;

using System.ComponentModel;

public enum FundamentalsSection
{
    [Description("None")] None,
    [Description("Share Structure and Ownership")] Ownership,
    [Description("Growth and Profitability")] Growth,
    [Description("Valuation Ratios")] Valuation,
    [Description("Return Metrics")] Return,
    [Description("Liquidity")] Liquidity,
    [Description("Dividends")] Dividends
}
