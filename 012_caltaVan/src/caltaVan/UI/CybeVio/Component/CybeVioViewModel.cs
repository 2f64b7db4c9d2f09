/*
 * Backs a WPF chart component for one symbol. The constructor checks its services, subscribes to
 * account changes and to the security token stream, and reads saved preferences into fields or
 * into pending layout strings. InitializeNative then attaches the chart, builds the toolbar helper
 * and live range, and applies the pending layout. Each Reload releases the previous chart-data
 * subscription and starts LoadDataAsync, which loads bars through the live range and resubscribes
 * to orders. Orders from the current account that match the symbol are kept in a locked dictionary
 * and pushed to the chart. SnapshotSettings writes the state back, and Dispose undoes every
 * subscription.
 */
using caltaVan.AlarmManager;
using caltaVan.Core;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.IndicatorManager;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Enums;
using System.Reactive.Concurrency;
using RalvoLio.DataClient.Infrastructure;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;
using BaseClasses;
using BaseUtils;
using CybeVio;
using CybeVio.ChartControl;
using CybeVio.Interfaces;
using CybeVio.WpfControl;
using CybeVio.WinControl;
using Sessions;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using RalvoLio.DataClient.Charts;
using CybeVio.Data;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.SessionManager;


namespace caltaVan.UI.CybeVio.Component
{
    /// <summary>
    /// The CybeVioBars helper reads and changes the period, interval, VWAP and session state
    /// through ICybeVioBarsHost. The chart exists only after InitializeNative, and most members
    /// return early before then.
    /// </summary>
    [ComponentDeclaration("CybeVio WPF",
        typeof(CybeVioView),
        FormType = caltaVan.SettingsUtilityTools.FormTypeEnum.ChartsWpfForm,
        TypeWindows = TypeWindows.ChartsWpf,
        ToolbarKey = "Charts WPF",
        Title = "CybeVio",
        HostType = typeof(CybeVioWpfComponent),
        Aliases = "ChartsWpf",
        DefaultWidth = 916,
        DefaultHeight = 640,
        RibbonGroup = WpfShellRibbonGroup.Symbol)]
    public sealed class CybeVioViewModel : SymbolViewModel, INativeWpfInitializable, ICybeVioBarsHost, ICybeVioPropertiesHost, IComponentSettingsSnapshot, IDisposable
    {
        /// <summary>
        /// Fallback layout used when no saved set exists and the indicator manager holds no General
        /// Preferences set. Its PRICE and Volume bands have SIZE_PCT fractions of about 0.835 and
        /// 0.165, which add up to 1.
        /// </summary>
        private const string DefaultIndicatorSet = "<INDICATOR_SET><BAND NAME=\"PRICE\" SIZE_PCT=\"0.834905660377358\"><INDICATOR OBJECTID=\"00000004-0000-0000-0000-000000000000\" FRIENDLY=\"Previous Close\"><ATTR ATTRID=\"C2C02A40-6FD6-427a-AFE6-7FC33118CE39\" NAME=\"ValuesSet\" VALUE=\"\"/></INDICATOR></BAND><BAND NAME=\"Volume\" SIZE_PCT=\"0.165094339622642\"><INDICATOR OBJECTID=\"00000003-0000-0000-0000-000000000000\" FRIENDLY=\"Volume\"><ATTR ATTRID=\"C2C02A40-6FD6-427a-AFE6-7FC33118CE39\" NAME=\"ValuesSet\" VALUE=\"\"/></INDICATOR></BAND></INDICATOR_SET>";
        /// <summary>
        /// ShowDrawingToolbar starts as true and is copied onto the chart model in
        /// InitializeNative.
        /// </summary>
        private readonly Settings _currentSettings = new Settings(FormTypeEnum.ChartsWpfForm, false) { ShowDrawingToolbar = true };
        private readonly IChartDataProvider _chartDataProvider;
        private readonly IPortfolioAccountProvider _portfolio;
        private readonly ISecurityTokenProvider _securityTokenProvider;
        private readonly IUIThreadScheduler _scheduler;
        /// <summary>
        /// Serializes Reload's unsubscribe-then-start pair only; the awaited load itself runs
        /// outside this lock.
        /// </summary>
        private readonly object _reloadLock = new();
        /// <summary>
        /// Keyed by UserOrderId and holding only orders for the current symbol. Every read and
        /// write happens under _ordersLock, because ApplyOrdersToChart copies the values out under
        /// that lock.
        /// </summary>
        private readonly Dictionary<string, ChartTrade> _orders = new();
        private readonly object _ordersLock = new();
        private IDisposable? _orderSubscription;
        private readonly IndicatorManager.IndicatorManager _indicatorManager;
        private readonly AlarmManager.AlarmManager _alarmManager;
        private readonly IComponentSettings _settings;
        private readonly ISessionManagerService _sessionManagerService;
        private readonly IDisposable _tokenObservable;
        private IDisposable? _sessionTimeSubscription;
        private CybeVioBars? _bars;
        private WpfChart? _chart;
        /// <summary>
        /// The chart starts with five-minute bars unless ApplyFromNode finds saved values.
        /// </summary>
        private Period _chartPeriod = Period.Min;
        private int _interval = 5;
        private VWAPType _vwapType;
        private bool _vwapAll = true;
        /// <summary>
        /// The stored session preference. LoadDataAsync adjusts a local copy per symbol, so that
        /// adjustment never changes this field.
        /// </summary>
        private bool _allSessions = true;
        /// <summary>
        /// Set only when InitializeNative receives a CybeVioView; OnSymbolChanged and
        /// SnapshotSettings do nothing until then.
        /// </summary>
        private bool _native;
        private bool _disposed;
        /// <summary>
        /// These three values are read at construction, applied once to the chart by
        /// ApplyPendingLayoutToChartCore, and then set back to null.
        /// </summary>
        private string? _pendingIndicatorSet;
        private string? _pendingChartAttributes;
        private bool? _pendingShowTrades;
        /// <summary>
        /// Guid.Empty means no chart-data subscription is held.
        /// </summary>
        private Guid _subscriptionId;
        private CybeVioLiveRange? _liveRange;
        /// <summary>
        /// A saved range, where 0 means none. It is cleared after the first load that leaves
        /// subscription data ready.
        /// </summary>
        private int _initialRange;

        public CybeVioViewModel(
            IChartDataProvider chartDataProvider,
            IPortfolioAccountProvider portfolio,
            ISecurityTokenProvider securityTokenProvider,
            IUIThreadScheduler scheduler,
            IndicatorManager.IndicatorManager indicatorManager,
            AlarmManager.AlarmManager alarmManager,
            IComponentSettings settings,
            ISessionManagerService sessionManagerService)
        {
            // A null dependency fails construction at once instead of at first use.
            _chartDataProvider = chartDataProvider ?? throw new ArgumentNullException(nameof(chartDataProvider));
            _portfolio = portfolio ?? throw new ArgumentNullException(nameof(portfolio));
            _securityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException(nameof(securityTokenProvider));
            _scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
            _indicatorManager = indicatorManager ?? throw new ArgumentNullException(nameof(indicatorManager));
            _alarmManager = alarmManager ?? throw new ArgumentNullException(nameof(alarmManager));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _sessionManagerService = sessionManagerService ?? throw new ArgumentNullException(nameof(sessionManagerService));

            // Removed again in Dispose.
            _portfolio.CurrentAccountChanged += OnCurrentAccountChanged;

            // Each token the stream delivers, observed on the UI scheduler, triggers a Reload.
            // Reload returns early while no chart exists.
            _tokenObservable = _securityTokenProvider.SecurityTokenObservable
                .ObserveOn(_scheduler)
                .Subscribe(OnSecurityTokenChange);

            // No view exists yet, so saved layout strings can only be kept as pending values here.
            ApplyFromNode();
        }

        private void OnSecurityTokenChange(RalvoLio.Models.Login.DalmeTixToken token)
        {
            Reload();
        }

        public void InitializeNative(FrameworkElement view)
        {
            // Only a CybeVioView carries the chart. Any other view leaves the model non-native,
            // so symbol changes and snapshots are ignored.
            if (view is not CybeVioView chartView)
                return;

            _chart = chartView.Chart;
            // Default session time until the first throttled update arrives.
            _chart.SessionTimeData = SessionTimeData.Default;
            _native = true;
            // The chart's candle countdown runs on the data server's session time, as in the
            // toolbar's host (CybeVioWpfComponent.SubscribeSessionTime).
            _sessionTimeSubscription = _sessionManagerService.ThrottledSessionTimeObservable
                .ObserveOn(_scheduler)
                .Subscribe(OnSessionTimeUpdate);

            // _bars and _liveRange exist only from here on, which is why other members reach _bars
            // through null-conditional calls.
            _bars = new CybeVioBars(chartView, this);
            _liveRange = new CybeVioLiveRange(_chart.Model);
            _chart.ContextMenuRequested += _bars.OnChartContextMenuRequested;

            // The toolbars must be built before the pending layout is applied, because the layout
            // step calls _bars.AddRemoveVWAPIndicator and SyncRestoredToolbarState.
            _bars.BuildToolbars();
            _bars.HookDrawingToolbarModelEvents();

            if (_chart.Model != null)
            {
                _chart.Model.IsDrawingToolbarOn = _currentSettings.ShowDrawingToolbar;
            }

            ApplyPendingLayoutToChart();
            _bars.HandleButtonHighlight();
            _bars.UpdateChartRelatedToolItems();

            // With no symbol yet, the first load waits for OnSymbolChanged.
            if (!string.IsNullOrWhiteSpace(Symbol))
            {
                Reload();
            }
        }

        private void OnSessionTimeUpdate(SessionTimeData sessionTime)
        {
            // An update queued on the scheduler can arrive after Dispose, so the flag is checked
            // before the chart is touched.
            if (_chart == null || _disposed)
                return;

            _chart.SessionTimeData = sessionTime;
            _chart.Invalidate();
        }

        /// <summary>
        /// Symbol changes before InitializeNative are dropped; InitializeNative loads the current
        /// symbol itself.
        /// </summary>
        public override void OnSymbolChanged(string symbol)
        {
            if (!_native)
                return;

            Reload();
        }

        /// <summary>
        /// Repeated calls return at once. The flag is set first, so callbacks already queued
        /// (session time, order data, a pending load) see it and stop.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;

            if (_chart != null && _bars != null)
                _chart.ContextMenuRequested -= _bars.OnChartContextMenuRequested;

            _bars?.UnhookDrawingToolbarModelEvents();

            _portfolio.CurrentAccountChanged -= OnCurrentAccountChanged;
            UnsubscribeOrderUpdates();
            _tokenObservable.Dispose();
            _sessionTimeSubscription?.Dispose();
            _liveRange?.Dispose();
            // Runs last and releases the most recently stored subscription id, if any.
            UnsubscribeChartData();
        }

        public Settings CurrentSettings => _currentSettings;

        /// <summary>
        /// Returns false without storing the argument; this model's state reaches _settings only
        /// through SnapshotSettings.
        /// </summary>
        public bool SaveSettings(Settings settings)
        {
            return false;
        }

        public void SaveDefaultSettingsForCharts(Settings createFrom, bool saveToFile)
        {
            CybeVioForm.SaveDefaultSettingsForCharts(createFrom);
        }

        /// <summary>
        /// Before InitializeNative nothing is written. Without a chart model, only VWAP, session
        /// filter, bar size and periodicity are written.
        /// </summary>
        public void SnapshotSettings()
        {
            if (!_native)
                return;

            try
            {
                if (_chart?.Model != null)
                {
                    // Each serialization has its own try block. A failure leaves an empty string
                    // for that key while the other keys are still written.
                    var chartAttributes = string.Empty;

                    try
                    {
                        var chartAttributesNode = new XmlPersistFile("ChartAttributes");
                        _chart.Model.Profile.Attributes.SaveAttributes(chartAttributesNode);
                        chartAttributes = chartAttributesNode.SaveToString(false);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }

                    _settings.Set(ChartsWpfPreferencesEnum.ChartAttributes, chartAttributes);

                    var indicatorSet = string.Empty;

                    try
                    {
                        var indNode = new XmlPersistFile(string.Empty);
                        _chart.Model.SaveIndicatorsToNode(indNode);
                        indicatorSet = indNode.SaveToString(false);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }

                    _settings.Set(ChartsWpfPreferencesEnum.IndicatorSet, indicatorSet);
                    // The saved Range comes back through ApplyFromNode as _initialRange.
                    _settings.Set(ChartsWpfPreferencesEnum.Range, _chart.Model.Range);
                }

                _settings.Set(ChartsWpfPreferencesEnum.VWAP, _vwapType);
                _settings.Set(ChartsWpfPreferencesEnum.ChartsFilterAfterHours, _allSessions);
                _settings.Set(ChartsWpfPreferencesEnum.BarSize, _interval);

                // Period and Periodicity map both ways, here and in ApplyFromNode. Daily is saved
                // as Daily and Sec as BySecond, and everything else is saved as ByMinute, so any
                // other period is restored as Min.
                var periodicity = _chartPeriod switch
                {
                    Period.Daily => Periodicity.Daily,
                    Period.Sec => Periodicity.BySecond,
                    _ => Periodicity.ByMinute
                };

                // Stored as an int. For example, Period.Sec is saved as BySecond, and
                // ApplyFromNode maps it back to Sec.
                _settings.Set(ChartsWpfPreferencesEnum.Periodicity, (int)periodicity);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Throws if the helper asks for the chart before InitializeNative.
        /// </summary>
        WpfChart ICybeVioBarsHost.Chart => _chart ?? throw new InvalidOperationException("Chart is not initialized.");
        IndicatorManager.IndicatorManager ICybeVioBarsHost.IndicatorManager => _indicatorManager;
        AlarmManager.AlarmManager ICybeVioBarsHost.AlarmManager => _alarmManager;
        string ICybeVioBarsHost.CurrentSymbol => Symbol;
        /// <summary>
        /// These setters only store values. The chart picks them up on the next Reload, for example
        /// through ReloadChartWithNewSettings.
        /// </summary>
        Period ICybeVioBarsHost.ChartPeriod { get => _chartPeriod; set => _chartPeriod = value; }
        int ICybeVioBarsHost.Interval { get => _interval; set => _interval = value; }
        VWAPType ICybeVioBarsHost.VwapType { get => _vwapType; set => _vwapType = value; }
        /// <summary>
        /// The new value is pushed into the live values set when one exists; otherwise it reaches
        /// the chart through the vwapAll argument of the next load.
        /// </summary>
        bool ICybeVioBarsHost.VWAPAll
        {
            get => _vwapAll;
            set
            {
                _vwapAll = value;
                if (_chart?.Model?.MainSecurity?.ValuesSet != null)
                    _chart.Model.MainSecurity.ValuesSet.VWAPAll = value;
            }
        }

        /// <summary>
        /// Stored only; read by the next LoadDataAsync.
        /// </summary>
        bool ICybeVioBarsHost.AllSessions
        {
            get => _allSessions;
            set => _allSessions = value;
        }

        System.Windows.Forms.IWin32Window? ICybeVioBarsHost.DialogOwner => null;

        bool ICybeVioBarsHost.TryResetChartToDefaults(ChartModel oldModel) => false;

        /// <summary>
        /// Returns early when nothing changed unless forceRefresh is set. From Min/5, a call with
        /// (Min, 5) does nothing, while (Daily, 15) stores interval 0 and reloads. Calling (Daily,
        /// 15) again compares 0 with 15 and reloads once more.
        /// </summary>
        public void ReloadChartWithNewSettings(Period period, int interval, bool forceRefresh = false)
        {
            if (!forceRefresh && _interval == interval && _chartPeriod == period)
                return;

            _chartPeriod = period;
            _interval = period == Period.Daily ? 0 : interval;
            // Updates the toolbar highlight before the reload starts.
            _bars?.HandleButtonHighlight();

            Reload();
        }

        /// <summary>
        /// Each key is read only when present; otherwise its field keeps its default. Everything
        /// runs in one try block, so an exception stops the later keys while values already read
        /// stay.
        /// </summary>
        private void ApplyFromNode()
        {
            try
            {
                if (_settings.HasValue("VWAP"))
                {
                    _vwapType = _settings.ValueOf("VWAP", VWAPType.VWAPNone);
                    // _vwapAll is true only for VWAPAll, for both saved and default types.
                    _vwapAll = _vwapType == VWAPType.VWAPAll;
                }
                else
                {
                    // A new chart takes General Preferences' default VWAP, as the toolbar's host
                    // does (CybeVioWpfComponent.ApplyChartToolbarDefaults).
                    _vwapType = ApplicationUtils.GlobalConfiguration?.DefaultVWAPType ?? VWAPType.VWAPNone;
                    _vwapAll = _vwapType == VWAPType.VWAPAll;
                }

                if (_settings.HasValue("ChartsFilterAfterHours"))
                {
                    _allSessions = _settings.ValueOf("ChartsFilterAfterHours", true);
                }

                // Pending strings are stored even when empty; an empty string then loads an empty
                // node rather than the default set.
                if (_settings.HasValue("IndicatorSet"))
                {
                    _pendingIndicatorSet = _settings.ValueOf("IndicatorSet", string.Empty);
                }

                if (_settings.HasValue("ChartAttributes"))
                {
                    _pendingChartAttributes = _settings.ValueOf("ChartAttributes", string.Empty);
                }

                if (_settings.HasValue("ShowTrades"))
                {
                    _pendingShowTrades = _settings.ValueOf("ShowTrades", false);
                }

                if (_settings.HasValue("BarSize"))
                {
                    _interval = _settings.ValueOf("BarSize", 5);
                }

                if (_settings.HasValue("Periodicity"))
                {
                    var periodicity = (Periodicity)_settings.ValueOf("Periodicity", (int)Periodicity.ByMinute);
                    _chartPeriod = periodicity switch
                    {
                        Periodicity.BySecond => Period.Sec,
                        Periodicity.Daily => Period.Daily,
                        _ => Period.Min
                    };
                }

                // For example, a saved BarSize of 0 with ByMinute becomes 5, while Daily keeps 0.
                if (_interval <= 0 && (_chartPeriod == Period.Min || _chartPeriod == Period.Sec))
                {
                    _interval = 5;
                }

                if (_settings.HasValue("Range"))
                {
                    _initialRange = _settings.ValueOf("Range", 0);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// The core step runs inside the scope returned by SuspendSharedIndicatorSync. That scope
        /// is disposed when this method exits, including on an exception.
        /// </summary>
        private void ApplyPendingLayoutToChart()
        {
            if (_chart?.Model == null)
                return;

            using var suspendScope = _chart.Model.SuspendSharedIndicatorSync();
            ApplyPendingLayoutToChartCore();
        }

        /// <summary>
        /// Reached only through ApplyPendingLayoutToChart, which has already checked that the chart
        /// model exists; hence the null-forgiving operators.
        /// </summary>
        private void ApplyPendingLayoutToChartCore()
        {
            if (_pendingChartAttributes != null)
            {
                LoadChartAttributes(_pendingChartAttributes);
                _pendingChartAttributes = null;
            }

            if (_pendingShowTrades.HasValue)
            {
                // True maps to TicksArrowsAndText and false to NoTrades.
                _chart!.Model.Profile.ShowTrades = _pendingShowTrades.Value
                    ? ShowTradesStyle.TicksArrowsAndText
                    : ShowTradesStyle.NoTrades;
                _pendingShowTrades = null;
            }

            // A saved indicator set is applied once, then cleared and marked as the layout's own
            // set. Without a saved set, General Preferences' default set (when the indicator
            // manager holds it) or else the default price and volume bands are loaded, with the
            // chart's VWAP, as the toolbar's host does, including on any later call.
            if (_pendingIndicatorSet != null)
            {
                LoadIndicatorSet(_pendingIndicatorSet);
                _pendingIndicatorSet = null;
                _chart!.Model.PreserveLayoutIndicatorSet();
            }
            else
            {
                // A set the indicator manager holds under the General Preferences name takes
                // precedence over the built-in constant.
                var defaultIndicatorSet = ApplicationUtils.GlobalConfiguration?.DefaultIndicatorSet;
                LoadIndicatorSet(_indicatorManager.HasSet(defaultIndicatorSet) ? _indicatorManager[defaultIndicatorSet] : DefaultIndicatorSet);
                _bars?.AddRemoveVWAPIndicator();
            }

            _bars?.SyncRestoredToolbarState();
        }

        /// <summary>
        /// An empty string leaves the node empty, so ReadAttributes reads from an empty node.
        /// Errors are logged and not rethrown.
        /// </summary>
        private void LoadChartAttributes(string chartAttributes)
        {
            try
            {
                var node = new XmlPersistFile(string.Empty);

                if (!string.IsNullOrEmpty(chartAttributes))
                {
                    node.LoadFromString(chartAttributes, false, null);
                }

                _chart!.Model.Profile.Attributes.ReadAttributes(node);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Like LoadChartAttributes, an empty string loads an empty node, and failures are only
        /// logged.
        /// </summary>
        private void LoadIndicatorSet(string indicatorSet)
        {
            try
            {
                if (_chart?.Model == null)
                    return;

                var indicatorSetNode = new XmlPersistFile(string.Empty);

                if (!string.IsNullOrEmpty(indicatorSet))
                {
                    indicatorSetNode.LoadFromString(indicatorSet, false, null);
                }

                _chart.Model.LoadIndicatorsFromNode(indicatorSetNode);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Does nothing before InitializeNative or after Dispose. The load is started and not
        /// awaited; LoadDataAsync catches and logs its own exceptions.
        /// </summary>
        private void Reload()
        {
            if (_disposed || _chart?.Model == null)
                return;

            lock (_reloadLock)
            {
                UnsubscribeChartData();
                _ = LoadDataAsync();
            }
        }

        private async Task LoadDataAsync()
        {
            // Reload does not check Symbol, so an empty symbol is caught here, leaving the old
            // subscription released and no new one started.
            if (_chart?.Model == null || string.IsNullOrWhiteSpace(Symbol) || _disposed)
                return;

            // Captured before the await so the ready check after loading reads the model that was
            // loaded.
            var model = _chart.Model;
            var allSessions = _allSessions;
            // Passed as a ref to a local, so the per-symbol adjustment never overwrites
            // _allSessions.
            _bars?.ApplyAllSessionsItemForSymbol(Symbol, ref allSessions);

            try
            {
                // Orders are resubscribed so that nothing from the previous symbol stays on the
                // chart after a symbol change. Once the bars are in, the range is applied (a saved
                // one once) and the chart follows live bars, as in the toolbar's host.
                if (!await _liveRange!.Load(_chartDataProvider, Symbol, _chartPeriod, _interval, _vwapAll, allSessions, _initialRange, () =>
                    {
                        SubscribeOrderUpdates();
                    },
                    // The subscription id is stored as soon as it is known. A Reload that runs
                    // during the await sees the previous id, or none, when it unsubscribes, so only
                    // the latest stored id is released on the next reload or on dispose. Dispose may
                    // run while the subscription is pending; the chart is then no longer touched,
                    // and Load releases the id that Dispose could not.
                    id =>
                    {
                        _subscriptionId = id;
                        return !_disposed;
                    }).ConfigureAwait(true))
                    return;

                // The range step has used a saved range up.
                if (model.IsSubscriptionDataReady)
                    _initialRange = 0;
                // Reached only when Load reports success. The highlight, drawing properties and
                // orders are restored after the bars are in.
                _bars?.HandleButtonHighlight();
                _bars?.RestoreDrawingProperties();
                ApplyOrdersToChart();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// The event may be raised off the UI thread, so the resubscription is scheduled on
        /// _scheduler.
        /// </summary>
        private void OnCurrentAccountChanged(object? sender, EventArgs e)
        {
            Scheduler.Schedule(_scheduler, SubscribeOrderUpdates);
        }

        private void UnsubscribeOrderUpdates()
        {
            _orderSubscription?.Dispose();
            _orderSubscription = null;
        }

        /// <summary>
        /// Clears the dictionary first, so the change set that Connect emits for existing orders
        /// rebuilds it for the current symbol. With no account, the chart's orders are cleared at
        /// once.
        /// </summary>
        private void SubscribeOrderUpdates()
        {
            UnsubscribeOrderUpdates();

            lock (_ordersLock)
            {
                _orders.Clear();
            }

            var account = _portfolio.CurrentAccount;
            if (account is null)
            {
                ApplyOrdersToChart();
                return;
            }

            _orderSubscription = account.AllOrders.Connect()
                .ObserveOn(_scheduler)
                .Subscribe(OnOrderData);
        }

        /// <summary>
        /// Dropped after Dispose or while the chart model is missing; any failure while applying
        /// changes is logged.
        /// </summary>
        private void OnOrderData(DynamicData.IChangeSet<IPortfolioOrder, OrderId> changes)
        {
            if (_chart?.Model == null || _disposed)
                return;

            try
            {
                ApplyOrderChanges(changes);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void ApplyOrderChanges(DynamicData.IChangeSet<IPortfolioOrder, OrderId> changes)
        {
            lock (_ordersLock)
            {
                foreach (var change in changes)
                {
                    var order = change.Current;
                    if (order is null)
                        continue;

                    // Changes for other symbols are skipped, including removals, since those
                    // orders were never stored.
                    if (!OrderMatchesChart(order))
                        continue;

                    switch (change.Reason)
                    {
                        case DynamicData.ChangeReason.Add:
                        case DynamicData.ChangeReason.Update:
                        case DynamicData.ChangeReason.Refresh:
                            // An existing ChartTrade is updated in place instead of replaced.
                            // Change reasons other than the four handled are ignored.
                            if (_orders.TryGetValue(order.UserOrderId, out var existing) && existing is not null)
                                existing.UpdateFromPortfolioOrder(order);
                            else
                                _orders[order.UserOrderId] = new ChartTrade(order);
                            break;

                        case DynamicData.ChangeReason.Remove:
                            _orders.Remove(order.UserOrderId);
                            break;
                    }
                }
            }

            // Pushed to the chart after the lock is released.
            ApplyOrdersToChart();
        }

        /// <summary>
        /// An empty symbol matches nothing. Otherwise either symbol field may match, ignoring case;
        /// a chart on "aapl" matches an order for "AAPL".
        /// </summary>
        private bool OrderMatchesChart(IPortfolioOrder order)
        {
            var symbol = Symbol;
            if (string.IsNullOrEmpty(symbol))
                return false;

            return symbol.Equals(order.Symbol, StringComparison.OrdinalIgnoreCase)
                || symbol.Equals(order.TradedSymbol, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Without a main security, the stored orders stay in the dictionary until a later call
        /// applies them.
        /// </summary>
        private void ApplyOrdersToChart()
        {
            if (_chart?.Model?.MainSecurity == null)
                return;

            List<ChartTrade> orders;
            lock (_ordersLock)
            {
                // A copy is taken so the chart receives a list that later dictionary changes do
                // not alter.
                orders = _orders.Values.ToList();
            }

            _chart.Model.SetOrders(orders);
            _chart.Model.Invalidate();
        }

        /// <summary>
        /// The id is cleared even when Unsubscribe throws. The model is marked not ready so the
        /// ready check after the next load reflects only the new subscription.
        /// </summary>
        private void UnsubscribeChartData()
        {
            if (_subscriptionId == Guid.Empty)
                return;

            try
            {
                _chartDataProvider.Unsubscribe(_subscriptionId);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            _subscriptionId = Guid.Empty;
            if (_chart?.Model != null)
                _chart.Model.IsSubscriptionDataReady = false;
        }
    }
}
