/*
 * Builds live portfolio views of account positions from two message streams, plain positions and
 * normalized (virtual) positions. Messages are moved onto one shared event-loop scheduler and
 * written into two raw source caches, with each normalized message first decorated with its
 * multi-leg definition, one at a time. Each raw cache's change feed drives a handler that
 * maintains the published caches: flat and normalized per-position views, and one flat aggregate
 * per traded symbol that sums every flat position sharing it. Level 1 quote subscriptions re-price
 * these views in place. InitializePositions clears all state, bulk-loads both raw caches with a
 * flag set so the handlers rebuild instead of applying deltas, and then signals Initialized.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.Markets;
using BaseUtils.MultiLeg;
using BaseUtils.Positions;
using RalvoLio.DataClient.DataServices;
using RalvoLio.DataClient.DataServices.Accounts;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Orders;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;
using System.Linq;
using DynamicData;
using DynamicData.Kernel;
using System.Reactive.Linq;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Options;
using RalvoLio.Models.Extensions;
using BaseUtils.Extensions;

namespace RalvoLio.DataClient.PositionService;

using Logging = BaseUtils.Logging;

public partial class PositionDataService : IPositionDataService, IDisposable
{
    #region Fields & Props
    /// <summary>
    /// These two hold the account message stream subscriptions; assigning a SerialDisposable
    /// disposes whatever it held before, and both are ended through _disposables.
    /// </summary>
    private readonly SerialDisposable _flatPositionMessageSubscription = new SerialDisposable();
    private readonly SerialDisposable _normalizedPositionMessageSubscription = new SerialDisposable();
    /// <summary>
    /// Emits once at the end of each InitializePositions call, after both raw caches are loaded and
    /// _isInitialLoad is reset.
    /// </summary>
    private readonly Subject<Unit> _initializedSubject =  new Subject<Unit>();
    private readonly IAccountApiDataService _accountApiDataService;
    private readonly IMarketDataProvider _marketDataProvider;
    private readonly IMultiLegDefinitionProvider _multiLegDefinitionProvider;
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Flat position messages and Level 1 quotes are both observed on this one event loop, so
    /// OnPosition and OnLevel1Update are delivered on the same thread in arrival order and do not
    /// overlap each other.
    /// </summary>
    private readonly EventLoopScheduler _scheduler;
    private readonly CompositeDisposable _disposables;
    /// <summary>
    /// Holds every quote subscription made by SubscribeL1For; Clear disposes them, and the
    /// composite itself is ended by Dispose.
    /// </summary>
    private readonly CompositeDisposable _level1Subscriptions;

    /// <summary>
    /// Set only while InitializePositions bulk-loads the raw caches; because a SourceCache edit
    /// notifies its subscribers synchronously, both change handlers see it set and rebuild their
    /// published caches wholesale instead of applying per-change deltas.
    /// </summary>
    private bool _isInitialLoad;
    /// <summary>
    /// Set for the duration of Clear so OnPositionUpdate ignores the Remove changeset produced by
    /// emptying _flatPositionCache.
    /// </summary>
    private bool _isAllClear;

    //Observables
    private IObservableCache<IPortfolioPosition, PositionId> _flatPositionsObservable;
    /// <summary>
    /// Aggregate caches hold one entry per traded symbol, unlike the per-position caches keyed by
    /// PositionId.
    /// </summary>
    private IObservableCache<IPortfolioPosition, string> _flatAggregatedPositionsObservable;
    private IObservableCache<IPortfolioPosition, PositionId> _normalizedPositionsObservable;
    private IObservableCache<IPortfolioPosition, string> _normalizedAggregatedPositionsObservable;

    //Caches
    private readonly SourceCache<IPosition, PositionId> _flatPositionCache;
    private readonly SourceCache<IPositionNormalized, PositionId> _normalizedPositionCache;
    private readonly SourceCache<PnLHolder, PositionId> _pnlCache;
    /// <summary>
    /// Published per-position views built by the change handlers; the flat ones wrap each IPosition
    /// in a PositionNormalized before creating the PortfolioPosition.
    /// </summary>
    private readonly SourceCache<IPortfolioPosition, PositionId> _flatPositions;
    private readonly SourceCache<IPortfolioPosition, string> _flatAggregatedPositions;
    private readonly SourceCache<IPortfolioPosition, PositionId> _normalizedPositions;
    private readonly SourceCache<IPortfolioPosition, string> _normalizedAggregatedPositions;

    //Streams
    public IObservableCache<IPortfolioPosition, PositionId> FlatPositions => _flatPositionsObservable ??= _flatPositions.AsObservableCache();
    /// <summary>
    /// Each view creates its read-only observable cache on first read and keeps it, so later reads
    /// return the same instance.
    /// </summary>
    public IObservableCache<IPortfolioPosition, string> FlatAggregatedPositions => _flatAggregatedPositionsObservable ??= _flatAggregatedPositions.AsObservableCache();
    public IObservableCache<IPortfolioPosition, PositionId> NormalizedPositions => _normalizedPositionsObservable ??= _normalizedPositions.AsObservableCache();
    public IObservableCache<IPortfolioPosition, string> NormalizedAggregatedPositions => _normalizedAggregatedPositionsObservable ??= _normalizedAggregatedPositions.AsObservableCache();

    public IObservable<Unit> Initialized => _initializedSubject.AsObservable();
    /// <summary>
    /// Stamped with UtcNow after a bulk load and after each live normalized changeset, and reset to
    /// MinValue by Clear; live flat changes do not move it.
    /// </summary>
    public DateTime LastPositionChange { get; private set; }
    #endregion

    #region Constructor

    public PositionDataService(IAccountApiDataService accountApiDataService, IMarketDataProvider marketDataProvider, IMultiLegDefinitionProvider multiLegDefinitionProvider, ISchedulerProvider schedulerProvider)
    {
        _accountApiDataService = accountApiDataService;
        _marketDataProvider = marketDataProvider;
        _multiLegDefinitionProvider = multiLegDefinitionProvider;
        _schedulerProvider = schedulerProvider;
        _scheduler = _schedulerProvider.SharedEventLoopScheduler;

        // Raw caches are keyed by DBPositionId and VirtualId, so a repeated message for a known id
        // replaces the stored one and reaches the handler as an Update rather than an Add.
        _flatPositionCache = new SourceCache<IPosition, PositionId>(p => new PositionId(p.DBPositionId.ToString()));
        _normalizedPositionCache = new SourceCache<IPositionNormalized, PositionId>(p => new PositionId(p.VirtualId.ToString()));
        _pnlCache = new SourceCache<PnLHolder, PositionId>(p => p.Id);
        _flatPositions = new SourceCache<IPortfolioPosition, PositionId>(p => new PositionId(p.UniquePositionId));
        // Keying by TradedSym folds all flat positions with the same traded symbol into one
        // aggregate entry.
        _flatAggregatedPositions = new SourceCache<IPortfolioPosition, string>(p => p.TradedSym);
        _normalizedPositions = new SourceCache<IPortfolioPosition, PositionId>(p => new PositionId(p.UniquePositionId));
        _normalizedAggregatedPositions  = new SourceCache<IPortfolioPosition, string>(p => p.TradedSym);

        // A virtual position is an IPosition too; it belongs to the normalized stream only.
        var flatPositionStream = _accountApiDataService.MessageStreamFor<IPosition>().Where(p => p is not IPositionNormalized);
        // Unlike the flat stream this one is not filtered, so every virtual position arrives here.
        var normalizedPositionStream = _accountApiDataService.MessageStreamFor<IPositionNormalized>();

        // Each plain position message is moved to the shared scheduler and written into the raw
        // flat cache by OnPosition.
        _flatPositionMessageSubscription.Disposable = flatPositionStream
            .ObserveOn(_scheduler)
            .Subscribe(OnPosition);

        // Each message becomes a deferred call to OnNormalizedPosition; Concat starts the next
        // only after the previous task completes, so decoration runs one message at a time in
        // arrival order, and the returned lists are discarded.
        _normalizedPositionMessageSubscription.Disposable = normalizedPositionStream
            .ObserveOn(_scheduler)
            .Select(x => Observable.FromAsync(() => OnNormalizedPosition(x)))
            .Concat()
            .Subscribe();

        //Fake hookup to create cache for detecting changes
        var flatV = _flatPositionCache
            .Connect()
            .Subscribe(OnPositionUpdate);

        // Connect replays current content, empty at this point, and then pushes each later edit of
        // the raw cache to the handler synchronously; both handles are kept so Dispose can end
        // them.
        var normalizedV = _normalizedPositionCache
            .Connect()
            .Subscribe(OnNormalizedPositionUpdate);

        _level1Subscriptions = new CompositeDisposable();

        // Disposing this composite ends the message subscriptions, the raw and per-position
        // caches, both change handlers and all quote subscriptions.
        _disposables = new CompositeDisposable
        {
            _flatPositionMessageSubscription,
            _normalizedPositionMessageSubscription,
            _flatPositionCache,
            _normalizedPositionCache,
            _pnlCache,
            _flatPositions,
            _normalizedPositions,
            flatV,
            normalizedV,
            _level1Subscriptions
        };
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Turns raw flat changesets into published flat positions and per-symbol aggregates; outside
    /// bulk load it dispatches each change by its reason.
    /// </summary>
    private void OnPositionUpdate(IChangeSet<IPosition, PositionId> changeSet)
    {
        if (_isAllClear)
            return;

        // During bulk load the published flat cache is refilled from every raw item in one edit,
        // and each change in the batch is folded into its symbol's aggregate, which also starts a
        // quote subscription the first time a symbol is seen.
        if (_isInitialLoad)
        {
            _flatPositions.Edit(innerCache =>
            {
                // Reads all raw items rather than just the changeset, wrapping each one the same
                // way UpdateFlatPosition does.
                innerCache.AddOrUpdate(_flatPositionCache.Items.Select(p => new PortfolioPosition(new PositionNormalized(p))));

                foreach (var change in changeSet)
                {
                    Logging.Log("Debug", " OnPositionUpdate",
                        $" Initial {change.Reason} Position: Position ID:{change.Current.DBPositionId} Account:{change.Current.Account} SecurityType:{change.Current.SecurityType} Symbol:{change.Current.Symbol} Traded Symbol: {change.Current.TradedSymbol}" +
                        $"| DayOver:{change.Current.DayOvr} Shares:{change.Current.Shares:N2}");

                    //Add to aggregate collection if we have new traded symbol 
                    AggregateAndSubscribeAsNeeded(change.Current);
                }
            });
            return;
        }

        //Update flat collections
        foreach (var change in changeSet)
        {
            // The check comes before the reason switch, so changes for this id are skipped
            // whatever their reason.
            if (change.Current.DBPositionId == -1)
                continue;

            Logging.Log("Debug", " OnPositionUpdate",
                $" {change.Reason} Position: Position ID:{change.Current.DBPositionId} Account:{change.Current.Account} SecurityType:{change.Current.SecurityType} Symbol:{change.Current.Symbol} Traded Symbol: {change.Current.TradedSymbol}" +
                $" DayOver:{change.Current.DayOvr} Shares:{change.Current.Shares:N2} from {(change.Previous.HasValue ? change.Previous.Value.Shares.ToString("N2") : "0.00")}");

            switch (change.Reason)
            {
                case ChangeReason.Refresh:
                    //Don't care, we don't handle these at this point
                    continue;

                // Outside bulk load a new raw position is passed to AddPnlForPosition; this method
                // itself does not put it into _flatPositions.
                case ChangeReason.Add:
                    AddPnlForPosition(change.Current);
                    continue;

                // An update re-publishes the flat position and recomputes its symbol's aggregate.
                case ChangeReason.Update:
                    UpdateFlatPosition(change.Current);
                    continue;

                case ChangeReason.Remove:
                    RemovePnlForPosition(change.Current);
                    continue;
            }
        }
    }

    /// <summary>
    /// Builds the published normalized cache: straight positions and multi-leg underlier legs
    /// appear one entry per position, while the other multi-leg legs are folded into one parent per
    /// MlegID.
    /// </summary>
    private void OnNormalizedPositionUpdate(IChangeSet<IPositionNormalized, PositionId> changeSet)
    {
        if (_isInitialLoad)
        {
            // Bulk load reads every raw item, not only the changeset, and splits them into
            // standalone positions and option groups keyed by MlegID.
            var allPositions = _normalizedPositionCache.Items;

            //Get all straight positions and MLeg underliers
            var equitiesToAdd = allPositions
                .Where(p => p.MlegID == 0 || p.MlegDefinition?.PairType == PairType.EquityUnderlier || p.MlegDefinition?.PairType == PairType.OptionUnderlier)
                .ToList();

            //Create source grouping
            var optionGroups = allPositions
                .Where(p =>
                    p.MlegID != 0 && p.MlegDefinition!.PairType != PairType.EquityUnderlier &&
                    p.MlegDefinition!.PairType != PairType.OptionUnderlier)
                .GroupBy(p => p.MlegID)
                .ToList();

            // Capacity is the exact final count, one entry per standalone position plus one per
            // group; three stock positions plus two legs under MlegID 7 and one under MlegID 9
            // give 3 + 2 = 5 entries.
            var allPositionsToAdd = new List<PortfolioPosition>(optionGroups.Count + equitiesToAdd.Count);
            allPositionsToAdd.AddRange(equitiesToAdd.Select(p => new PortfolioPosition(p)));
                    
            // The first leg creates the parent, which adds that leg to itself, and the remaining
            // legs go through AddOrUpdateLeg, so a group of three legs yields one parent that has
            // been given all three.
            foreach (var group in optionGroups)
            {
                //Create the initial
                var mega = CreateMultiLegPosition(group.First());

                //Add legs
                foreach (var leg in group.Skip(1))
                {
                    mega.AddOrUpdateLeg(leg);
                }

                allPositionsToAdd.Add(mega);
            }

            Logging.Log("Debug"," OnNormalizedPositionUpdate", $" Initial Position load: {string.Join(",", allPositionsToAdd.Select(p => $"{p.UniquePositionId}: {p.ActualSymbol()} {p.Shares} MLeg: {p.MlegID}"))}");

            // Everything goes in with a single edit, so subscribers receive the whole load as one
            // changeset.
            _normalizedPositions.Edit(innerCache =>
            {
                innerCache.AddOrUpdate(allPositionsToAdd);
            });
            return;
        }

        foreach (var change in changeSet)
        {
            Logging.Log("Debug", " OnNormalizedPositionUpdate",$" {change.Reason} Position: Position ID:{change.Current.DBPositionId}/{change.Current.VirtualId} Account:{change.Current.Account} SecurityType:{change.Current.SecurityType} Symbol:{change.Current.Symbol} Traded Symbol: {change.Current.TradedSymbol} DayOver:{change.Current.DayOvr} Shares:{change.Current.Shares:N2} from {(change.Previous.HasValue ? change.Previous.Value.Shares.ToString("N2") : "0.00")} MlegID: {change.Current.MlegID}");

            switch (change.Reason)
            {
                case ChangeReason.Add:
                case ChangeReason.Update:
                    // Looks for a published entry under the raw change's key; a miss means either
                    // a new position or a further leg of a multi-leg parent stored under another
                    // key.
                    var matchingPos = _normalizedPositions.Lookup(change.Key);

                    IPortfolioPosition addOrUpdatePosition = default;

                    // Symbols compare case-insensitively, and the expected traded symbol is
                    // TradedSymbol for options and Symbol for everything else, so a stock's Symbol
                    // change or an option's TradedSymbol change triggers the rekey.
                    if (matchingPos.HasValue)
                    {
                        //Update the metadata if there is a change
                        if (!change.Current.Symbol.Equals(matchingPos.Value.Symbol, StringComparison.OrdinalIgnoreCase) ||
                            !matchingPos.Value.TradedSym.Equals(change.Current.SecurityType == SecurityType.OPT ? change.Current.TradedSymbol : change.Current.Symbol, StringComparison.OrdinalIgnoreCase))
                        {
                            ProcessSymbolChangeNormalized(change.Current, matchingPos.Value.TradedSym, matchingPos.Value.Symbol);
                        }

                        addOrUpdatePosition = matchingPos.Value;

                        //Meglegs need special processing since we are handling them differently - don't do anything if this is not an mleg, but is an underlier leg
                        if (change.Current.MlegID != 0 && 
                            change.Current.MlegDefinition?.PairType is not PairType.EquityUnderlier and not PairType.OptionUnderlier) //This skips over re-adding options from the list
                        {
                            // A null MlegDefinition makes the "is not ... and not ..." pattern
                            // true, so a position with a nonzero MlegID but no definition is
                            // treated as an option leg here and in the add branch below.
                            matchingPos.Value.AddOrUpdateLeg(change.Current);
                        }
                        else
                        {
                            //If not a MLEG, or MLeg Equity, make the changes
                            matchingPos.Value.UpdateFromPosition(change.Current);
                        }
                    }
                    else
                    {
                        //Add new
                        if (change.Current.MlegID != 0 && change.Current.MlegDefinition?.PairType is not PairType.EquityUnderlier and not PairType.OptionUnderlier)
                        {
                            //We do nothing with equity underlyers for these since we don't use them
                            addOrUpdatePosition =
                                _normalizedPositions.Items.FirstOrDefault(p => p.MlegID == change.Current.MlegID);
                            // The first leg seen for an MlegID creates its parent and later legs
                            // join the parent found by a linear scan of all published positions
                            // for the same MlegID.
                            if (addOrUpdatePosition is null)
                                addOrUpdatePosition = CreateMultiLegPosition(change.Current);
                            else
                                addOrUpdatePosition.AddOrUpdateLeg(change.Current);
                        }
                        else
                            addOrUpdatePosition = new PortfolioPosition(change.Current);
                    }

                    // The entry is re-added even when it was mutated in place so subscribers
                    // receive an Update; for a leg this republishes its parent.
                    _normalizedPositions.AddOrUpdate(addOrUpdatePosition);
                    break;
                case ChangeReason.Remove:
                    //Do nothing, remove happens in a later update
                    break;
            }
        }

        // Stamped after every live changeset, including one holding only removes.
        LastPositionChange = DateTime.UtcNow;
    }

    private void RemovePnlForPosition(IPosition changeCurrent)
    {
    }

    /// <summary>
    /// Handles an Update of a raw flat position: moves the aggregate if the symbol changed,
    /// replaces the published flat entry and recomputes the symbol's aggregate.
    /// </summary>
    private void UpdateFlatPosition(IPosition position)
    {
        // Looked up by DBPositionId, the same id the raw cache uses; with no published entry the
        // symbol check is skipped entirely.
        var matchingPos = _flatPositions.Lookup(new PositionId(position.DBPositionId.ToString()));

        //Update the metadata if there is a change
        matchingPos.IfHasValue(p =>
        {
            if (!position.Symbol.Equals(p.Symbol, StringComparison.OrdinalIgnoreCase) ||
                !p.TradedSym.Equals(position.SecurityType == SecurityType.OPT ? position.TradedSymbol : position.Symbol, StringComparison.OrdinalIgnoreCase))
            {
                // This runs before the aggregate lookup below, so an aggregate moved to the new
                // traded symbol is already under its new key when that lookup happens.
                ProcessSymbolChangeFlat(position, p.TradedSym, p.Symbol);
            }
        });
        
        // Replaces the published entry with a new PortfolioPosition built from the raw message
        // instead of mutating the existing instance.
        _flatPositions.AddOrUpdate(new PortfolioPosition(new PositionNormalized(position)));
        
        
        // -------------------- Aggregated Positions
        var existingAgg = _flatAggregatedPositions.Lookup(position.ActualSymbol());
        // An existing aggregate is recomputed from all flat positions sharing its traded symbol
        // and re-added to publish the change; with none, a new one is seeded from this position
        // alone and no quote subscription is started here.
        existingAgg.IfHasValue(p =>
        {
            DoUpdateAggregatedPositionForSymbol(p);
            _flatAggregatedPositions.AddOrUpdate(p);
        }).Else(() =>
        {
            _flatAggregatedPositions.AddOrUpdate(new PortfolioPosition(new PositionNormalized(position)));
        });
    }
    
    /// <summary>
    /// Resets aggPosition from the first flat position with its traded symbol and adds the rest,
    /// making PriceAvg the share-weighted average: 100 shares at 10 and 50 at 13 give totalPx 1000
    /// + 650 = 1650 over 150 shares, so 11.
    /// </summary>
    private void DoUpdateAggregatedPositionForSymbol(IPortfolioPosition aggPosition)
    {
        //We report each position seperately (all same symbol) so we need to combine them all here to form our aggregations
        var positions = _flatPositions.Items.Where(p => p.TradedSym.Equals(aggPosition.TradedSym, StringComparison.OrdinalIgnoreCase)).ToList();
        // With no matching flat positions the aggregate keeps its current values.
        if (positions.Count == 0)
            return;

        //Init our aggregated position from the first one
        aggPosition.UpdateFromPosition(positions[0]);

        var totalPx = (aggPosition.PriceAvg * aggPosition.Shares);

        //Perform our aggregation
        try
        {
            // Index 0 already seeded the aggregate, so the loop starts at 1; a symbol with one
            // position keeps that position's values and price.
            for (var i = 1; i < positions.Count; i++)
            {
                aggPosition.BeginUpdate();

                var p = positions[i];

                aggPosition.SharesOut += p.SharesOut;
                aggPosition.SharesIn += p.SharesIn;
                aggPosition.Shares += p.Shares;
                aggPosition.ValueIn += p.ValueIn;
                aggPosition.ValueOut += p.ValueOut;

                // Each position adds PriceAvg times Shares to the numerator of the weighted
                // average set after the loop.
                totalPx += (p.PriceAvg * p.Shares);

                aggPosition.Unrealized += p.Unrealized;
                aggPosition.Realized += p.Realized;
                aggPosition.DayRealized += p.DayRealized;
                aggPosition.DayUnrealized += p.DayUnrealized;
                aggPosition.GainLoss += p.GainLoss;
                aggPosition.Exposure += p.Exposure;
                aggPosition.MarketValue += p.MarketValue;

                //YESOVR is checked on equity level
                if (p.IsOvernight())
                    aggPosition.SetOvernight();
            }

            // The divisor is the summed Shares, which may be zero, so the division goes through
            // MathUtils.SafeDiv.
            aggPosition.PriceAvg = MathUtils.SafeDiv(totalPx, aggPosition.Shares);
        }
        finally
        {
            // EndUpdate runs even if a summation throws.
            aggPosition.EndUpdate();
        }
    }

    /// <summary>
    /// Applies one Level 1 quote to every flat position whose traded symbol matches, rebuilds that
    /// symbol's aggregate from them, then updates matching normalized positions or legs, publishing
    /// each cache's changes in one edit.
    /// </summary>
    private void OnLevel1Update(ILevel1DataEx ex)
    {
        //-------------- Update Flat Positions
        var positionsToUpdate = _flatPositions.Items
            .Where(i => i.TradedSym.Equals(ex.Symbol, StringComparison.OrdinalIgnoreCase))
            .ToArray();

        if (positionsToUpdate.Length > 0)
        {
            // The aggregate is looked up under the quote's symbol, matching the TradedSym key it
            // is stored under.
            var existingAgg = _flatAggregatedPositions.Lookup(ex.Symbol);

            decimal totalPx = default;
            decimal totalShares = default;

            //Live update both flat and aggregated
            for (var i = 0; i < positionsToUpdate.Length; i++)
            {
                // Each flat position is re-priced first, so the aggregate sums its freshly updated
                // values.
                positionsToUpdate[i].UpdateFromL1(ex);

                // The lambda runs synchronously inside IfHasValue, so it reads the current value
                // of the loop index i.
                existingAgg.IfHasValue(p =>
                {
                    //Setup with initial
                    if (i == 0)
                    {
                        // The first position opens the aggregate's update and seeds it; the
                        // matching EndUpdate is called once after the loop.
                        p.BeginUpdate();
                        p.UpdateFromPosition(positionsToUpdate[i]);
                        totalPx = p.Shares * p.PriceAvg;
                        totalShares = p.Shares;
                        return;
                    }

                    p.Shares += positionsToUpdate[i].Shares;
                    p.SharesOut += positionsToUpdate[i].SharesOut;
                    p.SharesIn += positionsToUpdate[i].SharesIn;
                    p.ValueIn += positionsToUpdate[i].ValueIn;
                    p.ValueOut += positionsToUpdate[i].ValueOut;

                    totalPx += positionsToUpdate[i].PriceAvg * positionsToUpdate[i].Shares;
                    totalShares += positionsToUpdate[i].Shares;

                    p.Unrealized += positionsToUpdate[i].Unrealized;
                    p.Realized += positionsToUpdate[i].Realized;
                    p.DayRealized += positionsToUpdate[i].DayRealized;
                    p.DayUnrealized += positionsToUpdate[i].DayUnrealized;
                    p.Exposure += positionsToUpdate[i].Exposure;
                    p.MarketValue += positionsToUpdate[i].MarketValue;

                    //YESOVR is checked on equity level
                    if (positionsToUpdate[i].IsOvernight())
                        p.SetOvernight();
                });
            }

            // After the loop the aggregate gets its share-weighted price, e.g. 100 at 10 plus 100
            // at 12 gives 2200 over 200 = 11, and GainLoss and GainLossPct come from the quote for
            // the total shares rather than being summed from the positions.
            existingAgg.IfHasValue(p =>
            {
                p.PriceAvg = MathUtils.SafeDiv(totalPx, totalShares);

                var pl = PnLCalculation.CalculateUnrealizedPnL(ex, p.Shares, p.PriceAvg, p.IsOvernight());

                p.GainLossPct = pl.PctPnLMove;
                p.GainLoss = pl.UnrealizedPnL;

                p.EndUpdate();

                _flatAggregatedPositions.AddOrUpdate(p);
            });
            
            // Re-adding the already mutated instances in one edit emits their updates as a single
            // changeset.
            _flatPositions.Edit(innerCache =>
            {
                innerCache.AddOrUpdate(positionsToUpdate);
            });
        }

        //-------------- Update Normalized Positions
        var parentsToUpdate = _normalizedPositions.Items
            .Where(p =>
                p.TradedSym.Equals(ex.Symbol, StringComparison.OrdinalIgnoreCase) || 
                p.Legs.Any(l => l.TradedSym.Equals(ex.Symbol, StringComparison.OrdinalIgnoreCase)))
            .ToList();

        // A quote matches a parent either through its own traded symbol or through any of its
        // legs; with no match the normalized side is left alone.
        if (parentsToUpdate.Count == 0)
            return;

        //Live update both normalized and aggregated
        foreach (var position in parentsToUpdate)
        {
            // A position without legs takes the quote directly; a multi-leg parent updates only
            // the legs trading this symbol and then calls the parameterless UpdateFromL1 on
            // itself.
            if (position.Legs.Count == 0)
            {
                position.UpdateFromL1(ex);
            }
            else
            {
                position.Legs.Where(l => l.TradedSym.Equals(ex.Symbol, StringComparison.OrdinalIgnoreCase))
                    .ForEach(l =>
                    {
                        l.UpdateFromL1(ex);
                    });
                position.UpdateFromL1();
            }
        }

        // All touched parents are republished in one edit.
        _normalizedPositions.Edit(innerCache =>
        {
            innerCache.AddOrUpdate(parentsToUpdate);
        });
    }

    /// <summary>
    /// Writes a flat message into the raw flat cache, which raises an Add for a new DBPositionId or
    /// an Update for a known one; OnPositionUpdate runs synchronously inside that call.
    /// </summary>
    private void OnPosition(IPosition position)
    {
        Logging.Log("Debug", " OnPosition", $" Position: Position ID:{position.DBPositionId} Account:{position.Account} SecurityType:{position.SecurityType} Symbol:{position.Symbol} Traded Symbol: {position.TradedSymbol} DayOver:{position.DayOvr} Shares:{position.Shares}");

        var messageLog = $" Incoming Legacy Position ID:{position.DBPositionId} Account:{position.Account} SecurityType:{position.SecurityType} Symbol:{position.Symbol} Traded Symbol: {position.TradedSymbol} DayOver:{position.DayOvr} Shares:{position.Shares}";
        Logging.Log("Debug ", nameof(OnPosition), messageLog);

        _flatPositionCache.AddOrUpdate(position);
    }

    /// <summary>
    /// Decorates one normalized message through the multi-leg definition provider and stores the
    /// first item it returns in the raw normalized cache, which drives OnNormalizedPositionUpdate.
    /// </summary>
    private async Task<IReadOnlyList<IPositionNormalized>> OnNormalizedPosition(IPositionNormalized position)
    {
        try
        {
            Logging.Log("Debug", " OnNormalizedPosition", $" Position: Position ID:{position.DBPositionId}/{position.VirtualId} Account:{position.Account} SecurityType:{position.SecurityType} Symbol:{position.Symbol} Traded Symbol: {position.TradedSymbol} DayOver:{position.DayOvr} Shares:{position.Shares} MlegID: {position.MlegID}");

            var messageLog = $" Incoming Virtualized Position ID:{position.DBPositionId}/{position.VirtualId} Account:{position.Account} SecurityType:{position.SecurityType} Symbol:{position.Symbol} Traded Symbol: {position.TradedSymbol} DayOver:{position.DayOvr} Shares:{position.Shares} MlegID: {position.MlegID} LegIndex: {position.LegIndex}";
            Logging.Log("Debug ", nameof(OnNormalizedPosition), messageLog);

            //Fix MLEG info
            var retList = await _multiLegDefinitionProvider.DecorateMultiLegPositions(new List<IPositionNormalized>() { position });
            
            // If the returned list is empty, First throws and the catch below stores the
            // undecorated message instead.
            _normalizedPositionCache.AddOrUpdate(retList.First());
            
            return retList;
        }
        catch (Exception e)
        {
            // Failures are logged and the raw position is still cached, and the task completes
            // normally, so the Concat pipeline keeps receiving later messages instead of ending
            // with an error.
            Logging.LogException(e, "Getting MLegDefinition for " + position.TradedSymbol);
            _normalizedPositionCache.AddOrUpdate(position);
        }

        // Reached only on the failure path; the subscriber ignores the value anyway.
        return Array.Empty<IPositionNormalized>();
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Empties every cache and disposes all quote subscriptions, with _isAllClear keeping
    /// OnPositionUpdate from acting on the resulting removes.
    /// </summary>
    public void Clear()
    {
        _isAllClear = true;
        
        // CompositeDisposable.Clear disposes each held subscription and empties the composite, so
        // quotes stop arriving for the cleared positions.
        _level1Subscriptions.Clear();
        _pnlCache.Clear();
        _flatPositionCache.Clear();
        _normalizedPositionCache.Clear();
        _flatPositions.Clear();
        _flatAggregatedPositions.Clear();
        _normalizedPositions.Clear();
        _normalizedAggregatedPositions.Clear();

        _level1Subscriptions.Clear();

        // Reset after the caches are emptied, because clearing _normalizedPositionCache runs
        // OnNormalizedPositionUpdate, which stamps UtcNow.
        LastPositionChange = DateTime.MinValue;

        // Lowered again so later live changesets are processed.
        _isAllClear = false;
    }

    /// <summary>
    /// Replaces all state with a snapshot: clears, loads both raw caches while _isInitialLoad is
    /// set, then stamps LastPositionChange and signals Initialized.
    /// </summary>
    public void InitializePositions(IEnumerable<IPosition> positions, IEnumerable<IPositionNormalized> normalizedPositions)
    {
        Clear();

        _isInitialLoad = true;

        // Each Edit is one changeset handled synchronously by the rebuild branch; the flat load
        // also creates the aggregates and starts quote subscriptions, and the normalized load then
        // builds its parents.
        _flatPositionCache.Edit(innerCache => { innerCache.AddOrUpdate(positions); });

        _normalizedPositionCache.Edit(innerCache => { innerCache.AddOrUpdate(normalizedPositions); });

        // Lowered before signalling, so later messages take the delta path.
        _isInitialLoad = false;
        LastPositionChange = DateTime.UtcNow;
        _initializedSubject.OnNext(Unit.Default);
    }

    /// <summary>
    /// Sums Shares over flat positions with this traded symbol, compared case-insensitively; with
    /// intradayOnly overnight positions are excluded, e.g. 100 overnight plus 50 intraday gives
    /// 150, or 50 with intradayOnly, and no match gives 0.
    /// </summary>
    public decimal GetSharesForSymbol(string symbol, bool intradayOnly = false)
    {
        return _flatPositions.Items
            .Where(p =>
                p.Shares != 0 &&
                p.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase) &&
                (!intradayOnly || !p.IsOvernight())
            )
            .Sum(p => p.Shares);
    }

    /// <summary>
    /// Creates a parent for a multi-leg group from its first leg: display name from the definition,
    /// CS when the pair type is equity-based and MLEG otherwise, with that first leg added and a
    /// new legs aggregator attached.
    /// </summary>
    private PortfolioPosition CreateMultiLegPosition(IPositionNormalized position)
    {
        var multiLegPosition = new PortfolioPosition(position)
        {
            SymbolForDisplay = position.MlegDefinition?.DisplayName,
            SecurityType = (position.MlegDefinition?.PairType).IsEquityBased() ? SecurityType.CS : SecurityType.MLEG,
        };
        multiLegPosition.AddOrUpdateLeg(position);
        multiLegPosition.legsAggregator = new PortfolioOrderLegsAggregator(false);
        return multiLegPosition;
    }
    #endregion
    #region Symbol Changes

    /// <summary>
    /// Moves a flat aggregate from the old traded symbol to the position's current one and starts
    /// quotes for the new symbol.
    /// </summary>
    private void ProcessSymbolChangeFlat(IPosition position, string oldTradedSym, string oldSymbol)
    {
        Logging.Log("Debug", " ProcessSymbolChangeFlat", $" Position: Position ID:{position.DBPositionId} SecurityType:{position.SecurityType} Symbol:{position.Symbol} Traded Symbol: {position.TradedSymbol} Old Traded Symbol: {oldTradedSym} Old Symbol: {oldSymbol}");

        // Aggregates are keyed by TradedSym, so the lookup uses the old traded symbol and that key
        // is removed before the aggregate goes in under the new one.
        var portfolioTradedSymbol = position.SecurityType == SecurityType.OPT ? position.TradedSymbol : position.Symbol;

        var existingAgg = _flatAggregatedPositions.Lookup(oldTradedSym);
        existingAgg.IfHasValue(p =>
        {
            // Removing before re-adding moves the entry; AddOrUpdate alone would add the instance
            // under the new key while leaving the old key in place.
            _flatAggregatedPositions.RemoveKey(oldTradedSym);
            p.Symbol = position.Symbol;
            p.TradedSym = portfolioTradedSymbol;
            _flatAggregatedPositions.AddOrUpdate(p);
        });

        // Subscribes to quotes for the position's current symbol so the new traded symbol receives
        // Level 1 updates.
        SubscribeL1For(position);
    }

    /// <summary>
    /// Updates the symbol and traded symbol on the aggregate stored under the old traded symbol in
    /// the normalized aggregate cache.
    /// </summary>
    private void ProcessSymbolChangeNormalized(IPositionNormalized position, string oldTradedSymbol, string oldSymbol)
    {
        Logging.Log("Debug", " ProcessSymbolChangeFlat", $" Position: Position ID:{position.VirtualId} SecurityType:{position.SecurityType} Symbol:{position.Symbol} Traded Symbol: {position.TradedSymbol} Old Traded Symbol: {oldTradedSymbol} Old Symbol: {oldSymbol}");

        // Options use TradedSymbol and everything else uses Symbol, the same rule the change
        // handlers apply.
        var portfolioTradedSymbol = position.SecurityType == SecurityType.OPT ? position.TradedSymbol : position.Symbol;

        var existingAgg = _normalizedAggregatedPositions.Lookup(oldTradedSymbol);
        existingAgg.IfHasValue(p =>
        {
            p.Symbol = position.Symbol;
            p.TradedSym = portfolioTradedSymbol;
            _flatAggregatedPositions.AddOrUpdate(p);
        });
    }

    /// <summary>
    /// Function to be used when we are sure the position does not exist - which is only when we are loading from legacy, for the most part
    /// </summary>
    /// <param name="position"></param>
    private void AggregateAndSubscribeAsNeeded(IPosition position)
    {
        // An aggregate already present for the symbol is recomputed from all flat positions
        // sharing it; otherwise this position seeds a new one and a quote subscription starts, so
        // bulk load subscribes once per new aggregate symbol.
        var existingAgg = _flatAggregatedPositions.Lookup(position.ActualSymbol());
        existingAgg.IfHasValue(existing =>
        {
            DoUpdateAggregatedPositionForSymbol(existing);
            _flatAggregatedPositions.AddOrUpdate(existing);
        }).Else(() =>
        {
            _flatAggregatedPositions.AddOrUpdate(new PortfolioPosition(new PositionNormalized(position)));
            SubscribeL1For(position);
        });
    }

    /// <summary>
    /// Create a new or bind to an existing Symbol based subscription
    /// </summary>
    /// <param name="position"></param>
    private void SubscribeL1For(IPosition position)
    {
        //New subscription
        var sub = _marketDataProvider.GetLevel1Observable(position.ActualSymbol())
            .ObserveOn(_scheduler)
            .Subscribe(OnLevel1Update);

        // Each call subscribes anew and keeps the handle here, where Clear or Dispose ends it.
        _level1Subscriptions.Add(sub);
    }

    #endregion
    
    /// <summary>
    /// Ends the message and quote subscriptions, the change handlers and the caches held in
    /// _disposables.
    /// </summary>
    public void Dispose()
    {
        _disposables?.Dispose();
    }
}
