namespace caltaVan.UI.MarketWatch.Grouping;
/// <summary>
/// The paint style the renderer uses for group-header rows.
/// </summary>
public enum GroupLabelStyleKind
{
    /// <summary>
    /// Numbered explicitly, so keep the values when reordering.
    /// </summary>
    Solid = 0,
    SoftGradient = 1,
    Sheen = 2,
    DualTone = 3,
}
