using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;

namespace caltaVan.UI.AppDiagnostics;

/// <summary>
/// A single sample on a series. <c>Time</c> is LOCAL, not UTC: the chart renders a
/// <c>DateTime</c> axis in the machine's local zone, so feeding it <c>TimestampUtc</c>
/// would shift every point (and its X labels) by the UTC offset.
/// </summary>
public sealed class ChartPointViewModel
{
    public ChartPointViewModel(DateTime time, double value)
    {
        Time = time;
        Value = value;
    }

    public DateTime Time { get; }

    public double Value { get; }
}

/// <summary>
/// The small fixed set of colors a series can take, rotated through once every
/// color is in use.
/// </summary>
internal static class ChartPalette
{
    private static readonly SolidColorBrush[] s_brushes =
    [
        Create(79, 195, 247),
        Create(255, 183, 77),
        Create(129, 199, 132),
        Create(229, 115, 115),
        Create(186, 104, 200),
        Create(255, 241, 118),
        Create(77, 182, 172),
        Create(240, 98, 146),
    ];

    /// <summary>The first palette colour not already in <paramref name="used"/>,
    /// falling back to a rotation through the palette once every colour is taken.</summary>
    public static SolidColorBrush NextUnused(IEnumerable<SolidColorBrush> used)
    {
        // Compares by Color value, not by brush instance, so a brush parsed from settings counts
        // as using its palette slot.
        var taken = used.Select(brush => brush.Color).ToHashSet();

        foreach (var brush in s_brushes)
            if (!taken.Contains(brush.Color))
                return brush;

        // With all eight colours taken, the index follows the count of distinct colours; for
        // example, 8 distinct colours gives index 0 again.
        return s_brushes[taken.Count % s_brushes.Length];
    }

    public static SolidColorBrush Next(SolidColorBrush current)
    {
        // A colour outside the palette gives index -1, so the next colour is the first palette
        // entry.
        var index = Array.FindIndex(s_brushes, brush => brush.Color == current.Color);
        return s_brushes[(index + 1) % s_brushes.Length];
    }

    public static SolidColorBrush FromString(string? color, IEnumerable<SolidColorBrush> used)
    {
        if (!string.IsNullOrEmpty(color))
        {
            try
            {
                // ConvertFromString accepts named colours and hex forms such as the "#AARRGGBB"
                // text written by ToDefinition.
                if (ColorConverter.ConvertFromString(color) is Color parsed)
                {
                    var brush = new SolidColorBrush(parsed);
                    // Frozen like the palette brushes, so the brush cannot be changed afterwards
                    // and may be shared across threads.
                    brush.Freeze();
                    return brush;
                }
            }
            catch (FormatException)
            {
                // Unknown colour in stored settings: fall through to the default pick.
            }
        }

        return NextUnused(used);
    }

    private static SolidColorBrush Create(byte r, byte g, byte b)
    {
        var brush = new SolidColorBrush(Color.FromRgb(r, g, b));
        brush.Freeze();
        return brush;
    }
}

/// <summary>One chart panel: a named plot area holding zero or more series.</summary>
/// <remarks>
/// The visible time range is set through <see cref="SetVisibleRange"/> and is not
/// part of the persisted definition.
/// </remarks>
public sealed partial class ChartPanelViewModel : ObservableObject
{
    [ObservableProperty] private string _title;
    [ObservableProperty] private double? _yMin;
    [ObservableProperty] private double? _yMax;
    /// <summary>
    /// Not part of ToDefinition; a restored panel shows no pinned X range until SetVisibleRange is
    /// called.
    /// </summary>
    [ObservableProperty] private DateTime _rangeStart;
    [ObservableProperty] private DateTime _rangeEnd;

    public ObservableCollection<ChartSeriesViewModel> Series { get; } = [];

    public ChartPanelViewModel(string title, double? yMin, double? yMax)
    {
        _title = title;
        _yMin = yMin;
        _yMax = yMax;

        Series.CollectionChanged += OnSeriesCollectionChanged;
    }

    /// <summary>
    /// Computed from the collection, so change notification comes from OnSeriesCollectionChanged
    /// rather than from a setter.
    /// </summary>
    public bool HasSeries => Series.Count > 0;

    /// <summary>True when <paramref name="counterKey"/> is already plotted in this panel.</summary>
    public bool Contains(string counterKey) => Series.Any(series => series.CounterKey == counterKey);

    /// <summary>
    /// Sets the endpoints, in local time, of the range the panel's X axis shows.
    /// </summary>
    public void SetVisibleRange(DateTime localStart, DateTime localEnd)
    {
        // Two separate notifications: between them the bound chart sees the new start with the old
        // end, and ChartAxisRange ignores that pair if the end is not after the start.
        RangeStart = localStart;
        RangeEnd = localEnd;
    }

    public ChartPanelDefinition ToDefinition() => new()
    {
        Title = Title,
        YMin = YMin,
        YMax = YMax,
        Series = Series.Select(series => series.ToDefinition()).ToList(),
    };

    [RelayCommand]
    private void RemoveSeries(ChartSeriesViewModel? series)
    {
        if (series != null)
            Series.Remove(series);
    }

    [RelayCommand]
    private void CycleSeriesColor(ChartSeriesViewModel? series)
    {
        if (series != null)
            series.Brush = ChartPalette.Next(series.Brush);
    }

    private void OnSeriesCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        OnPropertyChanged(nameof(HasSeries));
    }
}
