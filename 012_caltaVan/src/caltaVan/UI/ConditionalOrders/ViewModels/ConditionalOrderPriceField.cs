namespace caltaVan.UI.ConditionalOrders.ViewModels;

/// <summary>
/// How the native conditional order should be anchored on the underlying instrument.
/// </summary>
public enum ConditionalOrderPriceField
{
    /// <summary>
    /// None means the order is not anchored to any price field.
    /// </summary>
    None,
    Price,
    StopPrice,
    LowPrice,
    HighPrice,
}
