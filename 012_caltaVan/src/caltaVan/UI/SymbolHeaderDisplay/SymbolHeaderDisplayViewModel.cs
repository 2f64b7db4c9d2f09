/*
 * Feeds a symbol header with level-one quotes for whichever symbol is current. Each symbol from
 * the injected observable replaces the previous market-data subscription; the feed is sampled at a
 * fixed interval and delivered on the UI scheduler, and each update rebuilds every quote property
 * so bindings refresh. A price command publishes positive chosen prices through LastSelectedPrice.
 * Dispose ends both the quote feed and the symbol subscription.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.UI;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Subscriptions;

namespace caltaVan.UI.SymbolHeaderDisplay;

public partial class SymbolHeaderDisplayViewModel : ObservableObject, IDisposable
{
    private readonly IMarketDataProvider       _marketDataProvider;
    private readonly CompositeDisposable       _disposable;
    private readonly IUIThreadScheduler        _scheduler;
    /// <summary>
    /// Holds only the current symbol's quote subscription; assigning a new one disposes the
    /// previous one.
    /// </summary>
    private readonly SerialDisposable          _subscriptions = new();
    /// <summary>
    /// Emits each positive price passed to the price command.
    /// </summary>
    public           Subject<decimal>          LastSelectedPrice = new();

    private PriceQuote         _price;
    private ChangeQuote        _change;
    private ChangePercentageQuote _changePercentage;
    private PriceQuote         _bid;
    private PriceQuote         _ask;
    private SizeQuote          _bidSize;
    private SizeQuote          _askSize;
    private PriceQuote         _open;
    private PriceQuote         _close;
    private PriceQuote         _low;
    private PriceQuote         _high;
    private VolumeQuote        _volume;
    private StringQuote        _exchange;
    private PriceQuote         _vwap;
    private readonly TimeSpan  _l1SampleRate;

    public SymbolHeaderDisplayViewModel(
        IMarketDataProvider marketDataProvider,
        IUIThreadScheduler  scheduler,
        IObservable<string> symbolObservable,
        TimeSpan?           level1SampleRate = null)
    {
        _marketDataProvider = marketDataProvider ?? throw new ArgumentNullException(nameof(marketDataProvider));
        _scheduler          = scheduler          ?? throw new ArgumentNullException(nameof(scheduler));
        // A null rate falls back to the configured rate, which defaults to 333 ms.
        _l1SampleRate       = level1SampleRate   ?? Level1SampleRate;

        // Subscribing comes last because a source that emits at once calls OnSymbolChanged right
        // away, which needs the provider, scheduler and sample rate already set.
        _disposable = new CompositeDisposable
        {
            symbolObservable.Subscribe(OnSymbolChanged)
        };
    }

    private void OnSymbolChanged(string symbol)
    {
        UpdateSymbolSubscription(symbol);
    }

    /// <summary>
    /// The generated command is PriceButtonCommand; zero or negative values are ignored.
    /// </summary>
    [RelayCommand]
    private void PriceButton(decimal value)
    {
        if (value <= 0) return;
        LastSelectedPrice.OnNext(value);
    }

    /// <summary>
    /// SetProperty stores the value and raises change notifications only when it differs from the
    /// current one.
    /// </summary>
    public PriceQuote Price              { get => _price;              set => SetProperty(ref _price,              value); }
    public ChangeQuote Change            { get => _change;             set => SetProperty(ref _change,             value); }
    public ChangePercentageQuote ChangePercentage { get => _changePercentage; set => SetProperty(ref _changePercentage, value); }
    public PriceQuote Bid                { get => _bid;                set => SetProperty(ref _bid,                value); }
    public PriceQuote Ask                { get => _ask;                set => SetProperty(ref _ask,                value); }
    public SizeQuote BidSize             { get => _bidSize;            set => SetProperty(ref _bidSize,            value); }
    public SizeQuote AskSize             { get => _askSize;            set => SetProperty(ref _askSize,            value); }
    public PriceQuote Open               { get => _open;               set => SetProperty(ref _open,               value); }
    public PriceQuote Close              { get => _close;              set => SetProperty(ref _close,              value); }
    public PriceQuote Low                { get => _low;                set => SetProperty(ref _low,                value); }
    public PriceQuote High               { get => _high;               set => SetProperty(ref _high,               value); }
    public VolumeQuote Volume            { get => _volume;             set => SetProperty(ref _volume,             value); }
    public StringQuote Exchange          { get => _exchange;           set => SetProperty(ref _exchange,           value); }
    public PriceQuote VWap               { get => _vwap;               set => SetProperty(ref _vwap,               value); }

    private void UpdateSymbolSubscription(string symbol)
    {
        // Sample passes on only the latest update in each interval, e.g. 333 ms yields at most
        // about three updates a second and nothing in a quiet interval; ObserveOn makes the
        // property setters run on the UI thread.
        _subscriptions.Disposable = _marketDataProvider
            .GetLevel1Observable(symbol)
            .Sample(_l1SampleRate)
            .ObserveOn(_scheduler)
            .Subscribe(OnLevel1Change);
    }

    private void OnLevel1Change(RalvoLio.Models.DataClient.Interfaces.ILevel1DataEx l1)
    {
        // Null updates are skipped and leave the previous quotes shown.
        if (l1 == null) return;

        // One status from the day's percentage change colors every price quote; sizes and volume
        // stay neutral.
        var gainLoss = l1.DayPercentageChanged.ToGainLossStatus();
        // A Close of 0 is shown as PrevClose instead.
        var close    = l1.Close == 0 ? l1.PrevClose : l1.Close;

        Price            = new PriceQuote(gainLoss, (l1.Last).ToDecimal());
        Change           = new ChangeQuote(gainLoss, l1.DayChanged.ToDecimal());
        ChangePercentage = new ChangePercentageQuote(gainLoss, l1.DayPercentageChanged.ToDecimal());
        Bid              = new PriceQuote(gainLoss, l1.Bid.ToDecimal());
        Ask              = new PriceQuote(gainLoss, l1.Ask.ToDecimal());
        // SizeQuote and VolumeQuote take the value first and the status second, the reverse of
        // PriceQuote.
        BidSize          = new SizeQuote(l1.BidSize, GainLossStatus.Neutral);
        AskSize          = new SizeQuote(l1.AskSize, GainLossStatus.Neutral);
        Open             = new PriceQuote(gainLoss, l1.Open.ToDecimal());
        Close            = new PriceQuote(gainLoss, close.ToDecimal());
        Low              = new PriceQuote(gainLoss, l1.Low.ToDecimal());
        High             = new PriceQuote(gainLoss, l1.High.ToDecimal());
        Volume           = new VolumeQuote(l1.Volume, GainLossStatus.Neutral);
        Exchange         = new StringQuote("Exch", l1.Exchange);
        VWap             = new PriceQuote(gainLoss, l1.VWAP.ToDecimal());
    }

    public void Dispose()
    {
        // Stops the current quote feed and the symbol subscription; a repeated call does nothing
        // more.
        _subscriptions.Dispose();
        _disposable.Dispose();
    }

    /// <summary>
    /// Read once when the type is first used, from configuration with a default of 333 ms.
    /// </summary>
    private static readonly TimeSpan Level1SampleRate =
        TimeSpan.FromMilliseconds(ConfigUtils.GetConfigInteger("Component.SymbolHeaderDisplay.L1SampleRate", 333));
}
