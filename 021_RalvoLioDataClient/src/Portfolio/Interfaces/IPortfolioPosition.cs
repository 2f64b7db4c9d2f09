/*
 * Describes one portfolio position that may be made of several legs. It extends
 * IPortfolioPositionLeg and IEqualityComparer<IPortfolioPosition> and re-lists most leg members.
 * It adds Legs, AddOrUpdateLeg taking an IPositionNormalized, a legsAggregator, a parameterless
 * UpdateFromL1 and a Clone typed to IPortfolioPosition. Most re-listed members are declared
 * without `new`, yet they still hide the leg versions, so which one a call reaches depends on the
 * reference's static type. SymbolForDisplay gains a setter here that the leg version does not
 * have.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtils.Markets;
using BaseUtils.MultiLeg;
using BaseUtils.Positions;
using DynamicData;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Portfolio.Interfaces
{
    
    /// <summary>
    /// Through both base lists, an implementer must supply Equals and GetHashCode for
    /// IPortfolioPosition as well as for IPortfolioPositionLeg.
    /// </summary>
    public interface IPortfolioPosition : IPortfolioPositionLeg, IEqualityComparer<IPortfolioPosition>
    {
        /// <summary>
        /// This is hidden from property grids. It is the aggregator that combines leg fields.
        /// </summary>
        [Browsable(false)]
        IPortfolioOrderLegsAggregator legsAggregator { get; }
        #region Properties that belong to Position only
        decimal DayUnrealized { get; set; }
        decimal DayRealized { get; set; }
        /// <summary>
        /// LastPrice is nullable, so a position with no last price yet has to be handled separately
        /// from a zero price.
        /// </summary>
        decimal? LastPrice { get; set; }
        decimal Unrealized { get; set; }
        decimal Exposure { get; set; }
        decimal MarketValue { get; set; }
        /// <summary>
        /// DayChange is double while DayChangePct and the other figures are decimal, so combining
        /// them needs a conversion.
        /// </summary>
        double DayChange { get; set; }
        decimal DayChangePct { get; set; }
        decimal GainLossPct { get; set; }
        string FullName { get; set; }
        decimal Bid { get; set; }
        decimal Ask { get; set; }
        decimal ValueIn { get; set; }
        decimal ValueOut { get; set; }
        String RootSymbol { get; set; }
        decimal PriceIn { get; set; }
        decimal PriceOut { get; set; }
        decimal GainLoss { get; set; }

        new string Account { get; } //it's only a getter here, cuz the set would update the eqv field in Position, and we don't want that
        new FixAccountType AccountType { get; }
        string DayOvr { get; set; }
        uint DBAccountId { get; }
        #endregion

        #region Properties that are present in Position and IPortfolioPositionLeg, but when changed justy update the position in the lists below
        string UniquePositionId { get; }

        DateTime? OptionExpirationDate { get; }
        decimal PriceAvg { get; set; }
        decimal PriceClose { get; }
        decimal PriceOpen { get; }
        decimal? PriceStrike { get; }
        FixPutCall PutCall { get; }
        decimal Realized { get; set; }
        SecurityType SecurityType { get; }
        decimal Shares { get; set; }
        decimal SharesIn { get; set; }
        decimal SharesOut { get; set; }
        FixPositionSide Side { get; }
        long Sym { get; }
        string Symbol { get; set; }
        string TradedSym { get; set; } //MULTIROOT


        //if any of those properties are set, the position belongs below are immediately updated though.
        double? PrevClose { get; }
        /// <summary>
        /// The setter exists only here; IPortfolioPositionLeg declares SymbolForDisplay as
        /// get-only.
        /// </summary>
        string SymbolForDisplay { get; set; }
        DateTime? LastTime { get; }
        string LastTimeDisplay { get; }
        decimal? High { get; set; }
        decimal? Low { get; set; }
        DateTime? UpdatedDate { get; set; }
        string UpdatedDateDisplay { get; }
        /// <summary>
        /// consistent between both legs and positions
        /// </summary>
        new long MlegID { get; set; }
        new int LegIndex { get; }
        /// <summary>
        /// Holds the legs that make up this position, as IPortfolioPositionLeg items.
        /// </summary>
        List<IPortfolioPositionLeg> Legs { get; }
        /// <summary>
        /// Each call takes a single normalized position record, so several legs need several calls.
        /// </summary>
        void AddOrUpdateLeg(IPositionNormalized position);
        #endregion

        #region Properties that are present in Position, but were not in Order - may be added to it
        decimal? Delta { get; }
        decimal? Gamma { get; }
        decimal? Theta { get; }
        decimal? Vega { get; }
        decimal? Rho { get; }
        #endregion
        //extra method used by Position StrategyDelta and PositionDelta
        void UpdateFromL1();
        /// <summary>
        /// This hides the leg's Clone, so through an IPortfolioPosition reference the copy comes
        /// back typed as IPortfolioPosition, with no cast needed.
        /// </summary>
        IPortfolioPosition Clone();
    }
}
