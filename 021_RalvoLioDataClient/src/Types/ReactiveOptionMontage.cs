/*
 * Keeps one shared, lazily loaded option chain per root symbol. GetMontageForSymbol hands out
 * cached instances, and each one fetches expirations and strikes from the market data provider,
 * builds a call and a put contract for every strike, and subscribes to the underlying's level 1
 * quotes. The async getters return at once when MetadataRetrieved is set; otherwise they await a
 * TaskCompletionSource that GetMetadata completes or faults. A one-shot 20-minute timer and
 * connection status events both re-run retrieval while connected, and a _retrievalInProgress flag
 * taken under _metadataLock keeps runs from overlapping. Retrieval failures reach the getters'
 * callers as empty, null or zero results instead of exceptions.
 */
using BaseUtils;
using BaseUtils.MarketData;
using BaseUtils.Options;
using Microsoft.Extensions.DependencyInjection;
using System.Net;
using System.Reactive.Disposables;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Symbols.Options;
using RalvoLio.DataClient.Extensions.ExtensionMethods;
using RalvoLio.Models.MarketData;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Types;

using Logging = BaseUtils.Logging;

/// <summary>
/// This class wraps a MarketDataOptionMontage object and provides enhancements thru resubscription where necessary.
/// It still basically defines a download the info and then subscribe to not change it.
/// </summary>
public class ReactiveOptionMontage : IDisposable
{
    private System.Timers.Timer _timer = null!; // nullable bc resharper
    private readonly SubscriptionManager _subscriptionManager;
    private IDisposable? _expirationsSub;
    private TaskCompletionSource<bool> _metadataTcs;
    private ILevel1DataEx? _underlyingL1;
    private OptionRootInfo _rootInfo = null!; // nullable bc resharper
    /// <summary>
    /// Shared by all instances and guarded by _cacheLock. Keys use the default string comparer, so
    /// root symbols that differ only in case get separate montages.
    /// </summary>
    private static Dictionary<string, ReactiveOptionMontage> _montageCache = [];
    private static object _cacheLock = new();

    public event EventHandler? OnMetadataRetrieved;

    /// <summary>
    /// Returns the cached montage for rootSymbol and creates it on the first request. The whole
    /// lookup runs under _cacheLock, so concurrent callers for one symbol get the same instance.
    /// </summary>
    public static ReactiveOptionMontage GetMontageForSymbol(SubscriptionManager subscriptionManager, string rootSymbol)
    {
        lock (_cacheLock)
        {
            if (!_montageCache.TryGetValue(rootSymbol, out ReactiveOptionMontage? montage))
            {
                montage = new ReactiveOptionMontage(subscriptionManager, rootSymbol);

                _montageCache.Add(rootSymbol, montage);
            }

            // IsCompleted is also true for a faulted task. A montage whose last retrieval failed,
            // or succeeded with no expirations, is therefore disposed and replaced, which gives
            // the caller a fresh fetch. A montage that is still loading is returned as it is.
            if (montage._metadataTcs.Task.IsCompleted && montage.ExpirationDates.Count == 0)
            {
                montage.Dispose();
                montage = new ReactiveOptionMontage(subscriptionManager, rootSymbol);
                _montageCache[rootSymbol] = montage;
            }

            return montage;
        }

    }

    #region Subscription Dispatch Handling

    /// <summary>
    /// Options metadata comes from this service-located provider, while the underlying's level 1
    /// stream comes from the subscription manager's own provider.
    /// </summary>
    private IMarketDataProvider _marketDataProvider = ServicesProvider.Services.Service<IMarketDataProvider>();
    private readonly SerialDisposable _optionChainSub = new();
    private readonly SerialDisposable _underlyingL1Subscription = new();
    private readonly object _metadataLock = new();
    /// <summary>
    /// Tested and set under _metadataLock in GetMetadata. Each exit path of a run that set it
    /// clears it again, so later timer or connection triggers can start another retrieval.
    /// </summary>
    private bool _retrievalInProgress;

    /// <summary>
    /// Registers for connection status changes and prepares the timer without starting it. The
    /// first GetMetadata run, launched fire-and-forget here, starts the timer when it finishes, and
    /// the constructor returns without waiting for the data.
    /// </summary>
    internal ReactiveOptionMontage(SubscriptionManager subscriptionManager, string rootSymbol)
    {
        _subscriptionManager = subscriptionManager;
        RootSymbol = rootSymbol;
        ExpirationDates = [];
        AllContracts = [];
        ContractsByExpiration = [];
        StrikesByExpiration = [];
        _metadataTcs = new();

        _subscriptionManager.OnConnectionStatus += OnConnectionChange;

        _timer = new System.Timers.Timer();
        _timer.Interval = 20 * 60 * 1000; // 20 minutes -- this will be longer than the time to retrieve the data (we hope)
        _timer.Elapsed += RefreshOptionsData;
        // With AutoReset false each Elapsed fires once. The timer is restarted explicitly after
        // each retrieval, so the next refresh is counted from the end of the previous one.
        _timer.AutoReset = false;
        AsyncHelper.FireAndForget(GetMetadata());
    }

    /// <summary>
    /// Timer callback that retrieves only while connected, then restarts the timer in either case,
    /// so polling continues until a connection exists. The catch logs any exception from Start,
    /// such as one thrown after Dispose.
    /// </summary>
    private async void RefreshOptionsData(object? sender, System.Timers.ElapsedEventArgs e)
    {
        await CallMetadataRetrieval();
        try
        {
            _timer.Start();
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// Runs on every connection status event whatever the string payload; CallMetadataRetrieval
    /// itself filters on the Connected state.
    /// </summary>
    private async void OnConnectionChange(object? sender, string e)
    {
        await CallMetadataRetrieval();
    }

    private async Task CallMetadataRetrieval()
    {
        if (_subscriptionManager.ConnectionState.Status == ConnectionStateEnum.Connected)
        {
            // Swaps in a fresh task source before refetching, so getters arriving after a failed
            // run wait for this retrieval instead of rethrowing the old NoDataException.
            GetMetadataTCS();
            await GetMetadata();
        }
    }

    #endregion Subscriptino Dispatch Hanlding

    #region Metadata

    /// <summary>
    /// Recreates the _metadataTcs.Task if it's not currently waiting.
    /// </summary>
    /// <returns>The _metadataTcs object </returns>
    private TaskCompletionSource<bool> GetMetadataTCS()
    {
        var metadataTask = _metadataTcs.Task;
        // Since the task is not waiting or running, we just need to recreate it
        if (metadataTask.IsFaulted || metadataTask.IsCompleted || metadataTask.IsCanceled)
        {
            _metadataTcs = new();
        }

        return _metadataTcs;
    }

    public string RootSymbol { get; private set; }
    public List<DateTime> ExpirationDates { get; }
    public bool MetadataRetrieved { get; private set; } = false;
    public bool Error { get; private set; } = false;
    public HttpStatusCode StatusCode { get; private set; }

    /// <summary>
    /// Gets all of the contracts for this root symbol.  kinda pointless unless you want EVERY contract
    /// </summary>
    public List<OptionContract> AllContracts { get; }

    /// <summary>
    /// A dictionary of contracts by expiration date.  Keyed by the date.
    /// </summary>
    private Dictionary<DateTime, Dictionary<OptionContractKey, OptionContract>> ContractsByExpiration { get; set; }

    /// <summary>
    /// Used to get all the strikes to call and put for an expiration quickly
    /// </summary>
    private Dictionary<DateTime, HashSet<decimal>> StrikesByExpiration { get; set; }

    /// <summary>
    /// Builds the chain and completes _metadataTcs. A call that overlaps a running retrieval
    /// returns at once without touching the task source, so its callers depend on the run already
    /// in progress.
    /// </summary>
    private async Task GetMetadata()
    {
        // if we're in the process of calling for data, skip it
        lock (_metadataLock)
        {
            if (_retrievalInProgress)
            {
                return;
            }
            _retrievalInProgress = true;
        }

        // Stays null when GetOptions returns null data without throwing, and in that case the
        // NoDataException carries no inner exception.
        Exception? lastException = null;
        AllOptionExpAndStrikes? optionMetadata = null;
        try
        {
            (optionMetadata, var statusCode) = await _marketDataProvider.GetOptions(RootSymbol);
            StatusCode = statusCode;
        }
        catch (Exception ex)
        {
            lastException = ex;
            Logging.LogException(ex);
        }

        // A null result or a thrown call faults the task source, clears the in-progress flag and
        // restarts the timer, so another attempt follows in 20 minutes.
        if (optionMetadata == null)
        {
            SetExceptionInDataRetrieval(lastException);

            _retrievalInProgress = false;
            try
            {
                _timer.Start();
            }
            catch (ObjectDisposedException ex)
            {
                Logging.LogException(ex);
            }
            return;
        }

        try
        {
            // Contracts are built only once per instance. A later refresh marks the data as
            // retrieved and returns without rebuilding the chain or restarting the timer.
            if (AllContracts.Count > 0)
            {
                MetadataRetrieved = true;
                Error = false;
                _metadataTcs.TrySetResult(MetadataRetrieved);
                _retrievalInProgress = false;
                return;
            }

            _rootInfo = optionMetadata.Root;
            OptionRootLevel1QuoteSymbol.Remember(_rootInfo.Root, _rootInfo.Underlying);

            // SerialDisposable disposes any earlier subscription on reassignment. _underlyingL1
            // then holds the latest level 1 update and stays null until the first one arrives.
            _underlyingL1Subscription.Disposable = _subscriptionManager.MarketDataProvider
                .GetLevel1Observable(_rootInfo.Underlying)
                .Subscribe(level1Data =>
                {
                    _underlyingL1 = level1Data;
                });

            // Example: two expirations, each with strikes {100, 105}, yield 4 contracts per date
            // and 8 in AllContracts. When a date appears twice in optionMetadata.All, only its
            // first occurrence is built. ExpirationDates keeps the order in which the provider
            // lists the dates.
            foreach (var expiry in optionMetadata.All)
            {
                var expirationDate = expiry.Date.ToDateTime();
                if (!ContractsByExpiration.ContainsKey(expirationDate))
                {
                    var contractsByExpiry = new Dictionary<OptionContractKey, OptionContract>();
                    ContractsByExpiration.Add(expirationDate, contractsByExpiry);

                    ExpirationDates.Add(expirationDate);

                    // The HashSet absorbs a duplicate strike within one expiration, and the
                    // call-key check below skips it, so each strike produces exactly one call and
                    // one put.
                    foreach (var strike in expiry.Strikes)
                    {
                        if (!StrikesByExpiration.TryGetValue(expirationDate, out var strikeList))
                        {
                            strikeList = [];
                            StrikesByExpiration.Add(expirationDate, strikeList);
                        }

                        strikeList.Add(strike);

                        var contractKey = new OptionContractKey(strike, FixAPI.Enums.FixPutCall.Call);
                        if (!ContractsByExpiration[expirationDate].ContainsKey(contractKey))
                        {
                            var cOsi = OptionsUtils.GenerateOsiSymbol(RootSymbol,
                                                                      FixAPI.Enums.FixPutCall.Call,
                                                                      expirationDate,
                                                                      strike,
                                                                      true);

                            var callContract = new OptionContract(0,
                                                                  cOsi,
                                                                  expirationDate,
                                                                  strike,
                                                                  FixAPI.Enums.FixPutCall.Call);
                            AllContracts.Add(callContract);
                            ContractsByExpiration[expirationDate].Add(contractKey, callContract);

                            // The put symbol uses the overload that takes date parts and the
                            // strike scaled by 1000 as a long, so a 152.5 strike is passed as
                            // 152500. The cast truncates any digits beyond thousandths.
                            var pOsi = OptionsUtils.GenerateOsiSymbol(RootSymbol,
                                                                      FixAPI.Enums.FixPutCall.Put,
                                                                      expirationDate.Year,
                                                                      expirationDate.Month,
                                                                      expirationDate.Day,
                                                                      (long)(strike * 1000),
                                                                      false,
                                                                      true);

                            var putContract = new OptionContract(0,
                                                                 pOsi,
                                                                 expirationDate,
                                                                 strike,
                                                                 FixAPI.Enums.FixPutCall.Put);
                            AllContracts.Add(putContract);
                            ContractsByExpiration[expirationDate].Add(new(strike, FixAPI.Enums.FixPutCall.Put), putContract);
                        }
                    }
                }
            }

            MetadataRetrieved = true;
            Error = false;
            _metadataTcs.TrySetResult(MetadataRetrieved);
            // Raised only after the first full build. Refreshes that take the early return above
            // complete the task source but do not raise this event.
            OnMetadataRetrieved?.Invoke(this, EventArgs.Empty);


        }
        catch (Exception ex)
        {
            // A failure while building faults the task source and sets Error; the flag reset and
            // timer restart below still run.
            SetExceptionInDataRetrieval(ex);
        }

        _retrievalInProgress = false;
        try
        {
            _timer.Start();
        }
        catch (ObjectDisposedException ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// Wraps the cause in NoDataException, the only exception type the async getters catch, so
    /// their awaiters get empty, null or default results.
    /// </summary>
    private void SetExceptionInDataRetrieval(Exception ex)
    {
        MetadataRetrieved = false;

        Error = true;
        try
        {
            _metadataTcs.TrySetException(new NoDataException(RootSymbol, ex));
            Logging.LogException(ex);
        }
        catch (Exception timerException)
        {
            Logging.LogException(timerException);
        }
    }

    private class NoDataException : Exception
    {
        public string RootSymbol { get; private set; }
        public NoDataException(string rootSymbol, Exception innerException) :
            base($"No data retrieved for {rootSymbol}", innerException)
        {
            RootSymbol = rootSymbol;
        }
    }

    /// <summary>
    /// Gets the sorted list of all the Expirations for this root.
    /// </summary>
    /// <returns>an asynch task immediately containg the sorted list, but awaiting data if needed</returns>
    public async Task<List<DateTime>> GetAllExpirationsAsync()
    {
        // Once MetadataRetrieved is set, the getter returns the live list without awaiting;
        // callers share the same List instance that the build fills.
        if (MetadataRetrieved)
        {
            return ExpirationDates;
        }
        try
        {
            // Awaiting the faulted task rethrows the NoDataException itself, and the catch turns
            // it into an empty list.
            await GetMetadataTCS().Task;

            return ExpirationDates;
        }
        catch (NoDataException)
        {
            return [];
        }
    }

    /// <summary>
    /// Gets the sorted list of all the Expirations for this root.
    /// </summary>
    /// <returns>an asynch task immediately containg the sorted list, but awaiting data if needed</returns>
    public async Task<Dictionary<DateTime, Dictionary<OptionContractKey, OptionContract>>?> GetAllContractsAsync()
    {
        if (MetadataRetrieved)
        {
            return ContractsByExpiration;
        }
        try
        {
            await GetMetadataTCS().Task;

            return ContractsByExpiration;
        }
        catch (NoDataException)
        {
            // Returns null on failure, unlike the list getters, which return an empty list.
            return null;
        }
    }

    /// <summary>
    /// Waits for metadata if needed, then returns a new copy of the strikes for that exact DateTime
    /// key, sorted ascending. An unknown expiration or a failed retrieval gives an empty list.
    /// </summary>
    public async Task<List<decimal>> GetAllStrikesAsync(DateTime expiration)
    {
        if (!MetadataRetrieved)
        {
            try
            {
                var _ = await GetMetadataTCS().Task;
            }
            catch (NoDataException)
            {
                return [];
            }
        }

        if (StrikesByExpiration.TryGetValue(expiration, out var strikeSet))
        {
            var strikes = strikeSet.ToList();
            strikes.Sort();

            return strikes;
        }

        return [];
    }

    /// <summary>
    /// Returns the underlying symbol from the root info, or an empty string when retrieval failed.
    /// </summary>
    public async Task<string> GetUnderlyingAsync()
    {
        if (MetadataRetrieved)
        {
            return _rootInfo.Underlying;
        }

        try
        {
            var _ = await GetMetadataTCS().Task;
            return _rootInfo.Underlying;
        }
        catch (NoDataException)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Casts the root's contract unit to decimal; a failed retrieval yields 0.
    /// </summary>
    public async Task<decimal> GetContractUnitAsync()
    {
        if (MetadataRetrieved)
        {
            return (decimal)_rootInfo.ContractUnit;
        }

        try
        {
            var _ = await GetMetadataTCS().Task;
            return (decimal)_rootInfo.ContractUnit;
        }
        catch (NoDataException)
        {
            return default;
        }
    }

    /// <summary>
    /// Even after metadata is retrieved, this can be null until the first level 1 update for the
    /// underlying arrives.
    /// </summary>
    public async Task<ILevel1DataEx?> GetUnderlyingLevel1Async()
    {
        if (MetadataRetrieved)
        {
            return _underlyingL1;
        }

        try
        {
            var _ = await GetMetadataTCS().Task;
            return _underlyingL1;
        }
        catch (NoDataException)
        {
            return null;
        }
    }

    /// <summary>
    /// Gets the at the money strike for the expiration date in the future
    /// </summary>
    /// <param name="expiration"></param>
    /// <returns></returns>
    public async Task<decimal> GetAtmStrike(DateTime expiration)
    {
        // GetAllStrikesAsync returns the strikes sorted, which BinarySearch requires.
        var strikes = await GetAllStrikesAsync(expiration);
        var l1 = await GetUnderlyingLevel1Async();

        if (l1 is not null)
        {
            var atmIndex = strikes.BinarySearch((decimal)l1.Last);
            // Example: strikes [100, 105, 110] and a last price of 103 give ~1, which flips to
            // index 1 and so 105, the nearest strike at or above the price. A last price of 120
            // gives index 3, past the end, so the method returns 0.
            if (atmIndex < 0) atmIndex = ~atmIndex; // Get the insertion point if not found

            return atmIndex < strikes.Count ? strikes[atmIndex] : 0.0m;
        }
        // Without a level 1 quote the middle strike is used: index 1 for 3 strikes, index 2 for 4
        // strikes, and 0 when there are no strikes.
        return strikes.Count > 0 ? strikes[strikes.Count / 2] : 0.0m;
    }

    #endregion Metadata

    #region IDisposable

    private bool disposedValue;

    /// <summary>
    /// disposedValue is set first, so a second Dispose does nothing. After the timer is disposed,
    /// Start calls in GetMetadata throw ObjectDisposedException, which is caught and logged.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            disposedValue = true;

            if (disposing)
            {
                _timer.Dispose();
                // Unsubscribing stops connection events from re-running retrieval on a disposed
                // instance.
                _subscriptionManager.OnConnectionStatus -= OnConnectionChange;
                _optionChainSub?.Dispose();
                _expirationsSub?.Dispose();
                _underlyingL1Subscription?.Dispose();
            }
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion IDisposable

}
