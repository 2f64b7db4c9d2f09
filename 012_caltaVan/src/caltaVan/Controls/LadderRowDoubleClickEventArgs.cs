using System;
using caltaVan.UI.MicrostructureFeed;

namespace caltaVan.Controls;

/// <summary>
/// Event data for a double-click on a ladder row at the given price band.
/// </summary>
public sealed class LadderRowDoubleClickEventArgs : EventArgs
{
    /// <summary>
    /// DisplayPrice is stored as a double next to the band it was clicked on.
    /// </summary>
    public LadderRowDoubleClickEventArgs(PriceBand band, double displayPrice)
    {
        Band = band;
        DisplayPrice = displayPrice;
    }

    public PriceBand Band { get; }
    public double DisplayPrice { get; }
}
