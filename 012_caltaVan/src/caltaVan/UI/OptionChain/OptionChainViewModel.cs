/*
 * Runs an option chain window. A symbol arrives from a symbol or position context, the header or
 * the base class, and is reduced to its underlying. The option metadata for that symbol is loaded
 * and handed to both the montage and the order ticket. The two are also linked to each other: a
 * clicked quote becomes a ticket leg with a premium, ticket leg changes come back as montage
 * highlights, and the montage's selected expiration drives the ticket's. Every load takes a fresh
 * version number and cancellation source, and a load whose version is no longer current drops its
 * result. A position context waits for the running load and is applied once the ticket holds
 * metadata.
 */
using BaseUtils;
using BaseUtils.Extensions;
using BaseUtils.Markets;
using BaseUtils.Options;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DynamicData.Binding;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Core.Utils;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.L1Header;
using caltaVan.UI.OptionsMontage;
using caltaVan.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Provider;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Enums;
using RalvoLio.Models.Options;

namespace caltaVan.UI.OptionChain;

/// <summary>
/// Ties this view model to OptionChainView and the WPF host type, with a default size of 900 by
/// 700.
/// </summary>
[ComponentDeclaration("OptionChain", typeof(OptionChainView), FormType = FormTypeEnum.OptionChain,
    TypeWindows = TypeWindows.OptionChain, ToolbarKey = "OptionChain", Title = "Option Chain",
    HostType = typeof(OptionChainWpfComponent),
    DefaultWidth = 900, DefaultHeight = 700, RibbonGroup = WpfShellRibbonGroup.Symbol)]
public sealed class OptionChainViewModel : SymbolViewModel, IZoomViewerViewModelProvider,
    IComponentSettingsSnapshot, INativeWpfInitializable,
    IContextReceiver<IPositionContext>, IContextReceiver<IPositionLegContext>, IDisposable
{
    private readonly IMarketDataService _marketDataService;
    private readonly ProfitAnalysisDockHost _profitAnalysisDock;
    public ZoomViewerViewModel ZoomViewerViewModel { get; } = new() { HideDefaultControls = true };
    /// <summary>
    /// Feeds chain symbols to the header view model; OnSymbolChanged and ApplyL1HeaderContext push
    /// into it, and it is disposed with _disposables.
    /// </summary>
    private readonly Subject<string> _symbolSubject = new();
    private readonly CompositeDisposable _disposables;
    private FrameworkElement? _nativeView;
    /// <summary>
    /// Kept so a second open request reuses the live form instead of creating another; replaced
    /// once it reports IsDisposed.
    /// </summary>
    private StrikeSlidersForm? _strikeSlidersForm;
    private readonly IOptionMetaDataProvider _optionMetaDataProvider;
    private readonly IComponentSettings _settings;
    /// <summary>
    /// Holds the loaded metadata; giving it a new value, null or Disposable.Empty disposes whatever
    /// it held before, so one metadata object is owned at a time.
    /// </summary>
    private readonly SerialDisposable _metaDataDisposable = new();
    /// <summary>
    /// Cancelled and replaced at the start of each load and cancelled by Dispose.
    /// </summary>
    private CancellationTokenSource? _loadCts;
    /// <summary>
    /// Raised by each load and by Dispose; a load keeps its own number and treats itself as stale
    /// once this has moved on.
    /// </summary>
    private long _loadVersion;
    /// <summary>
    /// True while a load writes the metadata root back into Symbol and the header, so
    /// OnSymbolChanged and OnHeaderSymbolChanged do not start another load from that write.
    /// </summary>
    private bool _isApplyingMetaSymbol;
    /// <summary>
    /// A position waiting for metadata; consumed once by ApplyPendingPositionAsync, dropped on a
    /// failed load or when the header picks another symbol.
    /// </summary>
    private IInstrumentContext? _pendingPositionContext;
    /// <summary>
    /// Symbol of the load in progress, so a repeated request for it gets the running task instead
    /// of a second load.
    /// </summary>
    private string? _activeLoadSymbol;
    /// <summary>
    /// Starts completed so awaiting it before any load returns at once.
    /// </summary>
    private Task _chainLoadTask = Task.CompletedTask;
    
    public OptionChainViewModel(
        OptionChainMontageViewModel montage,
        OptionChainOrderTicketViewModel orderTicket,
        IMarketDataService marketDataService,
        IOptionMetaDataProvider optionMetaDataProvider,
        IDayTradingExclusionListProvider dayTradingExclusionListProvider,
        IMarketDataProvider marketDataProvider,
        Dispatcher dispatcher,
        IComponentSettings settings,
        ProfitAnalysisDockHost profitAnalysisDock)
    {
        Montage = montage ?? throw new ArgumentNullException(nameof(montage));
        OrderTicket = orderTicket ?? throw new ArgumentNullException(nameof(orderTicket));
        _marketDataService = marketDataService ?? throw new ArgumentNullException(nameof(marketDataService));
        _profitAnalysisDock = profitAnalysisDock ?? throw new ArgumentNullException(nameof(profitAnalysisDock));
        _optionMetaDataProvider = optionMetaDataProvider ?? throw new ArgumentNullException(nameof(optionMetaDataProvider));
        _settings = settings ?? throw new ArgumentNullException(nameof(settings));
        ArgumentNullException.ThrowIfNull(dispatcher);
        // Connection phase notifications are observed through this dispatcher-based scheduler
        // before they touch the montage or ticket.
        var uiScheduler = new ViewDispatcherRxScheduler(dispatcher, DispatcherPriority.Render);

        HeaderVm = new L1HeaderViewModel(dayTradingExclusionListProvider, marketDataProvider, _symbolSubject);
        OpenProfitAnalysisCommand = new RelayCommand(RequestOpenProfitAnalysisWindow);        
        OpenStrikeSlidersCommand = new RelayCommand(RequestOpenStrikeSlidersWindow);          

        // Each of these three subscriptions is undone by a matching Disposable.Create below, so
        // Dispose detaches them when _disposables is disposed.
        Montage.QuoteActivated += OnMontageQuoteActivated;
        Montage.PropertyChanged += OnMontagePropertyChanged;
        OrderTicket.Order.Legs.ListChanged += OnTicketLegsChanged;

        // PropertyChanged only reports later changes, so an expiration already selected is pushed
        // to the ticket here.
        var expirationNode = Montage.SelectedExpiration;
        if (expirationNode != null)
            OrderTicket.SetSelectedExpiration(expirationNode.Expiry);

        var disposables = new CompositeDisposable();

        disposables.Add(HeaderVm);
        disposables.Add(
            HeaderVm.WhenValueChanged(x => x.Symbol)
                .Subscribe(OnHeaderSymbolChanged));
        disposables.Add(_symbolSubject);
        disposables.Add(_metaDataDisposable);
        disposables.Add(
            _marketDataService.ConnectionPhaseObservable
                .ObserveOn(uiScheduler)
                .Subscribe(OnConnectionPhaseChanged));
        
        disposables.Add(
            Disposable.Create(() => Montage.QuoteActivated -= OnMontageQuoteActivated));
        disposables.Add(
            Disposable.Create(() => Montage.PropertyChanged -= OnMontagePropertyChanged));
        disposables.Add(
            Disposable.Create(() => OrderTicket.Order.Legs.ListChanged -= OnTicketLegsChanged));
        // The disposable returned for the column settings lives as long as this view model.
        disposables.Add(Montage.ApplyColumnSettings(settings.Child("Columns")));

        _disposables = disposables;
        
        // Runs after the column settings are applied, so the montage values it falls back on
        // already reflect them.
        ApplyFromNode(settings);
    }

    public L1HeaderViewModel HeaderVm { get; }
    public OptionChainMontageViewModel Montage { get; }
    public OptionChainOrderTicketViewModel OrderTicket { get; }

    public ICommand OpenProfitAnalysisCommand { get; }
    public ICommand OpenStrikeSlidersCommand { get; }

    public event EventHandler? RequestOpenProfitAnalysis;
    public event EventHandler? RequestOpenStrikeSliders;

    private void ApplyFromNode(IComponentSettings settings)
    {
        // A node with none of StrikeCount, DisplayMode or Columns leaves the montage defaults
        // alone; SnapshotSettings writes StrikeCount and DisplayMode, so any saved node passes
        // this check.
        if (settings.Find("StrikeCount") == null &&
            settings.Find("DisplayMode") == null &&
            settings.Find("Columns") == null)
            return;

        // Each missing key falls back to the montage's current value, and the ?? steps guarantee
        // the metric lists are never null even when a stored list is.
        var data = new OptionChainSettingsData
        {
            StrikeCount = settings.ValueOf("StrikeCount", Montage.StrikeCount),
            DisplayMode = settings.ValueOf("DisplayMode", Montage.DisplayMode),
            MontageColumnsSelection = settings.ValueOf("MontageColumnsSelection", (int)Montage.SelectedColumnLayout),
            UseCustomColumnTemplate = settings.ValueOf("UseCustomColumnTemplate", false),
            VisibleColumnMetrics = settings.ValueOf("VisibleColumnMetrics",
                Montage.CaptureSettings().VisibleColumnMetrics) ?? new List<OptionChainColumnMetric>(),
            CustomVisibleColumnMetrics = settings.ValueOf("CustomVisibleColumnMetrics",
                new List<OptionChainColumnMetric>()) 
                ?? new List<OptionChainColumnMetric>(),
            CustomBaseMontageColumns = settings.ValueOf("CustomBaseMontageColumns", 0)
        };
      
        Montage.ApplySettings(data);
    }

    /// <summary>
    /// Writes the same keys ApplyFromNode reads, from a fresh montage capture; any exception is
    /// logged and not rethrown, so one failed snapshot doesn't stop the caller.
    /// </summary>
    public void SnapshotSettings()
    {
        try
        {
            var data = Montage.CaptureSettings();
            _settings.Set("StrikeCount", data.StrikeCount);
            _settings.Set("DisplayMode", data.DisplayMode);
            _settings.Set("MontageColumnsSelection", data.MontageColumnsSelection);
            _settings.Set("UseCustomColumnTemplate", data.UseCustomColumnTemplate);
            _settings.Set("VisibleColumnMetrics", data.VisibleColumnMetrics);
            _settings.Set("CustomVisibleColumnMetrics", data.CustomVisibleColumnMetrics);
            _settings.Set("CustomBaseMontageColumns", data.CustomBaseMontageColumns);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex, "Exception snapshotting OptionChain settings");
        }
    }
    
    public void InitializeNative(System.Windows.FrameworkElement view)
    {
        ArgumentNullException.ThrowIfNull(view);
        // Without a view, both open commands fall back to raising their events.
        _nativeView = view;
    }

    private void RequestOpenProfitAnalysisWindow()
    {
        // The dock is tried first; when there is no view or ShowOrActivate returns false,
        // listeners of RequestOpenProfitAnalysis handle it instead.
        if (_nativeView != null &&
            _profitAnalysisDock.ShowOrActivate(_nativeView, OrderTicket.Order))
        {
            return;
        }

        RequestOpenProfitAnalysis?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// In the WPF shell no component hears the request: the main window opens the strike sliders
    /// under the chain, as it does for the chain's component, and the one live form is reused.
    /// </summary>
    private void RequestOpenStrikeSlidersWindow()
    {
        if (_nativeView != null && caltaVan.DataManager.DataManager.MainForm is { } main)
        {
            // Matches when no form was made yet or the last one was disposed.
            if (_strikeSlidersForm is not { IsDisposed: false })
            {
                // The form's top-left goes at the view's bottom-left in screen coordinates: for a
                // view 900 wide and 700 tall, the point (0, 700) is converted, and the form gets
                // width 900 and a locked height of 240.
                var corner = _nativeView.PointToScreen(new Point(0, _nativeView.ActualHeight));
                _strikeSlidersForm = main.OpenStrikeSlidersFormFromMontage(OrderTicket.Order,
                    new System.Drawing.Point((int)corner.X, (int)corner.Y), (int)_nativeView.ActualWidth, height: 240, sizeLocked: true);
            }

            _strikeSlidersForm.Activate();
            return;
        }

        // Reached when there is no view or no main form.
        RequestOpenStrikeSliders?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Re-highlights ticket legs in the montage only for changes that can move a highlight: adds,
    /// deletes, resets, or an item change to strike, expiration, put/call, symbol or side.
    /// </summary>
    private void OnTicketLegsChanged(
        object? sender, ListChangedEventArgs e)
    {
        if (e.ListChangedType is not (ListChangedType.ItemAdded
            or ListChangedType.ItemDeleted
            or ListChangedType.Reset))
        {
            
            // Other list change types, such as moves, leave highlights as they are.
            if (e.ListChangedType != ListChangedType.ItemChanged)
                return;
            // A null property name means the whole item changed, so it also re-highlights; a
            // change to any other property returns here.
            if (e.PropertyDescriptor?.Name is not nameof(OptionOrderLeg.PriceStrike)
                and not nameof(OptionOrderLeg.OptionExpirationDate)
                and not nameof(OptionOrderLeg.PutCall)
                and not nameof(OptionOrderLeg.Symbol)
                and not nameof(OptionOrderLeg.Side)
                and not null)
            {
                return;
            }
        }

        Montage.SyncTicketLegHighlights(OrderTicket.Order.Legs);
    }

    private void OnMontagePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Keeps the ticket's expiration following the montage's selection.
        if (e.PropertyName != nameof(Montage.SelectedExpiration))
            return;
        var expirationNode = Montage.SelectedExpiration;
        if (expirationNode != null)
            OrderTicket.SetSelectedExpiration(expirationNode.Expiry);
    }

    /// <summary>
    /// Turns a click on a chain cell into ticket legs: the clicked field picks the quote type and
    /// the matching call or put contract supplies the premium.
    /// </summary>
    private void OnMontageQuoteActivated(object? sender, OptionChainQuoteActivatedEventArgs e)
    {
        ArgumentNullException.ThrowIfNull(e);
        ArgumentNullException.ThrowIfNull(e.Strike, "e.Strike");

        var quoteType = MapFieldToQuoteType(e.FieldName);
        var contract = e.IsCall ? e.Strike.Call : e.Strike.Put;

        // Premium needs a positive quote: Mid with Bid 1.20 and Ask 1.30 gives 1.25; Mid with no
        // bid falls back to Last; a zero ask on AskOrFar, or an unmapped field (null quote type),
        // gives null.
        decimal? premium = quoteType switch
        {
            OptionsMontage.QuoteType.BidOrNear when contract.Bid > 0 => (decimal)contract.Bid,
            OptionsMontage.QuoteType.AskOrFar when contract.Ask > 0 => (decimal)contract.Ask,
            OptionsMontage.QuoteType.Mid when contract.Bid > 0 && contract.Ask > 0
                => (decimal)((contract.Bid + contract.Ask) / 2),
            OptionsMontage.QuoteType.Mid when contract.Last > 0 => (decimal)contract.Last,
            _ => null
        };

        // The task is discarded, so this handler returns before the legs are added and doesn't see
        // a failure; a null strike price is passed as 0.
        _ = OrderTicket.AddLegsFromChainAsync(
            e.Strike.Expiry,
            e.Strike.Strike ?? 0,
            e.IsCall ? FixPutCall.Call : FixPutCall.Put,
            quoteType,
            premium);
    }

    /// <summary>
    /// Fields are prefixed C or P for call or put; bid and ask map to their side, the other listed
    /// statistics to Mid, anything else to null.
    /// </summary>
    private static OptionsMontage.QuoteType? MapFieldToQuoteType(string fieldName) => fieldName switch
    {
        "CBid" or "PBid" => OptionsMontage.QuoteType.BidOrNear,
        "CAsk" or "PAsk" => OptionsMontage.QuoteType.AskOrFar,
        "CLast" or "PLast" or "CChange" or "PChange" or "CVolume" or "PVolume"
        or "CHigh" or "PHigh" or "CLow" or "PLow" => OptionsMontage.QuoteType.Mid,
        _ => null
    };

    public override Task ApplyContext(ISymbolContext context)
    {
        if (context is null)
            return Task.CompletedTask;

        // Chain context carries exact option contract symbols; normalize to underlying.
        var rawSymbol = ChainSymbol(context.RootSymbol);
        // RootSymbol wins; Symbol is used only when the root reduces to nothing.
        if (string.IsNullOrEmpty(rawSymbol))
            rawSymbol = ChainSymbol(context.Symbol);

        if (string.IsNullOrEmpty(rawSymbol))
            return Task.CompletedTask;

        // The comparison ignores case. With a new symbol only Symbol is assigned here; with the
        // same symbol a load starts only when the montage lacks that chain, and its task is not
        // awaited.
        if (!string.Equals(Symbol, rawSymbol, StringComparison.OrdinalIgnoreCase))
            Symbol = rawSymbol;
        else if (!Montage.HasLoadedChainFor(rawSymbol))
            LoadChainAsync(rawSymbol);

        return Task.CompletedTask;
    }

    public Task ApplyContext(IPositionContext context) => ApplyPositionContextAsync(context);

    public Task ApplyContext(IPositionLegContext context) => ApplyPositionContextAsync(context);

    /// <summary>
    /// Only contexts that ChainSymbol-independent TryGetPositionContext accepts are kept; the
    /// pending position is applied after the running load, and whichever of this method or that
    /// load reaches ApplyPendingPositionAsync first consumes it.
    /// </summary>
    public async Task ApplyPositionContextAsync(IContext context)
    {
        if (!TryGetPositionContext(context, out var positionContext))
            return;

        _pendingPositionContext = positionContext;

        // ConfigureAwait(true) resumes on the captured context, so the ticket and montage are
        // touched from the same thread as before.
        if (!_chainLoadTask.IsCompleted)
            await _chainLoadTask.ConfigureAwait(true);

        await ApplyPendingPositionAsync().ConfigureAwait(true);
    }

    public override void OnSymbolChanged(string? symbol)
    {
        if (string.IsNullOrEmpty(symbol))
            return;

        // Case alone doesn't count as a difference below; only a symbol that reduces to another
        // underlying is replaced, and this call stops after the assignment.
        var chainSymbol = ChainSymbol(symbol);
        if (string.IsNullOrEmpty(chainSymbol))
            return;

        if (!string.Equals(chainSymbol, symbol, StringComparison.OrdinalIgnoreCase))
        {
            Symbol = chainSymbol;
            return;
        }

        HeaderVm.Symbol = chainSymbol;

        // During a load's own write-back the header is updated but nothing is reloaded.
        if (_isApplyingMetaSymbol)
            return;

        _symbolSubject.OnNext(symbol);

        // Without a connection the chain is cleared and a waiting message shown;
        // OnConnectionPhaseChanged starts the load once the phase becomes Connected.
        if (_marketDataService.StandardQuotes.Connected)
        {
            LoadChainAsync(symbol);
            return;
        }

        ClearOwnedChain();
        OrderTicket.SetMetaData(null);
        Montage.ShowReady("Waiting for market data connection…");
    }

    private void OnConnectionPhaseChanged(RalvoLio.DataClient.Connectivity.ConnectionPhase status)
    {
        // Only attempt connection-driven loads when connected
        if (status != ConnectionPhase.Connected || string.IsNullOrEmpty(Symbol))
            return;

        if (Montage.HasLoadedChainFor(Symbol))
        {
            Montage.RefreshSubscriptionsAfterReconnect();
            return;
        }

        _chainLoadTask = LoadChainAsync(Symbol);
    }

    private void OnHeaderSymbolChanged(string? symbol)
    {
        // The == check is ordinal and case-sensitive; a different symbol drops any pending
        // position so it isn't loaded into the new chain.
        if (_isApplyingMetaSymbol || string.IsNullOrEmpty(symbol) || Symbol == symbol)
            return;

        _pendingPositionContext = null;
        Symbol = symbol;
    }

    /// <summary>
    /// Sends the underlying, or the display symbol when no underlying is given, to the header
    /// stream, and shows the display symbol in the header if it differs.
    /// </summary>
    private void ApplyL1HeaderContext(string displaySymbol, string underlyingSymbol)
    {
        var chainSymbol = string.IsNullOrEmpty(underlyingSymbol) ? displaySymbol : underlyingSymbol;

        if (!string.IsNullOrEmpty(chainSymbol))
            _symbolSubject.OnNext(chainSymbol);

        if (!string.IsNullOrEmpty(displaySymbol) &&
            !string.Equals(HeaderVm.Symbol, displaySymbol, StringComparison.Ordinal))
        {
            HeaderVm.Symbol = displaySymbol;
        }
    }

    /// <summary>
    /// Three outcomes: a chain already loaded only applies a pending position; a request for the
    /// symbol already loading returns the running task; anything else starts a new load.
    /// </summary>
    private Task LoadChainAsync(string symbol)
    {
        symbol = ChainSymbol(symbol);
        if (string.IsNullOrEmpty(symbol))
            return Task.CompletedTask;

        if (Montage.HasLoadedChainFor(symbol))
        {
            _chainLoadTask = ApplyPendingPositionAsync();
            return _chainLoadTask;
        }

        if (string.Equals(_activeLoadSymbol, symbol, StringComparison.OrdinalIgnoreCase) &&
            !_chainLoadTask.IsCompleted)
        {
            return _chainLoadTask;
        }

        _activeLoadSymbol = symbol;
        _chainLoadTask = LoadChainCoreAsync(symbol);
        return _chainLoadTask;
    }

    /// <summary>
    /// Clears the old chain before awaiting, so nothing stale shows while metadata loads; every
    /// later step checks cts and version so a newer load or Dispose wins over this one.
    /// </summary>
    private async Task LoadChainCoreAsync(string symbol)
    {
        symbol = ChainSymbol(symbol);
        var cts = ReplaceLoadCancellation();
        var version = Interlocked.Increment(ref _loadVersion);

        Montage.ShowLoading("Loading option chain…");
        ClearOwnedChain();
        IOptionsMetaData? metaData = null;
        try
        {
            metaData = await _optionMetaDataProvider.LoadForSymbol(symbol).ConfigureAwait(true);

            // A stale result is disposed here because nothing else owns it yet.
            if (cts.IsCancellationRequested || version != _loadVersion)
            {
                metaData?.Dispose();
                return;
            }

            // Null metadata ends the load with a failure status and no metadata on the ticket.
            if (metaData == null)
            {
                if (version == _loadVersion)
                    _pendingPositionContext = null;

                _metaDataDisposable.Disposable = null;
                OrderTicket.SetMetaData(null);
                Montage.ShowReady("Failed to load option chain.");


                return;
            }

            _metaDataDisposable.Disposable = metaData;
            var ownedMetaData = metaData;
            // Clearing the local keeps the catch block from disposing metadata that
            // _metaDataDisposable now owns.
            metaData = null; // ownership transferred

            _isApplyingMetaSymbol = true;
            try
            {
                // The metadata root is preferred over the requested symbol for the header and
                // Symbol.
                var symbolApply = string.IsNullOrEmpty(ownedMetaData.Root) ? symbol : ownedMetaData.Root;
                ApplyL1HeaderContext(symbolApply, ownedMetaData.Underlying);
                if (!string.IsNullOrEmpty(symbolApply) && !string.Equals(Symbol, symbolApply, StringComparison.Ordinal))
                    Symbol = symbolApply;
            }
            finally
            {
                _isApplyingMetaSymbol = false;
            }

            OrderTicket.SetMetaData(ownedMetaData);

            await Montage.ApplyMetaDataAsync(ownedMetaData, cts.Token).ConfigureAwait(true);

            // Checked again because a newer load may have started during the montage await.
            if (version == _loadVersion)
                await ApplyPendingPositionAsync().ConfigureAwait(true);
        }
        catch (Exception ex)
        {
            metaData?.Dispose();

            // Cancellation from a newer load or Dispose also lands here, but then the version has
            // moved on, so the status and chain are left alone.
            if (version == _loadVersion)
                _pendingPositionContext = null;

            Logging.LogException(ex, "Exception loading OptionChain");

            // A stale load leaves the chain and status to the newer load that replaced it.
            if (version == _loadVersion)
            {
                Montage.ShowReady("Failed to load option chain.");
                ClearOwnedChain();
            }
        }
        finally
        {
            // Cleared only if no newer load has claimed _activeLoadSymbol meanwhile.
            if (string.Equals(_activeLoadSymbol, symbol, StringComparison.OrdinalIgnoreCase))
                _activeLoadSymbol = null;

            // Ends a loading state the steps above left open, keeping its current text.
            if (version == _loadVersion && Montage.IsLoading)
                Montage.ShowReady(Montage.StatusText);
        }
    }

    /// <summary>
    /// A leg context is accepted when its leg is an option or multi-leg; a position context when
    /// the position is one or holds such a leg. The matched context must also implement
    /// IInstrumentContext, or the cast throws InvalidCastException.
    /// </summary>
    private static bool TryGetPositionContext(IContext context, out IInstrumentContext instrumentContext)
    {
        switch (context)
        {
            case IPositionLegContext { Leg: { } legCtx } when IsClosingLeg(legCtx):
            case IPositionContext { Position: { } posCtx } when HasClosingLegs(posCtx):
                instrumentContext = (IInstrumentContext)context;
                return true;
            default:
                instrumentContext = null!;
                return false;
        }
    }

    /// <summary>
    /// A stock position with one option leg returns true; a position with null or no legs and a
    /// non-option type returns false.
    /// </summary>
    private static bool HasClosingLegs(IPortfolioPosition position)
    {
        if (position.SecurityType.IsOption() || position.SecurityType.IsMLEG())
            return true;

        var legs = position.Legs;
        if (legs is not { Count: > 0 })
            return false;

        for (var i = 0; i < legs.Count; i++)
        {
            if (IsClosingLeg(legs[i]))
                return true;
        }

        return false;
    }

    private static bool IsClosingLeg(IPortfolioPositionLeg leg) =>
        leg.SecurityType.IsOption() || leg.SecurityType.IsMLEG();
    
    /// <summary>
    /// Null or whitespace gives an empty string; otherwise the result of GetUnderlying, trimmed and
    /// upper-cased, is what every load and comparison in this class uses.
    /// </summary>
    private static string ChainSymbol(string? symbol)
    {
        if (string.IsNullOrWhiteSpace(symbol))
            return string.Empty;

        return OptionsUtils.GetUnderlying(symbol.Trim()).Trim().ToUpperInvariant();
    }

    private async Task ApplyPendingPositionAsync()
    {
        // Both a pending position and ticket metadata are needed; otherwise the position stays
        // pending for a later load.
        if (_pendingPositionContext == null || OrderTicket.Order.OptionsMetaData == null)
            return;

        var pending = _pendingPositionContext;
        // Cleared before the await so a second caller during it finds nothing to apply.
        _pendingPositionContext = null;

        await OrderTicket.LoadPositionContextAsync(pending, _optionMetaDataProvider).ConfigureAwait(true);
        Montage.RevealPositionLegs(OrderTicket.Order.Legs);
    }
    
    private void ClearOwnedChain()
    {
        Montage.Clear();
        OrderTicket.Clear();
        // Disposable.Empty makes _metaDataDisposable dispose the metadata it held.
        _metaDataDisposable.Disposable = Disposable.Empty;
    }

    private CancellationTokenSource ReplaceLoadCancellation()
    {
        // The previous source is cancelled before disposal so its load sees the request; the
        // returned source is the one that load keeps.
        _loadCts?.Cancel();
        _loadCts?.Dispose();
        _loadCts = new CancellationTokenSource();
        return _loadCts;
    }
    

    /// <summary>
    /// The profit analysis window is closed before the order it shows is disposed. A load still
    /// running is cancelled and made stale, so it leaves the disposed montage and ticket alone.
    /// Event unsubscriptions run last, through _disposables.
    /// </summary>
    public void Dispose()
    {
        _profitAnalysisDock.Close(OrderTicket.Order);
        if (_strikeSlidersForm is { IsDisposed: false } sliders)
            sliders.Close();
        
        _loadCts?.Cancel();
        _loadCts?.Dispose();
        // Makes any running load stale, so its version checks skip the montage and ticket about to
        // be disposed.
        Interlocked.Increment(ref _loadVersion);
        // Disposes the held metadata before the montage and ticket themselves are disposed.
        ClearOwnedChain();
        Montage.Dispose();
        OrderTicket.Dispose();
        _disposables.Dispose();
    }
}
