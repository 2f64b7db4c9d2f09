/*
 * Opens live chart subscriptions. For a symbol it downloads historical bars from ChartsService and
 * hands them, with the symbol's Level1 data, to the chart. It then registers the chart with that
 * Level1 object under a new GUID. The Level1 object keeps a count of charts: the market data feed
 * for the symbol is subscribed when the count becomes 1 and unsubscribed when it drops to 0.
 * _lookup maps each GUID back to its Level1 data so Unsubscribe can undo the registration.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BaseUtils;
using BaseUtils.Interfaces;
using BaseUtils.Options;
using RalvoLio.Models.Charts;

namespace RalvoLio.DataClient.Subscriptions;

using Logging = BaseUtils.Logging;

/// <summary>
/// Listens for Level1 updates for a specific symbol
/// </summary>
public class ChartDataProvider(IMarketDataProvider marketDataProvider, ISecurityTokenProvider securityTokenProvider, ChartsService chartsService) : IChartDataProvider
{
    private const int FetchAttempts = 3;

    private readonly object _lock = new();
    /// <summary>
    /// Maps each subscription id to the Level1 data it was registered on. It is guarded by _lock
    /// together with the reference-count calls, so a count change and its feed subscribe or
    /// unsubscribe happen as one step.
    /// </summary>
    private readonly Dictionary<Guid, Level1Data> _lookup = [];

    public IMarketDataProvider MarketDataProvider { get; } = marketDataProvider;
    public ISecurityTokenProvider SecurityTokenProvider { get; } = securityTokenProvider;
    public ChartsService ChartsService { get; } = chartsService;

    /// <summary>
    /// Returns a GUID to be used with Unsubscribe
    /// If Guid.Empty is returned, that means it was unable to subscribe
    /// </summary>
    public async Task<Guid> Subscribe(string symbol, Sessions.Period period, int interval, Charts.IChartData chartData)
    {
        if (string.IsNullOrEmpty(symbol))
        {
            Logging.LogError(nameof(ChartDataProvider), nameof(Subscribe), "Symbol is null or whitespace");
            return Guid.Empty;
        }

        // An empty result covers both an unsupported period and three failed requests; either way
        // no id is issued.
        var chartBars = await Fetch(symbol, period, interval);
        if (chartBars.Count <= 0)
        {
            Logging.LogError(nameof(ChartDataProvider), nameof(Subscribe), $"Bar count <= 0, not loading chart data for {symbol}");
            return Guid.Empty;
        }

        // Bars are loaded into the chart before the GUID exists and outside the lock. A chart
        // whose Level1 data is missing gets nothing loaded.
        if (MarketDataProvider.GetLevel1Data(symbol) is Level1Data level1Data)
        {
            chartData.LoadData(symbol, [.. chartBars], level1Data);

            var result = Guid.NewGuid();

            lock (_lock)
            {
                _lookup.Add(result, level1Data);

                var refCount = level1Data.SubscribeToChartData(result, chartData);
                Logging.LogInfo(nameof(ChartDataProvider), nameof(Subscribe), $"Checking refCount for {symbol}, refCount={refCount}");
                // Only the first chart for a symbol starts the Level1 feed; later charts share it
                // until the count returns to 0.
                if (refCount == 1)
                {
                    MarketDataProvider.SubscribeSymbolLevel1(symbol);
                }
            }

            return result;
        }
        Logging.LogError(nameof(ChartDataProvider), nameof(Subscribe), $"@L1 data is null, not loading chart data for {symbol}");
        return Guid.Empty;
    }

    public void Unsubscribe(Guid id)
    {
        lock (_lock)
        {
            // Unknown or already removed ids are ignored, so calling Unsubscribe twice with the
            // same id does nothing the second time.
            if (_lookup.TryGetValue(id, out var level1Data))
            {
                var refCount = level1Data.UnsubscribeToChartData(id);

                if (refCount == 0)
                {
                    MarketDataProvider.UnsubscribeSymbolLevel1(level1Data.Symbol);
                }

                _lookup.Remove(id);
            }
        }
    }

    /// <summary>
    /// Symbols starting with "%" are converted by OptionsUtils before the request. The converted
    /// symbol is used only for this request and is not passed back to Subscribe.
    /// </summary>
    private async Task<IReadOnlyList<IChartBar>> Fetch(string symbol, Sessions.Period period, int interval)
    {
        // Check if we are using a specially-formatted string
        if (symbol.StartsWith("%"))
        {
            string? optionInfo = default;
            symbol = OptionsUtils.ParseDraleNexOptionSymbol(symbol, ref optionInfo, true);
        }

        // Daily sends an interval of 0 (the chart service's daily bars), Minute takes the interval
        // as minutes (5 gives 300000 ms) and Second as seconds; any other period gives -1 and is
        // refused.
        var intervalMilliseconds = period switch
        {
            Sessions.Period.Daily => 0,
            Sessions.Period.Minute => interval * 60000,
            Sessions.Period.Second => interval * 1000,
            _ => -1
        };

        if (intervalMilliseconds == -1)
        {
            Logging.Log("ERROR", "Charts", $"m_ChartPeriod not yet supported [{period}]");
            return [];
        }

        var barsToLoad = BarsCalculator.ChartBarsToLoad(period, interval);

        // Makes up to three immediate attempts with no delay between them. The first Success
        // returns its bars, and any other status moves on to the next attempt.
        for (var i = 0;i < FetchAttempts;i++)
        {
            var (status, chartBars) = await ChartsService.GetChartData(SecurityTokenProvider.Jwt, symbol, intervalMilliseconds, barsToLoad);
            if (status == ChartRequestStatus.Success)
            {
                return chartBars;
            }
        }

        return [];
    }
}
