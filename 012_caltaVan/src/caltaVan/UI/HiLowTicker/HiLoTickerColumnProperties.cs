namespace caltaVan.UI.HiLowTicker;

/// <summary>
/// Common properties for Hi Low Ticker columns
/// </summary>
internal static class HiLoTickerColumnProperties
{
    /// <summary>
    /// Default column widths in pixels for the Hi Low Ticker grid.
    /// </summary>
    public const int SymbolWidth = 75;
    public const int PriceWidth = 64;
    public const int NetChgWidth = 54;
    public const int PrcNetChgWidth = 54;
    public const int NoteWidth = 54;
    public const int TextWidth = 60;
    public const int TimeWidth = 65;
    public const int VolumeWidth = 70;
}
