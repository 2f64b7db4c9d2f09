/*
 * Keeps one trading account's live view. It mirrors account figures pushed from outside,
 * recomputes day profit and loss, exposure, leverage and account value from the shared position
 * service, and offers per-symbol position streams and bulk cancel-and-liquidate actions. While
 * active, it subscribes to the service's flat and normalized caches, buffers their changes over a
 * configurable window and recomputes totals on a shared event-loop scheduler; order changes only
 * re-announce SharesTraded. Recomputations set a batching flag so bound controls get one
 * all-properties notification instead of one per figure. Liquidation cancels open orders, polls
 * until they are gone or ten seconds pass, then submits market orders closing the matching open
 * positions.
 */
namespace RalvoLio.DataClient.Types
{
    using Logging = BaseUtils.Logging;

    using BaseUtils;
    using caltaVan.Forms;
    using BaseUtils.Extensions;
    using BaseUtils.Markets;
    using BaseUtils.Reactive;
    using DynamicData;
    using DynamicData.Kernel;
    using Microsoft.Extensions.DependencyInjection;
    using System.ComponentModel;
    using System.Reactive;
    using System.Reactive.Concurrency;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using RalvoLio.DataClient.Extensions;
    using RalvoLio.DataClient.Infrastructure;
    using RalvoLio.DataClient.Options;
    using RalvoLio.DataClient.OrderService;
    using RalvoLio.DataClient.Orders;
    using RalvoLio.DataClient.Portfolio;
    using RalvoLio.DataClient.Portfolio.Interfaces;
    using RalvoLio.DataClient.PositionService;
    using RalvoLio.DataClient.Subscriptions;
    using RalvoLio.FixAPI.Enums;
    using RalvoLio.Models.Accounts;
    using RalvoLio.Models.DataClient.Enums;
    using RalvoLio.Models.DataClient.Interfaces;
    using RalvoLio.Models.DataClient.Types;
    using RalvoLio.Models.Reactive;
    
    /// <summary>
    /// Wraps one account number for the portfolio layer. The account number and internal id copied
    /// at construction feed the hash, while positions and orders come from shared services and are
    /// filtered to this account's number when totals are computed.
    /// </summary>
    public class PortfolioAccount : IPortfolioAccount, INotifyPropertyChanged, IDisposable
    {

        /// <summary>
        /// Turning the account on builds the service subscriptions; turning it off disposes them
        /// and empties the cached dictionaries. Assigning the current value again does nothing.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                if (_isActive != value)
                {
                    if (value)
                    {
                        InitializeSubscriptions(Account);
                    }
                    else
                    {
                        ClearData();
                    }

                    // The flag is stored only after the subscribe or clear step, so an exception
                    // in that step leaves IsActive unchanged.
                    _isActive = value;
                    NotifyPropertyChanged(nameof(IsActive));
                }
            }
        }

        /// <summary>
        /// Read live from the shared position service on each access; nothing is cached here.
        /// </summary>
        public DateTime LastPositionChange => _positionService.LastPositionChange;

        // ACCT
        public string Account { get; }

        /// <summary>
        /// When masking applies, shows the first two characters followed by six asterisks, so
        /// "AB1234" reads "AB******". The length check in ShouldMaskAccount keeps the range slice
        /// from failing on shorter numbers.
        /// </summary>
        public string AccountMasked => ShouldMaskAccount ? 
            Account[..2] + "******" 
            : Account;

        /// <summary>
        /// Set from the IAccount at construction; the internal setters let the rest of the assembly
        /// change these identifiers later.
        /// </summary>
        public long InternalAccountId { get; internal set; }
        public uint BranchId { get; internal set; }

        public uint TraderId { get; internal set; }

        public bool LinkedAccount { get; internal set; }

        public AccountType AccountType { get; internal set; }

        // TRDSTAT
        public char TrdStat
        {
            // This setter and the settable figures below it follow the same pattern: store the
            // value and raise PropertyChanged only when it differs. NotifyPropertyChanged stays
            // silent while a totals batch is running.
            get => _trdStat;            
            set
            {
                if (_trdStat != value)
                {
                    _trdStat = value;
                    NotifyPropertyChanged(nameof(TrdStat));
                }
            }
        }

        public byte OptTrading
        {
            // Filled from the account info update as a raw byte; no interpretation is applied
            // here.
            get => _optTrading;
            set
            {
                if (_optTrading != value)
                {
                    _optTrading = value;
                    NotifyPropertyChanged(nameof(OptTrading));
                }
            }
        }

        // REALCED
        public decimal Realized
        {
            // Written twice per account update. UpdateFromAccountInfo first stores the pushed
            // figure, then the UpdateTotals call right after replaces it with the sum over this
            // account's flat positions, so the summed value is what remains.
            get => _realized;
            set
            {
                if (_realized != value)
                {
                    _realized = value;
                    NotifyPropertyChanged(nameof(Realized));
                }
            }
        }

        public decimal Unrealized
        {
            // Sum of Unrealized over this account's open flat positions, set by
            // ProcessAllPositions.
            get => _unrealized;
            set
            {
                if (_unrealized != value)
                {
                    _unrealized = value;
                    NotifyPropertyChanged(nameof(Unrealized));
                }
            }
        }

        public double BOvernight
        {
            // Copied as-is from the account info update; nothing in this class recomputes it.
            get => _bOvernight;
            set
            {
                if (_bOvernight != value)
                {
                    _bOvernight = value;
                    NotifyPropertyChanged(nameof(BOvernight));
                }
            }
        }

        /// <summary>
        /// BP - Total Buying Power available to Trade
        /// </summary>
        public decimal BuyingPower
        {
            // Converted to decimal from the pushed margin figure. AvailableCash divides it by
            // AllowedLeverage, so both come from the same update.
            get => _buyingPower;            
            set
            {
                if (_buyingPower != value)
                {
                    _buyingPower = value;
                    NotifyPropertyChanged(nameof(BuyingPower));
                }
            }
        }

        /// <summary>
        /// EQ - beginning of the day values
        /// </summary>
        public decimal SodAccountValue
        {
            // Base for AccountValue and DayPctChange. A zero here makes DayPctChange fall back to
            // its sentinel.
            get => _sodEquity;
            set
            {
                if (_sodEquity != value)
                {
                    _sodEquity = value;
                    NotifyPropertyChanged(nameof(SodAccountValue));
                }
            }
        }

        /// <summary>
        /// Account value is beginning of the day account value + DayTotal
        /// </summary>
        public decimal AccountValue
        {
            // ProcessAllPositions sets this to SodAccountValue + DayTotal − commissions − locate
            // costs. For example, 50,000 + 1,200 − 50 gives 51,150.
            get => _equity;
            set
            {
                if (_equity != value)
                {
                    _equity = value;
                    NotifyPropertyChanged(nameof(AccountValue));
                }
            }
        }

        /// <summary>
        /// Falls back to zero when the order service is null. The value lives in the service, which
        /// is why UpdateShares re-announces this property on each order change set.
        /// </summary>
        public decimal SharesTraded => _orderService?.SharesTraded ?? 0.0M;
        
        public decimal EquityExposure
        {
            // Sum of absolute market values of open non-option normalized positions, so a short
            // worth −5,000 adds 5,000.
            get => _equityExposure;
            set
            {
                if (_equityExposure != value)
                {
                    _equityExposure = value;
                    NotifyPropertyChanged(nameof(EquityExposure));
                }
            }
        }

        public decimal DayUnrealized
        {
            // Summed in ProcessAllPositions, where open and closed flat positions each add their
            // DayUnrealized.
            get => _dayUnrealized;
            set
            {
                if (_dayUnrealized != value)
                {
                    _dayUnrealized = value;
                    NotifyPropertyChanged(nameof(DayUnrealized));
                }
            }
        }

        public decimal DayRealized
        {
            // Summed in ProcessAllPositions: overnight positions add DayRealized, and positions
            // opened today add their whole Realized.
            get => _dayRealized;
            set
            {
                if (_dayRealized != value)
                {
                    _dayRealized = value;
                    NotifyPropertyChanged(nameof(DayRealized));
                }
            }
        }

        /// <summary>
        /// DayTotal is the sum of open and closed positions on the day
        /// </summary>
        public decimal DayTotal
        {
            // DayUnrealized plus DayRealized, taken from the local sums in ProcessAllPositions
            // before either property is read back.
            get => _dayTotal;
            set
            {
                if (_dayTotal != value)
                {
                    _dayTotal = value;
                    NotifyPropertyChanged(nameof(DayTotal));
                }
            }
        }

        public decimal DayPctChange
        {
            get => _dayPctChange;
            set
            {
                if (_dayPctChange != value)
                {
                    _dayPctChange = value;
                    NotifyPropertyChanged(nameof(DayPctChange));
                }
            }
        }

        /// <summary>
        /// EquityRatio (ER) % percentage where 0% to 100%
        /// </summary>
        public double EquityRatio
        {
            // Set by ProcessAllPositions and bounded there to 0 through 100.
            get => _equityRatio;
            set
            {
                if (_equityRatio != value)
                {
                    _equityRatio = value;
                    NotifyPropertyChanged(nameof(EquityRatio));
                }
            }
        }

        public decimal AllowedLeverage
        {
            // Taken from the pushed buying-power multiplier. UsedLeverage falls back to it when
            // the net account value is not positive.
            get => _allowedLeverage;
            set
            {
                if (_allowedLeverage != value)
                {
                    _allowedLeverage = value;
                    NotifyPropertyChanged(nameof(AllowedLeverage));
                }
            }
        }

        public decimal UsedLeverage
        {
            // Exposure divided by account value net of options cash used; ProcessAllPositions has
            // the worked numbers.
            get => _usedLeverage;
            set
            {
                if (_usedLeverage!=value)
                {
                    _usedLeverage = value;
                    NotifyPropertyChanged(nameof(UsedLeverage));
                }
            }
        }

        public decimal AvailableCash
        {
            // Buying power divided by AllowedLeverage, recomputed on each totals pass.
            get => _availableCash;
            set
            {
                if (_availableCash != value)
                {
                    _availableCash = value;
                    NotifyPropertyChanged(nameof(AvailableCash));
                }
            }
        }

        public decimal OptionsCash
        {
            // Pushed total options cash balance. ProcessAllPositions adds the market value of open
            // option positions to it to form OptionsCashUsed.
            get => _optionsCash;
            set
            {
                if (_optionsCash != value)
                {
                    _optionsCash = value;
                    NotifyPropertyChanged(nameof(_optionsCash));
                }
            }            
        }

        public decimal OptionsCashUsed
        {
            // Subtracted from AccountValue before EquityRatio and UsedLeverage are computed.
            get => _optionsCashUsed;
            set
            {
                if (_optionsCashUsed != value)
                {
                    _optionsCashUsed = value;
                    NotifyPropertyChanged(nameof(_optionsCashUsed));
                }
            }
        }
        
        public decimal TotalLocateCosts
        {
            // Together with TotalCommissions, reduces AccountValue through TotalAccountFees.
            get => _totalLocateCosts;
            set
            {
                if (_totalLocateCosts != value)
                {
                    _totalLocateCosts = value;
                    NotifyPropertyChanged(nameof(TotalLocateCosts));
                }
            }
        }

        public decimal TotalCommissions
        {
            get => _totalCommissions;
            set
            {
                if (_totalCommissions != value)
                {
                    _totalCommissions = value;
                    NotifyPropertyChanged(nameof(TotalCommissions));
                }
            }
        }

        public decimal TotalMarginRequirement
        {
            // UpdateFromAccountInfo sets this from an account record and leaves it unchanged for
            // other update types.
            get => _totalMarginRequirement;
            set
            {
                if (_totalMarginRequirement != value)
                {
                    _totalMarginRequirement = value;
                    NotifyPropertyChanged(nameof(TotalMarginRequirement));
                }
            }
        }

        public decimal MarginDeficit
        {
            // Set from either an account record or a buying-power update. Other update types leave
            // it unchanged.
            get => _marginDeficit;
            set
            {
                if (_marginDeficit != value)
                {
                    _marginDeficit = value;
                    NotifyPropertyChanged(nameof(MarginDeficit));
                }
            }
        }

        /// <summary>
        /// Looks the symbol up in the aggregated flat cache by key and returns its average price,
        /// or zero when no entry exists.
        /// </summary>
        public decimal AveragePositionPrice(string symbol)
        {
            decimal avgPrice = 0.0M;

            _positionService.FlatAggregatedPositions.Lookup(symbol)
                .IfHasValue(p =>
                {
                    avgPrice = p.PriceAvg;
                });

            return avgPrice;
        }

        /// <summary>
        /// Reads the AggregatedPositions dictionary, not the service cache, and returns zero when
        /// the symbol has no entry.
        /// </summary>
        public decimal Exposure(string symbol)
        {
            return AggregatedPositions.TryGetValue(symbol, out IPortfolioPosition? pos) 
                ? pos.Exposure 
                : 0.0M;
        }

        public decimal OpenShortOrdersQty(string tradedSymbol)
        {
            // Delegates to the order service, exactly like FindOpenShortOrdersQty.
            return _orderService.OpenShortOrdersQty(tradedSymbol);
        }

        /// <summary>
        /// OpenPositions are positions with valid shares (ie not flat). 
        /// The observable notifications happens in a thread other than the main queue.
        /// Use FlatPositions instead
        /// </summary>
        public List<IPortfolioPosition> OpenPositions
        {
            // Builds a new list from the flat cache on each read, keeping entries with nonzero
            // share counts.
            get => _positionService.FlatPositions.Items
                .Where(p => p.Shares != 0.0M)
                .ToList();
        }

        public List<IPortfolioPosition> OpenNormalizedPositions
        {
            get
            {
                // The copy is taken under _positionLock so callers can iterate it while the
                // dictionary changes.
                lock (_positionLock)
                {
                    return _openNormalizedPositions.Values.ToList();
                }
            }
        }

        public List<string> OpenPositionsSymbols
        {
            // Symbols of aggregated entries with nonzero shares, in the cache's enumeration order.
            get => _positionService.FlatAggregatedPositions.Items
                .Where(p => p.Shares != 0.0M)
                .Select(p => p.TradedSym)
                .ToList();
        }

        // Can only iterate and remove. Meant as a reference to previous impl
        public List<IPortfolioPosition> ClosedPositions
        {
            get
            {
                // Returns a snapshot copy; changes made to the returned list do not reach the
                // dictionary.
                lock (_positionLock)
                {
                    return _closedPositions.Values.ToList();
                }
            }
        }

        /// <summary>
        /// Do not add/remove to ensure notifications work
        /// </summary>
        public Dictionary<string, IPortfolioPosition> AggregatedPositions { get; }

        /// <summary>
        /// Emptied by ClearData and ClearPositions; the matching subjects carry change events to
        /// subscribers.
        /// </summary>
        public Dictionary<string, IPortfolioPosition> AggregatedClosedPositions { get; }

        public Dictionary<string, IPortfolioPosition> AggregatedNormalizedPositions { get; }

        /// <summary>
        /// Each subject feeds one public observable. A Subject delivers only to current subscribers
        /// and keeps no history, so the per-symbol methods below prepend a snapshot from the
        /// matching dictionary.
        /// </summary>
        private readonly Subject<RxItemChange<IPortfolioPosition>> _aggregatedClosedPositionsSubject = new();
        private readonly Subject<RxItemChange<IPortfolioPosition>> _aggregatedPositionsSubject = new();
        public IObservable<RxItemChange<IPortfolioPosition>> AggregatedPositionsObservable => _aggregatedPositionsSubject;

        private readonly Subject<RxItemChange<IPortfolioPosition>> _openPositionsSubject = new();
        private readonly Subject<RxItemChange<IPortfolioPosition>> _closedPositionsSubject = new();
        private readonly Subject<RxItemChange<IPortfolioPosition>> _aggregatedNormalizedPositionsSubject = new();
        private readonly Subject<RxItemChange<IPortfolioPosition>> _openNormalizedPositionsSubject = new();

        public IObservable<RxItemChange<IPortfolioPosition>> AggregatedNormalizedPositionsObservable => _aggregatedNormalizedPositionsSubject;

        public IObservable<RxItemChange<IPortfolioPosition>> AggregatedClosedPositionsObservable => _aggregatedClosedPositionsSubject;

        public IObservable<RxItemChange<IPortfolioPosition>> OpenPositionsObservable => _openPositionsSubject;

        public IObservable<RxItemChange<IPortfolioPosition>> OpenNormalizedPositionsObservable => _openNormalizedPositionsSubject;

        public IObservable<RxItemChange<IPortfolioPosition>> ClosedPositionsObservable => _closedPositionsSubject;

        public IObservable<RxItemChange<IPortfolioPosition>> GetAggregatedPositionForSymbol(string symbol)
        {
            // A blank symbol is logged and answered with an empty stream that completes at once.
            if (string.IsNullOrWhiteSpace(symbol))
            {
                Logging.LogError("Error", nameof(GetAggregatedPositionForSymbol), "Empty symbol passed");
                return Observable.Empty<RxItemChange<IPortfolioPosition>>();
            }

            // Observable.Create defers the work to each subscription, so every subscriber gets a
            // snapshot taken at its own subscribe time.
            return Observable.Create<RxItemChange<IPortfolioPosition>>(observer =>
            {
                // Passes resets that carry no item, and any event whose item has a matching
                // symbol, ignoring case. Because && binds tighter than ||, the symbol test runs
                // for every other event.
                IObservable<RxItemChange<IPortfolioPosition>> positionStream = AggregatedPositionsObservable
                    .Where(i => i.ChangeType == ItemChangeType.Reset && i.Item == null || i.Item.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase));

                List<RxItemChange<IPortfolioPosition>>? existingPosition;

                // An existing entry is replayed as an Add before live events, so a late subscriber
                // still sees the current position; with no entry the stream starts with live
                // events alone.
                if (!AggregatedPositions.TryGetValue(symbol, out IPortfolioPosition? position))
                {
                    existingPosition = new List<RxItemChange<IPortfolioPosition>>();
                }
                else
                {
                    existingPosition = new List<RxItemChange<IPortfolioPosition>>
                    {
                        new(ItemChangeType.Add, position)
                    };
                }

                // The CompositeDisposable wraps a single subscription, so disposing it ends the
                // live feed for this subscriber.
                IDisposable subsription = positionStream.StartWith(existingPosition).Subscribe(observer);
                return new CompositeDisposable(subsription);
            });
        }

        public IObservable<RxItemChange<IPortfolioPosition>> GetAggregatedNormalizedPositionForSymbol(string symbol)
        {
            // Same shape as GetAggregatedPositionForSymbol, but over the normalized dictionary and
            // subject, and without the blank-symbol check.
            return Observable.Create<RxItemChange<IPortfolioPosition>>(observer =>
            {
                IObservable<RxItemChange<IPortfolioPosition>> positionStream = AggregatedNormalizedPositionsObservable
                    .Where(i => i.ChangeType == ItemChangeType.Reset && i.Item == null || i.Item.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase));

                List<RxItemChange<IPortfolioPosition>>? existingPosition;

                if (!AggregatedNormalizedPositions.TryGetValue(symbol, out IPortfolioPosition? position))
                {
                    existingPosition = new List<RxItemChange<IPortfolioPosition>>();
                }
                else
                {
                    existingPosition = new List<RxItemChange<IPortfolioPosition>>
                    {
                        new(ItemChangeType.Add, position)
                    };
                }

                IDisposable subsription = positionStream.StartWith(existingPosition).Subscribe(observer);
                return new CompositeDisposable(subsription);
            });
        }

        public IObservable<RxItemChange<IPortfolioPosition>> GetOpenPositionForSymbol(string symbol)
        {
            return Observable.Create<RxItemChange<IPortfolioPosition>>(observer =>
            {
                // Unlike the other filters, this comparison is case-sensitive. Events without an
                // item pass only when symbol itself is null.
                IObservable<RxItemChange<IPortfolioPosition>> positionStream = OpenPositionsObservable
                    .Where(i => i.Item?.TradedSym == symbol);

                // Every open position listed for the symbol is replayed as an Add. A symbol can
                // hold several positions, hence the list.
                var existingPosition = _openPositionsBySymbol.TryGetValue(symbol, out List<IPortfolioPosition>? positions)
                    ? positions.Select(p => new RxItemChange<IPortfolioPosition>(ItemChangeType.Add, p))
                    : new List<RxItemChange<IPortfolioPosition>>();

                var subscription = positionStream.StartWith(existingPosition).Subscribe(observer);
                return new CompositeDisposable(subscription);
            });
        }

        public IObservable<RxItemChange<IPortfolioPosition>> GetOpenNormalizedPositionForSymbol(string symbol)
        {
            return Observable.Create<RxItemChange<IPortfolioPosition>>(observer =>
            {
                IObservable<RxItemChange<IPortfolioPosition>> positionStream = OpenNormalizedPositionsObservable
                    .Where(i => i.ChangeType == ItemChangeType.Reset && i.Item == null || i.Item.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase));

                // Snapshot comes from the per-symbol normalized lists. The filter matches the one
                // used for the aggregated streams.
                var existingPosition = _openNormalizedPositionsBySymbol.TryGetValue(symbol, out List<IPortfolioPosition>? positions)
                    ? positions.Select(p => new RxItemChange<IPortfolioPosition>(ItemChangeType.Add, p))
                    : new List<RxItemChange<IPortfolioPosition>>();

                var subscription = positionStream.StartWith(existingPosition).Subscribe(observer);
                return new CompositeDisposable(subscription);
            });
        }

        public IObservable<RxItemChange<IPortfolioPosition>> GetClosedPositionForSymbol(string symbol)
        {
            return Observable.Create<RxItemChange<IPortfolioPosition>>(observer =>
            {
                // No snapshot is replayed: subscribers see only closed-position events pushed
                // after they subscribe.
                IDisposable subscription = ClosedPositionsObservable
                    .Where(i => i.ChangeType == ItemChangeType.Reset && i.Item == null || i.Item.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase))
                    .Subscribe(observer);

                return new CompositeDisposable(subscription);
            });
        }

        public IObservableCache<IPortfolioPosition, PositionId> FlatPositions => _positionService.FlatPositions;

        /// <summary>
        /// Aggregated
        /// </summary>
        public IObservableCache<IPortfolioPosition, string> FlatAggregatedPositions => _positionService.FlatAggregatedPositions;
        public IObservableCache<IPortfolioPosition, PositionId> NormalizedPositions => _positionService.NormalizedPositions;

        public IObservable<Optional<IPortfolioPosition>> OpenFlatAggregatedPositionsFor(string symbol)
        {
            // Connects to the aggregated cache filtered to entries for the symbol, ignoring case,
            // that IsOpen accepts. Each change set maps to its last change: a removal becomes
            // None, anything else becomes the current entry. Connect first emits the matching
            // entries already present.
            return _positionService.FlatAggregatedPositions.Connect(
                p => p.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase) && p.IsOpen())
                .Select(c =>
                    c.Last().Reason != ChangeReason.Remove
                        ? Optional.Some(c.Last().Current)
                        : Optional<IPortfolioPosition>.None);
        }

        public List<IPortfolioOrder> OpenOrders
        {
            get
            {
                // The order and trade snapshots are copied under the same _positionLock as the
                // position dictionaries.
                lock (_positionLock)
                {
                    return _openOrders.Values.ToList();
                }
            }
        }

        public List<IPortfolioOrder> OrderHistory
        {
            get
            {
                lock (_positionLock)
                {
                    return _orderHistory.Values.ToList();
                }
            }
        }

        public List<IAggregatedTrade> AggregatedTrades
        {
            get
            {
                lock (_positionLock)
                {
                    return _aggregatedTrades.Values.ToList();
                }
            }
        }

        public IObservable<RxItemChange<IAggregatedTrade>> AggregatedTradesObservable => _aggregatedTradesSubject;
        public IObservable<RxItemChange<IPortfolioOrder>> OpenOrdersObservable => _openOrdersSubject;
        public IObservable<RxItemChange<IPortfolioOrder>> OrderHistoryObservable => _orderHistorySubject;

        public bool CheckShortList { get; set; } = false;

        public IObservableCache<IPortfolioOrder, OrderId> AllOrders => _orderService.AllOrders;

        private readonly Dictionary<string, IAggregatedTrade> _aggregatedTrades = new();// Key is client order id of last trade placed
        private readonly Subject<RxItemChange<IAggregatedTrade>> _aggregatedTradesSubject = new();

        /// <summary>
        /// Keyed by string ids. Read under _positionLock by the snapshot properties and emptied by
        /// ClearData.
        /// </summary>
        private readonly Dictionary<string, IPortfolioOrder> _openOrders = new();
        private readonly Subject<RxItemChange<IPortfolioOrder>> _openOrdersSubject = new();
        private readonly Dictionary<string, IPortfolioOrder> _orderHistory = new();
        private readonly Subject<RxItemChange<IPortfolioOrder>> _orderHistorySubject = new();

        public IObservableCache<IAggregatedTrade, string> AllAggregatedTrades => _orderService.AggregatedTrades;         

        /// <summary>
        /// Sets object dirty and notifies attached controls
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Skips the event while _totalsUpdate is set. Batch callers clear the flag and then send
        /// one event with an empty name, which data binding treats as "all properties changed".
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (!_totalsUpdate)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
            }
        }

        public override int GetHashCode()
        {
            // Starts from 7 and folds in the account hash and the internal id truncated to int,
            // with multiplier 31; the arithmetic wraps on overflow in the default unchecked
            // context.
            int hash = 7;
            hash = 31 * hash + Account.GetHashCode();
            hash = 31 * hash + (int) InternalAccountId;
            return hash;
        }

        public override bool Equals(object? obj)
        {
            // Matches only against an Account model, comparing its account number and internal id
            // with this instance's.
            return obj is Account account && Account.Equals(account.AccountNumber) && InternalAccountId == account.InternalAccountId;
        }

        #region Private Members

        /// <summary>
        /// These services are resolved from the global provider as field initializers. Initializers
        /// run before the constructor body, so the constructor can already set the data-quality
        /// callback.
        /// </summary>
        private readonly SubscriptionManager _subscriptionManager = ServicesProvider.Services.GetService<SubscriptionManager>();
        private readonly IFeatureFlagProvider _featureFlagProvider = ServicesProvider.Services.GetService<IFeatureFlagProvider>();
        private readonly IOrderPlacementService _orderPlacementService = ServicesProvider.Services.GetService<IOrderPlacementService>();
        private readonly IClientOrderIdProvider _idProvider = ServicesProvider.Services.GetService<IClientOrderIdProvider>();
        private readonly DataQualityOpenPositionService _dataQualityOpenPositionService = ServicesProvider.Services.GetService<DataQualityOpenPositionService>();
        /// <summary>
        /// Per-symbol lists of open positions, read by GetOpenPositionForSymbol to build its
        /// snapshot.
        /// </summary>
        private readonly Dictionary<string, List<IPortfolioPosition>> _openPositionsBySymbol = new();
        private readonly Dictionary<string, IPortfolioPosition> _closedPositions = new();

        private readonly Dictionary<string, IPortfolioPosition> _openNormalizedPositions = new();
        private readonly Dictionary<string, List<IPortfolioPosition>> _openNormalizedPositionsBySymbol = new();

        /// <summary>
        /// Supplies the account-name hiding setting used by ShouldMaskAccount.
        /// </summary>
        private readonly PortfolioManager _owner;
        /// <summary>
        /// Shared event loop: subscription callbacks run one at a time on its single thread,
        /// together with any other work queued to it.
        /// </summary>
        private readonly EventLoopScheduler _scheduler;

        private readonly IPositionDataService _positionService;
        private readonly IOrderDataService _orderService;

        /// <summary>
        /// Replaced on each InitializeSubscriptions call and disposed by ClearData and Dispose.
        /// </summary>
        private IDisposable _positionServiceSubscription;
        private IDisposable _orderServiceSubscription;
        private IDisposable _initializedSubscription;

        /// <summary>
        /// _positionLock guards the order, trade and position dictionaries. ClearData takes
        /// _processLock first and then _positionLock, so any code taking both should keep that
        /// order.
        /// </summary>
        private readonly object _positionLock = new object();
        private readonly object _processLock = new object();

        /// <summary>
        /// Buffer window in milliseconds for position changes, read from configuration with 333 as
        /// the default.
        /// </summary>
        private readonly int _portfolioRefreshInterval = ConfigUtils.GetConfigInteger("PortfolioRefreshInterval", 333);

        // Totals are not to be notified until complete updates
        private bool _totalsUpdate;

        private decimal _totalLocateCosts;
        private decimal _totalCommissions;
        private decimal _totalMarginRequirement;
        private decimal _marginDeficit;

        private bool _isActive;

        private char _trdStat;
        private byte _optTrading;

        private decimal _realized;
        private decimal _unrealized;
        private double _bOvernight;

        private decimal _buyingPower;

        private decimal _sodEquity;

        // for Account Value aka NetLiq
        private decimal _equity;

        // Exposure
        private decimal _equityExposure;

        private decimal _dayUnrealized;

        private decimal _dayRealized;

        private decimal _dayTotal;

        private decimal _dayPctChange;

        private double _equityRatio;

        private decimal _allowedLeverage;

        private decimal _usedLeverage;

        private decimal _availableCash;

        private decimal _optionsCash;

        private decimal _optionsCashUsed;

        /// <summary>
        /// Set while a cancel-and-liquidate run is active. It is checked and set under
        /// _cancelAndLiquidateLock so that only one run starts at a time.
        /// </summary>
        private bool _cancelAndLiquidateInProgress;
        private readonly object _cancelAndLiquidateLock = new object();

        /// <summary>
        /// Milliseconds allowed for open orders to disappear before liquidation is abandoned.
        /// Polled every 100 ms, 10,000 ms gives about 100 checks.
        /// </summary>
        private const int ORDER_CANCELATION_WAIT_DELAY = 10000;
        #endregion

        public PortfolioAccount(PortfolioManager manager, IAccount acct, bool isActive = false)
        {
            // Copies the identifiers from acct, creates empty aggregate dictionaries, resolves the
            // position and order services, and subscribes at once when isActive is true.
            _owner = manager;
            var schedulerProvider = ServicesProvider.Services.GetService<ISchedulerProvider>();
            _scheduler = schedulerProvider.SharedEventLoopScheduler;
            // When the data-quality check flags a position, a Level 1 quote subscription is
            // requested for its symbol.
            _dataQualityOpenPositionService.ActionOnInvalidPosition = position =>
            {
                _subscriptionManager.StandardQuotes.SubscribeSymbolLevel1(position.Symbol);
            };

            Account = acct.AccountNumber;
            InternalAccountId = acct.InternalAccountId;
            BranchId = acct.BranchId;
            TraderId = acct.TraderId;
            LinkedAccount = acct.LinkedAccount;

            AggregatedPositions = new();
            AggregatedClosedPositions = new();
            AggregatedNormalizedPositions = new();

            // The field is set directly instead of through IsActive because the setter's subscribe
            // path would need _positionService, which is resolved only below. The explicit call
            // after it does the subscribing.
            _isActive = isActive;

            _positionService = ServicesProvider.Services.GetRequiredService<IPositionDataService>();

            _orderService = ServicesProvider.Services.GetRequiredService<IOrderDataService>();

            if (isActive)
            {
                InitializeSubscriptions(acct.AccountNumber);
            }
        }

        /// <summary>
        /// Port of equity requirement to this classes control of observable subscriptions for the data service
        /// ie PosiitonDataService.Connect(), .Thus any other code that reads live L1 positions needs to supply subscriptions differently
        /// </summary>
        private void InitializeSubscriptions(string acct)
        {
            // Earlier subscriptions are disposed first, so calling this again replaces them
            // instead of stacking a second set. The position pipeline then pairs the latest
            // nonzero-share flat and normalized change sets with CombineLatest, which emits only
            // after both caches have produced one. It collects the pairs over the refresh window
            // and hands each batch to UpdateTotals on the scheduler.
            _positionServiceSubscription?.Dispose();
            _orderServiceSubscription?.Dispose();
            _initializedSubscription?.Dispose();

            // value change on position changes (L1)
            _positionServiceSubscription = _positionService.FlatPositions.Preview().Filter(p => p.Shares != 0.0M)
                .CombineLatest(_positionService.NormalizedPositions.Preview().Filter(p => p.Shares != 0.0M))
                .Buffer(TimeSpan.FromMilliseconds(_portfolioRefreshInterval))
                .ObserveOn(_scheduler)
                .Subscribe(UpdateTotals);

            // value change on order changes
            _orderServiceSubscription = _orderService.AllOrders.Preview()
                .ObserveOn(_scheduler)
                .Subscribe(UpdateShares);

            // Recomputes once when the position service reports initialization, giving a first set
            // of totals without waiting for both caches to change.
            _initializedSubscription = _positionService.Initialized.ObserveOn(_scheduler).Subscribe(_ => UpdateTotals());
        }

        private void ClearData()
        {
            Logging.Log("Debug", nameof(ClearData), "ClearData Enter");

            // Takes _processLock and then _positionLock. The subscriptions are disposed before
            // emptying, so no further buffered batches are delivered. Unlike ClearPositions, no
            // removal events are pushed to subscribers.
            lock (_processLock)
            {
                lock (_positionLock)
                {
                    _positionServiceSubscription?.Dispose();
                    _orderServiceSubscription?.Dispose();
                    _initializedSubscription?.Dispose();

                    _openOrders.Clear();
                    _orderHistory.Clear();
                    _aggregatedTrades.Clear();

                    _closedPositions.Clear();
                    _openNormalizedPositions.Clear();

                    AggregatedPositions.Clear();
                    AggregatedNormalizedPositions.Clear();
                    AggregatedClosedPositions.Clear();
                }
            }

            Logging.Log("Debug", nameof(ClearData), "ClearData Exit");
        }

        public void ClearPositionsData()
        {
            // Clears the legacy and normalized views held here, then asks the position service to
            // clear its own caches.
            Logging.Log("Debug", nameof(ClearPositionsData), "Clearing all positions");
            ClearPositions();
            ClearNormalizedPositions();
            _positionService.Clear();
        }

        public void ClearPositions()
        {
            // Sends NotifyRemove(null) on each legacy subject before emptying the dictionaries,
            // signalling subscribers to drop what they hold.
            _openPositionsSubject.NotifyRemove(null);
            _closedPositionsSubject.NotifyRemove(null);
            _aggregatedPositionsSubject.NotifyRemove(null);
            _aggregatedClosedPositionsSubject.NotifyRemove(null);

            _closedPositions.Clear();
            AggregatedPositions.Clear();
            AggregatedClosedPositions.Clear();

            Logging.Log("Debug", nameof(ClearPositions), "Cleared all legacy positions");
        }

        public void ClearNormalizedPositions()
        {
            // Same as ClearPositions, for the normalized subjects and dictionaries only.
            _openNormalizedPositionsSubject.NotifyRemove(null);
            _aggregatedNormalizedPositionsSubject.NotifyRemove(null);

            _openNormalizedPositions.Clear();
            AggregatedNormalizedPositions.Clear();

            Logging.Log("Debug", nameof(ClearNormalizedPositions), "Cleared all normalized positions");
        }               

        /// <param name="acctInfo">from real time RSS</param>
        public void UpdateFromAccountInfo(IAccountInfo acctInfo)
        {
            Logging.Log("Debug", nameof(UpdateFromAccountInfo), $"TrdStat={(char)acctInfo.TrdStat}, AllowedLeverage={acctInfo.BpMultiplier}, OptTrading={acctInfo.OptTrading}, BuyingPower={acctInfo.BpMargin}, SodEquity={acctInfo.Equity}, Realized={acctInfo.Realized}, BOvernight={acctInfo.BOvernight}");

            try
            {
                // Batching on: the setters below store values without raising events until the
                // finally block.
                _totalsUpdate = true;

                // TrdStat arrives as a number and is cast to char.
                TrdStat = (char)acctInfo.TrdStat;
                AllowedLeverage = acctInfo.BpMultiplier;
                OptTrading = acctInfo.OptTrading;
                BuyingPower = acctInfo.BpMargin.ToDecimal();
                SodAccountValue = acctInfo.Equity.ToDecimal();
                Realized = acctInfo.Realized.ToDecimal();
                BOvernight = acctInfo.BOvernight;

                // this could be outdated.. wondering if its better recalc options cash on the fly, or in anticipation for any option transactions
                OptionsCash = acctInfo.OptionCashTotalBalance;

                TotalCommissions = acctInfo.TotalCommissions;
                TotalLocateCosts = acctInfo.TotalLocateCosts;

                // The maintenance figures come with the account record; a buying-power update
                // carries the deficit only.
                if (acctInfo is Models.Accounts.Account accountRecord)
                {
                    TotalMarginRequirement = accountRecord.MaintReq;
                    MarginDeficit = accountRecord.MarginDeficit;
                }
                else if (acctInfo is BuyingPowerUpdate buyingPowerUpdate)
                {
                    MarginDeficit = buyingPowerUpdate.MarginDeficit;
                }

                // Derived figures are recomputed right away, so AccountValue, the ratios and
                // AvailableCash use the new start-of-day value, fees and buying power.
                // UpdateTotals ends its own batch and notifies; the finally here repeats that and
                // also covers a setter that throws first.
                UpdateTotals();
            }
            finally
            {
                _totalsUpdate = false;
                NotifyPropertyChanged(string.Empty);
            }
        }

        private void UpdateTotals(IList<(IChangeSet<IPortfolioPosition, PositionId> flatChangeSet, IChangeSet<IPortfolioPosition, PositionId> normalizedChangeSet)>? list = null)
        {
            // A null list means a direct recompute, from an account update or from initialization.
            // An empty list is an empty buffer window and is skipped. The batch contents are never
            // read: totals are rebuilt from the full caches.
            if (list != null && list.Count == 0)
            {
                return;
            }

            // Both caches are copied, filtered to this account number, before the batch starts, so
            // the sums work on fixed lists while the caches keep changing.
            var allFlatPositions = _positionService.FlatPositions.Items
                .Where(p => p.Account.Equals(Account))
                .ToReadOnlyList();

            var allNormalizedPositions = _positionService.NormalizedPositions.Items
                .Where(p => p.Account.Equals(Account))
                .ToReadOnlyList();

            _totalsUpdate = true;

            try
            {
                ProcessAllPositions(allFlatPositions, allNormalizedPositions);

            }
            finally
            {
                _totalsUpdate = false;
                NotifyPropertyChanged(string.Empty);
            }
        }

        private void UpdateShares(IChangeSet<IPortfolioOrder, OrderId> orderChangeSet)
        {
            // The change set is ignored; only the SharesTraded binding is refreshed.
            NotifyPropertyChanged(nameof(SharesTraded));
        }

        /// <summary>
        /// Takes account info and paints the page. Used for RSS
        /// </summary>
        private void ProcessAllPositions(IReadOnlyList<IPortfolioPosition> allFlatPositions, IReadOnlyList<IPortfolioPosition> allNormalizedPositions)
        {
            // Accumulators for one full recompute: every figure is rebuilt from zero on each call,
            // not adjusted incrementally.
            decimal dayUnrealized = 0.0M;
            decimal dayRealized = 0.0M;
            decimal totalChange = 0.0M;

            decimal realizedChange = 0.0M;
            decimal unrealizedChange = 0.0M;

            decimal optCashUsed = 0.0M;
            decimal equityExposure = 0.0M;

            // Flat positions are split by share count: nonzero are open, zero are closed. From the
            // normalized set, only the open positions are used.
            var flatOpenPositions = allFlatPositions!.Where(p => p.Shares != 0.0M).ToList();

            var flatClosedPositions = allFlatPositions!.Where(p => p.Shares == 0.0M).ToList();

            var normalizedOpenPosition = allNormalizedPositions!.Where(p => p.Shares != 0.0M).ToList();

            // Open flat positions are handed to the data-quality check. Positions it flags trigger
            // the quote subscription set up in the constructor.
            _dataQualityOpenPositionService.Check(flatOpenPositions);

            // Selects which open set supplies the P&L sums: normalized positions when true, open
            // flat positions when false. With the value false set here, the normalized loop adds
            // only exposure and options value.
            bool useNormalizedPositions = false;

            for (int j = 0; j < normalizedOpenPosition.Count; j++)
            {
                var position = normalizedOpenPosition[j];

                // Option and future-option market values go into options cash used with their
                // sign. Every other type adds its absolute market value to exposure.
                if (position.SecurityType is SecurityType.OPT or SecurityType.FUOPT)
                {
                    optCashUsed += position.MarketValue;
                }
                else
                {
                    equityExposure += Math.Abs(position.MarketValue);
                }



                if (useNormalizedPositions)
                {
                    // In this branch, only non-overnight positions add DayRealized.
                    if (!position.IsOvernight())
                    {
                        dayRealized += position.DayRealized;
                    }

                    dayUnrealized += position.DayUnrealized;
                    realizedChange += position.Realized;
                    unrealizedChange += position.Unrealized;

                }                
            }

            for (int j = 0; j < flatOpenPositions.Count; j++)
            {
                var position = flatOpenPositions[j];

                if (!useNormalizedPositions)
                {
                    // An overnight position contributes only today's realized part, while a
                    // position opened today realized everything today, so its whole Realized
                    // counts. For example, an overnight position with Realized 500 and DayRealized
                    // 120 adds 120, and an intraday one with Realized 80 adds 80.
                    if (position.IsOvernight())
                    {
                        dayRealized += position.DayRealized;
                    }
                    else
                    {
                        dayRealized += position.Realized;
                    }

                    dayUnrealized += position.DayUnrealized;
                    realizedChange += position.Realized;
                    unrealizedChange += position.Unrealized;

                }


            }           

            for (int j = 0; j < flatClosedPositions.Count; j++)
            {
                var position = flatClosedPositions[j];

                // Closed positions add their full Realized to the lifetime total and split day
                // realized the same way as open ones. They contribute nothing to unrealized.
                realizedChange += position.Realized;

                if (position.IsOvernight())
                {
                    dayRealized += position.DayRealized;
                }
                else
                {
                    dayRealized += position.Realized;
                }
            }

            totalChange = dayUnrealized + dayRealized;

            // Aggregate to Account PI Properties
            DayUnrealized = dayUnrealized;
            DayRealized = dayRealized;
            DayTotal = totalChange;
            EquityExposure = equityExposure;
            // The pushed options balance plus the signed market value of open options.
            OptionsCashUsed = OptionsCash + optCashUsed;
            Realized = realizedChange;
            Unrealized = unrealizedChange;
            // AccountValue and OptionsCashUsed are assigned before the ratios because EquityRatio
            // and UsedLeverage read them back through the properties.
            AccountValue = SodAccountValue + totalChange - TotalAccountFees();
            // Net value after options (AccountValue − OptionsCashUsed) over exposure, as a percent
            // clamped to 0–100: 50,000 net against 200,000 exposure gives 25. A net of zero or
            // less gives 0, and no exposure with a positive net gives 100.
            EquityRatio = AccountValue - OptionsCashUsed <= 0 ?
                0.0 : EquityExposure == 0.0M ? 100.0 :
                Math.Max(0.0, Math.Min(100.0, (double)(AccountValue - OptionsCashUsed).SafeDiv(EquityExposure) * 100.0));
            // Exposure over the same net value: 200,000 / 50,000 gives 4. A net of zero or less
            // reports the allowed leverage instead.
            UsedLeverage = AccountValue - OptionsCashUsed <= 0 ? AllowedLeverage : EquityExposure.SafeDiv(AccountValue - OptionsCashUsed);
            // Buying power divided by the multiplier: 400,000 at 4 gives 100,000.
            AvailableCash = BuyingPower.SafeDiv(AllowedLeverage);

            // Day change in percent, as the Account Details' "Day %" shows it: 51,000 against a start
            // of 50,000 gives 2. With no start-of-day value the result is decimal.MinValue, so
            // readers can tell it apart from a real change.
            DayPctChange = SodAccountValue != 0.0M ? (AccountValue - SodAccountValue) / SodAccountValue * 100 : decimal.MinValue;
        }

        private decimal TotalAccountFees()
        {
            // Fees subtracted from AccountValue: commissions plus locate costs.
            return TotalCommissions + TotalLocateCosts;
        }

        /// <summary>
        /// Sums positions ShareNum for symbol name where p.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase)
        /// </summary>
        public decimal GetSharesForSymbol(string symbol, bool intradayOnly = false)
        {
            return _positionService.GetSharesForSymbol(symbol, intradayOnly);
        }
                
        public decimal FindOpenShortOrdersQty(string tradedSymbol)
        {
            return _orderService.OpenShortOrdersQty(tradedSymbol);
        }

        #region Order Actions

        // We show all demo accounts unless UI setting is hide account names
        private bool IsPossibleDemo =>
            Account.Contains("DEMO", StringComparison.Ordinal) || Account.Contains("TZOD", StringComparison.Ordinal);

        /// <summary>
        /// Masking needs the owner's hide setting on and an account that doesn't look like a demo.
        /// The length check keeps Account[..2] in range.
        /// </summary>
        private bool ShouldMaskAccount => 
            _owner.IsAccountNameHidden && !IsPossibleDemo && Account.Length >= 2;        

        private async Task<bool> SendOrderCancelRequest(IPortfolioOrder order)
        {
            // Orders that IsCancelable rejects return false without sending a request. Otherwise a
            // cancel request built from the order and _idProvider is sent, and the service's
            // result is returned.
            if (!order.IsCancelable())
            {
                return false;
            }

            OrderCancelRequest request = OrderCancelRequest.FromPortfolioOrder(order, _idProvider);
            return await _orderPlacementService.CancelOrder(request).ConfigureAwait(false);
        }

        public async Task<bool> CancelAllOpenOrdersAndSellPositionsAtMarketValue(string route, int percent, string symbol, LiquidateSecurityType liquidateAllSecurityType = LiquidateSecurityType.LiquidateAll)
        {
            // Returns false at once if another run is active. Otherwise it cancels the open orders
            // for the symbol, waits up to ORDER_CANCELATION_WAIT_DELAY for them to disappear, and
            // liquidates only if they did. The result tells whether the cancels cleared, not
            // whether the sell orders went through.
            lock (_cancelAndLiquidateLock)
            {
                if (_cancelAndLiquidateInProgress)
                {
                    return false;
                }

                _cancelAndLiquidateInProgress = true;
            }

            try
            {
                // The cancel requests are all awaited before waiting starts, so polling begins
                // only after every request was sent.
                await CancelOpenOrders(OrderSelectionType.All, symbol).ConfigureAwait(false);

                using var timeoutCts = new CancellationTokenSource(TimeSpan.FromMilliseconds(ORDER_CANCELATION_WAIT_DELAY));
                var success = await WaitForOrdersCanceled(OrderSelectionType.All, symbol, timeoutCts.Token).ConfigureAwait(false);
                if (success)
                {
                    await SellAllPositionsAtMarketValue(route, percent, symbol, liquidateAllSecurityType).ConfigureAwait(false);
                }

                return success;
            }
            finally
            {
                // The in-progress flag is cleared without the lock, also when a step throws; a
                // plain bool write is enough to release it.
                _cancelAndLiquidateInProgress = false;
            }
        }

        public async Task SellAllPositionsAtMarketValue(string route, int percent, string symbol, LiquidateSecurityType securityType)
        {
            List<Order> orders = new();

            foreach (IPortfolioPosition position in OpenPositions)
            {
                if (position.Shares == 0.0M)
                {
                    continue;
                }

                // An empty symbol liquidates every open position. Otherwise options match on their
                // root symbol and other types on Symbol, ignoring case, so "ABC" also picks up
                // options on ABC.
                if (!string.IsNullOrEmpty(symbol))
                {
                    string symToCompare = position.SecurityType == SecurityType.OPT
                        ? position.RootSymbol
                        : position.Symbol;

                    if (string.Compare(symbol, symToCompare, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }
                }

                // Stock-only skips anything not EQ, and options-only skips anything not OPT;
                // LiquidateAll skips nothing.
                if (securityType != LiquidateSecurityType.LiquidateAll && securityType == LiquidateSecurityType.LiquidateStockOnly && position.SecurityType != SecurityType.EQ || (securityType == LiquidateSecurityType.LiquidateOptionsOnly && position.SecurityType != SecurityType.OPT))
                {
                    continue;
                }

                // Percent is capped at 100 and applied to the absolute share count, rounding
                // halves away from zero: 150 shares at 33 gives 49.5 and thus 50. A result below 1
                // is raised to 1, so even a tiny percentage sells one share.
                var qty = (int)Math.Round(Math.Abs(position.Shares) * (Math.Min(percent, 100) / 100.0M), MidpointRounding.AwayFromZero);
                if (qty < 1)
                {
                    qty = 1;
                }

                decimal limitPrice = 0.0M;
                FixSide side = FixSide.None;
                string rootSym = string.Empty;
                FixPutCall putCall = FixPutCall.None;
                decimal strikePrice = 0.0M;
                decimal priceRootSym = 0.0M;

                // NOTE: In Order Ticket LmtBox1.SecurityType is set when RootSym (RootSymTxtbox1) is typed.
                // For other order types its not manually set a priori. Assuming greater control than FIX
                // even though they should be doing this... anyway we will use our own normalization techniques
                DateTime? expirationDate = null;
                // Longs are sold and shorts are bought back. Equities take the bid for longs and
                // the ask for shorts as limit and reference price, though the order still goes out
                // as Market. Types other than EQ and OPT keep side None and a zero price.
                if (position.SecurityType == SecurityType.EQ)
                {
                    limitPrice = position.Side == FixPositionSide.Long ? position.Bid : position.Ask;
                    side = position.Side == FixPositionSide.Long ? FixSide.Sell : FixSide.Buy;
                }
                else if (position.SecurityType == SecurityType.OPT)
                {
                    // Option price comes from the Level 1 data for the traded option symbol, not
                    // from the position.
                    limitPrice = _subscriptionManager.MarketDataProvider.GetLevel1Data(position.TradedSym).GetOptionMarketValue();
                    side = position.Side == FixPositionSide.Long ? FixSide.Sell : FixSide.Buy;
                    putCall = position.PutCall;
                    expirationDate = position.OptionExpirationDate;
                    strikePrice = position.PriceStrike ?? 0.0M;
                    priceRootSym = 0.0M;
                    rootSym = position.RootSymbol;
                }

                // Built as a DAY market order that closes the position. SendValidatedOrder later
                // overwrites the account and copies these fields into the placement request.
                Order order = new()
                {
                    Account = Account,
                    AccountType = FixAccountType.Cash,
                    Side = side,
                    LimitPrice = limitPrice,
                    ReferencePrice = limitPrice,
                    ClientOrderId = "-",
                    Condition = string.Empty,
                    ExecutionInstructions = FixExecInst.None,
                    TimeInForce = FixTimeInForce.DAY,
                    IsConditional = false,
                    MaxDisplayQty = 0.0M,
                    OpenClose = FixOpenClose.CLOSE,
                    DTOptExpire = expirationDate ?? DateTime.MinValue,
                    PutCall = putCall,
                    ReferenceUserOrderId = null,
                    PriceRootSym = priceRootSym,
                    Root = rootSym,
                    Route = route,
                    SecurityType = position.SecurityType,
                    OrderQuantity = qty,
                    OrderStatus = FixOrderStatus.PendingNew,
                    StrikePrice = strikePrice,
                    Symbol = position.TradedSym,
                    OrderType = FixOrderType.Market,
                    UseDisplayQty = false,
                    UserOrderId = _subscriptionManager.GetNewUserOrderId(OrderMethod.OrderTicket),
                };

                orders.Add(order);
            }

            // Orders are submitted concurrently. SendValidatedOrder catches its own exceptions, so
            // WhenAll completes; the boolean results are not examined.
            Task<bool>[] tasks = new Task<bool>[orders.Count];
            for (int i = 0; i < orders.Count; i++)
            {
                tasks[i] = SendValidatedOrder(orders[i]);
            }

            await Task.WhenAll(tasks).ConfigureAwait(false);
        }

        public async Task CancelOpenOrders(OrderSelectionType orderSelectionType, string symbol)
        {
            IReadOnlyList<IPortfolioOrder> orders = GetOpenOrders(orderSelectionType, symbol);
            // With nothing open, nothing is sent.
            if (orders.Count == 0)
            {
                return;
            }

            Task<bool>[] tasks = new Task<bool>[orders.Count];
            for (int i = 0; i < orders.Count; i++)
            {
                tasks[i] = SendOrderCancelRequest(orders[i]);
            }

            await Task.WhenAll(tasks).ConfigureAwait(false);
        }

        /// <summary>
        /// Normalized by ref but also prioritizes Buy/Sell
        /// </summary>       
        private IReadOnlyList<IPortfolioOrder> GetOpenOrders(OrderSelectionType orderSelectionType, string symbol)
        {
            // Maps the selection to a side for filtering: SellLast filters Buy, SellFirst Sell,
            // ShortSellFirst SellShort and ShortSellLast SellShort_Exempt. Other selections map to
            // null.
            FixSide? side = orderSelectionType switch
            {
                OrderSelectionType.SellLast => FixSide.Buy,
                OrderSelectionType.SellFirst => FixSide.Sell,
                OrderSelectionType.ShortSellFirst => FixSide.SellShort,
                OrderSelectionType.ShortSellLast => FixSide.SellShort_Exempt,
                _ => null,
            };

            // Only equity open orders are fetched. A null or empty result gives an empty list.
            IReadOnlyList<IPortfolioOrder>? normalizedOrders = _orderService.AllOpenOrders(symbol, SecurityType.EQ);
            if (normalizedOrders.IsNullOrEmpty())
            {
                return Array.Empty<IPortfolioOrder>();
            }

            // All returns every order, and BuyFirst and BuyLast only the first or last of the
            // list. Any other selection filters by the mapped side, or keeps all orders when no
            // side was mapped.
            return orderSelectionType switch
            {
                OrderSelectionType.All => normalizedOrders.ToReadOnlyList(),
                OrderSelectionType.BuyFirst => normalizedOrders.FirstOrDefault().AsEnumerable().ToReadOnlyList(),
                OrderSelectionType.BuyLast => normalizedOrders.LastOrDefault().AsEnumerable().ToReadOnlyList(),
                _ => normalizedOrders.Where(o => !side.HasValue || IsOrderSide(o, side.Value)).ToReadOnlyList()
            };
        }

        public IPortfolioOrder? GetOpenOrderBySymbol(OrderSelectionType orderSelectionType, string symbol, SecurityType securityType)
        {
            return _orderService.GetOpenOrderBySymbol(orderSelectionType, symbol, securityType);
        }

        private bool IsOrderSide(IPortfolioOrder order, FixSide side)
        {
            // Maps a side to open/close combinations: Buy means buy to open and Sell means sell to
            // close. SellShort also accepts a sell to open, and SellShort_Exempt also accepts a
            // buy to close.
            return side switch
            {
                FixSide.Buy => order.OrderSide == FixSide.Buy && order.OpenClose == FixOpenClose.OPEN,
                FixSide.Sell => order.OrderSide == FixSide.Sell && order.OpenClose == FixOpenClose.CLOSE,
                FixSide.SellShort => order.OrderSide == FixSide.SellShort || (order.OrderSide == FixSide.Sell && order.OpenClose == FixOpenClose.OPEN),
                FixSide.SellShort_Exempt => order.OrderSide == FixSide.SellShort_Exempt || (order.OrderSide == FixSide.Buy && order.OpenClose == FixOpenClose.CLOSE),
                _ => false,
            };
        }

        private async Task<bool> SendValidatedOrder(Order order, IRejectionNotification? sourceWindow = null)
        {
            try
            {
                // Leaves quantity starts at the full order quantity before submission.
                order.LeavesQuantity = order.OrderQuantity;

                if (order.UseDisplayQty)
                {
                    // With display quantity on and no maximum given, −1 is stored in its place.
                    if (decimal.Zero == order.MaxDisplayQty)
                    {
                        order.MaxDisplayQty = decimal.MinusOne;
                    }
                    else
                    {
                        order.MaxDisplayQty = order.MaxDisplayQty;
                    }
                }

                // The account is always replaced with this instance's number, whatever the order
                // carried.
                order.Account = Account;

                if (order.IsConditional)
                {
                    // A conditional order with no condition text gets "-".
                    order.Condition = !string.IsNullOrEmpty(order.Condition) ? order.Condition : "-";
                }

                // The instrument id uses TradedSymbol and falls back to Symbol when that is null.
                // Trail-stop parameters are built only for trailing-stop orders.
                var orderPlacementRequest = new OrderPlacementRequest(
                    instrumentId: new OrderInstrumentId(order.TradedSymbol ?? order.Symbol),
                    account: Account,
                    side: order.Side,
                    type: order.OrderType,
                    timeInForce: order.TimeInForce,
                    price: new OrderPrice(order.LimitPrice),
                    stopPrice: new OrderPrice(order.PriceStop),
                    quantity: new OrderQuantity(order.Quantity),
                    maxShowQty: new OrderQuantity(order.MaxDisplayQty),
                    route: new OrderRoute(order.Route),
                    securityType: order.SecurityType,
                    orderMethod: order.OrderMethod,
                    pegInstructions: new PegInstructions(order.PegOffsetType, (OrderPrice)order.PegDifference),
                    trailStopParameters: order.OrderType == FixOrderType.TrailingStop
                        ? new TrailStopParameters(order.PegOffsetType, (OrderPrice)order.PegDifference)
                        : null,
                    algoData: null,
                    condition: order.Condition,
                    new List<string>(),
                    multiLegId: new MultiLegId(order.MlegID),
                    openClose: order.OpenClose,
                    referenceUserOrderId: order.ReferenceUserOrderId);

                // Completion of Submit counts as success; its outcome is not inspected. Any
                // exception is logged with time in force and security type and turns into false.
                await _orderPlacementService.Submit(orderPlacementRequest, null).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex, $"order.Expiration=[{order.TimeInForce}]\torder.SecurityType=[{order.SecurityType}]");
                return false;
            }

            return true;
        }

        public IPortfolioOrder? GetOpenOrderByOrderId(string orderId)
        {
            return _orderService.GetOpenOrderByOrderId(orderId);
        }

        private async Task<bool> WaitForOrdersCanceled(OrderSelectionType orderSelectionType, string symbol, CancellationToken token)
        {
            // Polls the open equity orders every 100 ms until none match or the token fires. After
            // cancellation, one last check decides the result, so a list that clears on the final
            // poll still counts as success.
            var orders = GetOpenOrders(orderSelectionType, symbol);

            while (!token.IsCancellationRequested)
            {
                if (!orders.Any())
                {
                    return true;
                }

                await Task.Delay(100).ConfigureAwait(false);

                orders = GetOpenOrders(orderSelectionType, symbol);
            }

            return !orders.Any();
        }
        #endregion

        #region IDisposable Support
        private bool _disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // The three subscriptions are disposed only on explicit disposal; the finalizer path
            // skips them. Calls after the first do nothing.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _positionServiceSubscription?.Dispose();
                    _orderServiceSubscription?.Dispose();
                    _initializedSubscription?.Dispose();
                }

                _disposedValue = true;
            }
        }

         /// <summary>
         /// Runs only if Dispose was never called, because Dispose suppresses finalization.
         /// </summary>
         ~PortfolioAccount() {
             // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
             Dispose(false);
         }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }

}
