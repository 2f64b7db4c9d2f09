/*
 * Wraps a nullable decimal and a gain/loss status as a quote whose subclasses each build their own
 * display text. Price, change, percentage and volume quotes compute the text once in the
 * constructor, while the size quote formats it on every read. Change-style quotes put SignSymbol
 * before FormattedValue. StringQuote is a separate name and text pair with no decimal or status.
 */
using System.Globalization;
using RalvoLioApp.Extensions;

namespace caltaVan.UI.SymbolHeaderDisplay;

public abstract class DecimalMarketQuote : IMarketQuote
{
    protected DecimalMarketQuote(GainLossStatus status, decimal? value)
    {
        Status = status;
        Value = value;
    }

    public GainLossStatus Status { get; }

    public decimal? Value { get; }

    public string FormattedValue => Value.ToFormattedStringWithDecimals(CultureInfo.InvariantCulture);

    /// <summary>
    /// A lifted comparison with null is false, so a null Value gets no sign, while zero gets "+".
    /// </summary>
    public string SignSymbol => Value >= 0 ? "+" : string.Empty;

    public abstract string DisplayValue { get; }
}

public class PriceQuote : DecimalMarketQuote
{
    /// <summary>
    /// The base constructor runs first, so Value is already set when CalculateDisplayValue reads
    /// it, and the text stays fixed for the instance.
    /// </summary>
    public PriceQuote(GainLossStatus status, decimal? value)
        : base(status, value)
        => DisplayValue = CalculateDisplayValue();

    public override string DisplayValue { get; }

    /// <summary>
    /// Null Value yields null through the nullable overload. Invariant culture keeps the separators
    /// the same whatever the user's settings.
    /// </summary>
    private string CalculateDisplayValue() => Value.ToPriceString(CultureInfo.InvariantCulture);
}

public class ChangeQuote : DecimalMarketQuote
{
    public ChangeQuote(GainLossStatus status, decimal? value)
        : base(status, value)
        => DisplayValue = CalculateDisplayValue();

    public override string DisplayValue { get; }

    private string CalculateDisplayValue() => $"{SignSymbol}{FormattedValue}";
}

public class ChangePercentageQuote : DecimalMarketQuote
{
    public ChangePercentageQuote(GainLossStatus status, decimal? value)
        : base(status, value)
        => DisplayValue = CalculateDisplayValue();

    public override string DisplayValue { get; }

    /// <summary>
    /// For null, neither sign nor "%" is added, leaving only what FormattedValue gives for null.
    /// </summary>
    private string CalculateDisplayValue() =>
        Value != null ? $"{SignSymbol}{FormattedValue}%" : $"{FormattedValue}";
}

public class SizeQuote : DecimalMarketQuote
{
    public SizeQuote(decimal? value, GainLossStatus status = GainLossStatus.Neutral)
        : base(status, value)
    {
    }

    /// <summary>
    /// Computed on each read with the current culture; "N0" drops the fraction, and null gives
    /// null.
    /// </summary>
    public override string DisplayValue => Value?.ToString("N0");
}

public class VolumeQuote : DecimalMarketQuote
{
    public VolumeQuote(decimal? value, GainLossStatus status = GainLossStatus.Neutral)
        : base(status, value)
        => DisplayValue = CalculateDisplayValue();

    public override string DisplayValue { get; }

    /// <summary>
    /// Unlike SizeQuote, a null value falls back to FormattingExtensions.NoDisplayValuePresentation
    /// instead of null, and the current culture is used rather than the invariant one.
    /// </summary>
    private string CalculateDisplayValue() =>
        Value?.ToFormattedStringWithMetricSystemSuffixFromMillionWithoutDecimal(CultureInfo.CurrentCulture) ??
        FormattingExtensions.NoDisplayValuePresentation;
}

public class StringQuote
{
    public StringQuote(string name, string displayValue)
    {
        Name = name;
        DisplayValue = displayValue;
    }

    public string Name { get; }
    public string DisplayValue { get; }
}
