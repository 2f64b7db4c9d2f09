/*
 * A position as the portfolio shows it: the IPosition fields plus settable market and profit
 * values such as last price, bid, ask, exposure, day change and gain or loss. UpdateFromPosition
 * takes a fresh position record and UpdateFromL1 takes level 1 data for the symbol.
 */
using System;
using RalvoLio.Models.DataClient.Interfaces;
using System.Collections.Generic;

namespace RalvoLio.DataClient.Interfaces
{
    /// <summary>
    /// Inheriting IEqualityComparer&lt;IPortfolioPosition&gt; makes each position also a comparer
    /// of two other positions, through Equals(x, y) and GetHashCode(obj).
    /// </summary>
    public interface IPortfolioPosition : IPosition, IEqualityComparer<IPortfolioPosition>
    {
        double DayUnrealized { get; set; }
        double DayRealized { get; set; }
        double LastPrice { get; set; }
        double Unrealized { get; set; }
        double Exposure { get; set; }
        double DayChange { get; set; }
        double DayChangePct { get; set; }
        double GainLossPct { get; set; }
        string FullName { get; set; }
        double Bid { get; set; }
        double Ask { get; set; }
        double ValueIn { get; set; }
        double ValueOut { get; set; }
        string RootSymbol { get; set; }
        double PriceIn { get; set; }
        double PriceOut { get; set; }
        double GainLoss { get; set; }

        void UpdateFromPosition(IPosition position);
        void UpdateFromL1(ILevel1DataEx data);

        // IPosition fields
        string Accnt { get; }
        /// <summary>
        /// Along with Accnt above, these redeclare IPosition's members with the same names and
        /// types, hiding the inherited ones; a single public property in an implementation serves
        /// both interfaces.
        /// </summary>
        char AccoutnType { get; }
        char ActionType { get; }
        string DayOvr { get; }
        uint DBAccountId { get; }
        long DBPositionId { get; }
        long DTOptExp { get; }
        double PriceAvg { get; }
        double PriceClose { get; }
        double PriceOpen { get; }
        double PriceStrike { get; }
        char PutCall { get; }
        double Realized { get; }
        char SecurityType { get; }
        long Shares { get; }
        long SharesIn { get; }
        long SharesOut { get; }
        char Side { get; }
        long Sym { get; }
        string Symbl { get; }
        string TradedSym { get; }

        /// <summary>
        /// Beyond IPosition: the previous close, a nullable option expiry date and the symbol as
        /// displayed.
        /// </summary>
        double PrevClose { get; }
        DateTime? ExpOptDate { get; }
        string SymbolForDisplay { get; }

        /// <summary>
        /// Nullable, so a position need not have a last time set.
        /// </summary>
        DateTime? LastTime { get; }
    }
}
