using System;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;

namespace BaseUtils.Positions
{
    /// <summary>
    /// One position of an account in one symbol, as the account services send it.
    /// </summary>
    public interface IPosition
    {
        string Account { get; set; }
        FixAccountType AccountType { get; set; }
        string DayOvr { get; set; }
        uint DBAccountId { get; set; }
        long DBPositionId { get; set; }
        long DTOptExp { get; set; }
        decimal PriceAvg { get; set; }
        decimal PriceClose { get; set; }
        decimal PriceOpen { get; set; }
        decimal PriceStrike { get; set; }
        FixPutCall PutCall { get; set; }
        decimal Realized { get; set; }
        SecurityType SecurityType { get; set; }
        decimal Shares { get; set; }
        decimal SharesIn { get; set; }
        decimal SharesOut { get; set; }
        FixPositionSide Side { get; set; }
        long Sym { get; set; }
        string Symbol { get; set; }
        string TradedSymbol { get; set; }
        string RootSymbol { get; set; }
        DateTime CreatedDate { get; set; }
        DateTime UpdatedDate { get; set; }
    }
}
