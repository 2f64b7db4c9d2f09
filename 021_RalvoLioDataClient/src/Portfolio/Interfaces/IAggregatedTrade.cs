using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;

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
        decimal Shares { get; }
        decimal Price { get; }
        SecurityType SecurityType { get; }
        FixPutCall PutCall { get; }
        decimal? StrikePrice { get; }
        DateTime? OptionExpirationDate { get; }
    }
}
