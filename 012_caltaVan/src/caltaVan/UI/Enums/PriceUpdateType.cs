namespace caltaVan.UI.Enums;

/* When a tick is effected via the Ladder, should the price be sent as a market or a limit order
 * when Ticking to Market
 */
public enum PriceUpdateType
{
    /// <summary>
    /// Decides whether a ladder tick to market goes out as a market or a limit order.
    /// </summary>
    Market,
    Limit
}
