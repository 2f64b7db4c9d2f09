namespace caltaVan.UI.MicrostructureFeed;

/// <summary>
/// Inferred short-term direction the book appears to be leaning toward, independent of any single event type.
/// </summary>
public enum IntentionDirection
{
    /// <summary>No clear directional lean. Also the "too quiet to conclude" fallback.</summary>
    Neutral,

    /// <summary>Ask-side participation is expanding relative to bid-side participation.</summary>
    Bullish,

    /// <summary>Bid-side participation is expanding relative to ask-side participation.</summary>
    Bearish,
}
