using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.DataClient.Types;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Options;

/// <summary>
/// Takes the chain from the shared ReactiveOptionMontage of the root and hands each caller its own
/// snapshot of it, with its own subscription to the underlying's quotes.
/// </summary>
public class OptionMetaDataProvider : IOptionMetaDataProvider
{
    private readonly SubscriptionManager _subscriptionManager;

    public OptionMetaDataProvider(SubscriptionManager subscriptionManager)
    {
        _subscriptionManager = subscriptionManager ?? throw new ArgumentNullException(nameof(subscriptionManager));
    }

    public async Task<IOptionsMetaData?> LoadForSymbol(string symbol)
    {
        if (string.IsNullOrWhiteSpace(symbol))
            return null;

        var montage = ReactiveOptionMontage.GetMontageForSymbol(_subscriptionManager, symbol.Trim().ToUpperInvariant());
        // A download that already failed is not awaited: GetAllContractsAsync would wait for the
        // montage's next retrieval instead, up to its 20-minute refresh (and the montage would no
        // longer be replaced by a fresh one). The same holds for one that failed just before the
        // wait began; one failing later ends the wait with no contracts.
        if (montage.Error && !montage.MetadataRetrieved)
            return null;

        var load = montage.GetAllContractsAsync();
        if (!load.IsCompleted && montage.Error)
            return null;

        var contracts = await load.ConfigureAwait(false);
        if (contracts == null)
            return null;

        var underlying = await montage.GetUnderlyingAsync().ConfigureAwait(false);
        var level1 = await montage.GetUnderlyingLevel1Async().ConfigureAwait(false);

        var chain = new Dictionary<DateTime, IReadOnlyList<(OSISymbol Call, OSISymbol Put)>>();
        foreach (var (expiration, byKey) in contracts)
        {
            chain[expiration.Date] = byKey.Keys
                .Where(k => k.PutCall == FixPutCall.Call)
                .Select(k => k.Strike)
                .Distinct()
                .OrderBy(s => s)
                .Select(s => (new OSISymbol(montage.RootSymbol, FixPutCall.Call, expiration, s),
                              new OSISymbol(montage.RootSymbol, FixPutCall.Put, expiration, s)))
                .ToList();
        }

        var metaData = new OptionsMetaData(montage.RootSymbol, underlying, level1, chain);
        if (!string.IsNullOrEmpty(underlying))
        {
            metaData.Subscription.Disposable = _subscriptionManager.MarketDataProvider
                .GetLevel1Observable(underlying)
                .Subscribe(l1 => metaData.UnderlyingLevel1 = l1);
        }

        return metaData;
    }

    private sealed class OptionsMetaData : IOptionsMetaData
    {
        private readonly IReadOnlyDictionary<DateTime, IReadOnlyList<(OSISymbol Call, OSISymbol Put)>> _chain;

        public OptionsMetaData(string root, string underlying, ILevel1DataEx? level1,
            IReadOnlyDictionary<DateTime, IReadOnlyList<(OSISymbol Call, OSISymbol Put)>> chain)
        {
            Root = root;
            Underlying = underlying;
            UnderlyingLevel1 = level1;
            _chain = chain;
            Expirations = chain.Keys.OrderBy(d => d).ToList();
        }

        public SerialDisposable Subscription { get; } = new();

        public string Root { get; }

        public string Underlying { get; }

        public ILevel1DataEx? UnderlyingLevel1 { get; set; }

        public IReadOnlyList<DateTime> Expirations { get; }

        public IReadOnlyList<(OSISymbol Call, OSISymbol Put)> OptionSymbolsFor(DateTime expiration)
            => _chain.TryGetValue(expiration.Date, out var contracts) ? contracts : Array.Empty<(OSISymbol, OSISymbol)>();

        public decimal? AtmStrikeFor(DateTime expiration)
        {
            var contracts = OptionSymbolsFor(expiration);
            if (contracts.Count == 0)
                return null;

            // The rule of ReactiveOptionMontage.GetAtmStrike; a quote with no last price yet counts
            // as none, as it does for the window's own ATM markers.
            if (UnderlyingLevel1 is { Last: > 0 } l1)
            {
                var last = (decimal)l1.Last;
                foreach (var (call, _) in contracts)
                {
                    if (call.Strike >= last)
                        return call.Strike;
                }

                return null;
            }

            return contracts[contracts.Count / 2].Call.Strike;
        }

        public void Dispose() => Subscription.Dispose();
    }
}
