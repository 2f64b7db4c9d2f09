namespace caltaVan.UI.MicrostructureFeed.Intention;

/// <summary>
/// Grouping of intention features, so each feature can be tagged with its category.
/// </summary>
public enum IntentionFeatureCategory
{
    /// <summary>
    /// Book shape / skew metrics.
    /// </summary>
    Structural,

    /// <summary>
    /// Movement features.
    /// </summary>
    Dynamic,

    /// <summary>
    /// Decayed sums of recent event scores.
    /// </summary>
    EventImpulse,

    /// <summary>
    /// Aggregated summary scalars.
    /// </summary>
    Summary,
}
