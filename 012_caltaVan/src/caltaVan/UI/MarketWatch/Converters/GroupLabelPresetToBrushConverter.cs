/*
 * Turns a preset bound in XAML into the brush it renders, so a preset picker can show swatches;
 * any value that is not a preset gives a transparent brush.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using caltaVan.UI.MarketWatch.Grouping;

namespace caltaVan.UI.MarketWatch.Converters;

/// <summary>
/// Converts a <see cref="GroupLabelPreset"/> to a preview swatch brush.
/// </summary>
public sealed class GroupLabelPresetToBrushConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is GroupLabelPreset preset
            ? preset.CreateBrush()
            : Brushes.Transparent;

    /// <summary>
    /// One-way only: converting back throws NotSupportedException, so bindings using this converter
    /// must not write back.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
