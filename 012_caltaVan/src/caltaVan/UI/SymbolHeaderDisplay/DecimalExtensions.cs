/*
 * Picks a numeric format string for prices: two decimals for zero or magnitudes above 10, three
 * otherwise. It renders prices with that format, and the nullable overloads return null for null
 * input. It also sorts a double into gain, loss or neutral, treating values within a small
 * tolerance of zero as neutral.
 */
using System;
using System.Globalization;
using caltaVan.UI.SymbolHeaderDisplay;

namespace caltaVan.UI.SymbolHeaderDisplay;

public static class DecimalExtensions
{
    private const double DEFAULT_DOUBLE_TOLERANCE = 0.00001;

    public static string ToPriceFormat(this decimal price)
    {
        // Example: 5.5 gets "N3" and shows as "5.500"; 12 gets "N2" as "12.00"; exactly 10 or -10
        // still gets "N3".
        return price is < -10 or > 10 or 0 ? "N2" : "N3";
    }

    public static string ToPriceFormat(this decimal? price)
    {
        return price?.ToPriceFormat();
    }

    public static string ToPriceString(this decimal price, IFormatProvider provider = null)
    {
        return price.ToString(price.ToPriceFormat(), provider ?? CultureInfo.CurrentCulture);
    }

    public static string ToPriceString(this decimal? price, IFormatProvider provider = null)
    {
        return price?.ToPriceString(provider);
    }

    public static GainLossStatus ToGainLossStatus(this double value)
    {
        return value.IsEffectivelyZero() ? GainLossStatus.Neutral : value > 0 ? GainLossStatus.Gain : GainLossStatus.Loss;
    }

    public static bool IsEffectivelyZero(this double value)
    {
        return Math.Abs(value) < DEFAULT_DOUBLE_TOLERANCE;
    }
}
