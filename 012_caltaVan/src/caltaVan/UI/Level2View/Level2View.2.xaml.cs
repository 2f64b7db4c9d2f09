/*
 * Keeps two bindable lists of market maker bids and asks in step with the current symbol and
 * ticket settings. A new symbol, or a change to DisplayLevel2MMaker or
 * DisplayMarketMakerSizesInLots, disposes the current updater and bindings and clears both lists.
 * If the maker display is on and level 2 data exists, it then builds a fresh Level2Updater with a
 * 100 ms interval that fills the lists on the UI scheduler. Quotes chosen through
 * L2SelectionCommand go out on LastSelectedQuote. TierToColorBandConverter turns an integer tier
 * into a ColorBand.
 */
namespace caltaVan.UI.Level2View;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData.Binding;
using caltaVan.Binding;
using caltaVan.Core;
using caltaVan.UI.LevelII;
using caltaVan.UI.Ticket;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Data;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models;
using RalvoLio.Models.DataClient.Interfaces;

[SuppressMessage("ReSharper", "LocalizableElement")]
public class Level2ViewModel : ObservableObject, IDisposable
{
    private readonly IMarketDataProvider _marketDataProvider;
    private readonly CompositeDisposable _disposable;
    private readonly IUIThreadScheduler _scheduler;

    private string? _symbol;
    private ILevel1DataEx? _l1Data;
    /// <summary>
    /// Assigning a new value to a SerialDisposable disposes the one it held, so at most one updater
    /// and one set of list bindings are live at a time.
    /// </summary>
    private readonly SerialDisposable<Level2Updater> _l2Updater = new();
    private readonly SerialDisposable _l2BindSubscriptions = new();

    public Subject<ILevel2QuoteView> LastSelectedQuote { get; } = new();
    public BindingList<ILevel2QuoteView> MakerBidSide { get; } = [];
    public BindingList<ILevel2QuoteView> MakerAskSide { get; } = [];

    public Level2ViewModel(IMarketDataProvider marketDataProvider, IUIThreadScheduler scheduler,
        TicketSettingsViewModel ticketSettings, IObservable<string> symbolObservable)
    {
        _marketDataProvider = marketDataProvider ?? throw new ArgumentNullException(nameof(marketDataProvider));
        _scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));

        TicketSettingsVm = ticketSettings;

        L2SelectionCommand = new RelayCommand<ILevel2QuoteView>(quote =>
        {
            // Null parameters are dropped, so subscribers to LastSelectedQuote never receive null.
            if (quote is not null)
            {
                LastSelectedQuote.OnNext(quote);
            }
        });

        var disposable = new CompositeDisposable();

        disposable.Add(symbolObservable.Subscribe(OnSymbolChanged));
        // DynamicData's WhenValueChanged also emits the current value on subscribe by default,
        // when _symbol may still be null. UpdateLevel2Subscription returns early for a null or
        // empty symbol.
        disposable.Add(TicketSettingsVm
            .WhenValueChanged(x => x.DisplayLevel2MMaker)
            .Subscribe(_ =>
            {
                UpdateLevel2Subscription(_symbol!);
            }));
        disposable.Add(TicketSettingsVm
            .WhenValueChanged(x => x.DisplayMarketMakerSizesInLots)
            .Subscribe(_ =>
            {
                UpdateLevel2Subscription(_symbol!);
            }));
        disposable.Add(TicketSettingsVm
            .WhenValueChanged(x => x.ShowLULD)
            .Subscribe(onOff =>
            {
                // Toggling limit-band quotes flips a flag on the live updater, which filters its
                // quotes again, so the subscription is kept rather than rebuilt.
                if (_l2Updater.Disposable is not null)
                    _l2Updater.Disposable.ExcludeLULD = !onOff;
            }));

        _disposable = disposable;
    }

    public TicketSettingsViewModel TicketSettingsVm { get; }
    public IRelayCommand<ILevel2QuoteView> L2SelectionCommand { get; }

    private void OnSymbolChanged(string symbol)
    {
        _symbol = symbol;
        // Level 1 data is kept for its lot size, which ToDisplaySize reads each time it converts a
        // size.
        _l1Data = _marketDataProvider.GetLevel1Data(symbol, true);
        UpdateLevel2Subscription(symbol);
    }

    private void UpdateLevel2Subscription(string symbol)
    {
        _l2BindSubscriptions.Disposable = Disposable.Empty;
        _l2Updater.Disposable = null;

        // The lists are emptied before the early returns, so turning the maker display off or
        // passing an empty symbol leaves both sides blank.
        using (MakerBidSide.SuspendEvents())
            MakerBidSide.Clear();
        using (MakerAskSide.SuspendEvents())
            MakerAskSide.Clear();
        if (!TicketSettingsVm.DisplayLevel2MMaker || string.IsNullOrEmpty(symbol))
        {
            return;
        }

        var l2Data = _marketDataProvider.GetLevel2Data(symbol, true);
        if (l2Data == null)
        {
            return;
        }

        ReinitializeLevel2Updater(l2Data);
    }

    private void ReinitializeLevel2Updater(ILevel2Data l2Data)
    {
        _l2BindSubscriptions.Disposable = Disposable.Empty;

        // ToDisplaySize is passed as a delegate, so the lots setting and the cached level 1 data
        // are read at conversion time rather than captured here.
        _l2Updater.Disposable = new Level2Updater(l2Data, TimeSpan.FromMilliseconds(100), ToDisplaySize)
        {
            ExcludeLULD = !TicketSettingsVm.ShowLULD,
        };

        _l2BindSubscriptions.Disposable = new CompositeDisposable
        {
            _l2Updater.Disposable.BindToBids(MakerBidSide, _scheduler),
            _l2Updater.Disposable.BindToOffers(MakerAskSide, _scheduler),
        };
    }

    private long ToDisplaySize(long size)
    {
        if (!TicketSettingsVm.DisplayMarketMakerSizesInLots || _l1Data == null)
        {
            return size;
        }

        // A lot size of zero or less is treated as 100. With a lot size of 100, size 250 shows as
        // 2 through integer division, and 50 or 0 shows as 1 because of Math.Max.
        var lotSize = _l1Data.LotSize <= 0 ? 100 : _l1Data.LotSize;
        return Math.Max(1, size / (uint)lotSize);
    }

    public void Dispose()
    {
        _l2Updater.Dispose();
        _l2BindSubscriptions.Dispose();

        _disposable.Dispose();
        LastSelectedQuote.Dispose();
    }
}

[SuppressMessage("ReSharper", "LocalizableElement")]
public class TierToColorBandConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is int tier)
        {
            // Negative tiers map to Default, tiers 0 to 5 cast straight to ColorBand, and larger
            // tiers are capped at 5, so 7 gives (ColorBand)5.
            return tier < 0 ? ColorBand.Default : (ColorBand)Math.Min(tier, 5);
        }

        // Any non-int value, including null, maps to Sixth.
        return ColorBand.Sixth;
    }

    public object ConvertBack(object value, Type targetType, object parameter, 
        System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
