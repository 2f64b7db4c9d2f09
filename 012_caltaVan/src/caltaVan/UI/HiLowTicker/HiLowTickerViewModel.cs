/*
 * Streams high/low alarm records from a research provider into a fixed-size list of rows for the
 * UI, filtered by exchange, alarm type, price, change and volume. The constructor builds an Rx
 * pipeline: items are dropped while paused or when FilterData rejects them, the rest are wrapped
 * as row view models, buffered for RefreshInterval and handed to OnHiLoTickerBatch on the UI
 * scheduler. That method writes the ring with notifications suppressed and arms a single coalesced
 * flush timer. Every filter property setter goes through ApplyFilterMutation, which clears rows on
 * a real change, rebuilds the allowed alarm types, diffs exchange subscriptions against
 * subscribedExchanges and persists the filter. Settings are loaded once during construction with
 * applyingSettings set, so loading does not clear rows or write back, except when a legacy filter
 * is migrated.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DevExpress.Xpf.Core;
using caltaVan.Binding;
using caltaVan.Context;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Columns;
using caltaVan.Core.Settings;
using RalvoLio.DataClient.Connectivity;
using caltaVan.UI.Enums;
using caltaVan.SettingsUtilityTools;
using caltaVan.ViewModels;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Infrastructure;
using RalvoLio.DataClient.Research;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;


namespace caltaVan.UI.HiLowTicker
{
    /// <summary>
    /// The attribute pairs this view model with HiLowTickerView, HiLowTickerComponent as host type
    /// and HiLowTickerSettingsView as settings view, with a default size of 550 by 400 and only the
    /// Minimize and LinkToGroup toolbar buttons.
    /// </summary>
    [ComponentDeclaration("HiLowTickerWPF",
        typeof(HiLowTicker.HiLowTickerView),
        FormType = caltaVan.SettingsUtilityTools.FormTypeEnum.HiLowTickerWPF,
        TypeWindows = TypeWindows.HiLowTickerWPF,
        ToolbarKey = "HiLowTickerWPF",
        Title = "Hi Low Ticker",
        ToolbarButtons = caltaVan.Forms.ToolbarButtons.Minimize | caltaVan.Forms.ToolbarButtons.LinkToGroup,
        DefaultWidth = 550,
        DefaultHeight = 400,
        HostType = typeof(HiLowTicker.HiLowTickerComponent),
        SettingsViewType = typeof(HiLowTicker.HiLowTickerSettingsView),
        RibbonGroup = caltaVan.Core.Component.WpfShellRibbonGroup.General
        )]
    public class HiLowTickerViewModel : ObservableObject, IDisposable,
        IComponentSettingsSnapshot,
        IZoomViewerViewModelProvider,
        IContextHostClient,
        IWpfHostAware
    {
        /// <summary>
        /// Used for three things: its HiLoTickerObservable feeds rows, SendResearchRequest adds or
        /// removes exchanges, and StartStop follows the pause toggle.
        /// </summary>
        private readonly RalvoLio.DataClient.Research.IHiLoProvider provider;
        private readonly IUIThreadScheduler scheduler;
        private readonly CompositeDisposable disposables;
        private readonly IComponentSettings settings;
        /// <summary>
        /// Returned by ApplyColumnSettings during ApplyFromNode and disposed separately in Dispose,
        /// because it is not part of the disposables composite.
        /// </summary>
        private IDisposable columnsDisposable;
        /// <summary>
        /// True only inside ApplyFromNode. It makes ApplyFilterMutation stop after raising
        /// PropertyChanged, so loading settings neither clears rows, resubscribes nor persists.
        /// </summary>
        private bool applyingSettings;
        /// <summary>
        /// Volatile because the stream's Where clause reads it before ObserveOn moves work to the
        /// UI scheduler, so the read may happen off the UI thread, while OnTogglePause writes it
        /// from the command.
        /// </summary>
        private volatile bool isPaused;

        /// <summary>
        /// Capacity of the Items ring. OnHiLoTickerBatch also uses it to cap how many rows one
        /// batch can add.
        /// </summary>
        private static readonly int MaxVisibleItems = BaseUtils.ConfigUtils.GetConfigInteger("HiLowTicker.MaxVisibleItems", 500);

        // Streaming ticks are buffered for this interval before one batch
        // is dispatched to the UI thread.
        private static readonly TimeSpan RefreshInterval = TimeSpan.FromMilliseconds(BaseUtils.ConfigUtils.GetConfigInteger("HiLowTicker.RefreshInterval", 100));

        /// <summary>
        /// Minimum spacing between UI notifications. It is passed to ConfigureUiNotify and is also
        /// added to LastNotifyUtc in ScheduleCoalescedFlush to time the deferred flush.
        /// </summary>
        private static readonly TimeSpan UiNotifyInterval = TimeSpan.FromMilliseconds(BaseUtils.ConfigUtils.GetConfigInteger("HiLowTicker.UiNotifyIntervalMs", 250));

        /// <summary>
        /// Passed with UiNotifyInterval to ConfigureUiNotify on the Items list.
        /// </summary>
        private static readonly int IncrementalNotifyMaxAdds = BaseUtils.ConfigUtils.GetConfigInteger("HiLowTicker.IncrementalNotifyMaxAdds", 32);

        /// <summary>
        /// Initial column set for the ColumnDefinitionProvider. Saved column settings are applied
        /// over it in ApplyFromNode.
        /// </summary>
        private static readonly string[] DefaultDisplayedColumns =
        {
            "Symbol", "Price", "Text", "Time", "Note", "NetChg", "PrcNetChg", "Volume"
        };

        private readonly ColumnDefinitionProvider<HiLoTickerRowViewModel> columnDefinitionProvider =
            new ColumnDefinitionProvider<HiLoTickerRowViewModel>(DefaultDisplayedColumns);

        /// <summary>
        /// The live filter. It starts at defaults, is replaced by persisted or migrated settings in
        /// ApplyFromNode, and is then changed in place by the property setters.
        /// </summary>
        private HiLowTickerFilterSettings filter = HiLowTickerFilterSettings.CreateDefault();
        /// <summary>
        /// Derived from the four DayHigh/DayLow/FiftyTwoWeek flags by RebuildAllowedAlarmTypes.
        /// FilterData consults it unless AllAlarmTypesEnabled is set.
        /// </summary>
        private readonly HashSet<AlarmType> allowedAlarmTypes = new HashSet<AlarmType>();
        /// <summary>
        /// Exchanges this instance has sent a subscribe request for. SubscribeToResearchAlarms
        /// diffs against it so each exchange is requested or released only when its state changes.
        /// </summary>
        private readonly HashSet<string> subscribedExchanges = new HashSet<string>();
        /// <summary>
        /// Fed by OnOpenSymbol and exposed as SymbolContexts. It is disposed with the composite.
        /// </summary>
        private readonly Subject<ISymbolContext> symbolContexts = new Subject<ISymbolContext>();

        // Manual toggle button text — "Pause Updates" or "Resume Updates".
        private string pauseUpdateText = "Pause Updates";
        /// <summary>
        /// Backing field for IsWpfHosted. Its value is only stored and raised here.
        /// </summary>
        private bool isWpfHosted;

        /// <summary>
        /// Option shown in the volume comparison picker. ToString returns Display, so a control
        /// that shows the item as text gets the label rather than the record's default formatting.
        /// </summary>
        public sealed record VolumeComparisonOption(HiLowTickerVolumeComparison Value, string Display)
        {
            public override string ToString() => Display;
        }

        /// <summary>
        /// The fixed three choices for the volume comparison picker. Choosing "Off" maps to None,
        /// which makes FilterData skip the volume check.
        /// </summary>
        public IReadOnlyList<VolumeComparisonOption> VolumeComparisonOptions { get; } = new[]
        {
            new VolumeComparisonOption(HiLowTickerVolumeComparison.None, "Off"),
            new VolumeComparisonOption(HiLowTickerVolumeComparison.GreaterThan, "Greater Than"),
            new VolumeComparisonOption(HiLowTickerVolumeComparison.LessThan, "Less Than"),
        };

        /// <summary>
        /// Construction order matters: the ring and pipeline exist before settings load, so
        /// ApplyFromNode can clear or read Items. A null scheduler is rejected up front because the
        /// pipeline and flush timer both observe on it.
        /// </summary>
        public HiLowTickerViewModel(
            RalvoLio.DataClient.Research.IHiLoProvider provider,
            IMarketDataService marketDataService,
            IUIThreadScheduler scheduler,
            IComponentSettings settings)
        {
            this.provider = provider;
            this.scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
            this.settings = settings;

            // The field initializer for columnDefinitionProvider has already run, so
            // ColumnDefinition is available before ApplyFromNode applies saved column settings to
            // it.
            ColumnDefinition = columnDefinitionProvider.ColumnDefinition;
            OpenSymbolCommand = new RelayCommand<string>(OnOpenSymbol);
            TogglePauseCommand = new RelayCommand(OnTogglePause);
            ZoomViewerViewModel = new ZoomViewerViewModel();

            // Ring sized to MaxVisibleItems. Once it is full, newer rows push out older ones.
            Items = new CircularBindingList<HiLoTickerRowViewModel>(MaxVisibleItems);
            Items.ConfigureUiNotify(UiNotifyInterval, IncrementalNotifyMaxAdds);

            // isPaused and FilterData are checked per item before allocation, so rejected items
            // never become rows. Buffer emits on every RefreshInterval even when nothing arrived,
            // and the Count check drops those empty batches before they reach the UI thread.
            // Errors from the stream are passed to an empty handler, and after an error Rx ends
            // this subscription.
            IDisposable itemsSubscription = provider.HiLoTickerObservable
                .Where(item => !isPaused && FilterData(item))
                .Select(item => new HiLoTickerRowViewModel(item))
                .Buffer(RefreshInterval)
                .Where(batch => batch.Count > 0)
                .ObserveOn(this.scheduler)
                .TimeUiUpdates("hiloticker.batch")
                .Subscribe(OnHiLoTickerBatch, _ => { });

            // coalescedFlush is declared further down, but field initializers run before the
            // constructor body, so it is already non-null when added here. Disposing the composite
            // ends the item stream, the connection-phase subscription, any armed flush timer and
            // the subject.
            disposables = new CompositeDisposable
            {
                symbolContexts,
                itemsSubscription,
                coalescedFlush,
                marketDataService.ConnectionPhaseObservable.Subscribe(OnConnectionPhase),
                ZoomViewerViewModel.HideZoomOnDefaultScale(),
            };

            // ApplyFromNode may replace the filter and subscribe exchanges. The following
            // ApplyFilter covers the case where nothing was persisted, subscribing the default
            // filter's exchanges. When something was loaded, the call sends nothing new, because
            // subscribedExchanges already matches.
            ApplyFromNode();
            ApplyFilter(filter);
        }

        /// <summary>
        /// Bound to the grid. Writes happen only on the UI scheduler, from OnHiLoTickerBatch, the
        /// flush timer or filter changes.
        /// </summary>
        public CircularBindingList<HiLoTickerRowViewModel> Items { get; }

        public ColumnDefinitionViewModel ColumnDefinition { get; }

        public BindingList<Column> Columns => ColumnDefinition.Columns;

        /// <summary>
        /// Emits a SymbolContext each time OnOpenSymbol accepts a symbol.
        /// </summary>
        public IObservable<ISymbolContext> SymbolContexts => symbolContexts;

        public ContextHost ContextHost { get; set; }

        public ZoomViewerViewModel ZoomViewerViewModel { get; }

        public ICommand OpenSymbolCommand { get; }

        public ICommand TogglePauseCommand { get; }

        public string PauseUpdateText
        {
            get => pauseUpdateText;
            set => SetProperty(ref pauseUpdateText, value);
        }

        public bool IsWpfHosted
        {
            get => isWpfHosted;
            set => SetProperty(ref isWpfHosted, value);
        }

        /// <summary>
        /// Each filter-backed property reads straight from the live filter. Its setter goes through
        /// SetFilterBool, SetFilterNullable or an equality check, so assigning the current value
        /// raises nothing and persists nothing.
        /// </summary>
        public bool IncludeNyse
        {
            get => filter.Nyse;
            set => SetFilterBool(nameof(IncludeNyse), () => filter.Nyse, v => filter.Nyse = v, value);
        }

        public bool IncludeAmex
        {
            get => filter.Amex;
            set => SetFilterBool(nameof(IncludeAmex), () => filter.Amex, v => filter.Amex = v, value);
        }

        public bool IncludeNasdaq
        {
            get => filter.Nasdaq;
            set => SetFilterBool(nameof(IncludeNasdaq), () => filter.Nasdaq, v => filter.Nasdaq = v, value);
        }

        public bool IncludeOtc
        {
            get => filter.Otc;
            set => SetFilterBool(nameof(IncludeOtc), () => filter.Otc, v => filter.Otc = v, value);
        }

        public bool IncludeBats
        {
            get => filter.Bats;
            set => SetFilterBool(nameof(IncludeBats), () => filter.Bats, v => filter.Bats = v, value);
        }

        public bool IncludeIse
        {
            get => filter.Ise;
            set => SetFilterBool(nameof(IncludeIse), () => filter.Ise, v => filter.Ise = v, value);
        }

        public bool IncludeDayHigh
        {
            get => filter.DayHigh;
            set => SetFilterBool(nameof(IncludeDayHigh), () => filter.DayHigh, v => filter.DayHigh = v, value);
        }

        public bool IncludeDayLow
        {
            get => filter.DayLow;
            set => SetFilterBool(nameof(IncludeDayLow), () => filter.DayLow, v => filter.DayLow = v, value);
        }

        public bool IncludeFiftyTwoWeekHigh
        {
            get => filter.FiftyTwoWeekHigh;
            set => SetFilterBool(nameof(IncludeFiftyTwoWeekHigh), () => filter.FiftyTwoWeekHigh, v => filter.FiftyTwoWeekHigh = v, value);
        }

        public bool IncludeFiftyTwoWeekLow
        {
            get => filter.FiftyTwoWeekLow;
            set => SetFilterBool(nameof(IncludeFiftyTwoWeekLow), () => filter.FiftyTwoWeekLow, v => filter.FiftyTwoWeekLow = v, value);
        }

        /// <summary>
        /// Price, change and percent-change bounds are nullable. A null bound, or NaN after
        /// NormalizeNullable, means no limit on that side.
        /// </summary>
        public double? MinPrice
        {
            get => filter.MinPrice;
            set => SetFilterNullable(nameof(MinPrice), () => filter.MinPrice, v => filter.MinPrice = v, value);
        }

        public double? MaxPrice
        {
            get => filter.MaxPrice;
            set => SetFilterNullable(nameof(MaxPrice), () => filter.MaxPrice, v => filter.MaxPrice = v, value);
        }

        public double? MinChange
        {
            get => filter.MinChange;
            set => SetFilterNullable(nameof(MinChange), () => filter.MinChange, v => filter.MinChange = v, value);
        }

        public double? MaxChange
        {
            get => filter.MaxChange;
            set => SetFilterNullable(nameof(MaxChange), () => filter.MaxChange, v => filter.MaxChange = v, value);
        }

        public double? MinPctChange
        {
            get => filter.MinPctChange;
            set => SetFilterNullable(nameof(MinPctChange), () => filter.MinPctChange, v => filter.MinPctChange = v, value);
        }

        public double? MaxPctChange
        {
            get => filter.MaxPctChange;
            set => SetFilterNullable(nameof(MaxPctChange), () => filter.MaxPctChange, v => filter.MaxPctChange = v, value);
        }

        /// <summary>
        /// A limit of 0 or less turns the volume check off in FilterData, whatever VolumeComparison
        /// is.
        /// </summary>
        public int VolumeLimit
        {
            get => filter.VolumeLimit;
            set
            {
                if (filter.VolumeLimit == value)
                {
                    return;
                }

                ApplyFilterMutation(() => filter.VolumeLimit = value, nameof(VolumeLimit));
            }
        }

        public HiLowTickerVolumeComparison VolumeComparison
        {
            get => filter.VolumeComparison;
            set
            {
                if (filter.VolumeComparison == value)
                {
                    return;
                }

                ApplyFilterMutation(() => filter.VolumeComparison = value, nameof(VolumeComparison));
            }
        }

        /// <summary>
        /// Wraps the field access in delegates so that the ten boolean properties share the
        /// equality check and the mutation path.
        /// </summary>
        private void SetFilterBool(string propertyName, Func<bool> getter, Action<bool> setter, bool value)
        {
            if (getter() == value)
            {
                return;
            }

            ApplyFilterMutation(() => setter(value), propertyName);
        }

        private void SetFilterNullable(string propertyName, Func<double?> getter, Action<double?> setter, double? value)
        {
            // NaN is stored as null. For example, assigning NaN while the bound is null counts as
            // equal and returns early, so no clear or persist happens.
            double? normalized = NormalizeNullable(value);
            double? current = getter();
            // Two values are equal if both are null, or if both have values that double.Equals
            // considers equal.
            bool equal = current.HasValue == normalized.HasValue &&
                         (!current.HasValue || current.Value.Equals(normalized.Value));
            if (equal)
            {
                return;
            }

            ApplyFilterMutation(() => setter(normalized), propertyName);
        }

        /// <summary>
        /// Turns NaN into null. Other values, including infinities, pass through unchanged.
        /// </summary>
        private static double? NormalizeNullable(double? value)
        {
            if (!value.HasValue || double.IsNaN(value.Value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// This is the one path for interactive filter edits. It mutates, raises the single
        /// property, and unless settings are being loaded, clears the rows, reapplies subscriptions
        /// and persists.
        /// </summary>
        private void ApplyFilterMutation(Action mutate, string propertyName)
        {
            // Snapshot taken before the mutation, so the comparison below can tell whether the
            // filter really changed.
            HiLowTickerFilterSettings previous = filter.Clone();

            mutate();
            OnPropertyChanged(propertyName);

            // During ApplyFromNode the notification still goes out so bindings update, but the
            // rows, subscriptions and stored settings are left for the loader to handle.
            if (applyingSettings)
            {
                return;
            }

            // The current rows were admitted under the old filter, so they are removed. Pending
            // notifications are flushed first and the timer is cancelled, so no deferred flush
            // fires against the emptied list.
            if (!previous.Equals(filter))
            {
                CancelCoalescedFlush();
                Items.FlushPendingNotifications();
                Items.Clear();
            }

            // ApplyFilter reassigns the same instance, then rebuilds allowed alarm types and diffs
            // exchange subscriptions. Only newly selected exchanges get a subscribe request, and
            // deselected ones get a release.
            ApplyFilter(filter);
            PersistFilter();
        }

        /// <summary>
        /// Command handler for a row symbol. Accepted symbols go out two ways: through
        /// SymbolContexts and through the context host.
        /// </summary>
        private void OnOpenSymbol(string symbol)
        {
            // Rejects empty symbols, those starting with "%" or ".", and any of 24 or more
            // characters. Nothing is published for them.
            if (string.IsNullOrEmpty(symbol) || symbol.StartsWith("%") || symbol.StartsWith(".") || symbol.Length >= 24)
            {
                return;
            }

            symbolContexts.OnNext(new SymbolContext(symbol, GroupSymbolChangeStatus.NoChartsRequested, true));
            // Also publish through the context host so the rest of the workspace
            // reacts to the row click.
            ContextHostPublish.PublishSymbol(this, symbol);
        }

        /// <summary>
        /// Pause works at two levels: the pipeline's Where drops items while isPaused is set, and
        /// StartStop passes the new running state to the provider.
        /// </summary>
        private void OnTogglePause()
        {
            isPaused = !isPaused;
            PauseUpdateText = isPaused ? "Resume Updates" : "Pause Updates";
            if (isPaused)
            {
                // Surface any buffered rows before the list freezes and make
                // sure no pending flush runs after pause takes effect.
                CancelCoalescedFlush();
                Items.FlushPendingNotifications();
            }

            provider.StartStop(!isPaused);
        }

        // Holds any in-flight flush timer so rapid batches collapse into one notify.
        private readonly SerialDisposable coalescedFlush = new SerialDisposable();

        /// <summary>
        /// Runs on the UI scheduler with a non-empty batch.
        /// </summary>
        private void OnHiLoTickerBatch(IList<HiLoTickerRowViewModel> batch)
        {
            // Never add more than Capacity items from one batch; older ones
            // would be evicted by AddNewestFirst anyway.
            int take = Math.Min(batch.Count, Items.Capacity);
            // Example: with capacity 500 and a batch of 620, take is 500 and skip is 120. The ring
            // is cleared and only the last 500 items of the batch are added.
            int skip = batch.Count - take;

            // Adds are grouped under one suppression scope. Notifications that pile up inside it
            // are reported by HasPendingNotifications and delivered by a later flush.
            using (Items.SuppressNotifications())
            {
                // A batch that fills the whole ring replaces its content.
                if (take == Items.Capacity)
                {
                    Items.Clear();
                }

                // Rows are added in arrival order, starting after the skipped items.
                for (int i = skip; i < batch.Count; i++)
                {
                    Items.AddNewestFirst(batch[i]);
                }
            }

            // Schedule a flush for notifications still pending after the burst.
            if (Items.HasPendingNotifications)
            {
                ScheduleCoalescedFlush();
            }
        }

        /// <summary>
        /// Arms at most one flush at a time. The slot counts as idle when it holds null or
        /// Disposable.Empty, which is what CancelCoalescedFlush and the timer callback put back.
        /// </summary>
        private void ScheduleCoalescedFlush()
        {
            // An already armed timer is left alone, so a sustained stream
            // cannot keep pushing the flush back.
            if (coalescedFlush.Disposable != null && !ReferenceEquals(coalescedFlush.Disposable, Disposable.Empty))
            {
                return;
            }

            // Example: if the last notify was 100 ms ago and UiNotifyInterval is 250 ms, the due
            // time is 150 ms away. If nothing has been notified yet, LastNotifyUtc is MinValue and
            // the flush is due at once.
            DateTime dueTime = Items.LastNotifyUtc == DateTime.MinValue
                ? DateTime.UtcNow
                : Items.LastNotifyUtc + UiNotifyInterval;
            // A due time already in the past gives a negative wait, which is clamped to zero so
            // the timer fires straight away.
            TimeSpan wait = dueTime - DateTime.UtcNow;
            if (wait < TimeSpan.Zero)
            {
                wait = TimeSpan.Zero;
            }

            // The timer's callback is moved to the UI scheduler, so the flush touches Items on the
            // same thread as the batch handler. Assigning to the SerialDisposable disposes any
            // earlier timer it held.
            coalescedFlush.Disposable = Observable
                .Timer(wait)
                .ObserveOn(scheduler)
                .Subscribe(_ =>
                {
                    // Mark the slot as fired so the next call arms a fresh timer.
                    coalescedFlush.Disposable = Disposable.Empty;
                    Items.FlushPendingNotifications();
                });
        }

        /// <summary>
        /// Putting Disposable.Empty in the slot disposes an armed timer, so its flush never runs,
        /// and leaves the slot idle for the next ScheduleCoalescedFlush.
        /// </summary>
        private void CancelCoalescedFlush()
        {
            coalescedFlush.Disposable = Disposable.Empty;
        }

        /// <summary>
        /// Lighter than ReplaceFilter: it neither clears rows nor raises property changes. It is
        /// used after in-place edits and at the end of construction.
        /// </summary>
        private void ApplyFilter(HiLowTickerFilterSettings value)
        {
            filter = value;
            RebuildAllowedAlarmTypes();
            UpdateSubscription();
        }

        /// <summary>
        /// Used when a whole filter object comes from settings. Rows are cleared only when asked
        /// and only when the new filter differs, and every filter property is raised afterward
        /// because any of them may have changed.
        /// </summary>
        private void ReplaceFilter(HiLowTickerFilterSettings value, bool clearItems)
        {
            if (clearItems && !filter.Equals(value))
            {
                CancelCoalescedFlush();
                Items.FlushPendingNotifications();
                Items.Clear();
            }

            filter = value;
            RebuildAllowedAlarmTypes();
            UpdateSubscription();
            RaiseFilterPropertiesChanged();
        }

        /// <summary>
        /// Raises each filter-backed property so bound controls reread them after the whole filter
        /// object is swapped.
        /// </summary>
        private void RaiseFilterPropertiesChanged()
        {
            OnPropertyChanged(nameof(IncludeNyse));
            OnPropertyChanged(nameof(IncludeAmex));
            OnPropertyChanged(nameof(IncludeNasdaq));
            OnPropertyChanged(nameof(IncludeOtc));
            OnPropertyChanged(nameof(IncludeBats));
            OnPropertyChanged(nameof(IncludeIse));
            OnPropertyChanged(nameof(IncludeDayHigh));
            OnPropertyChanged(nameof(IncludeDayLow));
            OnPropertyChanged(nameof(IncludeFiftyTwoWeekHigh));
            OnPropertyChanged(nameof(IncludeFiftyTwoWeekLow));
            OnPropertyChanged(nameof(MinPrice));
            OnPropertyChanged(nameof(MaxPrice));
            OnPropertyChanged(nameof(MinChange));
            OnPropertyChanged(nameof(MaxChange));
            OnPropertyChanged(nameof(MinPctChange));
            OnPropertyChanged(nameof(MaxPctChange));
            OnPropertyChanged(nameof(VolumeLimit));
            OnPropertyChanged(nameof(VolumeComparison));
        }

        /// <summary>
        /// Only MarketDataReady triggers a resync. Other phases are ignored.
        /// </summary>
        private void OnConnectionPhase(ConnectionPhase status)
        {
            if (status == ConnectionPhase.MarketDataReady)
            {
                ResyncSubscriptions();
            }
        }

        /// <summary>
        /// The exchanges this ticker asked for are let go and the local set is cleared, so
        /// UpdateSubscription sends fresh subscribe requests for the current selection.
        /// </summary>
        private void ResyncSubscriptions()
        {
            // The provider does not resubscribe on reconnect, so this ticker's exchanges
            // are dropped and the current selection is requested again.
            foreach (string exchange in subscribedExchanges.ToArray())
            {
                // Each exchange is released with its own request, from a copy of the set taken
                // before it is cleared.
                provider.SendResearchRequest(new[] { exchange }, false);
            }

            subscribedExchanges.Clear();
            UpdateSubscription();
        }

        /// <summary>
        /// Each call sends requests only for exchanges whose state differs from
        /// subscribedExchanges. If one exchange code appeared in more than one group, whichever of
        /// these calls comes last would decide its state.
        /// </summary>
        private void UpdateSubscription()
        {
            SubscribeToResearchAlarms(HiLowTickerExchangeGroups.Nyse, filter.Nyse);
            SubscribeToResearchAlarms(HiLowTickerExchangeGroups.Amex, filter.Amex);
            SubscribeToResearchAlarms(HiLowTickerExchangeGroups.Nasdaq, filter.Nasdaq);
            SubscribeToResearchAlarms(HiLowTickerExchangeGroups.Otc, filter.Otc);
            SubscribeToResearchAlarms(HiLowTickerExchangeGroups.Bats, filter.Bats);
            SubscribeToResearchAlarms(HiLowTickerExchangeGroups.Ise, filter.Ise);
        }

        /// <summary>
        /// A subscribe or release request goes out one exchange at a time, and the set is updated
        /// right after each one so that it matches what was requested.
        /// </summary>
        private void SubscribeToResearchAlarms(string[] listExchanges, bool add)
        {
            foreach (string ex in listExchanges)
            {
                bool subscribed = subscribedExchanges.Contains(ex);

                if (add && !subscribed)
                {
                    provider.SendResearchRequest(new[] { ex }, true);
                    subscribedExchanges.Add(ex);
                }
                else if (!add && subscribed)
                {
                    provider.SendResearchRequest(new[] { ex }, false);
                    subscribedExchanges.Remove(ex);
                }
            }
        }

        /// <summary>
        /// Clears and rebuilds from the four flags. The high-side flags share PreMarketHigh and
        /// PostMarketHigh, and the low-side flags share PreMarketLow and PostMarketLow, so the set
        /// ignores duplicates.
        /// </summary>
        private void RebuildAllowedAlarmTypes()
        {
            allowedAlarmTypes.Clear();

            if (filter.DayHigh)
            {
                allowedAlarmTypes.Add(AlarmType.DayHigh);
                allowedAlarmTypes.Add(AlarmType.PreMarketHigh);
                allowedAlarmTypes.Add(AlarmType.PostMarketHigh);
            }

            if (filter.DayLow)
            {
                allowedAlarmTypes.Add(AlarmType.DayLow);
                allowedAlarmTypes.Add(AlarmType.PreMarketLow);
                allowedAlarmTypes.Add(AlarmType.PostMarketLow);
            }

            if (filter.FiftyTwoWeekHigh)
            {
                allowedAlarmTypes.Add(AlarmType.YearHigh);
                allowedAlarmTypes.Add(AlarmType.PreMarketHigh);
                allowedAlarmTypes.Add(AlarmType.PostMarketHigh);
            }

            if (filter.FiftyTwoWeekLow)
            {
                allowedAlarmTypes.Add(AlarmType.YearLow);
                allowedAlarmTypes.Add(AlarmType.PreMarketLow);
                allowedAlarmTypes.Add(AlarmType.PostMarketLow);
            }
        }

        /// <summary>
        /// Runs for every streamed item, before it becomes a row. It returns false at the first
        /// range, volume or alarm-type test that fails.
        /// </summary>
        private bool FilterData(RalvoLio.Models.DataClient.Interfaces.IRspResearchOrAlarm item)
        {
            // Equal bounds skip the range entirely. For example, MinPrice and MaxPrice both 5, or
            // both null, apply no price limit. The same rule holds for the change and
            // percent-change bounds below. Values on a bound pass, because only strict comparisons
            // reject.
            if (filter.MaxPrice != filter.MinPrice)
            {
                if (filter.MaxPrice.HasValue && filter.MaxPrice.Value < item.Price)
                {
                    return false;
                }

                if (filter.MinPrice.HasValue && filter.MinPrice.Value > item.Price)
                {
                    return false;
                }
            }

            if (filter.MaxChange != filter.MinChange)
            {
                if (filter.MaxChange.HasValue && filter.MaxChange.Value < item.NetChg)
                {
                    return false;
                }

                if (filter.MinChange.HasValue && filter.MinChange.Value > item.NetChg)
                {
                    return false;
                }
            }

            if (filter.MaxPctChange != filter.MinPctChange)
            {
                if (filter.MaxPctChange.HasValue && filter.MaxPctChange.Value < item.PercNetCh)
                {
                    return false;
                }

                if (filter.MinPctChange.HasValue && filter.MinPctChange.Value > item.PercNetCh)
                {
                    return false;
                }
            }

            // The check runs only with a positive limit and a comparison other than None. With a
            // limit of 1000, a volume of exactly 1000 passes both GreaterThan and LessThan.
            if (filter is { VolumeLimit: > 0, VolumeComparison: not HiLowTickerVolumeComparison.None })
            {
                switch (filter.VolumeComparison)
                {
                    case HiLowTickerVolumeComparison.GreaterThan when item.Volume < filter.VolumeLimit:
                    case HiLowTickerVolumeComparison.LessThan when item.Volume > filter.VolumeLimit:
                        return false;
                }
            }

            // When the filter reports all alarm types enabled, the lookup in allowedAlarmTypes is
            // skipped.
            if (filter.AllAlarmTypesEnabled)
            {
                return true;
            }

            // Items whose Type does not map to a defined AlarmType value are let through, whatever
            // the alarm-type flags say.
            return allowedAlarmTypes.Contains((AlarmType)item.Type) ||
                   !Enum.IsDefined(typeof(AlarmType), (AlarmType)item.Type);
        }

        /// <summary>
        /// Load order: the filter comes first, from the "Filter" setting, else from a legacy
        /// setting, otherwise defaults stay. Then the column settings are loaded. The finally block
        /// resets applyingSettings even if parsing throws, and such an exception still leaves the
        /// constructor.
        /// </summary>
        private void ApplyFromNode()
        {
            applyingSettings = true;
            try
            {
                if (TryLoadFilter(out HiLowTickerFilterSettings persisted))
                {
                    // clearItems is false because nothing has been added to Items yet during
                    // construction.
                    ReplaceFilter(persisted, clearItems: false);
                }
                else if (TryMigrateLegacyFilter(out HiLowTickerFilterSettings legacy))
                {
                    ReplaceFilter(legacy, clearItems: false);
                    // A migrated filter is written under "Filter" at once, so the next load takes
                    // the TryLoadFilter path.
                    PersistFilter();
                }

                IComponentSettings columnsNode = settings.Child("Columns");
                // Each older per-column map is passed with the property name it feeds under the
                // Columns node. These calls run before ApplyColumnSettings, so that node is read
                // only after all three have run.
                ColumnDefinitionProvider<HiLoTickerRowViewModel>.LiftPropertyMap(
                    settings.Find("ColumnsVisibility"), columnsNode, "Visible");
                ColumnDefinitionProvider<HiLoTickerRowViewModel>.LiftPropertyMap(
                    settings.Find("ColumnsWidth"), columnsNode, "Width");
                ColumnDefinitionProvider<HiLoTickerRowViewModel>.LiftPropertyMap(
                    settings.Find("ColumnsOrder"), columnsNode, "Index");

                columnsDisposable = columnDefinitionProvider.ApplyColumnSettings(columnsNode);
            }
            finally
            {
                applyingSettings = false;
            }
        }

        /// <summary>
        /// Returns true when any stored form is found, even if deserialization yields null, in
        /// which case the default stays.
        /// </summary>
        private bool TryLoadFilter(out HiLowTickerFilterSettings value)
        {
            value = HiLowTickerFilterSettings.CreateDefault();

            if (settings.HasValue("Filter"))
            {
                // The stored value may be a typed object, a JObject or a JSON string. Anything
                // else, including a blank string, falls through to reading a child node.
                object raw = settings.ValueOf<object>("Filter", null);
                switch (raw)
                {
                    case HiLowTickerFilterSettings typed:
                        value = typed;
                        return true;
                    case JObject jsonObject:
                        value = jsonObject.ToObject<HiLowTickerFilterSettings>() ?? value;
                        return true;
                    case string json when !string.IsNullOrWhiteSpace(json):
                        // Malformed JSON makes JObject.Parse throw, and the exception passes up
                        // through ApplyFromNode.
                        value = JObject.Parse(json).ToObject<HiLowTickerFilterSettings>() ?? value;
                        return true;
                }
            }

            // A missing node, or one without children, means no filter was stored.
            IComponentSettings filterNode = settings.Find("Filter");
            if (filterNode is null || filterNode.Children.Count == 0)
            {
                return false;
            }

            value = ReadFilterFromNode(filterNode);
            return true;
        }

        /// <summary>
        /// Keys that are missing fall back to a filter that lets everything through: every exchange
        /// and alarm flag true, no bounds, and volume off.
        /// </summary>
        private static HiLowTickerFilterSettings ReadFilterFromNode(IComponentSettings node)
        {
            return new HiLowTickerFilterSettings
            {
                Nyse = node.ValueOf("Nyse", true),
                Amex = node.ValueOf("Amex", true),
                Nasdaq = node.ValueOf("Nasdaq", true),
                Otc = node.ValueOf("Otc", true),
                Bats = node.ValueOf("Bats", true),
                Ise = node.ValueOf("Ise", true),
                DayHigh = node.ValueOf("DayHigh", true),
                DayLow = node.ValueOf("DayLow", true),
                FiftyTwoWeekHigh = node.ValueOf("FiftyTwoWeekHigh", true),
                FiftyTwoWeekLow = node.ValueOf("FiftyTwoWeekLow", true),
                MinPrice = node.ValueOf("MinPrice", (double?)null),
                MaxPrice = node.ValueOf("MaxPrice", (double?)null),
                MinChange = node.ValueOf("MinChange", (double?)null),
                MaxChange = node.ValueOf("MaxChange", (double?)null),
                MinPctChange = node.ValueOf("MinPctChange", (double?)null),
                MaxPctChange = node.ValueOf("MaxPctChange", (double?)null),
                VolumeLimit = node.ValueOf("VolumeLimit", 0),
                VolumeComparison = node.ValueOf("VolumeComparison", HiLowTickerVolumeComparison.None),
            };
        }

        /// <summary>
        /// Tries two older stored types under "HiLowTickerShowConditions", and FromLegacy converts
        /// either one. It returns false and the defaults for any other value, null included.
        /// </summary>
        private bool TryMigrateLegacyFilter(out HiLowTickerFilterSettings value)
        {
            value = HiLowTickerFilterSettings.CreateDefault();

            object legacy = settings.ValueOf<object>("HiLowTickerShowConditions", null);

            if (legacy is caltaVan.SettingsUtilityTools.HiLowTickerShowConditions typed)
            {
                value = HiLowTickerFilterSettings.FromLegacy(typed);
                return true;
            }

            if (legacy is caltaVan.SettingsUtilityTools.HiLowConditions conditions)
            {
                value = HiLowTickerFilterSettings.FromLegacy(conditions);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Stores filter.Clone() under "Filter", which TryLoadFilter later reads back.
        /// </summary>
        private void PersistFilter()
        {
            settings.Set("Filter", filter.Clone());
        }

        /// <summary>
        /// Writes the current filter to settings, exactly as an interactive filter edit does.
        /// </summary>
        public void SnapshotSettings()
        {
            PersistFilter();
        }

        /// <summary>
        /// The exchanges this ticker asked for are let go (another open ticker's stay subscribed)
        /// before the stream and timer subscriptions are disposed.
        /// </summary>
        public void Dispose()
        {
            // The set is iterated directly and cleared after the loop, since this loop does not
            // change it.
            foreach (string ex in subscribedExchanges)
            {
                provider.SendResearchRequest(new[] { ex }, false);
            }

            subscribedExchanges.Clear();
            // The timer is cancelled before the final flush, so no deferred flush can run after
            // the list's last notification.
            CancelCoalescedFlush();
            Items.FlushPendingNotifications();

            // The column settings disposable is kept outside the composite, so it is disposed here
            // first. After that, the composite ends the stream and the remaining subscriptions.
            columnsDisposable?.Dispose();
            disposables.Dispose();
        }
    }
}
