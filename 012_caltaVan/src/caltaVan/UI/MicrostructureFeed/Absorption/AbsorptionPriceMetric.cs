namespace caltaVan.UI.MicrostructureFeed.Absorption;

/// <summary>
/// Unit of measurement used when comparing the top of book against a reference price.
/// Mid-price metrics anchor on the current bid/ask midpoint; last-trade uses the most recent tape print instead.
/// </summary>
public enum AbsorptionPriceMetric
{
    /// <summary>Price drop divided by tick size.</summary>
    MidTicks,

    /// <summary>Price drop as a fraction of mid. Preferred for cross-scale comparisons (e.g. $5 stock vs $500 stock).</summary>
    MidBps,

    /// <summary>Price drop measured from the most recent last-trade print instead of the current mid.</summary>
    LastTrade,
}
