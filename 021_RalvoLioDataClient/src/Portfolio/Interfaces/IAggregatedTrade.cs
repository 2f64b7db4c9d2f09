using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Portfolio.Interfaces
{
    /// <summary>
    /// The shares filled on one instrument and side and their average price.
    /// </summary>
    public interface IAggregatedTrade
    {
        string Key { get; }
        string Symbol { get; }
        string TradedSymbol { get; }
        FixSide Side { get; }
        void UpdateFromOrder(IOrder order);
        decimal Shares { get; }
        decimal Price { get; }
        SecurityType SecurityType { get; }
        FixPutCall PutCall { get; }
        decimal? StrikePrice { get; }
        DateTime? OptionExpirationDate { get; }
    }
}
