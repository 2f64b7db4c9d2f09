/*
 * Describes one leg of a position: its prices, quantities, P&L figures, option details and greeks.
 * It extends IAggregatedLeg and compares legs through IEqualityComparer<IPortfolioPositionLeg>.
 * Three methods take incoming data: UpdateFromPosition from another leg, UpdateFromPosition from
 * an IPositionNormalized record, and UpdateFromL1 from ILevel1DataEx quote data. Clone returns
 * another IPortfolioPositionLeg. BeginUpdate and EndUpdate sit in the notifications region as a
 * pair.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtils.Markets;
using BaseUtils.MultiLeg;
using BaseUtils.Positions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Portfolio.Interfaces
{


public interface IPortfolioPositionLeg : IAggregatedLeg, IEqualityComparer<IPortfolioPositionLeg>
    {
        #region Properties that belong to Position only
        decimal DayUnrealized { get; set; }
        decimal DayRealized { get; set; }
        /// <summary>
        /// LastPrice is nullable, so the absence of a price is distinct from a price of zero.
        /// </summary>
        decimal? LastPrice { get; set; }
        decimal Unrealized { get; set; }
        decimal Exposure { get; set; }
        decimal MarketValue { get; set; }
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
        /// This is get-only here; IPortfolioPosition adds a setter for the same name.
        /// </summary>
        string SymbolForDisplay { get;}
        DateTime? LastTime { get; }
        string LastTimeDisplay { get; }
        decimal? High { get; set; }
        decimal? Low { get; set; }
        DateTime? UpdatedDate { get; set; }
        string UpdatedDateDisplay { get; }
        new long MlegID { get; set; } //consistent between both legs and positions
        new int LegIndex { get; }
        /// <summary>
        /// MlegDefinition is hidden from property grids. It exposes the multi-leg definition as an
        /// MlegDefinitionOSI.
        /// </summary>
        [Browsable(false)]
        MlegDefinitionOSI MlegDefinition { get; }
        #endregion
        #region Properties that are present in Position, but were not in Order - may be added to it
        decimal? Delta { get; }
        decimal? Gamma { get; }
        decimal? Theta { get; }
        decimal? Vega { get; }
        decimal? Rho { get; }
        #endregion
        /// <summary>
        /// There are two overloads with the same name, so a call with a bare null argument is
        /// ambiguous and needs a cast to pick one.
        /// </summary>
        void UpdateFromPosition(IPortfolioPositionLeg position);
        void UpdateFromPosition(IPositionNormalized position);
        /// <summary>
        /// IPortfolioPosition also declares a parameterless UpdateFromL1, so a position exposes
        /// both forms.
        /// </summary>
        void UpdateFromL1(ILevel1DataEx data);
        IPortfolioPositionLeg Clone();
        #region Notifications support

        /// <summary>
        /// This pair lives under notifications support; keep the calls balanced.
        /// </summary>
        void BeginUpdate();
        void EndUpdate();
        #endregion
    }
}
