/*
 * The kind of each ITimeSaleData entry: trade, bid, ask or trading action.
 */
namespace RalvoLio.DataClient.Subscriptions
{
    public enum TimeAndSaleDataType
    {
        Trade,
        Bid,
        Ask,
        TradingAction
    }
}
