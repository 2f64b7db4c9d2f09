namespace caltaVan.UI.MicrostructureFeed.Absorption;

/// <summary>
/// Which side of the book is currently absorbing aggressor flow. <c>None</c> means no active session on that poll.
/// </summary>
public enum AbsorptionSide
{
    /// <summary>No active session on this poll.</summary>
    None,

    /// <summary>Sells flipped to buys — the offer is the absorbing wall.</summary>
    Buy,

    /// <summary>Buys flipped to sells — the bid is the absorbing wall.</summary>
    Sell,
}
