using System.Windows.Media;

namespace caltaVan.UI.PortfolioWatch.ViewModels;

/// <summary>
/// Single entry in the exposures legend.
/// </summary>
public sealed class ExposureSlice
{
    public required string   Name    { get; init; }
    public required decimal  Value   { get; init; }
    public required double   Percent { get; init; }
    public required Color    Color   { get; init; }

    /// <summary>Pre-built swatch brush the View uses to show the slice color.</summary>
    public required Brush Swatch { get; init; }

    /// <summary>Pre-rendered "1,234,567.89" value text.</summary>
    public string FormattedValue => Value.ToString("N2");

    /// <summary>Pre-rendered "83.42%" text.</summary>
    public string FormattedPercent => Percent.ToString("P2");
}
