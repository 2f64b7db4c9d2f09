namespace caltaVan.UI.MicrostructureFeed;

using System.Collections.Generic;

/// <summary>
/// Detects feed-like market events from successive Montage/L2 snapshots.
/// </summary>
public interface IMicrostructureDetector
{
    /// <summary>
    /// Compares the current snapshot with the previous one and returns the events found, an empty
    /// list when there are none.
    /// </summary>
    IReadOnlyList<MicrostructureFeedEvent> Detect(L2BookSnapshot current, L2BookSnapshot previous, MicrostructureFeedSettings settings);
}
