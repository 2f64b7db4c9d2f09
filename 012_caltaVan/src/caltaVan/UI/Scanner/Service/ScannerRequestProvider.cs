/*
 * Polls a scanner REST service on a fixed interval and pushes each registered search's results to
 * its subscriber. Each subscription to Observe adds its search under a fresh id to a locked
 * dictionary, and disposing the subscription removes that entry. On each timer tick, which runs on
 * a synchronized job-queue scheduler, nothing happens while the standard quotes feed reports it is
 * not connected. Otherwise the registered entries are copied under the lock, and each search is
 * posted to "/search" in turn. Only successful results are forwarded, so subscribers never receive
 * an error from a failed or throwing request.
 */
using BaseUtils;
using BaseUtils.RestHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.RESTApis;
using RalvoLio.Models;
using RalvoLio.Models.Scanner.Requests;
using RalvoLio.Models.Scanner.Results;

namespace caltaVan.UI.Scanner.Service;

[Obsolete("Use WSScannerRequestProvider implementation")]
public class ScannerRequestProvider : IScannerRequestProvider, IDisposable
{
    /// <summary>
    /// Read once per process from configuration, falling back to 1000 ms.
    /// </summary>
    private static readonly TimeSpan PollingInterval = TimeSpan.FromMilliseconds(BaseUtils.ConfigUtils.GetConfigLong("Scanner.PollingInterval", 1000));

    private readonly IDictionary<Guid, (ScannerSearch Request, IObserver<ScannerResultsDto> Observer)> _activeScanners =
        new Dictionary<Guid, (ScannerSearch Request, IObserver<ScannerResultsDto> Observer)>();
    private readonly IRestRequestProvider _restRequestProvider;
    private readonly SingleAssignmentDisposable _refreshTimer = new();
    private readonly IMarketDataService _marketDataService;
    private readonly RestOptions _restOptions;

    private readonly BehaviorSubject<bool> _scannerConnectionState = new(true);

    public ScannerRequestProvider(
        IRestRequestProvider restRequestProvider,
        ISchedulerProvider schedulerProvider,
        IMarketDataService marketDataService)
    {
        _restRequestProvider = restRequestProvider;
        _marketDataService = marketDataService;
        _restOptions = new RestOptions(ApiUrls.ScannerServiceUrl);

        // Polling starts as soon as the provider is constructed; Dispose stops only this timer and
        // does not complete observers.
        _refreshTimer.Disposable = Observable.Interval(PollingInterval)
            .ObserveOn(schedulerProvider.CreateSynchronizedJobQueueScheduler())
            .Subscribe(_ => OnRefreshTimerTicked());
    }

    public IObservable<bool> ScannerConnectionState => _scannerConnectionState.AsObservable();

    /// <summary>
    /// Each subscription is registered on its own, so two subscribers to the same search cause two
    /// posts per tick.
    /// </summary>
    public IObservable<ScannerResultsDto> Observe(ScannerSearch request) => Observable.Create<ScannerResultsDto>(observer =>
    {
        var id = Guid.NewGuid();
        AddRequest(id, request, observer);

        return Disposable.Create(id, RemoveRequest);
    });

    public void Dispose() => _refreshTimer.Dispose();

    private void AddRequest(Guid id, ScannerSearch request, IObserver<ScannerResultsDto> observer)
    {
        lock (_activeScanners)
        {
            _activeScanners.Add(id, (request, observer));
        }
    }

    private void RemoveRequest(Guid id)
    {
        lock (_activeScanners)
        {
            _activeScanners.Remove(id);
        }
    }

    private void OnRefreshTimerTicked()
    {
        // Ticks that arrive while disconnected are dropped, not queued; polling resumes on the
        // first tick after reconnecting.
        if (_marketDataService.StandardQuotes.Connected is false)
        {
            return;
        }

        IReadOnlyCollection<(ScannerSearch, IObserver<ScannerResultsDto>)> activeScanners;
        lock (_activeScanners)
        {
            // Taking a snapshot keeps the REST calls outside the lock, and removals made during
            // OnNext do not alter the list being iterated.
            activeScanners = _activeScanners.Values.ToList();
        }
        
        foreach (var (request, observer) in activeScanners)
        {
            var results = Satisfy(request);

            if (results is not null)
            {
                observer.OnNext(results);
            }
        }
    }

    private ScannerResultsDto? Satisfy(ScannerSearch request)
    {
        try
        {
            // This is a blocking call made once per search, in sequence, so a slow request delays
            // the later ones in the same tick.
            var response = _restRequestProvider
                .Post<ScannerResultsDto>(_restOptions, "/search", new JsonBody(request));

            return response.IsSuccessful
                ? response.Result
                : null;
        }
        catch (Exception ex)
        {
            // Only exceptions are logged; a response that is not successful returns null without
            // logging.
            BaseUtils.Logging.LogException(ex);
            return null;
        }
    }
}
