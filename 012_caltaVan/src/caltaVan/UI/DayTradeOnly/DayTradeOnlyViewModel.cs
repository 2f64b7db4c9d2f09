using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using RalvoLio.DataClient.Provider;

namespace caltaVan.UI.DayTradeOnly;

/// <summary>
/// Backs the day-trade-only indicator of the ticket and the level 1 header: keeps Symbol tracking
/// the symbol stream (on the UI scheduler) beside the day-trading exclusion list it is given.
/// </summary>
public class DayTradeOnlyViewModel : ObservableObject, IDisposable
{
    private readonly CompositeDisposable _disposable;
    private readonly IDayTradingExclusionListProvider? _exclusionListProvider;
    private string? _symbol;

    public DayTradeOnlyViewModel(IDayTradingExclusionListProvider? exclusionListProvider, IScheduler scheduler, IObservable<string> symbolObservable)
    {
        ArgumentNullException.ThrowIfNull(scheduler);
        ArgumentNullException.ThrowIfNull(symbolObservable);
        _exclusionListProvider = exclusionListProvider;
        _disposable =
        [
            symbolObservable.ObserveOn(scheduler).Subscribe(symbol => Symbol = symbol)
        ];
    }

    public string? Symbol
    {
        get => _symbol;
        set => SetProperty(ref _symbol, value);
    }

    public void Dispose() => _disposable.Dispose();
}
