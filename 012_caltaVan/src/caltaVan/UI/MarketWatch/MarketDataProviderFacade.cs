/*
 * Wraps a market data provider so that level 1 updates for an instrument arrive as an observable
 * of results that keep the instrument attached. An optional sample rate, fixed at construction,
 * throttles each subscription's stream.
 */
using BaseUtils;
using RalvoLio.DataClient.Subscriptions;
using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Reactive.Linq;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.MarketWatch;

/// <summary>
/// Provides an observable-based API over the <see cref="IMarketDataProvider"/>.
/// </summary>
public sealed class MarketDataProviderFacade
{
    private IMarketDataProvider MarketDataProvider;
    private TimeSpan? SampleRate;

    public MarketDataProviderFacade(IMarketDataProvider marketDataProvider, TimeSpan? sampleRate = null)
    {
        MarketDataProvider = marketDataProvider;
        SampleRate = sampleRate;
    }

    /// <summary>
    /// Captures the <paramref name="instrument"/> with the level 1 data emitted by the observable sequence.
    /// </summary>
    public IObservable<DataSubscriptionResult> SubscribeToLevel1Data(MarketInstrument instrument)
    {
        IObservable<ILevel1DataEx> observable = MarketDataProvider.GetLevel1Observable(instrument.Symbol);
        // Without a sample rate, every provider update passes through unchanged.
        if (this.SampleRate.HasValue)
        {
            // Sample emits only the latest value from each interval and drops earlier ones. An
            // interval with no new value emits nothing.
            observable = observable.Sample(this.SampleRate.Value);
        }
        
        // Each update is paired with the instrument that was requested.
        return observable.Select(level1Data => new DataSubscriptionResult(instrument, level1Data));
    }
}

public readonly record struct MarketInstrument(string Symbol)
{
    public static MarketInstrument Empty { get => new MarketInstrument(string.Empty); }
}
public readonly record struct DataSubscriptionResult(MarketInstrument Instrument, ILevel1DataEx Level1Data);
