namespace caltaVan.UI.MicrostructureFeed.Absorption;

/// <summary>
/// Lifecycle stage of an absorption session.
/// </summary>
public enum AbsorptionEventKind
{
    /// <summary>No event fired this poll — either a session is still warming up or the book has nothing to track.</summary>
    None,

    /// <summary>A new absorption session has opened (first sample where threshold was crossed).</summary>
    Begin,

    /// <summary>An existing absorption session has been updated with a deeper trough, higher refill, or a new in-band iceberg location.</summary>
    Update,

    /// <summary>The absorption session has closed (refill crossed exit threshold, aggressor flipped, cancel cascade, or timeout).</summary>
    End,
}
