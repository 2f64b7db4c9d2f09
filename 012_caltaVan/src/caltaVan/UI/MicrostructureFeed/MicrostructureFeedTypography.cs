namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Font sizes shared by the Hover Label and Micro-Popup.
/// </summary>
internal static class MicrostructureFeedTypography
{
    /// <summary>
    /// Sizes in device-independent units.
    /// </summary>
    public const double HoverLabelFontSize = 11.0;
    public const double HoverLabelSubFontSize = 10.0;
    public const double HoverPopupFontSize = 11.0;
}
