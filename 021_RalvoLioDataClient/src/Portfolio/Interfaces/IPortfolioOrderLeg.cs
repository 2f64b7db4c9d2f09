/*
 * Describes one leg of an order. It extends IAggregatedLeg and INotifyPropertyChanged and
 * re-declares the shared fields with `new`, so they carry this interface's accessors. Unlike the
 * full order, the leg's OrderStatus has a setter. MlegId and LegIndex place the leg within a
 * multi-leg order. BeginUpdate and EndUpdate are declared as a pair. The file also declares
 * IPortfolioOrderLegsAggregator. It receives legs one field at a time through AggregateField,
 * returns a combined IPortfolioOrderLeg from GetAggregate, and carries a settable _useNearFar
 * flag.
 */
using System;
using System.ComponentModel;
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Portfolio.Interfaces
{
    public interface IPortfolioOrderLeg : IAggregatedLeg, INotifyPropertyChanged
    {
        DateTime ArrivalTime { get; }
        new string Account { get; }
        new string Symbol { get; set; }
        string UserOrderId { get; }
        string ClientOrderId { get; }
        new string Route { get; }
        new decimal Shares { get; }
        new decimal LeavesQuantity { get; }
        new decimal Executed { get; }
        new decimal LimitPrice { get; }
        new decimal StopPrice { get; }
        [Browsable(false)]
        new decimal? TrailStopPrice { get; set; }
        new decimal PriceAvg { get; }
        new FixPutCall PutCall { get; }
        new SecurityType SecurityType { get; }
        new FixSide OrderSide { get; }
        /// <summary>
        /// This is the only status setter among the order interfaces; IPortfolioOrder hides it with
        /// a get-only declaration.
        /// </summary>
        new FixOrderStatus OrderStatus { get; set; }
        new FixTimeInForce TimeInForce { get; }
        new FixOrderType OrderType { get; }

        #region option information
        new DateTime? OptionExpirationDate { get; }
        new decimal? PriceStrike { get; }
        new FixOpenClose OpenClose { get; }
        new String RootSymbol { get; }
        new string TradedSymbol { get; set; }
        new decimal? RootSymbolPrice { get; }
        #endregion


        new decimal Cancelled { get; }
        new decimal MaxDisplayQuantity { get; }


        #region Additional cryptic info
        new FixAccountType AccountType { get; }
        new FixExecInst ExecutionInstructions { get; }
        new bool IsRangeOrder { get; }
        new string Description { get; }
        [Browsable(false)]
        new long MlegId { get; }
        [Browsable(false)]
        new int LegIndex { get; }
        new decimal PegDifference { get; }
        new FixPegOffsetType PegOffsetType { get; }
        #endregion

        string CancelOrderId { get; }
        DateTime Created { get; }
        int DBOrderId { get; }

        new decimal? LastPrice { get; }
        new decimal LastQuantity { get; }
        [Browsable(false)]
        new decimal Close { get; }
        [Browsable(false)]
        new decimal Open { get; }
        [Browsable(false)]
        new decimal High { get; }
        [Browsable(false)]
        new decimal Low { get; }
        [Browsable(false)]
        new decimal Bid { get; }
        [Browsable(false)]
        new decimal Ask { get; }
        new char OptionAttribute { get; }
        new decimal OrdPegDiff { get; }
        new string OrigTrader { get; }
        new decimal ReferencePrice { get; }
        new long RiskOrderId { get; }
        new string Text { get; }
        new DateTime Updated { get; }

        [Browsable(false)]
        new decimal? Delta { get; }
        [Browsable(false)]
        new decimal? Gamma { get; }
        [Browsable(false)]
        new decimal? Theta { get; }
        [Browsable(false)]
        new decimal? Vega { get; }
        [Browsable(false)]
        new decimal? Rho { get; }
        
        bool IsOpen { get; }

        /// <summary>
        /// BeginUpdate and EndUpdate are a pair, so code that calls BeginUpdate should also reach
        /// EndUpdate, even on failure paths.
        /// </summary>
        void BeginUpdate();
        void EndUpdate();
    }

    /// <summary>
    /// IPortfolioPosition.legsAggregator exposes this type, so position code obtains its aggregator
    /// through that property.
    /// </summary>
    public interface IPortfolioOrderLegsAggregator
    {
        /// <summary>
        /// Each call takes one AggregateFieldEnum selector and one IAggregatedLeg, so combining
        /// several fields or legs takes several calls. The explicit public modifier is the same as
        /// the default for interface members.
        /// </summary>
        public void AggregateField(AggregateFieldEnum aggregateField, IAggregatedLeg leg);
        public IPortfolioOrderLeg GetAggregate();
        public void Initialize();

        /// <summary>
        /// This is declared as a settable property despite its underscore name. Implementers must
        /// expose both a get and a set accessor.
        /// </summary>
        bool _useNearFar { get; set; }
    }
}
