/*
 * Keeps the brush entries behind this class's indexer in step with the application-wide color
 * options. The constructor loads the markup, copies every option color into a "Brushes." key, and
 * then re-runs that same copy each time the options-updated event fires. Colors arrive as
 * System.Drawing colors and are converted with ToWpfColor. An existing brush is recolored in place
 * when it can be, so anything already holding that brush object shows the new color.
 */
using System.Windows;
using caltaVan.Forms;
using RalvoLio.Controls;
using Color = System.Drawing.Color;
using WpfColors = System.Windows.Media.Color;
using WpfSolidBrush = System.Windows.Media.SolidColorBrush;

namespace caltaVan.Core;

public partial class DalmeTixColorsResources
{
    public DalmeTixColorsResources()
    {
        // Runs before the first color pass so that brushes declared in the markup already exist
        // and can be recolored rather than replaced.
        InitializeComponent();
        UpdateColors();
        // Subscribed after the first pass; from then on every options update repeats the full
        // color copy.
        ApplicationUtils.GlobalOptionsUpdated += ApplicationUtilsOnGlobalOptionsUpdated;
    }

    private void ApplicationUtilsOnGlobalOptionsUpdated(object sender, EventArgs e) => UpdateColors();

    /// <summary>
    /// Builds the resource key from the short name: "TextColor" becomes "Brushes.TextColor".
    /// </summary>
    private void UpdateColor(string key, Color drawingColor) => SetBrushColor($"Brushes.{key}", drawingColor.ToWpfColor());

    private void SetBrushColor(string brushKey, WpfColors color)
    {
        // A frozen Freezable cannot be modified, so a frozen brush, a missing key or a non-brush
        // value gets a new brush. Replacing the entry does not reach consumers that kept the old
        // brush object.
        if (this[brushKey] is WpfSolidBrush existingBrush && !existingBrush.IsFrozen)
        {
            existingBrush.Color = color;
        }
        else
        {
            this[brushKey] = new WpfSolidBrush(color);
        }
    }

    private void UpdateColors()
    {
        UpdateColor("PassiveLabelColor", GlobalOptions.PassiveLabelColor);
        // Text and control foreground share one option, so both keys always carry the same color.
        UpdateColor("TextColor", GlobalOptions.ControlForeColor);
        UpdateColor("ControlForeColor", GlobalOptions.ControlForeColor);
        UpdateColor("ControlBackColor", GlobalOptions.ControlBackColor);
        UpdateColor("ControlForeColorDisabled", GlobalOptions.ControlForeDisabledColor);
        UpdateColor("ControlBackColorDisabled", GlobalOptions.ControlBackDisabledColor);
        UpdateColor("BorderColor", GlobalOptions.BorderColor);
        UpdateColor("ButtonBorderColor", GlobalOptions.ButtonBorderColor);
        UpdateColor("ControlButtonColor", GlobalOptions.ControlButtonColor);
        UpdateColor("ScrollBarThumbColor", GlobalOptions.ScrollBarThumbColor);
        UpdateColor("ScrollBarTrackColor", GlobalOptions.ScrollBarTrackColor);
        UpdateColor("PanelColor", GlobalOptions.PanelsColor);
        // Uses the same option as ControlBackColorDisabled, so the two keys stay identical.
        UpdateColor("DisabledControlBackColor", GlobalOptions.ControlBackDisabledColor);

        UpdateColor("Grid.Blank", GlobalOptions.GridBlankColor);
        UpdateColor("Grid.Row", GlobalOptions.GridRowColor);
        UpdateColor("Grid.Row.Alternate", GlobalOptions.GridAlternateRowColor);
        UpdateColor("Grid.Filter", GlobalOptions.GridFilterRowBackColor);
        UpdateColor("Grid.Header", GlobalOptions.GridHeaderBackColor);
        UpdateColor("Grid.Active", GlobalOptions.GridActiveBackColor);

        UpdateColor("Data.Positive", GlobalOptions.PositiveColor);
        UpdateColor("Data.Positive.Row", GlobalOptions.PositiveRowBackColor);
        UpdateColor("Data.Neutral", GlobalOptions.NeutralColor);
        UpdateColor("Data.Neutral.Row", GlobalOptions.NeutralRowBackColor);
        UpdateColor("Data.Negative", GlobalOptions.NegativeColor);
        UpdateColor("Data.Negative.Row", GlobalOptions.NegativeRowBackColor);
        UpdateColor("Data.Long.Position", GlobalOptions.LongPositionBackColor);
        UpdateColor("Data.Short.Position", GlobalOptions.ShortPositionBackColor);

        UpdateColor("Order.Buy.Background", GlobalOptions.ButtonBuyBackColor);
        UpdateColor("Order.Buy.Foreground", GlobalOptions.ButtonBuyForeColor);
        UpdateColor("Order.Sell.Background", GlobalOptions.ButtonSellBackColor);
        UpdateColor("Order.Sell.Foreground", GlobalOptions.ButtonSellForeColor);
        UpdateColor("Order.Short.Background", GlobalOptions.ButtonShortBackColor);
        UpdateColor("Order.Short.Foreground", GlobalOptions.ButtonShortForeColor);
        // The "Cover" keys are filled from the buy-to-close button options.
        UpdateColor("Order.Cover.Background", GlobalOptions.ButtonBuyToCloseBackColor);
        UpdateColor("Order.Cover.Foreground", GlobalOptions.ButtonBuyToCloseForeColor);
        UpdateColor("Order.Position.Background", GlobalOptions.ButtonPositionBackColor);
        UpdateColor("Order.Position.Foreground", GlobalOptions.ButtonPositionForeColor);
        UpdateColor("Order.CancelLast.Background", GlobalOptions.ButtonCancelLastBackColor);
        UpdateColor("Order.CancelLast.Foreground", GlobalOptions.ButtonCancelLastForeColor);
        UpdateColor("Order.ReplaceLast.Background", GlobalOptions.ButtonReplaceLastBackColor);
        UpdateColor("Order.ReplaceLast.Foreground", GlobalOptions.ButtonReplaceLastForeColor);
    }
}
