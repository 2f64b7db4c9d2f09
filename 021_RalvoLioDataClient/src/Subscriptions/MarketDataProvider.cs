/*
 * Keeps per-symbol Level1 and Level2 market data caches and turns the quote, order-book,
 * short-indicator and time-and-sales pushes into per-symbol Rx streams that drive server
 * subscriptions. When the first observer of a symbol's stream subscribes, a reference-counted
 * server subscription starts; when the last one disposes, it ends. Alongside this, a background
 * thread polls every 10 ms while StandardQuotes is connected. It flags cache entries that were
 * accessed recently as subscribed, unsubscribes idle entries that no refcount holds, and every
 * five minutes drops entries untouched for an hour. Four locks guard the state: one for
 * time-and-sales, one for Level1, one for Level2 and one for symbol metadata. The time-and-sales
 * lock is always taken before the Level1 lock.
 */
using System.Net;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BaseUtils;
using BaseUtils.Extensions;
using BaseUtils.Markets;
using BaseUtils.RestHelpers;
using RalvoLio.Models;
using RalvoLio.Models.DataClient.Interfaces;
using RalvoLio.Models.DataClient.Types;
using RalvoLio.Models.MarketData;
using Symbol = RalvoLio.DataClient.Types.Symbol;

namespace RalvoLio.DataClient.Subscriptions
{
    using Logging = BaseUtils.Logging;

    /// <summary>
    /// Tracks each symbol at three levels: a count of Rx observers per cached observable, a
    /// refcount per upper-cased symbol for server subscriptions, and a Subscribed flag on each
    /// cached data object that only the polling loop updates.
    /// </summary>
    public class MarketDataProvider : IMarketDataProvider
    {
        /// <summary>
        /// Keys are the symbol strings exactly as callers pass them, so they are case-sensitive,
        /// unlike the upper-cased refcount keys.
        /// </summary>
        public Dictionary<string, Level1Data> AllLevel1Data { get; } = [];
        public Dictionary<string, Level2Data> AllLevel2Data { get; } = [];

        private readonly Thread _manageSubscriptionThread;
        private DateTime NextClearOldSubsTime { get; set; }
        /// <summary>
        /// Each symbol has one cached cold observable; it is removed when its observer count drops
        /// to zero, so the next request builds a new one.
        /// </summary>
        private readonly Dictionary<string, IObservable<ILevel1DataEx>> _level1Observables = [];
        private readonly Dictionary<string, int> _level1ObservableSubCount = [];
        /// <summary>
        /// Server refcounts keyed by upper-cased symbol. Level1 observables and time-and-sales
        /// observers both raise these counts, so a symbol stays subscribed while either kind is in
        /// use.
        /// </summary>
        private readonly Dictionary<string, int> _level1Subscriptions = [];
        private readonly Dictionary<string, int> _level2Subscriptions = [];
        private readonly Subject<ILevel1DataEx> _level1Subject = new();
        private readonly Subject<Level2Data> _level2Subject = new();
        private readonly Subject<IShortIndicator> _shortIndicatorSubject = new();
        private readonly Subject<ITimeSaleData> _timeSalesSubject = new();
        /// <summary>
        /// At 33 ms each Level1 observer gets at most about 30 updates per second, always the most
        /// recent one in each interval.
        /// </summary>
        private static readonly TimeSpan Level1SampleRate = TimeSpan.FromMilliseconds(33);
        private static readonly TimeSpan Level2SampleRate = TimeSpan.FromMilliseconds(33);
        /// <summary>
        /// Trades are grouped into 50 ms batches, so a subscriber gets one list per window rather
        /// than one call per trade.
        /// </summary>
        private static readonly TimeSpan TimeSalesBufferTime = TimeSpan.FromMilliseconds(50);
        private readonly Dictionary<string, IObservable<IList<ITimeSaleData>>> _timeSalesObservables = [];
        private readonly Dictionary<string, int> _timeSalesObservableSubCount = [];
        /// <summary>
        /// While holding this lock the code also takes _lockLevel1, through SubscribeSymbolLevel1
        /// and GetLevel1Data. Any new code that needs both locks must take them in the same order.
        /// </summary>
        private readonly object _timeSalesObservablesLock = new();

        /// <summary>
        /// Returns the same cached observable for a symbol until its last observer disposes. Each
        /// Subscribe then runs the factory below, which updates the per-symbol observer count.
        /// </summary>
        public IObservable<IList<ITimeSaleData>> GetTimeSalesObservable(string symbol)
        {
            lock (_timeSalesObservablesLock)
            {
                if (_timeSalesObservables.ValueOf(symbol) is { } observable)
                {
                    return observable;
                }

                observable = Observable.Create<IList<ITimeSaleData>>(observer =>
                {
                    lock (_timeSalesObservablesLock)
                    {
                        // Only the observer that moves the count from zero (or missing) to one
                        // adds a server refcount. Later observers just raise the local count.
                        if (!_timeSalesObservableSubCount.ContainsKey(symbol) || _timeSalesObservableSubCount[symbol] == 0)
                        {
                            SubscribeSymbolLevel1(symbol);
                            // for time and sales server performance we update subscription here so it gets closed along with the rest of the data stream
                            GetLevel1Data(symbol);
                            _timeSalesObservableSubCount[symbol] = 1;
                        }
                        else
                        {
                            _timeSalesObservableSubCount[symbol] += 1;
                        }

                        // Drops trades that have an empty exchange or another symbol, batches the
                        // rest into 50 ms lists, and skips empty batches. StartWith emits one
                        // empty list right away, so a new subscriber gets an immediate first
                        // value.
                        var d = _timeSalesSubject.Where(ts => ts.Symbol == symbol && !string.IsNullOrEmpty(ts.Exch))
                            .Buffer(TimeSalesBufferTime)
                            .Where(buffer => buffer.Any())
                            .StartWith(new List<ITimeSaleData>())
                            .Subscribe(observer);

                        // A new observer has been added and being disposed below as needed
                        return new CompositeDisposable([
                            d,
                            Disposable.Create(() => RemoveTimeSalesObserver(symbol))
                        ]);

                        // Runs when an observer disposes. If the count was already removed it
                        // returns without changing anything.
                        void RemoveTimeSalesObserver(string symbol)
                        {
                            lock (_timeSalesObservablesLock)
                            {
                                if (!_timeSalesObservableSubCount.ContainsKey(symbol))
                                    return;

                                _timeSalesObservableSubCount[symbol] -= 1;
                                // When the last observer leaves, the server refcount is released
                                // and the cached observable is dropped. A later
                                // GetTimeSalesObservable call then builds a new one.
                                if (_timeSalesObservableSubCount[symbol] <= 0)
                                {
                                    UnsubscribeSymbolLevel1(symbol);
                                    _timeSalesObservableSubCount.Remove(symbol);
                                    _timeSalesObservables.Remove(symbol);
                                }
                            }
                        }
                    }
                });
                _timeSalesObservables.Add(symbol, observable);
                return observable;
            }
        }

        /// <summary>
        /// These mirror the Level1 caches; every access to them is made under _lockLevel2.
        /// </summary>
        private readonly Dictionary<string, IObservable<ILevel2Data>> _level2Observables = [];
        private readonly Dictionary<string, int> _level2ObservableSubCount = [];
        private readonly object _lockLevel1 = new();
        private readonly object _lockLevel2 = new();
        private readonly object _lockSymbol = new();

        /// <summary>
        /// Dictionary containing most recent Symbol codes.
        /// </summary>
        private Dictionary<string, uint> SymbolCodeBySymbol { get; } = [];

        /// <summary>
        /// Dictionary containing most recent Symbol data.
        /// </summary>
        private Dictionary<string, Symbol> SymbolDataBySymbol { get; } = [];

        /// <summary>
        /// Maps from the server's numeric symbol code to the cached object. RegisterSymbolCode
        /// fills them, and CleanupData and CleanupLevel2 prune them.
        /// </summary>
        public Dictionary<uint, Level1Data> AllLevel1DataByCode { get; } = [];

        public Dictionary<uint, Level2Data> AllLevel2DataByCode { get; } = [];

        /// <summary>
        /// When true, the polling loop sends subscribe and unsubscribe requests for entries that no
        /// refcount holds. Refcounted unsubscribes are then not sent to the server; the idle check
        /// in the loop forces them later.
        /// </summary>
        public bool UseV3Subscriptions { get; set; } = true;

        ///<summary>
        /// When a subscription comes in we wait the subscribe delay before making the subscription.
        ///</summary>
        public double SubscribeDelay { get; private set; } = 1.5;

        ///<summary>
        /// If a subscription hasn't been accessed for the unsubscribe delay then we unsubscribe to that symbol.
        ///</summary>
        public double UnsubscribeDelay { get; private set; } = 4.0;

        /// <summary>
        /// Starting the thread in the constructor means polling begins at once. Until
        /// StandardQuotes is assigned and connected, the loop stays in its disconnected branch and
        /// reports zero subscriptions.
        /// </summary>
        public MarketDataProvider(IExchangeProvider exchangeProvider, IDateTimeProvider dateTimeProvider, ISecurityTokenProvider securityTokenProvider)
        {
            this.ExchangeProvider = exchangeProvider ?? throw new ArgumentNullException(nameof(exchangeProvider));
            this.DateTimeProvider = dateTimeProvider ?? throw new ArgumentNullException(nameof(dateTimeProvider));
            this.SecurityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException(nameof(securityTokenProvider));

            // A background thread does not keep the process alive on shutdown, and the loop has no
            // exit of its own.
            _manageSubscriptionThread = new Thread(ManageSubscriptions)
            {
                IsBackground = true,
                Name = "ManageSubscriptions"
            };

            // Delays the first stale-entry cleanup by five minutes after construction.
            NextClearOldSubsTime = DateTime.UtcNow.AddMinutes(5);

            _manageSubscriptionThread.Start();
        }

        /// <summary>
        /// One-shot switch: the polling loop reads it once per pass, logs the subscribed symbols,
        /// and then resets it to false.
        /// </summary>
        public bool PrintSymbols { get; set; }

        /// <summary>
        /// Set by the polling thread to the number of entries flagged Subscribed on its last pass,
        /// or to zero while disconnected.
        /// </summary>
        public int Level1Subs { get; private set; }

        public int Level2Subs { get; private set; }

        public IExchangeProvider ExchangeProvider { get; }

        public IDateTimeProvider DateTimeProvider { get; }

        public ISecurityTokenProvider SecurityTokenProvider { get; }

        public event EventHandler<Symbol>? SymbolUpdated;

        /// <summary>
        /// GetSubscriptionClient hands back this single client for every symbol. While it is null,
        /// subscribe and unsubscribe requests are silently skipped.
        /// </summary>
        public ISubscriptionClient? StandardQuotes { get; set; }

        public IObservable<ILevel1DataEx> L1DataStream => _level1Subject;

        public IObservable<Level2Data> L2DataStream => _level2Subject;

        public IObservable<IShortIndicator> ShortIndicatorDataStream => _shortIndicatorSubject;

        /// <summary>
        /// Exposes the live refcount dictionary without taking _lockLevel1.
        /// </summary>
        public Dictionary<string, int> Level1Subscriptions => _level1Subscriptions;

        /// <summary>
        /// Works like GetTimeSalesObservable but uses _lockLevel1 for both the observable cache and
        /// the counts. The server refcount is added after the inner subscription is wired up.
        /// </summary>
        public IObservable<ILevel1DataEx> GetLevel1Observable(string symbol)
        {
            lock (_lockLevel1)
            {
                if (_level1Observables.TryGetValue(symbol, out var observable))
                {
                    return observable;
                }

                observable = Observable.Create<ILevel1DataEx>(observer =>
                {
                    // SubscribeSymbolLevel1 is called inside this lock (it re-enters it), so the
                    // idle loop never sees the new entry without its refcount. Only the first
                    // observer, the one that moved the count from 0 to 1, triggers it.
                    var firstTime = false;
                    IDisposable compositeDisposable;
                    lock (_lockLevel1)
                    {
                        if (!_level1ObservableSubCount.TryGetValue(symbol, out var count) || count == 0)
                        {
                            firstTime = true;
                            _level1ObservableSubCount[symbol] = 1;
                        }
                        else
                        {
                            _level1ObservableSubCount[symbol] += 1;
                        }

                        // StartWith is evaluated at subscribe time, so each new observer first
                        // gets the cached Level1Data (created if missing) and then sampled updates
                        // for this symbol.
                        var d = L1DataStream.Where(l1 => l1.Symbol == symbol).Sample(Level1SampleRate).StartWith(
                            GetLevel1Data(symbol)
                        ).Subscribe(observer);

                        // A new observer has been added and being disposed below as needed
                        compositeDisposable = new CompositeDisposable([
                            d,
                            Disposable.Create(() => RemoveL1Observable(symbol))
                        ]);

                        if (firstTime)
                        {
                            SubscribeSymbolLevel1(symbol);
                        }
                    }

                    return compositeDisposable;
                });
                _level1Observables.Add(symbol, observable);
                return observable;
            }
        }

        /// <summary>
        /// Creates and caches the entry on first request. If the symbol is absent and add is false,
        /// the result is null even though the return type is non-nullable.
        /// </summary>
        public ILevel1DataEx GetLevel1Data(string symbol, bool add = true)
        {
            lock (_lockLevel1)
            {
                if (!AllLevel1Data.TryGetValue(symbol, out var data) && add)
                {
                    // Passes RegisterSymbolCode so the new object can be filed into
                    // AllLevel1DataByCode under its numeric code.
                    data = new Level1Data(symbol, RegisterSymbolCode, ExchangeProvider, DateTimeProvider);
                    AllLevel1Data.Add(symbol, data);
                }

                return data;
            }
        }

        /// <summary>
        /// Looks up by numeric code and returns null when the code is not registered.
        /// </summary>
        public ILevel1DataEx? GetLevel1Data(uint symbol)
        {
            lock (_lockLevel1)
            {
                return AllLevel1DataByCode.GetValueOrDefault(symbol);
            }
        }

        /// <summary>
        /// Sends an authenticated GET with a five-second timeout for the option expirations and
        /// strikes of one root symbol.
        /// </summary>
        public async Task<(AllOptionExpAndStrikes? lookup, HttpStatusCode statusCode)> GetOptions(string root)
        {
            var request = await RestHelper.GetAsync<AllOptionExpAndStrikes>(new RestOptions(ApiUrls.PlatformSupportUrl, new RestOptionsParameters(TimeSpan.FromSeconds(5), false)),
            $"api/options/alloptions/{root}/", null, SecurityTokenProvider.Jwt);

            // The status code is always returned. The lookup is non-null only when the request
            // succeeded and produced a body, so a 200 with no result still gives null.
            return request is { IsSuccessful: true, Result: not null } ? (request.Result, request.StatusCode) : (null, request.StatusCode);
        }

        /// <summary>
        /// Called once per disposed Level1 observer. At zero it releases the server refcount and
        /// drops the cached observable, just like the time-and-sales path.
        /// </summary>
        private void RemoveL1Observable(string symbol)
        {
            lock (_lockLevel1)
            {
                if (_level1ObservableSubCount.ContainsKey(symbol))
                {
                    _level1ObservableSubCount[symbol] -= 1;
                    if (_level1ObservableSubCount[symbol] <= 0)
                    {
                        UnsubscribeSymbolLevel1(symbol);
                        _level1ObservableSubCount.Remove(symbol);
                        _level1Observables.Remove(symbol);
                    }
                }
            }
        }

        /// <summary>
        /// With doRefcount, counts are kept per upper-cased symbol, but the client receives the
        /// symbol in its original case. For example, calls with "aapl" and then "AAPL" give key
        /// "AAPL" a count of 2 and send only one subscribe. Without doRefcount the subscribe is
        /// sent directly and no count changes.
        /// </summary>
        public void SubscribeSymbolLevel1(string symbol, bool doRefcount = true)
        {
            if (doRefcount)
            {
                var upperSymbol = symbol.ToUpper();
                lock (_lockLevel1)
                {
                    // TryAdd succeeds only for a new key, and that first holder is the one that
                    // sends the server subscribe.
                    if (_level1Subscriptions.TryAdd(upperSymbol, 1))
                    {
                        SubscriptionClientSubscribeLevel1(symbol);

                    }
                    else
                    {
                        // A count at zero or below is treated as inactive: the subscribe is sent
                        // again and the count restarts at 0, so the increment below makes it 1.
                        if (_level1Subscriptions[upperSymbol] <= 0)
                        {
                            SubscriptionClientSubscribeLevel1(symbol);
                            _level1Subscriptions[upperSymbol] = 0;
                        }
                        _level1Subscriptions[upperSymbol] += 1;
                    }
                    Logging.Log(nameof(SubscriptionManager), $"{nameof(SubscribeSymbolLevel1)}", $"{symbol}: refcount: {_level1Subscriptions[upperSymbol]}");
                }
            }
            else
            {
                // The polling loop uses this path for symbols that no refcount holds.
                SubscriptionClientSubscribeLevel1(symbol);
            }
        }

        /// <summary>
        /// Decrements the upper-cased refcount and removes the key when it reaches zero. Either
        /// way, the client request is dropped while UseV3Subscriptions is true, because the forward
        /// is not forced.
        /// </summary>
        public void UnsubscribeSymbolLevel1(string symbol, bool doRefcount = true)
        {
            if (doRefcount)
            {
                var upperSymbol = symbol.ToUpper();
                lock (_lockLevel1)
                {
                    // An unknown symbol still gets an unforced unsubscribe request, and the
                    // refcount table stays unchanged.
                    if (!_level1Subscriptions.ContainsKey(upperSymbol))
                    {
                        SubscriptionClientUnsubscribeSymbolLevel1(symbol);
                        return;
                    }
                    _level1Subscriptions[upperSymbol] -= 1;
                    Logging.Log(nameof(SubscriptionManager), $"{nameof(UnsubscribeSymbolLevel1)}", $"{symbol}: refcount: {_level1Subscriptions[upperSymbol]}");
                    if (_level1Subscriptions[upperSymbol] <= 0)
                    {
                        SubscriptionClientUnsubscribeSymbolLevel1(symbol);
                        _level1Subscriptions.Remove(upperSymbol);
                    }
                }
            }
            else
            {
                // The non-refcounted path always forces the request, so the polling loop's idle
                // unsubscribes reach the server even when UseV3Subscriptions is true.
                SubscriptionClientUnsubscribeSymbolLevel1(symbol, true);
            }
        }

        public void PushL1Data(Level1Data data)
        {
            _level1Subject.OnNext(data);
        }

        public void PushShortIndicator(IShortIndicator shortIndicator)
        {
            _shortIndicatorSubject.OnNext(shortIndicator);
        }

        private void SubscriptionClientSubscribeLevel1(string symbol)
        {
            Logging.Log(nameof(SubscriptionManager), $"{nameof(SubscriptionClientSubscribeLevel1)}", $"{symbol}");
            var client = GetSubscriptionClient(symbol);
            client?.SubscribeSymbolLevel1(symbol);
        }

        /// <summary>
        /// An unforced unsubscribe while UseV3Subscriptions is true returns here. Only forced
        /// requests from the polling loop, or any request when V3 is off, reach the client.
        /// </summary>
        private void SubscriptionClientUnsubscribeSymbolLevel1(string symbol, bool force = false)
        {
            if (UseV3Subscriptions && force == false)
                return;

            Logging.Log(nameof(SubscriptionManager), $"{nameof(SubscriptionClientUnsubscribeSymbolLevel1)}", $"{symbol}");
            var client = GetSubscriptionClient(symbol);
            client?.UnsubscribeSymbolLevel1(symbol);
        }

        private ISubscriptionClient? GetSubscriptionClient(string symbol)
        {
            return StandardQuotes;
        }

        public delegate void Level1Delegate(Dictionary<string, Level1Data> data, Dictionary<string, int> subscriptions);

        /// <summary>
        /// Runs the callback while holding _lockLevel1 and passes the live dictionaries. References
        /// to them should not be used after the callback returns, because the lock is then
        /// released.
        /// </summary>
        public void UsingLevel1(Level1Delegate action)
        {
            lock (_lockLevel1)
            {
                action(AllLevel1Data, _level1Subscriptions);
            }
        }

        /// <summary>
        /// The Level2 version of GetLevel1Observable. Here the server refcount is added before the
        /// observer count is set, and both happen under _lockLevel2.
        /// </summary>
        public IObservable<ILevel2Data> GetLevel2Observable(string symbol)
        {
            lock (_lockLevel2)
            {
                if (_level2Observables.ValueOf(symbol) is { } observable)
                {
                    return observable;
                }

                observable = Observable.Create<ILevel2Data>(observer =>
                {
                    lock (_lockLevel2)
                    {
                        if (!_level2ObservableSubCount.ContainsKey(symbol) || _level2ObservableSubCount[symbol] == 0)
                        {
                            SubscribeSymbolLevel2(symbol);
                            _level2ObservableSubCount[symbol] = 1;
                        }
                        else
                        {
                            _level2ObservableSubCount[symbol] += 1;
                        }
                        // The first value is the cached order book (created if missing); after
                        // that the observer gets this symbol's updates, sampled every 33 ms.
                        var d = L2DataStream.Where(l2 => l2.Symbol == symbol).Sample(Level2SampleRate).StartWith(GetLevel2Data(symbol)).Subscribe(observer);
                        // A new observer has been added and being disposed below as needed
                        return new CompositeDisposable([
                            d,
                            Disposable.Create(() => RemoveL2Observable(symbol))
                        ]);
                    }
                });
                _level2Observables.Add(symbol, observable);
                return observable;
            }
        }

        /// <summary>
        /// Releases the Level2 server refcount and drops the cached observable when the last
        /// observer disposes.
        /// </summary>
        private void RemoveL2Observable(string symbol)
        {
            lock (_lockLevel2)
            {
                if (_level2ObservableSubCount.ContainsKey(symbol))
                {
                    _level2ObservableSubCount[symbol] -= 1;
                    if (_level2ObservableSubCount[symbol] <= 0)
                    {
                        UnsubscribeSymbolLevel2(symbol);
                        _level2ObservableSubCount.Remove(symbol);
                        _level2Observables.Remove(symbol);
                    }
                }
            }
        }

        /// <summary>
        /// Same refcounting rules as SubscribeSymbolLevel1, applied to the Level2 table under
        /// _lockLevel2.
        /// </summary>
        public void SubscribeSymbolLevel2(string symbol, bool doRefcount = true)
        {
            if (doRefcount)
            {
                var upperSymbol = symbol.ToUpper();
                lock (_lockLevel2)
                {
                    if (_level2Subscriptions.TryAdd(upperSymbol, 1))
                    {
                        SubscriptionClientSubscribeLevel2(symbol);
                    }
                    else
                    {
                        if (_level2Subscriptions[upperSymbol] <= 0)
                        {
                            SubscriptionClientSubscribeLevel2(symbol);
                            _level2Subscriptions[upperSymbol] = 0;
                        }
                        _level2Subscriptions[upperSymbol] += 1;
                    }
                    Logging.Log(nameof(SubscriptionManager), $"{nameof(SubscribeSymbolLevel2)}", $"{symbol}: refcount: {_level2Subscriptions[upperSymbol]}");
                }
            }
            else
            {
                SubscriptionClientSubscribeLevel2(symbol);
            }
        }

        /// <summary>
        /// Same as UnsubscribeSymbolLevel1 but for Level2. An unforced request is dropped while
        /// UseV3Subscriptions is true.
        /// </summary>
        public void UnsubscribeSymbolLevel2(string symbol, bool doRefcount = true)
        {
            if (doRefcount)
            {
                var upperSymbol = symbol.ToUpper();
                lock (_lockLevel2)
                {
                    if (!_level2Subscriptions.ContainsKey(upperSymbol))
                    {
                        SubscriptionClientUnsubscribeSymbolLevel2(symbol);
                        return;
                    }
                    _level2Subscriptions[upperSymbol] -= 1;
                    Logging.Log(nameof(SubscriptionManager), $"{nameof(UnsubscribeSymbolLevel2)}", $"{symbol}: refcount: {_level2Subscriptions[upperSymbol]}");
                    if (_level2Subscriptions[upperSymbol] <= 0)
                    {
                        SubscriptionClientUnsubscribeSymbolLevel2(symbol);
                        _level2Subscriptions.Remove(upperSymbol);
                    }
                }
            }
            else
            {
                SubscriptionClientUnsubscribeSymbolLevel2(symbol, true);
            }

        }

        /// <summary>
        /// When symbol metadata has already arrived through AddSymbol, a new book is initialized
        /// from it at once and registered under its code. Otherwise it stays uninitialized until
        /// something else initializes it.
        /// </summary>
        public ILevel2Data GetLevel2Data(string symbol, bool add = true)
        {
            lock (_lockLevel2)
            {
                if (!AllLevel2Data.TryGetValue(symbol, out var data) && add)
                {
                    data = new Level2Data(symbol, RegisterSymbolCode, ExchangeProvider, DateTimeProvider);
                    AllLevel2Data.Add(symbol, data);

                    var d = GetSymbolData(symbol);
                    if (d != null)
                    {
                        // Timebase is turned into a DateTime as UTC and then converted into the
                        // provider's configured time zone.
                        var time = TimeZoneInfo.ConvertTime(((double)d.Timebase).ToDateTimeFromEpoch(), TimeZoneInfo.Utc, DateTimeProvider.Timezone);
                        data.InitializeSymbol(d.SymbolCode, time, d.Exchange, d.Description, d.Currency, d.Country, d.IsShortRestricted > 0);
                        RegisterSymbolCode(data, d.SymbolCode);
                    }
                }

                return data;
            }
        }

        /// <summary>
        /// Overwrites any earlier entry for the same code. BaseData of any other type is ignored,
        /// and each branch takes only its own level's lock.
        /// </summary>
        public void RegisterSymbolCode(BaseData data, uint symbolCode)
        {
            // just the map
            if (data is Level2Data l2)
            {
                lock (_lockLevel2)
                {
                    AllLevel2DataByCode[symbolCode] = l2;
                }
            }
            else if (data is Level1Data l1)
            {
                lock (_lockLevel1)
                {
                    AllLevel1DataByCode[symbolCode] = l1;
                }
            }
        }

        public void PushL2Data(Level2Data data)
        {
            _level2Subject.OnNext(data);
        }

        public delegate void Level2Delegate(Dictionary<string, Level2Data> data, Dictionary<string, int> subscriptions);

        public void UsingLevel2(Level2Delegate action)
        {
            lock (_lockLevel2)
            {
                action(AllLevel2Data, _level2Subscriptions);
            }
        }

        private void SubscriptionClientSubscribeLevel2(string symbol)
        {
            Logging.Log(nameof(SubscriptionManager), $"{nameof(SubscriptionClientSubscribeLevel2)}", $"{symbol}");
            var client = GetSubscriptionClient(symbol);
            client?.SubscribeSymbolLevel2(symbol);
        }

        private void SubscriptionClientUnsubscribeSymbolLevel2(string symbol, bool force = false)
        {
            if (UseV3Subscriptions && force == false)
                return;

            Logging.Log(nameof(SubscriptionManager), $"{nameof(SubscriptionClientUnsubscribeSymbolLevel2)}", $"{symbol}");
            var client = GetSubscriptionClient(symbol);
            client?.UnsubscribeSymbolLevel2(symbol);
        }

        /// <summary>
        /// Empties every cached book but keeps the symbol entries. The by-code map is cleared
        /// entirely, so code lookups return null until codes are registered again.
        /// </summary>
        public void CleanupLevel2()
        {
            lock (_lockLevel2)
            {
                foreach (var (_, value) in AllLevel2Data)
                {
                    value.Clear();
                }
                AllLevel2DataByCode.Clear();
            }
        }

        public Level2Data? GetLevel2Data(uint symbol)
        {
            lock (_lockLevel2)
            {
                return AllLevel2DataByCode.GetValueOrDefault(symbol);
            }
        }

        /// <summary>
        /// Stores a copy keyed by its ticker and replaces any earlier data for that ticker. The
        /// event is raised after the lock is released, so handlers do not run while holding
        /// _lockSymbol.
        /// </summary>
        public void AddSymbol(ISymbol symbolData)
        {
            Symbol copy;
            lock (_lockSymbol)
            {
                copy = new Symbol(symbolData);
                var symbol = copy.SymbolTicker;
                SymbolCodeBySymbol[symbol] = copy.SymbolCode;
                SymbolDataBySymbol[symbol] = copy;
            }

            SymbolUpdated?.Invoke(this, copy);
        }

        public Symbol? GetSymbolData(string symbol)
        {
            lock (_lockSymbol)
            {
                return SymbolDataBySymbol.GetValueOrDefault(symbol);
            }
        }

        /// <summary>
        /// Clears only the metadata maps; cached Level1 and Level2 objects keep their current
        /// state.
        /// </summary>
        public void ClearSymbols()
        {
            lock (_lockSymbol)
            {
                SymbolCodeBySymbol.Clear();
                SymbolDataBySymbol.Clear();
            }

        }

        /// <summary>
        /// Removes cache entries that are not flagged Subscribed and have not been accessed for at
        /// least an hour. For example, an entry last accessed at 10:00 survives a run at 10:59
        /// (0.98 h) and is removed at 11:00.
        /// </summary>
        public void CleanupData(DateTime lastKnownUtcNow)
        {
            UsingLevel1((data, _) =>
            {
                // Iterates over a copy because removing from a Dictionary while enumerating it
                // would throw.
                var l1 = data.Values.ToList(); // makes copy
                var removeCount = 0;
                foreach (var level1Data in l1)
                {
                    if (level1Data.Subscribed)
                        continue;

                    if ((lastKnownUtcNow - level1Data.LastAccessed).TotalHours < 1)
                        continue;

                    removeCount++;
                    data.Remove(level1Data.Symbol);
                    // The entry also leaves the by-code map, so lookups by code cannot return a
                    // removed object.
                    AllLevel1DataByCode.Remove(level1Data.SymbolCode);
                }
                if (removeCount > 0)
                {
                    Logging.Log("Debug", $"{nameof(MarketDataProvider)}.{nameof(CleanupData)}",
                        $"Reduced Old L1 subs by {removeCount} to {data.Count}");
                }
            });
            UsingLevel2((data, _) =>
            {
                var l2 = data.Values.ToList(); // makes copy
                var removeCount = 0;
                foreach (var level2Data in l2)
                {
                    if (level2Data.Subscribed)
                        continue;

                    if ((lastKnownUtcNow - level2Data.LastAccessed).TotalHours < 1)
                        continue;

                    removeCount++;
                    data.Remove(level2Data.Symbol);
                    AllLevel2DataByCode.Remove(level2Data.SymbolCode);
                }
                if (removeCount > 0)
                {
                    Logging.Log("Debug", $"{nameof(MarketDataProvider)}.{nameof(CleanupData)}",
                        $"Reduced Old L2 subs by {removeCount} to {data.Count}");
                }
            });
        }

        public void AddTimeSaleDataToSubscription(ITimeSaleData data)
        {
            _timeSalesSubject.OnNext(data);
        }

        public void DoNotThrottleTradesOnSymbol(string symbol, bool doNotThrottleTrades)
        {
            StandardQuotes!.SendUpdDoNotThrottleTrades(symbol, doNotThrottleTrades);
        }

        /// <summary>
        /// Runs one polling pass over both caches while holding each level's lock. It returns how
        /// many entries are flagged subscribed in each level.
        /// </summary>
        private void ManageSubscriptions(DateTime lastKnownUtcNow, bool resubscribe, bool printSymbols, out int level1Subs, out int level2Subs)
        {
            var subs1 = 0;

            // Scan for left overs    
            UsingLevel1((data, subscriptions) =>
            {
                foreach (var (symbol, level1Data) in data)
                {
                    var sinceLastAccess = lastKnownUtcNow - level1Data.LastAccessed;
                    // An entry qualifies when it was accessed within SubscribeDelay seconds and is
                    // not yet subscribed, or on a resubscribe pass after a reconnect. With the 1.5
                    // s default, an entry touched 1.0 s ago qualifies and one touched 2.0 s ago
                    // does not.
                    if ((!level1Data.Subscribed || resubscribe) && sinceLastAccess.TotalSeconds < SubscribeDelay)
                    {
                        level1Data.Subscribed = true;
                        // Resetting LastAccessed starts the idle clock for the unsubscribe check
                        // from this moment. The local sinceLastAccess keeps its old, smaller
                        // value, so the same pass cannot unsubscribe the entry.
                        level1Data.LastAccessed = lastKnownUtcNow;
                        // Symbols held by the refcounted path are skipped, so the server gets no
                        // second request for them. The refcount keys are upper-cased, so the
                        // lookup upper-cases the key stored in AllLevel1Data.
                        if (UseV3Subscriptions && !subscriptions.ContainsKey(symbol.ToUpper()))
                        {
                            // Enumeration is not disturbed, because GetLevel1Data finds the
                            // existing key and adds nothing, and SubscribeSymbolLevel1 without
                            // refcount touches no dictionary.
                            SubscribeSymbolLevel1(symbol, false);
                            var level1 = GetLevel1Data(symbol) as Level1Data;
                            if (level1 is {DoNotThrottleTradesOnDataServer: true})
                            {
                                DoNotThrottleTradesOnSymbol(symbol, true); // after successful subscription
                            }
                        }
                        var logMessage = $"Subscribed Level1 {symbol} Elapsed {sinceLastAccess.TotalSeconds}";
                        Logging.Log(nameof(MarketDataProvider), nameof(ManageSubscriptions), logMessage);
                    }

                    // With UseV3Subscriptions off, this loop only updates flags and logs; no
                    // server requests are sent from it.
                    if (UseV3Subscriptions)
                    {
                        if (level1Data.Subscribed && sinceLastAccess.TotalSeconds >= UnsubscribeDelay)
                        {
                            // Only symbols with no active refcount are released, so entries
                            // backing live observers stay subscribed however long they sit idle.
                            // With the 4.0 s default, an entry untouched for 4 s or more is
                            // unsubscribed.
                            if (!subscriptions.TryGetValue(symbol.ToUpper(), out var refCount) || refCount == 0)
                            {
                                level1Data.Subscribed = false;
                                UnsubscribeSymbolLevel1(symbol, false);
                                var logMessage = $"--Unsubscribed Level1 {symbol} Elapsed {sinceLastAccess.TotalSeconds}";
                                Logging.Log(nameof(MarketDataProvider), nameof(ManageSubscriptions), logMessage);
                            }
                        }
                    }

                    // The count includes entries subscribed earlier in this pass and excludes
                    // those just released.
                    if (level1Data.Subscribed)
                    {
                        if (printSymbols)
                        {
                            Logging.Log(nameof(MarketDataProvider), nameof(PrintSymbols), $"L1 {level1Data.Symbol}:{level1Data.SymbolCode}");
                        }
                        subs1++;
                    }

                }
            });

            level1Subs = subs1;

            var subs2 = 0;
            UsingLevel2((data, subscriptions) =>
            {
                foreach (var (symbol, level2Data) in data)
                {
                    var sinceLastAccess = lastKnownUtcNow - level2Data.LastAccessed;
                    if ((!level2Data.Subscribed || resubscribe) && sinceLastAccess.TotalSeconds < SubscribeDelay)
                    {
                        level2Data.Subscribed = true;
                        level2Data.LastAccessed = lastKnownUtcNow;
                        // Clears the book before subscribing, so levels left from an earlier
                        // subscription are not mixed with fresh data.
                        level2Data.Clear();
                        if (UseV3Subscriptions && !subscriptions.ContainsKey(symbol.ToUpper()))
                        {
                            SubscribeSymbolLevel2(symbol, false);
                        }
                        var logMessage = $"Subscribed Level2 {symbol} Elapsed {sinceLastAccess.TotalSeconds}";
                        Logging.Log(nameof(MarketDataProvider), nameof(ManageSubscriptions), logMessage);
                    }

                    if (UseV3Subscriptions)
                    {
                        if (level2Data.Subscribed && sinceLastAccess.TotalSeconds >= UnsubscribeDelay)
                        {
                            // Same idle-release rule as Level1, checked against the Level2
                            // refcounts.
                            if (!subscriptions.TryGetValue(symbol.ToUpper(), out var refCount) || refCount == 0)
                            {
                                level2Data.Subscribed = false;
                                UnsubscribeSymbolLevel2(symbol, false);
                                var logMessage = $"--Unsubscribed Level2 {symbol} Elapsed {sinceLastAccess.TotalSeconds}";
                                Logging.Log(nameof(MarketDataProvider), nameof(ManageSubscriptions), logMessage);
                            }
                        }
                    }

                    if (level2Data.Subscribed)
                    {
                        if (printSymbols)
                        {
                            Logging.Log(nameof(MarketDataProvider), nameof(PrintSymbols), $"L1 {level2Data.Symbol}:{level2Data.SymbolCode}");
                        }
                        subs2++;
                    }

                }
            });

            level2Subs = subs2;
        }

        /// <summary>
        /// Both values are in seconds and are not validated. The polling thread uses them on its
        /// next pass.
        /// </summary>
        public void ChangeSubscriptionDelays(double newSubscribeDelay, double newUnsubscribeDelay)
        {
            SubscribeDelay = newSubscribeDelay;
            UnsubscribeDelay = newUnsubscribeDelay;
        }

        /// <summary>
        /// Loops forever on the background thread and sleeps 10 ms between passes. An exception in
        /// a pass is logged, and the next pass runs as usual.
        /// </summary>
        private void ManageSubscriptions()
        {
            var firstTime = true;
            while (true)
            {
                try
                {
                    // PrintSymbols is read once per pass, so the value the pass acts on is the one
                    // reset to false at its end.
                    var showSymbols = PrintSymbols;
                    DateTimeProvider.LastTime = DateTime.UtcNow;
                    // A null client counts as disconnected.
                    if (StandardQuotes?.Connected ?? false)
                    {
                        var time = DateTimeProvider.LastTime;
                        // firstTime is true on the first connected pass and after any disconnected
                        // pass. That makes the loop resubscribe recently accessed entries even if
                        // they are already flagged subscribed.
                        ManageSubscriptions(time, firstTime, showSymbols, out var l1, out var l2);
                        Level1Subs = l1;
                        Level2Subs = l2;
                        firstTime = false;
                    }
                    else
                    {
                        Level1Subs = 0;
                        Level2Subs = 0;
                        if (showSymbols)
                        {
                            Logging.Log(nameof(SubscriptionManager), nameof(PrintSymbols), "Not connected");
                        }
                        // Forces a resubscribe pass once the connection comes back.
                        firstTime = true;
                    }

                    // Runs CleanupData about every five minutes. It is compared with the
                    // provider's time, but the next deadline is set from the system clock.
                    if (NextClearOldSubsTime <= DateTimeProvider.LastTime)
                    {
                        CleanupData(DateTimeProvider.LastTime);
                        NextClearOldSubsTime = DateTime.UtcNow.AddMinutes(5);
                    }
                    // Clears the one-shot request, so symbols are logged at most once per request.
                    PrintSymbols = false;
                    DateTimeProvider.LastTime = DateTime.UtcNow;
                }
                catch (Exception ex)
                {
                    Logging.LogException(ex);
                }
                Thread.Sleep(10);
            }
            // ReSharper disable once FunctionNeverReturns
        }
    }
}
