/*
 * Rounds nullable decimals and picks a price format by size. Zero and values beyond ±10 get two
 * decimals (N2), and the rest get three (N3), so 12.5 shows as 12.50 and 3.14159 as 3.142. The
 * nullable forms pass null through.
 */
using System;
using System.Globalization;
namespace caltaVan.UI.Ticket.OrderConfirmation;

public static class DecimalExtensions
{
    public static decimal FromNullableDecimalToRoundedDecimal(this decimal? number, int roundThreshold, int valueIfNull)
    {
        // Math.Round rounds midpoints to even here, so 2.345 with 2 gives 2.34.
        return number == null ? valueIfNull : Math.Round(number.Value, roundThreshold);
    }
    public static string ToPriceFormat(this decimal price)
    {
        return price is < -10 or > 10 or 0 ? @"N2" : @"N3";
    }
    public static string? ToPriceFormat(this decimal? price)
    {
        return price?.ToPriceFormat();
    }
    public static string ToPriceString(this decimal price, IFormatProvider? provider = null)
    {
        return price.ToString(price.ToPriceFormat(), provider ?? CultureInfo.CurrentCulture);
    }
    public static string? ToPriceString(this decimal? price, IFormatProvider? provider = null)
    {
        return price?.ToPriceString(provider);
    }
}
