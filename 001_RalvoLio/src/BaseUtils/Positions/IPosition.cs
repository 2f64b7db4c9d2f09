/*
 * Declares what callers can read of a position: account identity and type, option terms, prices,
 * share counts, the realized amount and the side, each through its own property.
 */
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
        string Account { get; }
        FixAccountType AccountType { get; }
        string DayOvr { get; }
        uint DBAccountId { get; }
        long DBPositionId { get; }
        long DTOptExp { get; }
        decimal PriceAvg { get; }
        decimal PriceClose { get; }
        decimal PriceOpen { get; }
        decimal PriceStrike { get; }
        FixPutCall PutCall { get; }
        decimal Realized { get; }
        SecurityType SecurityType { get; }
        decimal Shares { get; }
        decimal SharesIn { get; }
        decimal SharesOut { get; }
        FixPositionSide Side { get; }
        long Sym { get; }
        string Symbol { get; }
        string TradedSymbol { get; }
        string RootSymbol { get; }
        /// <summary>
        /// The two dates are the only members settable through the interface.
        /// </summary>
        DateTime CreatedDate { get; set; }
        DateTime UpdatedDate { get; set; }
    }
}
