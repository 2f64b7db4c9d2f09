/*
 * Holds a portfolio's positions as four DynamicData caches. Flat and normalized positions are
 * keyed by PositionId, and flat and normalized aggregated positions are keyed by string.
 * InitializePositions takes IPosition and IPositionNormalized sequences together. Initialized is
 * an observable that emits Unit, and LastPositionChange gives a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using DynamicData.Operators;
using BaseUtils.Markets;
using BaseUtils.Positions;
using MktDataProtocol.DiffSubs;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Enums;

namespace RalvoLio.DataClient.PositionService
{
    /// <summary>
    /// The service is IDisposable, so whoever creates it must dispose it.
    /// </summary>
    public interface IPositionDataService : IDisposable
    {
        #region Flat Position Data Streams

        public IObservableCache<IPortfolioPosition, PositionId> FlatPositions { get; }       
        public IObservableCache<IPortfolioPosition, PositionId> NormalizedPositions { get; }       
        public IObservableCache<IPortfolioPosition, string> FlatAggregatedPositions { get; }       
        /// <summary>
        /// IPortfolioAccount exposes the other three caches but not this one.
        /// </summary>
        public IObservableCache<IPortfolioPosition, string> NormalizedAggregatedPositions { get; }

        #endregion

        #region Initialization and Management

        IObservable<Unit> Initialized { get; }

        DateTime LastPositionChange { get; }

        void Clear();

        /// <summary>
        /// Both sequences arrive in one call, so flat and normalized data are supplied together.
        /// </summary>
        void InitializePositions(IEnumerable<IPosition> positions, IEnumerable<IPositionNormalized> normalizedPositions);

        decimal GetSharesForSymbol(string symbol, bool intradayOnly = false);

        #endregion
    }
}
