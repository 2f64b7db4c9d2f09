/*
 * Shows short-sale locate state for the symbol in CurrentSymbol and lets the user request locates
 * for it, all through dependency properties bound by the control template. The constructor
 * resolves services from ServicesProvider and attaches Rx subscriptions. Provider changes are
 * rebuilt into view-model collections, pushed through two BehaviorSubjects, and filtered to the
 * current symbol on the UI dispatcher. Changing the symbol or account resubscribes to availability
 * and re-pushes snapshots so the filters apply again. Unloaded tears down every subscription and
 * Loaded rebuilds them. The locate button is disabled on request and re-enabled by notifications,
 * pending-list changes, symbol changes or the cooldown callback.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using BaseUtils;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Mvvm.Native;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.Core.Utils;
using caltaVan.UI.SnackBar;
using RalvoLio.DataClient;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Locator;
using RalvoLio.DataClient.Notifications;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.FixAPI.Enums;
using RalvoLio.Models.Locates.Enums;
using RalvoLio.Models.Threading;

namespace caltaVan.UI.Locates;

/// <summary>
/// Both template parts are optional: OnApplyTemplate looks them up with "as", and every use of
/// _buttonLocate and _popup is null-checked.
/// </summary>
[TemplatePart(Name = PART_ButtonLocate, Type = typeof(Button))]
[TemplatePart(Name = PART_Popup_LR, Type = typeof(Popup))]
public class LocateBar : Control
{
    private readonly ILocateDataProvider _locateProvider;
    private readonly ILocatorRequestProvider _requestService;
    private readonly IPortfolioAccountProvider _portfolioAccountProvider;
    private readonly INotificationService _notificationService;
    private readonly IMarketDataService _marketDataService;
    private readonly IRouteFeatureProvider _routeFeatureProvider;

    /// <summary>
    /// Its change callback, SymbolOnValueChanged, calls ResetLocateSubscription, so setting a
    /// symbol from a binding rewires availability, inventory and pending data.
    /// </summary>
    public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register(
        nameof(CurrentSymbol), typeof(string), typeof(LocateBar), new FrameworkPropertyMetadata(SymbolOnValueChanged));

    public static readonly DependencyProperty SnackPayloadProperty = DependencyProperty.Register(nameof(Payload),
        typeof(SnackPayload), typeof(LocateBar), new FrameworkPropertyMetadata());

    /// <summary>
    /// The default of 100 is the same value OnClickMinButton writes back.
    /// </summary>
    public static readonly DependencyProperty LocateQuantityProperty = DependencyProperty.Register(
        nameof(LocateQuantity), typeof(int), typeof(LocateBar), new FrameworkPropertyMetadata(100));

    /// <summary>
    /// Zero is treated as "no known maximum": OnMaxQtyClick ignores it and GetMaxLocate writes it
    /// after a refresh.
    /// </summary>
    public static readonly DependencyProperty MaxLocatableQtyProperty = DependencyProperty.Register(
        nameof(MaxLocatableQty), typeof(int), typeof(LocateBar), new FrameworkPropertyMetadata(0));

    public static readonly DependencyProperty PendingDataProperty = DependencyProperty.Register(
        nameof(PendingData), typeof(ObservableCollection<PendingLocateViewModel>), typeof(LocateBar),
        new FrameworkPropertyMetadata());

    public static readonly DependencyProperty InventoryProperty = DependencyProperty.Register(nameof(Inventory),
        typeof(ObservableCollection<LocateInventoryItemViewModel>), typeof(LocateBar),
        new FrameworkPropertyMetadata());

    public static readonly DependencyProperty IsEasyToBorrowProperty = DependencyProperty.Register(
        nameof(IsEasyToBorrow), typeof(bool?), typeof(LocateBar), new FrameworkPropertyMetadata(true));

    public static readonly DependencyProperty IsLocateAvailProperty = DependencyProperty.Register(
        nameof(IsLocateAvail), typeof(bool?), typeof(LocateBar), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty IsLocateRequiredProperty = DependencyProperty.Register(
        nameof(IsLocateRequired), typeof(bool?), typeof(LocateBar), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty IsLocatePopupOpenProperty = DependencyProperty.Register(
        nameof(IsLocatePopupOpen), typeof(bool), typeof(LocateBar), new FrameworkPropertyMetadata(false));

    public static readonly DependencyProperty LocateInstrumentProperty = DependencyProperty.Register(
        nameof(LocateInstrument), typeof(LocateQuantityByInstrument), typeof(LocateBar),
        new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty OpenQuickLocateCommandProperty = DependencyProperty.Register(
        nameof(OpenQuickLocateCommand), typeof(ICommand), typeof(LocateBar), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty LocateCommandProperty = DependencyProperty.Register(nameof(LocateCommand),
        typeof(ICommand), typeof(LocateBar), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty MaxQtyClickCommandProperty = DependencyProperty.Register(
        nameof(MaxQtyClickCommand), typeof(ICommand), typeof(LocateBar), new FrameworkPropertyMetadata(null));

    public static readonly DependencyProperty SetMinLocateValueCommandProperty = DependencyProperty.Register(
        nameof(SetMinLocateValueCommand), typeof(ICommand), typeof(LocateBar), new FrameworkPropertyMetadata(null));


    /// <summary>
    /// Every subscription in this class is observed on this scheduler, so handlers can touch
    /// dependency properties and template parts directly.
    /// </summary>
    private readonly caltaVan.Core.Utils.ViewDispatcherRxScheduler _scheduler;
    /// <summary>
    /// Holds the availability subscription for the current symbol; assigning a new one disposes the
    /// previous one, so only one symbol is watched at a time.
    /// </summary>
    private readonly SerialDisposable _locateSubscription = new();
    /// <summary>
    /// Holds the delayed ETB check scheduled by OnRouteProviderUpdated; reassigning it drops a
    /// check that has not run yet.
    /// </summary>
    private readonly SerialDisposable _etbSchedule = new();

    private readonly Dispatcher _dispatcher;
    private CompositeDisposable? _subscriptions;

    /// <summary>
    /// Starting with an empty collection means the subject always has a current value for new
    /// subscribers.
    /// </summary>
    private readonly BehaviorSubject<ObservableCollection<PendingLocateViewModel>>
        _pendingSubject = new(new ObservableCollection<PendingLocateViewModel>());

    private readonly BehaviorSubject<ObservableCollection<LocateInventoryItemViewModel>>
        _inventorySubject = new(new ObservableCollection<LocateInventoryItemViewModel>());

    /// <summary>
    /// Created by EnsureLocateCooldown and recreated after OnUnloaded disposes it; OnLocateCommand
    /// uses it without a null check, so EnsureLocateCooldown must run before any locate request.
    /// </summary>
    private EventCooldown? _locateCooldown;

    private IObservable<ObservableCollection<PendingLocateViewModel>> PendingObservable => _pendingSubject;
    private IObservable<ObservableCollection<LocateInventoryItemViewModel>> InventoryObservable => _inventorySubject;
    /// <summary>
    /// Read once from configuration when the type is initialised; with the default of 3000 the ETB
    /// check runs 3 seconds after the last route update.
    /// </summary>
    private static readonly TimeSpan ETBInitializationDelay = TimeSpan.FromMilliseconds(BaseUtils.ConfigUtils.GetConfigInteger("Etb.Wait.TimeInMs", 3000));
    private const string PART_ButtonLocate = "PART_ButtonLocate"; //(Button)

    private const string PART_Popup_LR = "PART_Popup_LR"; //(Popup)

    private Button? _buttonLocate;

    private Popup? _popup;

    /// <summary>
    /// Subscriptions are attached here, not only in OnLoaded, so data starts flowing before the
    /// control first loads. Loaded then sees live subscriptions and skips the reset.
    /// </summary>
    public LocateBar()
    {
        _dispatcher = ServicesProvider.Services?.GetRequiredService<Dispatcher>();
        DefaultStyleKey = typeof(LocateBar);

        PendingData = new ObservableCollection<PendingLocateViewModel>();

        // Render priority makes queued Rx callbacks run alongside layout and rendering work on the
        // UI dispatcher.
        _scheduler = new ViewDispatcherRxScheduler(_dispatcher, DispatcherPriority.Render);
        _locateProvider = ServicesProvider.Services?.GetRequiredService<ILocateDataProvider>();
        _requestService = ServicesProvider.Services?.GetRequiredService<ILocatorRequestProvider>();
        _portfolioAccountProvider = ServicesProvider.Services?.GetRequiredService<IPortfolioAccountProvider>();
        _notificationService = ServicesProvider.Services?.GetRequiredService<INotificationService>();
        _marketDataService = ServicesProvider.Services?.GetRequiredService<IMarketDataService>();
        _routeFeatureProvider = ServicesProvider.Services?.GetRequiredService<IRouteFeatureProvider>();

        OpenQuickLocateCommand = new RelayCommand(OnOpenQuickLocate);

        LocateCommand = new AsyncRelayCommand(OnLocateCommand);

        MaxQtyClickCommand = new RelayCommand(OnMaxQtyClick);

        SetMinLocateValueCommand = new RelayCommand(OnClickMinButton);
        AttachSubscriptions();

        Unloaded += OnUnloaded;

        Loaded += OnLoaded;

        PreviewMouseDown += OnPreviewMouseDown;
    }

    /// <summary>
    /// The guard makes repeated calls harmless while the current set is live. After OnUnloaded
    /// disposes it, the next call builds a fresh set. The first two subscriptions only react to
    /// provider change sets by rebuilding view models into the subjects. The next two consume those
    /// subjects and filter them to the current symbol. The rest react to account, Locate
    /// notification and route updates.
    /// </summary>
    private void AttachSubscriptions()
    {
        if (_subscriptions is { IsDisposed: false }) return;
        EnsureLocateCooldown();

        // The bar alias only names this instance; every lambda and method group below is bound to
        // it.
        LocateBar bar = this;
        bar._subscriptions = new CompositeDisposable
        {
            _locateProvider?.PendingLocates.Connect()
                .ObserveOn(_scheduler)
                .Subscribe(_ => { bar.PendingLocatesChanged(); }),
            _locateProvider?.LocateInventory.Connect()
                .ObserveOn(_scheduler)
                .Subscribe(_ => bar.InventoryChanged()),
            bar.GetAndObservePendingLocates()
                .ObserveOn(bar._scheduler)
                .Subscribe(bar.OnPendingLocateChanged),
            bar.GetAndObserveInventory()
                .ObserveOn(bar._scheduler)
                .Subscribe(bar.OnInventoryChanged),
            bar._portfolioAccountProvider.ObserveCurrentAccount()
                .ObserveOn(bar._scheduler)
                .Subscribe(bar.OnAccountChanged),
            bar._notificationService?.NotificationsObservable
                .Where(n => n.EventType == EventTypeEnum.Locate)
                .ObserveOn(bar._scheduler)
                .Subscribe(bar.OnNotification),
            bar._routeFeatureProvider?.ToRoutesUpdatedObservable()
                .ObserveOn(bar._scheduler)
                .Subscribe(_ => bar.OnRouteProviderUpdated()),
        };
    }

    /// <summary>
    /// Recreates the cooldown only when it is missing or disposed. A live instance is kept, so its
    /// state survives reattaching.
    /// </summary>
    private void EnsureLocateCooldown()
    {
        if (_locateCooldown is { IsDisposed: false }) return;
        _locateCooldown = new EventCooldown(TimeSpan.FromSeconds(10), OnLocateCooldown);
    }

    /// <summary>
    /// Pending view models own resources such as the timers started in OnLoaded, so they are
    /// disposed before being dropped.
    /// </summary>
    private static void DisposePendingItems(ObservableCollection<PendingLocateViewModel>? items)
    {
        if (items == null) return;
        foreach (PendingLocateViewModel item in items)
            item.Dispose();
    }

    /// <summary>
    /// The cooldown callback may run off the UI thread, so re-enabling the button is marshalled
    /// onto the dispatcher.
    /// </summary>
    private void OnLocateCooldown()
    {
        _dispatcher.InvokeAsync(() =>
        {
            if (_buttonLocate != null) _buttonLocate.IsEnabled = true;
        });
    }

    /// <summary>
    /// For Filled or PartialFilled with Shares 0 or below, the "Sold" text is used. Statuses other
    /// than Filled, PartialFilled and Rejected produce an empty message. The button is re-enabled
    /// and Payload replaced for every locate event, whatever its status.
    /// </summary>
    private void OnNotification(INotificationEvent notificationEvent)
    {
        if (notificationEvent is ILocateEvent locateEvent)
        {
            var message = locateEvent.OrderStatus switch
            {
                FixOrderStatus.Filled => locateEvent.Shares > 0 ? $"Filled {locateEvent.Shares} shares" : $"Sold {locateEvent.Shares} located shares",
                FixOrderStatus.PartialFilled => locateEvent.Shares > 0 ? $"Partial Filled {locateEvent.Shares} shares" : $"Sold {locateEvent.Shares} located shares",
                FixOrderStatus.Rejected => $"Rejected {locateEvent.Symbol} {locateEvent.LocateShares} shares [{locateEvent.NotificationText}]",
                _ => string.Empty
            };

            var isError = locateEvent.OrderStatus == FixOrderStatus.Rejected;

            if (_buttonLocate != null)
                _buttonLocate.IsEnabled = true;

            Payload = new SnackPayload(message, isError, true);
        }
    }

    /// <summary>
    /// Template parts are re-fetched on each template application; until the first one, both fields
    /// stay null.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        _buttonLocate = Template.FindName(PART_ButtonLocate, this) as Button;
        _popup = Template.FindName(PART_Popup_LR, this) as Popup;
    }

    /// <summary>
    /// needsReset is taken before AttachSubscriptions, which would otherwise hide whether the
    /// control was coming back from an unload. Only then are availability and snapshots restored
    /// for an existing symbol.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        var needsReset = _subscriptions is null || _subscriptions.IsDisposed;
        AttachSubscriptions();
        if (needsReset && !StringExtensions.IsNullOrEmpty(CurrentSymbol)) ResetLocateSubscription();

        // Timers were stopped by disposal on unload, so surviving Locate-type entries restart them
        // here.
        if (PendingData is null) return;
        foreach (var locate in PendingData)
        {
            if (locate.Item.Action.ViewType == LocateViewType.Locate) locate.StartTimer();
        }
    }

    /// <summary>
    /// The pending items are disposed and replaced with an empty collection. The serial slots are
    /// cleared and the composite and cooldown disposed. OnLoaded and EnsureLocateCooldown rebuild
    /// them when the control returns.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        DisposePendingItems(PendingData);
        PendingData = new ObservableCollection<PendingLocateViewModel>();
        _etbSchedule.Disposable = Disposable.Empty;
        _locateSubscription.Disposable = Disposable.Empty;
        _subscriptions?.Dispose();
        _locateCooldown?.Dispose();
    }

    /// <summary>
    /// Only while the popup is open, a mouse down whose original source is the internal PopupRoot
    /// type, matched by its full type name, is marked handled so it goes no further.
    /// </summary>
    private void OnPreviewMouseDown(object? sender, MouseButtonEventArgs e)
    {
        if (_popup?.IsOpen != true) return;

        if (e.OriginalSource.GetType().FullName == "System.Windows.Controls.Primitives.PopupRoot")
        {
            e.Handled = true;
        }
    }

    public string CurrentSymbol
    {
        get => (string)GetValue(SymbolProperty);
        set => SetValue(SymbolProperty, value);
    }

    public SnackPayload Payload
    {
        get => (SnackPayload)GetValue(SnackPayloadProperty);
        set => SetValue(SnackPayloadProperty, value);
    }

    public int LocateQuantity
    {
        get => (int)GetValue(LocateQuantityProperty);
        set => SetValue(LocateQuantityProperty, value);
    }

    public int MaxLocatableQty
    {
        get => (int)GetValue(MaxLocatableQtyProperty);
        set => SetValue(MaxLocatableQtyProperty, value);
    }

    public ObservableCollection<PendingLocateViewModel>? PendingData
    {
        get => (ObservableCollection<PendingLocateViewModel>)GetValue(PendingDataProperty);
        set => SetValue(PendingDataProperty, value);
    }

    public ObservableCollection<LocateInventoryItemViewModel> Inventory
    {
        get => (ObservableCollection<LocateInventoryItemViewModel>)GetValue(InventoryProperty);
        set => SetValue(InventoryProperty, value);
    }

    public bool IsEasyToBorrow
    {
        get => (bool)GetValue(IsEasyToBorrowProperty);
        set => SetValue(IsEasyToBorrowProperty, value);
    }

    public bool IsLocateAvail
    {
        get => (bool)GetValue(IsLocateAvailProperty);
        set => SetValue(IsLocateAvailProperty, value);
    }

    public bool IsLocateRequired
    {
        get => (bool)GetValue(IsLocateRequiredProperty);
        set => SetValue(IsLocateRequiredProperty, value);
    }

    public bool IsLocatePopupOpen
    {
        get => (bool)GetValue(IsLocatePopupOpenProperty);
        set => SetValue(IsLocatePopupOpenProperty, value);
    }

    public LocateQuantityByInstrument LocateInstrument
    {
        get => (LocateQuantityByInstrument)GetValue(LocateInstrumentProperty);
        set => SetValue(LocateInstrumentProperty, value);
    }

    public ICommand OpenQuickLocateCommand
    {
        get => (ICommand)GetValue(OpenQuickLocateCommandProperty);
        set => SetValue(OpenQuickLocateCommandProperty, value);
    }

    public ICommand LocateCommand
    {
        get => (ICommand)GetValue(LocateCommandProperty);
        set => SetValue(LocateCommandProperty, value);
    }

    public ICommand MaxQtyClickCommand
    {
        get => (ICommand)GetValue(MaxQtyClickCommandProperty);
        set => SetValue(MaxQtyClickCommandProperty, value);
    }

    public ICommand SetMinLocateValueCommand
    {
        get => (ICommand)GetValue(SetMinLocateValueCommandProperty);
        set => SetValue(SetMinLocateValueCommandProperty, value);
    }

    private void OnClickMinButton()
    {
        LocateQuantity = 100;
    }

    /// <summary>
    /// Toggles the popup and refreshes the maximum without awaiting it; GetMaxLocate catches and
    /// logs its own exceptions.
    /// </summary>
    private void OnOpenQuickLocate()
    {
        IsLocatePopupOpen = !IsLocatePopupOpen;
        GetMaxLocate();
    }

    private void OnMaxQtyClick()
    {
        if (MaxLocatableQty != 0) LocateQuantity = MaxLocatableQty;
    }

    /// <summary>
    /// Three outcomes from the request service. With no value and no refresh, MaxLocatableQty keeps
    /// its old value. A refresh sets it to 0 even if a value came back. Otherwise the value is
    /// used, so (500, false) sets it to 500.
    /// </summary>
    private async Task GetMaxLocate()
    {
        try
        {
            var (maxLocatableShares, refreshed) = await _requestService.RefreshMaxLocatableShares(CurrentSymbol);

            if (!maxLocatableShares.HasValue && !refreshed)
                return;

            if (refreshed)
            {
                MaxLocatableQty = 0;
                return;
            }

            MaxLocatableQty = maxLocatableShares.Value;
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// The button is disabled and the cooldown fed before validation. Each early exit re-enables
    /// the button and cancels the cooldown. On the success path the button stays disabled until a
    /// notification, a pending update without PendingNew items, a symbol change or the cooldown
    /// callback re-enables it.
    /// </summary>
    private async Task OnLocateCommand()
    {
        if (_buttonLocate != null) _buttonLocate.IsEnabled = false;
        _locateCooldown.Accumulate();

        if (StringExtensions.IsNullOrEmpty(CurrentSymbol))
        {
            Payload = new SnackPayload("Symbol must not be empty.", true, true);

            if (_buttonLocate != null)
                _buttonLocate.IsEnabled = true;
            _locateCooldown.Cancel();
            return;
        }

        if (_portfolioAccountProvider.CurrentAccount == null)
        {
            Logging.Log("ERROR", "ShortLocateForm", "SelectedAccount==null", true);

            if (_buttonLocate != null)
                _buttonLocate.IsEnabled = true;
            _locateCooldown.Cancel();
            return;
        }

        try
        {
            // Failures are only logged; the button then waits for the cooldown callback or another
            // of those events to come back.
            await _requestService.AttemptLocate(CurrentSymbol, LocateQuantity);
        }
        catch (Exception ex)
        {
            Logging.LogException(ex);
        }
    }

    /// <summary>
    /// Rebuilds view models for the whole inventory, not just the current symbol;
    /// OnInventoryChanged does the symbol filtering.
    /// </summary>
    private void InventoryChanged()
    {
        _inventorySubject.OnNext(_locateProvider?.LocateInventory.Items.Select(x => new LocateInventoryItemViewModel(x))
            .ToObservableCollection());
    }

    /// <summary>
    /// Only items that pass IsNewLocateType become view models; symbol filtering happens later in
    /// OnPendingLocateChanged.
    /// </summary>
    private void PendingLocatesChanged()
    {
        _pendingSubject.OnNext(_locateProvider.PendingLocates.Items.Where(IsNewLocateType)
            .Select(x => new PendingLocateViewModel(x)).ToObservableCollection());
    }

    /// <summary>
    /// The account value itself is not read; any account switch re-runs the per-symbol reset.
    /// </summary>
    private void OnAccountChanged(IPortfolioAccount account)
    {
        ResetLocateSubscription();
    }

    /// <summary>
    /// A locate is required only when nothing is available and the symbol is not easy to borrow.
    /// For example, Available 0 with IsEasyToBorrow false sets IsLocateAvail false and
    /// IsLocateRequired true.
    /// </summary>
    private void OnLocateAvailabilityChanged(LocateQuantityByInstrument instrument)
    {
        LocateInstrument = instrument;
        IsLocateAvail = (int)instrument.Available > 0;
        IsLocateRequired = !IsLocateAvail && !IsEasyToBorrow;
    }

    private static void SymbolOnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var ctrl = (LocateBar)d;
        ctrl.SymbolChanged();
    }

    /// <summary>
    /// Re-enables the button so a request blocked for the previous symbol does not carry over.
    /// </summary>
    private void SymbolChanged()
    {
        ResetLocateSubscription();
        if (_buttonLocate != null) _buttonLocate.IsEnabled = true;
    }

    /// <summary>
    /// Every incoming collection holds fresh view models. The previous PendingData items are
    /// disposed, and so are incoming items for other symbols. The kept items are ordered by Rank.
    /// The button is re-enabled whenever no item is in PendingNew, before symbol filtering.
    /// </summary>
    private void OnPendingLocateChanged(
        ObservableCollection<PendingLocateViewModel> collection)
    {
        var hasPending = collection.FirstOrDefault(x => x.Item.Status == FixOrderStatus.PendingNew) is not null;
        if (hasPending is false)
            if (_buttonLocate != null)
                _buttonLocate.IsEnabled = true;

        DisposePendingItems(PendingData);
        var allowed = collection
            .Where(x => x.Item.Symbol.Equals(CurrentSymbol))
            .OrderBy(x => x.Rank)
            .ToList();

        foreach (var item in collection)
        {
            if (!allowed.Contains(item))
                item.Dispose();
        }

        // Locate-type entries get their timers started here and again in OnLoaded after a reload.
        PendingData = allowed.ToObservableCollection();

        foreach (var locate in PendingData)
        {
            if (locate.Item.Action.ViewType == LocateViewType.Locate) locate.StartTimer();
        }
    }

    /// <summary>
    /// Inventory is replaced with a new filtered collection each time, so bindings see a new
    /// instance rather than per-item changes.
    /// </summary>
    private void OnInventoryChanged(
        ObservableCollection<LocateInventoryItemViewModel> collection)
    {
        Inventory = collection
            .Where(x => x.Item.Symbol.Equals(CurrentSymbol))
            .ToObservableCollection();
    }

    /// <summary>
    /// Does nothing without a symbol. Otherwise it swaps the availability subscription for the new
    /// symbol and re-pushes fresh inventory and pending snapshots, so the symbol filters apply at
    /// once. It refreshes ETB only while standard quotes are connected.
    /// </summary>
    private void ResetLocateSubscription()
    {
        if (StringExtensions.IsNullOrEmpty(CurrentSymbol)) return;

        _locateSubscription.Disposable = _locateProvider
            ?.ObserveAvailabilityForInstrument(new LocateInstrument(CurrentSymbol))
            .ObserveOn(_scheduler)
            .Subscribe(OnLocateAvailabilityChanged);
        _inventorySubject.OnNext(_locateProvider?.LocateInventory.Items.Select(x => new LocateInventoryItemViewModel(x))
            .ToObservableCollection());
        _pendingSubject.OnNext(_locateProvider?.PendingLocates.Items.Where(IsNewLocateType)
            .Select(x => new PendingLocateViewModel(x))
            .ToObservableCollection());

        if (!_marketDataService.StandardQuotes.Connected) return;

        InitializeEtb();
    }

    /// <summary>
    /// Bursts of route updates are collapsed: each one replaces the scheduled check, so
    /// InitializeEtb runs once, ETBInitializationDelay after the last update.
    /// </summary>
    private void OnRouteProviderUpdated()
    {
        _etbSchedule.Disposable = _scheduler.Schedule<object?>(null, ETBInitializationDelay, (_, _) =>
        {
            InitializeEtb();
            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Treats the symbol as easy to borrow when no provider is resolved, then recomputes the
    /// derived flags with the same rule as OnLocateAvailabilityChanged.
    /// </summary>
    private void InitializeEtb()
    {
        IsEasyToBorrow = _locateProvider?.IsEasyToBorrow(CurrentSymbol) ?? true;
        IsLocateAvail = (int)LocateInstrument.Available > 0;
        IsLocateRequired = !IsLocateAvail && !IsEasyToBorrow;
    }

    /// <summary>
    /// The subscriber first gets this fresh snapshot, then the subject's current value that the
    /// BehaviorSubject replays, then each later push.
    /// </summary>
    private IObservable<ObservableCollection<LocateInventoryItemViewModel>> GetAndObserveInventory()
    {
        return InventoryObservable
            .StartWith(
                _locateProvider
                    ?.LocateInventory.Items.Select(x => new LocateInventoryItemViewModel(x)).ToObservableCollection());
    }

    private IObservable<ObservableCollection<PendingLocateViewModel>> GetAndObservePendingLocates()
    {
        return PendingObservable.StartWith(_locateProvider?.PendingLocates.Items.Where(IsNewLocateType)
            .Select(x => new PendingLocateViewModel(x))
            .ToObservableCollection());
    }

    /// <summary>
    /// Pending items count only while their status is New, PendingNew or Restated; every other
    /// status is left out of the pending list.
    /// </summary>
    private bool IsNewLocateType(LocatePendingItem item)
    {
        return item.Status == FixOrderStatus.New ||
               item.Status == FixOrderStatus.PendingNew ||
               item.Status == FixOrderStatus.Restated;
    }
}
