namespace caltaVan.UI.ConditionalOrders.ViewModels;

/// <summary>
/// Native conditional order action.
/// </summary>
public enum ConditionalOrderAction
{
    /// <summary>
    /// Mirrors the four order actions, with SellShort in place of Short.
    /// </summary>
    Buy,
    Sell,
    SellShort,
    Cover,
}
