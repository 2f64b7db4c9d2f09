/*
 * Supplies option-leg streams of Level 1 market data and aggregated positions for a symbol. Level
 * 1 subscriptions start on the task pool. Both streams deliver their values on the synchronization
 * context fixed at construction, so subscribers can update UI state directly.
 */
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using DynamicData.Kernel;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Infrastructure.Adapters.SynchronizationContextTransfer;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.OptionsMontage;

public class OptionLegDataProvider : IOptionLegDataProvider
{
    private readonly IMarketDataProvider _marketDataProvider;
    private readonly IScheduler _observationScheduler;
    /// <summary>
    /// Subscribing to the market data source runs on the task pool instead of the calling thread.
    /// </summary>
    private readonly IScheduler _subscribeScheduler = TaskPoolScheduler.Default;
    private readonly IPortfolioAccountProvider _portfolioManager = ServicesUtils.ServiceForView<IPortfolioAccountProvider>();

    public OptionLegDataProvider(IMarketDataProvider marketDataProvider, SynchronizationContext? context = null)
    {
        _marketDataProvider = marketDataProvider;

        // The caller's current context is used when none is passed; constructing on a thread
        // without one and passing none throws.
        var syncContext = context ?? SynchronizationContext.Current;
        if (syncContext == null)
        {
            throw new InvalidOperationException("SynchronizationContext is not available. Please provide a valid SynchronizationContext.");
        }

        _observationScheduler = new SynchronizationContextScheduler(syncContext);
    }

    public bool IsSingleLeg { get; set; }
    public SpreadViewStyle SpreadViewStyle { get; set; }

    public IObservable<ILevel1DataEx> Level1DataFor(string symbol)
    {
        return _marketDataProvider.GetLevel1Observable(symbol)
            .SubscribeOn(_subscribeScheduler)
            .ObserveOn(_observationScheduler);
    }

    public IObservable<Optional<IPortfolioPosition>> AggregatedPositionsFor(string symbol)
    {
        // With no current account, or a null result, an empty stream that completes at once is
        // returned instead of null.
        var positions = _portfolioManager.CurrentAccount?.OpenFlatAggregatedPositionsFor(symbol);
        return positions?.ObserveOn(_observationScheduler) ?? Observable.Empty<Optional<IPortfolioPosition>>();
    }
}
