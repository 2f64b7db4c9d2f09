/*
 * Models one trading account for the client: its identity fields, running money figures such as
 * realized and unrealized P&L, buying power, leverage and commissions, per-symbol lookups, and
 * actions that cancel orders or liquidate positions. Positions, orders and aggregated trades are
 * exposed as DynamicData observable caches keyed by PositionService.PositionId,
 * OrderService.OrderId or a string. Consumers filter and subscribe to these caches instead of
 * copying lists. Most of the older List, Dictionary and RxItemChange members are marked obsolete
 * with the error flag set, so any reference to them fails to compile and must move to the cache
 * its attribute names. Because the interface extends INotifyPropertyChanged, implementers raise
 * property-change events that bindings can follow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using DynamicData.Kernel;
using DynamicData;
using RalvoLio.Models.Reactive;
using BaseUtils.Markets;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.Portfolio.Interfaces
{
    public interface IPortfolioAccount : INotifyPropertyChanged
    {
        /// <summary>
        /// This is the only property on the account that has a setter; every other member here is
        /// read-only.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// This has the same name and type as IPositionDataService.LastPositionChange.
        /// </summary>
        System.DateTime LastPositionChange { get; }

        void ClearPositionsData();

        #region Account

        string Account { get; }

        string AccountMasked { get; }

        long InternalAccountId { get; }

        uint BranchId { get; }

        bool LinkedAccount { get; }

        /// <summary>
        /// Type of account
        /// </summary>        
        AccountType AccountType { get; }

        /// <summary>
        /// The obsolete flag here has no error argument, so code that uses this member still
        /// compiles, with a warning only.
        /// </summary>
        [Obsolete("Marked by Alex in IAccountInfo")]
        byte OptTrading { get; }

        #endregion

        #region Account Info

        decimal Realized { get; }

        decimal Unrealized { get; }

        /// <summary>
        /// Daily overnight commissions if held overnight
        /// </summary>
        double BOvernight { get; }

        decimal BuyingPower { get; }
        decimal SodAccountValue { get; }

        decimal AccountValue { get; }

        decimal SharesTraded { get; }

        decimal EquityExposure { get; }

        decimal DayUnrealized { get; }

        decimal DayRealized { get; }

        decimal DayTotal { get; }

        decimal DayPctChange { get; }

        /// <summary>
        /// This is typed double, unlike the decimal money figures around it, so mixing it with them
        /// in arithmetic needs an explicit conversion.
        /// </summary>
        double EquityRatio { get; }

        decimal AllowedLeverage { get; }

        decimal UsedLeverage { get; }

        decimal AvailableCash { get; }

        decimal OptionsCash { get; }

        decimal OptionsCashUsed { get; }

        decimal TotalCommissions { get; }

        decimal TotalLocateCosts { get; }

        /// <summary>
        /// Maintenance requirement and deficit as the account record reports them.
        /// </summary>
        decimal TotalMarginRequirement { get; }

        decimal MarginDeficit { get; }


        #endregion

        #region Helper Functions

        decimal AveragePositionPrice(string symbol);

        decimal Exposure(string symbol);

        /// <summary>
        /// It takes a traded symbol rather than a plain symbol, and has the same signature as
        /// FindOpenShortOrdersQty in the Orders region.
        /// </summary>
        decimal OpenShortOrdersQty(string tradedSymbol);

        #endregion

        #region Positions

        /// <summary>
        /// The error flag is true, so any reference to this member, or to the other obsolete
        /// members flagged the same way, is a compile error and not a warning.
        /// </summary>
        [Obsolete("Use FlatPositions with filter instead", true)]
        List<IPortfolioPosition> OpenPositions { get; }

        [Obsolete("Use NormalizedPositions with filter instead", true)]
        List<IPortfolioPosition> OpenNormalizedPositions { get; }

        /// <summary>
        /// This is the one List member in the region that is not marked obsolete, so callers can
        /// still use it.
        /// </summary>
        List<string> OpenPositionsSymbols { get; }

        [Obsolete("Use FlatPositions with filter instead", true)]
        List<IPortfolioPosition> ClosedPositions { get; }

        [Obsolete("Use FlatAggregatedPositions with filter instead", true)]
        Dictionary<string, IPortfolioPosition> AggregatedPositions { get; }

        [Obsolete("Use FlatPositions with filter instead", true)]
        Dictionary<string, IPortfolioPosition> AggregatedClosedPositions { get; }

        [Obsolete("Use NormalizedAggregatedPositions with filter instead if using it at all", true)]
        Dictionary<string, IPortfolioPosition> AggregatedNormalizedPositions { get; }


        /// <summary>
        /// This is keyed by PositionService.PositionId, so each position id has at most one entry.
        /// Subscribe through the cache's Connect() and filter there.
        /// </summary>
        IObservableCache<IPortfolioPosition, PositionService.PositionId> FlatPositions { get; }

        /// <summary>
        /// This is keyed by string, so at most one aggregated position exists per key.
        /// </summary>
        IObservableCache<IPortfolioPosition, string> FlatAggregatedPositions { get; }

        /// <summary>
        /// It emits DynamicData Optional values, so "no position for this symbol" arrives as an
        /// empty Optional rather than as null.
        /// </summary>
        IObservable<Optional<IPortfolioPosition>> OpenFlatAggregatedPositionsFor(string symbol);

        IObservableCache<IPortfolioPosition, PositionService.PositionId> NormalizedPositions { get; }

        /// <summary>
        /// intradayOnly defaults to false. IPositionDataService declares the same signature.
        /// </summary>
        decimal GetSharesForSymbol(string symbol, bool intradayOnly = false);

        #endregion

        #region Orders


        decimal FindOpenShortOrdersQty(string tradedSymbol);

        IPortfolioOrder GetOpenOrderByOrderId(string orderId);

        /// <summary>
        /// An open order is chosen by three values together: the OrderSelectionType mode, the
        /// symbol and the security type.
        /// </summary>
        IPortfolioOrder GetOpenOrderBySymbol(Models.DataClient.Enums.OrderSelectionType orderSelectionType, string symbol, SecurityType securityType);

        /// <summary>
        /// percent is an int. When liquidateAllSecurityType is omitted, it defaults to
        /// LiquidateSecurityType.AllOpenPositions. The task yields a bool.
        /// </summary>
        Task<bool> CancelAllOpenOrdersAndSellPositionsAtMarketValue(string route, int percent, string symbol, Models.DataClient.Enums.LiquidateSecurityType liquidateAllSecurityType = Models.DataClient.Enums.LiquidateSecurityType.AllOpenPositions);

        /// <summary>
        /// Unlike the liquidation call, the task here carries no result value.
        /// </summary>
        Task CancelOpenOrders(Models.DataClient.Enums.OrderSelectionType orderSelectionType, string symbol);



        #endregion

        #region Orders

        [Obsolete("Use AllOrders with filter instead", true)]
        List<IPortfolioOrder> OpenOrders { get; }

        [Obsolete("Use AllOrders with filter instead", true)]
        List<IPortfolioOrder> OrderHistory { get; }

        [Obsolete("Use AllAggregatedTrades with filter instead", true)]
        List<IAggregatedTrade> AggregatedTrades { get; }

        /// <summary>
        /// This is keyed by OrderService.OrderId. It is the replacement named by the obsolete
        /// OpenOrders and OrderHistory members.
        /// </summary>
        IObservableCache<IPortfolioOrder, OrderService.OrderId> AllOrders { get; }

        /// <summary>
        /// This is keyed by string, one aggregated trade per key.
        /// </summary>
        IObservableCache<IAggregatedTrade, string> AllAggregatedTrades { get; }

        bool CheckShortList { get; }

        #endregion

        #region Observable Portfolio Positions

        /// <summary>
        /// The RxItemChange streams in this region are all obsolete as errors; the caches above
        /// take their place.
        /// </summary>
        [Obsolete("Use FlatAggregatedPositions cache with a filter instead", true)]
        IObservable<RxItemChange<IPortfolioPosition>> AggregatedPositionsObservable { get; }


        [Obsolete("Is this even used?!", true)]
        IObservable<RxItemChange<IPortfolioPosition>> AggregatedNormalizedPositionsObservable { get; }

        [Obsolete("Use FlatAggregatedPositions cache with a filter instead", true)]
        IObservable<RxItemChange<IPortfolioPosition>> AggregatedClosedPositionsObservable { get; }

        [Obsolete("Use FlatAggregatedPositions cache with a filter instead", true)]
        IObservable<RxItemChange<IPortfolioPosition>> GetAggregatedPositionForSymbol(string symbol);

        [Obsolete("Do we need this?!", true)]
        IObservable<RxItemChange<IPortfolioPosition>> GetAggregatedNormalizedPositionForSymbol(string symbol);

        [Obsolete("Use FlatPositions cache with a filter instead", true)]
        IObservable<RxItemChange<IPortfolioPosition>> OpenPositionsObservable { get; }

        [Obsolete("Use NormalizedPositions cache with a filter instead", true)]
        IObservable<RxItemChange<IPortfolioPosition>> OpenNormalizedPositionsObservable { get; }

        [Obsolete("Use FlatPositions cache with a filter instead", true)]
        IObservable<RxItemChange<IPortfolioPosition>> ClosedPositionsObservable { get; }

        [Obsolete("Use FlatAggregatedPositions cache with a filter instead", true)]
        IObservable<RxItemChange<IPortfolioPosition>> GetOpenPositionForSymbol(string symbol);

        [Obsolete("Is this even used?!", true)]
        IObservable<RxItemChange<IPortfolioPosition>> GetOpenNormalizedPositionForSymbol(string symbol);

        [Obsolete("Use FlatPositions cache with a filter instead", true)]
        IObservable<RxItemChange<IPortfolioPosition>> GetClosedPositionForSymbol(string symbol);

        #endregion

        #region Observable Order Data

        [Obsolete("Use AllAggregatedTrades cache instead", true)]
        IObservable<RxItemChange<IAggregatedTrade>> AggregatedTradesObservable { get; }

        [Obsolete("Use AllOrders cache with a filter instead.", true)]
        IObservable<RxItemChange<IPortfolioOrder>> OpenOrdersObservable { get; }

        [Obsolete("Use AllOrders cache with a filter instead", true)]
        IObservable<RxItemChange<IPortfolioOrder>> OrderHistoryObservable { get; }

        #endregion
    }
}
