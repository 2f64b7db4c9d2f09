using RalvoLio.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.DataClient.Subscriptions;

namespace BaseUtils.Markets
{
    /// <summary>
    /// Time-and-sales record; the new Symbol hides the inherited one and is settable.
    /// </summary>
    public interface ITimeSaleData : ISubscriptionData
    {
        /// <summary>
        /// Tells entries apart: each entry the data client makes gets the next number.
        /// </summary>
        long Id { get; set; }
        System.DateTime ActualTime { get; set; }
        double Price { get; set; }
        TimeAndSaleDataType DataType { get; set; }
        int Size { get; set; }
        string Exch { get; set; }
        char PriceType { get; set; }
        string ConditionFlag { get; set; }
        string TradeFlag { get; set; }
        TradeTickType TickType { get; set; }
        /// <summary>
        /// Redeclared with "new" so the setter is available; both members resolve to the same name
        /// through this interface.
        /// </summary>
        new string Symbol { get; set; }
    }
}
