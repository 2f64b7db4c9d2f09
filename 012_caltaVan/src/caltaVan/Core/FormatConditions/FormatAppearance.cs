/*
 * Holds an optional foreground and a background resource key for a conditional highlight, with
 * factory helpers and shared presets. The data presets set only a foreground key, while the order
 * presets set both keys from one prefix.
 */
namespace caltaVan.Core.FormatConditions;

/// <summary>
/// The highlight to apply when a condition matches.
/// </summary>
public sealed class FormatAppearance
{
    public string? ForegroundKey { get; init; }

    public string? BackgroundKey { get; init; }

    public static FormatAppearance ForegroundOnly(string resourceKey) => new() { ForegroundKey = resourceKey };

    public static FormatAppearance BackgroundOnly(string resourceKey) => new() { BackgroundKey = resourceKey };

    /// <summary>
    /// Derives both keys from one prefix: "Brushes.Order.Buy" gives "Brushes.Order.Buy.Background"
    /// and "Brushes.Order.Buy.Foreground".
    /// </summary>
    public static FormatAppearance Cell(string resourcePrefix) => new()
    {
        BackgroundKey = resourcePrefix + ".Background",
        ForegroundKey = resourcePrefix + ".Foreground"
    };

    /// <summary>
    /// Each preset is one shared instance, and its init-only keys can't be changed after creation.
    /// </summary>
    public static FormatAppearance Positive { get; } = ForegroundOnly("Brushes.Data.Positive");

    public static FormatAppearance Negative { get; } = ForegroundOnly("Brushes.Data.Negative");

    public static FormatAppearance Neutral { get; } = ForegroundOnly("Brushes.Data.Neutral");

    public static FormatAppearance Buy { get; } = Cell("Brushes.Order.Buy");

    public static FormatAppearance Sell { get; } = Cell("Brushes.Order.Sell");

    public static FormatAppearance Short { get; } = Cell("Brushes.Order.Short");

    public static FormatAppearance Cover { get; } = Cell("Brushes.Order.Cover");
}
