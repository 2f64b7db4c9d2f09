using System;
using BaseUtils;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

/// <summary>
/// Цветовые правила для полей навигатора.
/// </summary>
public static class NavigatorValueColoring
{
    /// <summary>
    /// Neutral exactly at the threshold; above it is positive unless invert is set, which swaps the
    /// two sides.
    /// </summary>
    public static NavigatorValueTone Signed(decimal value, decimal threshold = 0m, bool invert = false)
    {
        if (value == threshold)
        {
            return NavigatorValueTone.Neutral;
        }

        var isGood = invert ? value < threshold : value > threshold;
        return isGood ? NavigatorValueTone.Positive : NavigatorValueTone.Negative;
    }

    public static NavigatorValueTone NonZeroPositive(decimal value)
    {
        return value != 0m ? NavigatorValueTone.Positive : NavigatorValueTone.Neutral;
    }

    /// <summary>
    /// Threshold is 1 divided by allowed leverage, scaled to percent; with leverage 4 that is
    /// 25, so a ratio above 25 is positive.
    /// </summary>
    public static NavigatorValueTone EquityRatio(IPortfolioAccount account)
    {
        return Signed((decimal)account.EquityRatio, MathUtils.SafeDiv(1m, account.AllowedLeverage) * 100m);
    }

    public static NavigatorValueTone UsedLeverage(IPortfolioAccount account)
    {
        // Leverage above ninety percent of the allowed amount is negative; for allowed 4 the cut
        // is 3.6.
        return Signed(account.UsedLeverage, account.AllowedLeverage * 0.9m, invert: true);
    }

    public static NavigatorValueTone Cost(decimal value)
    {
        return Signed(Math.Abs(value), invert: true);
    }
}
