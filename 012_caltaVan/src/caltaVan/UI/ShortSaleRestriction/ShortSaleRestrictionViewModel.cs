/*
 * Exposes whether a short-sale restriction applies to the current symbol as a bindable property.
 * Each symbol from the constructor's observable drops the previous market-data subscription and
 * subscribes to that symbol's Level 1 stream. Each non-null update there sets
 * IsShortSaleRestricted from its SSRInEffect flag. Blank symbols leave the flag false with nothing
 * subscribed. Dispose ends the market-data subscription, then the symbol subscription.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using CommunityToolkit.Mvvm.ComponentModel;
using RalvoLio.DataClient.Subscriptions;
using System.Reactive.Linq;

namespace caltaVan.UI.ShortSaleRestriction;

public class ShortSaleRestrictionViewModel : ObservableObject, IDisposable
{
    private readonly CompositeDisposable _disposable;
    private bool _isShortSaleRestricted;
    private readonly IMarketDataProvider _marketDataProvider;
    private IDisposable? _subscription;
    public ShortSaleRestrictionViewModel(IScheduler scheduler, IObservable<string> symbolObservable)
    {
        ArgumentNullException.ThrowIfNull(scheduler);
        ArgumentNullException.ThrowIfNull(symbolObservable);
        _marketDataProvider = this.Service<IMarketDataProvider>();
        _disposable =
        [
            symbolObservable.Subscribe(OnSymbolChanged)
        ];
    }

    public bool IsShortSaleRestricted
    {
        get => _isShortSaleRestricted;
        set => SetProperty(ref _isShortSaleRestricted, value);
    }

    private void OnSymbolChanged(string symbol)
    {
        Subscribe(symbol);
    }

    public void Dispose()
    {
        Unsubscribe();
        _disposable.Dispose();
    }

    private void Unsubscribe()
    {
        _subscription?.Dispose();
        IsShortSaleRestricted = false;
    }

    private void Subscribe(string symbol)
    {
        // Resetting first keeps the previous symbol's flag from showing, so it reads false until
        // the new symbol's first update arrives.
        Unsubscribe();

        if (string.IsNullOrWhiteSpace(symbol)) return;

        _subscription = _marketDataProvider.GetLevel1Observable(symbol)
                                          .Where(x => x is not null)
                                          .Select(x => x.SSRInEffect)
                                          .DistinctUntilChanged()
                                          .Subscribe(x => IsShortSaleRestricted = x);
    }

}
