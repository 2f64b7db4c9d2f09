using Microsoft.Extensions.Logging;
using System;
using System.Windows.Data;
using System.Windows.Media;
using caltaVan.UI.SymbolHeaderDisplay;

namespace caltaVan.Core.Converters;

/// <summary>
/// Maps a GainLossStatus to one of the configured brushes; any brush left unset yields null.
/// </summary>
public class FromGainLossStatusToBrushConverter : IValueConverter
{
    /// <summary>
    /// Color to display for when the gain/loss status is not available
    /// </summary>
    public SolidColorBrush? NotAvailableColorBrush { get; set; }

    /// <summary>
    /// Color to display for a gain
    /// </summary>
    public SolidColorBrush? GainColorBrush { get; set; }

    /// <summary>
    /// Color to display for a loss
    /// </summary>
    public SolidColorBrush? LossColorBrush { get; set; }

    /// <summary>
    /// Color to display for a neutral gain/loss (unchanged price)
    /// </summary>
    public SolidColorBrush? NeutralColorBrush { get; set; }

    /// <summary>
    /// Color to display for a pending price update
    /// </summary>
    public SolidColorBrush? PendingColorBrush { get; set; }

    private ILogger Logger => this.Logger<FromGainLossStatusToBrushConverter>();

    private object ConvertEnum(object value, Type targetType, object parameter)
    {
        if (value is null)
        {
            return NotAvailableColorBrush;
        }

        // A non-enum value is logged as an error before falling back, unlike null, which is
        // treated as a normal not-available state.
        if (value is Enum == false)
        {
            Logger.LogError("This converter did not receive an Enum. It instead received '{value}'.", value);
            return NotAvailableColorBrush;
        }

        // An enum of a different type passes the check above but still ends at the not-available
        // brush without logging.
        if (value is GainLossStatus status)
        {
            return status switch
            {
                GainLossStatus.Gain => GainColorBrush,
                GainLossStatus.Loss => LossColorBrush,
                GainLossStatus.Neutral => NeutralColorBrush,
                GainLossStatus.Pending => PendingColorBrush,
                _ => NotAvailableColorBrush
            };
        }

        return NotAvailableColorBrush;
    }

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => ConvertEnum(value, targetType, parameter);

    /// <summary>
    /// One-way only; a two-way binding that writes back throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotImplementedException();
}
