using System.Reactive.Disposables;
using DynamicData;
using Microsoft.Extensions.DependencyInjection;

namespace RalvoLio.DataClient.Research;

public class HiLoProvider:IHiLoProvider, IDisposable
{
    private readonly IHiLoDispatcher _dispatcher;
    private readonly CompositeDisposable _disposables;
    private bool disposedValue;
    /// <summary>
    /// The shared instance resolves its dispatcher from the service container on first access.
    /// </summary>
    private static readonly Lazy<HiLoProvider> Lazy = new Lazy<HiLoProvider>(() => { return new HiLoProvider(ServicesProvider.Services.GetService<IHiLoDispatcher>()); });
    private readonly SourceList<ResearchOrAlarmEx> _hiLoTickerList = new SourceList<ResearchOrAlarmEx>();
    
    public IObservableList<ResearchOrAlarmEx> HiLoTickerList => _hiLoTickerList.AsObservableList();
    public static HiLoProvider Instance => Lazy.Value;
    
    public IObservable<Subscriptions.ResearchOrAlarm> HiLoTickerObservable => _dispatcher.ResearchDataStream;
    private bool _started = true;
    private HashSet<string> _exchanges = new HashSet<string>();
    private readonly Dictionary<string, int> _asks = new Dictionary<string, int>();
    public HiLoProvider(IHiLoDispatcher hiLoDispatcher)
    {
        _dispatcher = hiLoDispatcher;
    }

    /// <summary>
    /// The exchange set tracks the exchanges asked for, and how many asks each holds (one per open
    /// Hi/Low Ticker showing it): a remove goes out only when the last ask is let go, so closing one
    /// ticker, or one dropping an exchange from its filter, does not stop another one's feed.
    /// </summary>
    public void SendResearchRequest(string[] exchanges, bool add)
    {
        foreach (var x in exchanges)
        {
            _asks.TryGetValue(x, out var asks);
            _asks[x] = asks = add ? asks + 1 : Math.Max(0, asks - 1);
            if (!add && asks > 0)
            {
                continue;
            }

            // An add goes out even when the exchange is already asked for (a ticker asks again
            // after a reconnect), and a remove even when it was never added.
            _dispatcher.SendResearchRequest(x, add);
            if (add)
            {
                _exchanges.Add(x);
            }
            else
            {
                _exchanges.Remove(x);
            }
        }
    }

    /// <summary>
    /// Resends the tracked exchanges with the given flag, pausing or resuming them without changing
    /// the set, so a later start restores the same exchanges.
    /// </summary>
    public void StartStop(bool start)
    {
        foreach (var x in _exchanges)
        {
            _dispatcher.SendResearchRequest(x, start);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            if (disposing)
            {
                // Only the composite disposable is released; the source list and dispatcher stay
                // as they are.
                _disposables?.Dispose();
            }
            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
