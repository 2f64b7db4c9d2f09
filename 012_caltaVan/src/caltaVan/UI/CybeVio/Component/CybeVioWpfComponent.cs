/*
 * Hosts a WPF chart in a form-style window, loads bars for the current symbol, and draws that
 * symbol's open positions and working orders over them. The constructor only sets window defaults.
 * OnWpfViewHostInitialized wires the view, the CybeVioBars toolbar helper and the CybeVioLiveRange
 * loader, applies indicator defaults and then any saved layout, subscribes to connection,
 * session-time and account events, and calls Reload. Reload drops the old chart-data and position
 * subscriptions and starts LoadDataAsync, which loads the range and then subscribes positions and
 * orders. Settings can arrive before the view exists, so layout values wait in pending fields
 * until a chart model is present.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using BaseClasses;
using BaseUtils;
using CommunityToolkit.Mvvm.ComponentModel;
using DynamicData;
using Microsoft.Extensions.DependencyInjection;
using caltaVan.AlarmManager;
using caltaVan.Core;
using caltaVan.DataManager;
using caltaVan.Forms;
using caltaVan.IndicatorManager;
using caltaVan.Option;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Enums;
using caltaVan.UI.Main;
using CybeVio;
using CybeVio.ChartControl;
using CybeVio.Data;
using CybeVio.Interfaces;
using CybeVio.WpfControl;
using Sessions;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Charts;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.SessionManager;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;
using WF = System.Windows.Forms;

namespace caltaVan.UI.CybeVio.Component
{
    public class CybeVioWpfComponent : WpfComponent, ICybeVioBarsHost, ICybeVioPropertiesHost
    {
        /// <summary>
        /// Title shown while no symbol is set; UpdateChartFormTitle falls back to it when there is
        /// neither level 1 data nor a symbol.
        /// </summary>
        private const string EnterSymbolHere = "Enter Symbol Here";
        /// <summary>
        /// Built-in indicator layout in the XML form that XmlPersistFile reads.
        /// ApplyChartToolbarDefaults loads it only when no layout set is pending and the configured
        /// default set is blank or not known to the indicator manager.
        /// </summary>
        private const string DefaultIndicatorSet = "<INDICATOR_SET><BAND NAME=\"PRICE\" SIZE_PCT=\"0.834905660377358\"><INDICATOR OBJECTID=\"00000004-0000-0000-0000-000000000000\" FRIENDLY=\"Previous Close\"><ATTR ATTRID=\"C2C02A40-6FD6-427a-AFE6-7FC33118CE39\" NAME=\"ValuesSet\" VALUE=\"\"/></INDICATOR></BAND><BAND NAME=\"Volume\" SIZE_PCT=\"0.165094339622642\"><INDICATOR OBJECTID=\"00000003-0000-0000-0000-000000000000\" FRIENDLY=\"Volume\"><ATTR ATTRID=\"C2C02A40-6FD6-427a-AFE6-7FC33118CE39\" NAME=\"ValuesSet\" VALUE=\"\"/></INDICATOR></BAND></INDICATOR_SET>";

        /// <summary>
        /// Services are resolved once, when the component is constructed, and are held for its
        /// whole life.
        /// </summary>
        private readonly IChartDataProvider _chartDataProvider = ServicesUtils.ServiceForView<IChartDataProvider>();
        private readonly IMarketDataProvider _marketDataProvider = ServicesUtils.ServiceForView<IMarketDataProvider>();
        private readonly IMarketDataService _marketDataService = ServicesUtils.ServiceForView<IMarketDataService>();
        private readonly IPortfolioAccountProvider _portfolioManager = ServicesUtils.ServiceForView<IPortfolioAccountProvider>();
        private readonly ISessionManagerService _sessionManagerService = ServicesUtils.ServiceForView<ISessionManagerService>();
        private readonly IndicatorManager.IndicatorManager _indicatorManager = ServicesUtils.ServiceForView<IndicatorManager.IndicatorManager>();
        private readonly AlarmManager.AlarmManager _alarmManager = ServicesUtils.ServiceForView<AlarmManager.AlarmManager>();
        
        /// <summary>
        /// Serializes the teardown in Reload and the synchronous start of LoadDataAsync. Work after
        /// LoadDataAsync's first await runs outside this lock.
        /// </summary>
        private readonly object _reloadLock = new object();

        /// <summary>
        /// Context of the constructing thread, and it may be null. When it is set, every observable
        /// is moved onto it with ObserveOn. The handlers still check InvokeRequired and marshal
        /// through BeginInvoke as a second guard.
        /// </summary>
        private readonly SynchronizationContext? _uiSyncContext;
        private IDisposable? _positionSubscription;
        private readonly object _positionsLock = new object();
        /// <summary>
        /// Open positions for the current symbol, keyed by UniquePositionId and guarded by
        /// _positionsLock. ApplyPositionsToChart turns this map into the model's Positions list.
        /// </summary>
        private readonly Dictionary<string, IPortfolioPosition> _positions = new Dictionary<string, IPortfolioPosition>();

        private IDisposable? _orderSubscription;
        private readonly object _ordersLock = new object();
        /// <summary>
        /// Orders whose Symbol or TradedSymbol matches the current symbol, keyed by UserOrderId and
        /// guarded by _ordersLock. Existing entries are updated in place instead of being replaced.
        /// </summary>
        private readonly Dictionary<string, ChartTrade> _orders = new Dictionary<string, ChartTrade>();
        private CybeVioView? _chartsView;
        private CybeVioBars? _bars;
        private WpfChart? _chart;
        private ILevel1DataEx? _l1Data;
        private bool _disposed;
        /// <summary>
        /// Set when Reload is asked for while settings are being applied or before a chart model
        /// exists, and only if a symbol is set. OnWpfViewHostInitialized checks it to run the
        /// reload that was deferred.
        /// </summary>
        private bool _pendingReload;
        private IDisposable? _connectionSubscription;
        private IDisposable? _sessionTimeSubscription;
        private Period _chartPeriod = Period.Minute;
        private int _interval = 5;
        private bool AllSessions { get; set; } = true;
        private bool _vwapAll = true;
        /// <summary>
        /// The setter also pushes the value into the main security's values set when one exists.
        /// Otherwise only the field changes, and LoadDataAsync passes it to the range loader on the
        /// next load.
        /// </summary>
        private bool VWAPAll
        {
            get => _vwapAll;
            set
            {
                _vwapAll = value;
                if (_chart?.Model?.MainSecurity?.ValuesSet is { } valuesSet)
                    valuesSet.VWAPAll = value;
            }
        }

        /// <summary>
        /// Chosen VWAP mode, saved and restored as a preference. CybeVioBars reads and writes it
        /// through ICybeVioBarsHost.VwapType.
        /// </summary>
        private VWAPType _vwapType = VWAPType.VWAPNone;
        /// <summary>
        /// The pending fields hold layout values from DoApplyPreferencesSettings until a chart
        /// model exists. ApplyPendingLayoutToChartCore applies each one and sets it back to null,
        /// so it takes effect only once.
        /// </summary>
        private string? _pendingIndicatorSet;
        private string? _pendingChartAttributes;
        private string? _pendingProfileColor;
        private bool? _pendingShowTrades;

        /// <summary>
        /// Guid.Empty means there is no chart-data subscription. The id callback in LoadDataAsync
        /// sets it, and UnsubscribeChartData clears it.
        /// </summary>
        private Guid _subscriptionId = Guid.Empty;
        private CybeVioLiveRange? _liveRange;
        /// <summary>
        /// Range restored from a layout and passed to the first load. Once subscription data is
        /// ready it is reset to 0, so later reloads do not reuse it.
        /// </summary>
        private int _initialRange;
        protected override bool UseZoomViewer => false;

        public CybeVioWpfComponent() : base("CybeVio", SettingsUtilityTools.FormTypeEnum.ChartsWpfForm,
            ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup)
        {
            // Captures the context of the thread that builds the component; this stays null when
            // that thread has none.
            _uiSyncContext = System.Threading.SynchronizationContext.Current ?? SynchronizationContext.Current;
            UseSymbolKeyPressProcessor = true;
            SupportsOptionsSymbols = true;
            DisableUpdateSymbolTitle = true;
            Visible = false;
            Text = EnterSymbolHere;

            ClientSize = new System.Drawing.Size(916, 640);
            WindowLocation = new System.Drawing.Point(40, 40);
            WindowSize = new System.Drawing.Size(916, 640);
            // BaseForm always makes settings; a new chart shows its drawing toolbar.
            CurrentSettings.ShowDrawingToolbar = true;
        }

        /// <summary>
        /// Null until OnWpfViewHostInitialized has found a CybeVioView.
        /// </summary>
        public ChartModel? Model => _chart?.Model;

        public override string GetWindowName()
        {
            return $"Charts WPF - {CurrentSymbol}";
        }

        public override ObservableObject CreateViewModel(IServiceProvider services)
        {
            return services.GetRequiredService<CybeVioViewModel>();
        }

        public override FrameworkElement CreateView(IServiceProvider services)
        {
            return new CybeVioView();
        }

        /// <summary>
        /// Runs once the WPF view exists; every chart-dependent field is set here.
        /// </summary>
        protected override void OnWpfViewHostInitialized()
        {
            base.OnWpfViewHostInitialized();

            // If the view is some other type, nothing is wired and _chart stays null. Every method
            // guarded by _chart? then does nothing.
            if (View is not CybeVioView chartsView)
                return;

            _chartsView = chartsView;
            _chart = chartsView.Chart;
            _bars = new CybeVioBars(chartsView, this);
            // The null-forgiving operator assumes the chart already has a model at this point; the
            // lines below rely on it too.
            _liveRange = new CybeVioLiveRange(_chart.Model!);
            // Default session times until the first throttled update arrives through
            // OnSessionTimeUpdate.
            _chart.SessionTimeData = SessionTimeData.Default;
            _chart.PreviewKeyUp += OnChartPreviewKeyUp;
            _chart.ContextMenuRequested += _bars.OnChartContextMenuRequested;

            _bars.BuildToolbars();
            _bars.HookDrawingToolbarModelEvents();
            _chart.Model!.IsDrawingToolbarOn = CurrentSettings?.ShowDrawingToolbar ?? true;

            // Both loads run inside one suspension scope. The using closes it even if a step
            // throws, although each step also logs its own exceptions.
            using (_chart.Model.SuspendSharedIndicatorSync())
            {
                // Defaults come first and the pending layout second, so a restored profile,
                // attributes and indicator set override the defaults.
                ApplyChartToolbarDefaults();
                ApplyPendingLayoutToChart();
            }

            UpdateChartFormTitle();
            _bars.HandleButtonHighlight();
            _bars.UpdateChartRelatedToolItems();
            SubscribeMarketDataConnection();
            SubscribeSessionTime();
            _portfolioManager.CurrentAccountChanged += OnCurrentAccountChanged;

            // A reload deferred earlier, or a symbol set through settings before the view existed,
            // is carried out now that the model is present.
            if (_pendingReload || !string.IsNullOrWhiteSpace(CurrentSymbol))
            {
                Reload();
            }
        }

        protected override void OnDisposed()
        {
            // Cleanup runs before the base disposal, while the chart and services can still be
            // reached.
            Cleanup();
            base.OnDisposed();
        }

        /// <summary>
        /// Indicator set precedence: a pending layout set wins, then the configured default set if
        /// the manager has it, then the built-in DefaultIndicatorSet. For example, a configured
        /// name that the manager does not know falls through to the built-in set.
        /// </summary>
        private void ApplyChartToolbarDefaults()
        {
            try
            {
                var defaultIndicatorSet = ApplicationUtils.GlobalConfiguration?.DefaultIndicatorSet;
                var hasDefaultIndicatorSet = !string.IsNullOrWhiteSpace(defaultIndicatorSet) &&
                    _indicatorManager.HasSet(defaultIndicatorSet);

                if (_pendingIndicatorSet != null)
                {
                    // A set saved with the layout takes their place; ApplyPendingLayoutToChart loads it.
                }
                else if (hasDefaultIndicatorSet)
                {
                    LoadIndicatorSet(_indicatorManager[defaultIndicatorSet!]);
                }
                else
                {
                    LoadIndicatorSet(DefaultIndicatorSet);
                }

                // A chart restored from a layout keeps the VWAP choice its settings gave before
                // the view existed; a new chart takes the configured default.
                if (!LoadedFromLayout)
                {
                    _vwapType = ApplicationUtils.GlobalConfiguration?.DefaultVWAPType ?? VWAPType.VWAPNone;
                    // Going through the property also updates the values set when a main security
                    // is already loaded.
                    VWAPAll = _vwapType == VWAPType.VWAPAll;
                }
                // The VWAP indicator and its pop-up selection are synchronized with _vwapType
                // whichever branch ran.
                _bars?.AddRemoveVWAPIndicator();
                _bars?.SetSelectedVWAPPopUp();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// An empty string skips LoadFromString, so the model reads its indicators from a blank
        /// node. Errors are logged, not thrown.
        /// </summary>
        private void LoadIndicatorSet(string indicatorSet)
        {
            try
            {
                if (_chart?.Model == null) return;

                using (_chart.Model.SuspendSharedIndicatorSync())
                {
                    XmlPersistNode node = new XmlPersistFile(string.Empty);
                    if (!string.IsNullOrEmpty(indicatorSet))
                        node.LoadFromString(indicatorSet);
                    _chart.Model.LoadIndicatorsFromNode(node);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Returns without reloading when the period and interval are unchanged, unless
        /// forceRefresh is set. Daily charts store interval 0. For example, a call with (Daily, 5)
        /// stores 0; a later (Daily, 0) then returns early, while (Daily, 5) reloads again because
        /// 0 differs from 5.
        /// </summary>
        public void ReloadChartWithNewSettings(Period period, int interval, bool forceRefresh = false)
        {
            if (!forceRefresh && _interval == interval && _chartPeriod == period) return;

            _chartPeriod = period;
            _interval = period == Period.Daily ? 0 : interval;

            _bars?.HandleButtonHighlight();

            Reload();
        }

        /// <summary>
        /// Reloads for the new symbol and reports which chart period this window wants. It always
        /// returns (true, NoChartsRequested) to the caller.
        /// </summary>
        public override (bool, GroupSymbolChangeStatus) OnSymbolChange(string newSymbol, bool causedByGroupChange = false, GroupSymbolChangeStatus status = GroupSymbolChangeStatus.NoChartsRequested)
        {
            base.OnSymbolChange(newSymbol, causedByGroupChange, status);

            // On a group change, the flag for this window's period is added to the status passed
            // in. Seconds charts are included here.
            if (causedByGroupChange)
            {
                status |= _chartPeriod switch
                {
                    Period.Second => GroupSymbolChangeStatus.SecondsChartRequested,
                    Period.Minute => GroupSymbolChangeStatus.MinutesChartRequested,
                    Period.Daily => GroupSymbolChangeStatus.DailyChartRequested,
                    _ => GroupSymbolChangeStatus.NoChartsRequested
                };
            }
            else
            {
                // On a direct change the status is replaced. The switch has no Second case, so a
                // seconds chart announces NoChartsRequested.
                status = _chartPeriod switch
                {
                    Period.Daily => GroupSymbolChangeStatus.DailyChartRequested,
                    Period.Minute => GroupSymbolChangeStatus.MinutesChartRequested,
                    _ => GroupSymbolChangeStatus.NoChartsRequested
                };
                // Assumes the base call has already set CurrentSymbol to the new symbol.
                TriggerOnSymbol(CurrentSymbol!, status);
            }

            Reload();
            return (true, GroupSymbolChangeStatus.NoChartsRequested);
        }
        
        /// <summary>
        /// Only a window with no symbol takes one from its group. It copies the symbol of the first
        /// other window whose group name matches exactly (ordinal comparison) and that has a
        /// symbol.
        /// </summary>
        public override void OnGroupNameChanged(string newGroupName)
        {
            base.OnGroupNameChanged(newGroupName);

            if (string.IsNullOrEmpty(newGroupName) || newGroupName == "x") return;
            if (!string.IsNullOrWhiteSpace(CurrentSymbol)) return;
            // Without a BaseMain main form there are no windows to search.
            if (DataManager.DataManager.MainForm is not BaseMain mainForm) return;

            var symbol = mainForm.GetWindows()
                .Select(w => w.Item2)
                .FirstOrDefault(f => !ReferenceEquals(f, this) &&
                                     string.Equals(f.GroupName, newGroupName, StringComparison.Ordinal) &&
                                     !string.IsNullOrWhiteSpace(f.CurrentSymbol))
                ?.CurrentSymbol;

            if (!string.IsNullOrWhiteSpace(symbol))
                OnSymbolChange(symbol!, causedByGroupChange: true);
        }

        /// <summary>
        /// Chart-data reload entry point, called on symbol, period, connection and settings
        /// changes.
        /// </summary>
        private void Reload()
        {
            if (_disposed)
                return;

            // During settings application, or before the model exists, the reload is only
            // remembered. The title is updated so the symbol and period show before any data
            // arrives.
            if (IsApplyingSettings || _chart?.Model == null)
            {
                _pendingReload = !string.IsNullOrWhiteSpace(CurrentSymbol);
                if (_pendingReload)
                    UpdateChartFormTitle();
                return;
            }

            // Cleared before the work starts, so OnWpfViewHostInitialized does not reload a second
            // time.
            _pendingReload = false;

            lock (_reloadLock)
            {
                // Dropping the position subscription here is undone by the load callback. That
                // callback subscribes again with the new symbol as its filter.
                UnsubscribeChartData();
                UnsubscribePositionUpdates();

                // Level 1 data is fetched again for the new symbol, or set to null when there is
                // none, so the title never shows the old symbol's description.
                _l1Data = string.IsNullOrEmpty(CurrentSymbol)
                    ? null
                    : _marketDataProvider.GetLevel1Data(CurrentSymbol, true);
                // The task is not awaited. LoadDataAsync logs its own exceptions.
                LoadDataAsync();
            }
        }

        /// <summary>
        /// Each Ready phase reloads the chart when a symbol is set, so bars are requested again
        /// after a reconnect. Any earlier subscription is disposed first.
        /// </summary>
        private void SubscribeMarketDataConnection()
        {
            _connectionSubscription?.Dispose();
            var observable = _marketDataService.ConnectionPhaseObservable.Where(conn => conn == ConnectionPhase.Ready);
            if (_uiSyncContext != null) observable = observable.ObserveOn(_uiSyncContext);
            _connectionSubscription = observable.Subscribe(OnConnectedMessage);
        }

        /// <summary>
        /// Replaces any earlier subscription. Updates arrive already throttled by the session
        /// manager.
        /// </summary>
        private void SubscribeSessionTime()
        {
            _sessionTimeSubscription?.Dispose();
            var observable = _sessionManagerService.ThrottledSessionTimeObservable;
            if (_uiSyncContext != null) observable = observable.ObserveOn(_uiSyncContext);
            _sessionTimeSubscription = observable.Subscribe(OnSessionTimeUpdate);
        }

        /// <summary>
        /// Marshals to the UI thread if needed and ignores updates after disposal or before the
        /// chart exists.
        /// </summary>
        private void OnSessionTimeUpdate(SessionTimeData sessionTime)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => OnSessionTimeUpdate(sessionTime));
                return;
            }
            if (_chart == null || _disposed)
                return;

            _chart.SessionTimeData = sessionTime;
            // Redraws the chart so the new session boundaries appear without waiting for new data.
            _chart.Invalidate();
        }

        private void OnConnectedMessage(ConnectionPhase status)
        {
            if (!string.IsNullOrWhiteSpace(CurrentSymbol))
                Reload();
        }

        /// <summary>
        /// Leaves the title alone while this window owns the symbol key-press processor and it
        /// holds typed characters.
        /// </summary>
        private void UpdateChartFormTitle()
        {
            if (IsSymbolKeyPressOwner && SymbolKeyPressesProcessor.Length > 0)
                return;

            string periodString;
            if (_chartPeriod == Period.Daily)
            {
                periodString = "Daily Chart";
            }
            else if (_chartPeriod == Period.Minute)
            {
                periodString = $"{_interval} Minute Chart";
            }
            else if (_chartPeriod == Period.Second)
            {
                periodString = $"{_interval} Second Chart";
            }
            else
            {
                // An unknown period is reset to a 5 minute chart as a side effect of building the
                // title.
                _chartPeriod = Period.Minute;
                _interval = 5;
                periodString = $"{_interval} Minute Chart";
            }

            // A description containing "Symbol Not Found" is treated like missing level 1 data and
            // falls back to the raw symbol. Otherwise, SymbolForTitle "ABC" with description "Foo"
            // on a 5 minute chart gives "ABC : Foo (5 Minute Chart)".
            if (_l1Data != null && !(_l1Data.Description?.Contains("Symbol Not Found") ?? false))
            {
                var symbolDesc = !string.IsNullOrEmpty(_l1Data.Description) ? $": {_l1Data.Description}" : string.Empty;
                Text = $"{_l1Data.SymbolForTitle} {symbolDesc} ({periodString})";
            }
            else if (!string.IsNullOrWhiteSpace(CurrentSymbol))
            {
                Text = $"{CurrentSymbol} ({periodString})";
            }
            else
            {
                Text = EnterSymbolHere;
            }
        }

        /// <summary>
        /// Loads the visible range, then subscribes positions and orders and lays them over the
        /// bars. Without a model, a symbol, or after disposal, it only refreshes the title.
        /// </summary>
        private async Task LoadDataAsync()
        {
            if (_chart?.Model == null || string.IsNullOrWhiteSpace(CurrentSymbol) || _disposed)
            {
                UpdateChartFormTitle();
                return;
            }

            // Runs again on the UI thread; the task created by that call is discarded.
            if (InvokeRequired)
            {
                BeginInvoke(() => LoadDataAsync());
                return;
            }

            var model = _chart.Model;
            // A local copy, so the per-symbol adjustment made through ref does not change the
            // saved AllSessions preference.
            var allSessions = AllSessions;
            _bars?.ApplyAllSessionsItemForSymbol(CurrentSymbol, ref allSessions);
            UpdateChartFormTitle();

            try
            {
                // Load returning false ends the method here. The first callback subscribes
                // positions and orders. The second stores the subscription id, and returns false
                // if the window was disposed in the meantime.
                if (!await _liveRange!.Load(_chartDataProvider, CurrentSymbol, _chartPeriod, _interval, VWAPAll, allSessions, _initialRange, () =>
                    {
                        SubscribePositionUpdates();
                        SubscribeOrderUpdates();
                    },
                    // The window may have closed while the subscription was awaited; nothing is
                    // touched on a disposed chart, and Load releases the subscription.
                    id =>
                    {
                        _subscriptionId = id;
                        return !_disposed;
                    }).ConfigureAwait(true))
                    return;

                // The range step has used a saved range up.
                if (model.IsSubscriptionDataReady)
                    _initialRange = 0;
                // Fetched again after the load, so the title can show the description once it is
                // known.
                _l1Data = _marketDataProvider.GetLevel1Data(CurrentSymbol, true);

                UpdateChartFormTitle();

                _bars?.HandleButtonHighlight();
                _bars?.RestoreDrawingProperties();
                // Positions and orders are redrawn from the account's current items and from the
                // order map now that a main security exists. ApplyOrdersToChart does nothing
                // before that point.
                ApplyOpenPositionsFromCache();
                ApplyOrdersToChart();
                _chart.EnsureCrosshairAfterDataReady();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Forwards WPF key-ups to the WinForms OnKeyUp, so the form's keyboard handling also works
        /// inside the chart.
        /// </summary>
        private void OnChartPreviewKeyUp(object sender, KeyEventArgs e)
        {
            var keys = ToWinFormsKeys(e);
            OnKeyUp(new WF.KeyEventArgs(keys));
        }

        /// <summary>
        /// While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
        /// SystemKey is used when it is set. The modifiers are read when the event is handled. For
        /// example, Ctrl+Shift+A gives Keys.A | Control | Shift.
        /// </summary>
        private static WF.Keys ToWinFormsKeys(KeyEventArgs e)
        {
            var key = e.SystemKey != Key.None ? e.SystemKey : e.Key;
            var keys = (WF.Keys)System.Windows.Input.KeyInterop.VirtualKeyFromKey(key);
            var modifiers = Keyboard.Modifiers;

            if ((modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control) keys |= WF.Keys.Control;
            if ((modifiers & System.Windows.Input.ModifierKeys.Alt) == System.Windows.Input.ModifierKeys.Alt) keys |= WF.Keys.Alt;
            if ((modifiers & System.Windows.Input.ModifierKeys.Shift) == System.Windows.Input.ModifierKeys.Shift) keys |= WF.Keys.Shift;

            return keys;
        }

        /// <summary>
        /// Does nothing when there is no subscription. An Unsubscribe error is logged, and the id
        /// is still cleared.
        /// </summary>
        private void UnsubscribeChartData()
        {
            if (_subscriptionId == Guid.Empty) return;
            try
            {
                _chartDataProvider.Unsubscribe(_subscriptionId);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
            
            _subscriptionId = Guid.Empty;
            // Clearing the ready flag means the IsSubscriptionDataReady check in LoadDataAsync
            // describes the next subscription, not the old one.
            if (_chart?.Model != null)
                _chart.Model.IsSubscriptionDataReady = false;
        }

        /// <summary>
        /// Runs once. _disposed is set first, so the LoadDataAsync id callback, Reload and
        /// OnSessionTimeUpdate stop touching the chart while the teardown is under way.
        /// </summary>
        private void Cleanup()
        {
            if (_disposed)
                return;

            _disposed = true;

            _connectionSubscription?.Dispose();
            _connectionSubscription = null;
            _sessionTimeSubscription?.Dispose();
            _sessionTimeSubscription = null;

            if (_chart != null)
            {
                _chart.PreviewKeyUp -= OnChartPreviewKeyUp;
                if (_bars != null)
                    _chart.ContextMenuRequested -= _bars.OnChartContextMenuRequested;
            }

            _bars?.UnhookDrawingToolbarModelEvents();
            _liveRange?.Dispose();
            UnsubscribeChartData();
            UnsubscribePositionUpdates();
            UnsubscribeOrderUpdates();
            _portfolioManager.CurrentAccountChanged -= OnCurrentAccountChanged;
            // The model is disposed last, after everything that could still read or update it has
            // been released.
            _chart?.Model?.Dispose();
        }

        /// <summary>
        /// The position and order subscriptions move to the new account. Each subscribe method
        /// clears its map first, so nothing from the old account is left.
        /// </summary>
        private void OnCurrentAccountChanged(object? sender, EventArgs e)
        {
            UnsubscribePositionUpdates();
            SubscribePositionUpdates();
            UnsubscribeOrderUpdates();
            SubscribeOrderUpdates();
        }

        private void UnsubscribePositionUpdates()
        {
            _positionSubscription?.Dispose();
            _positionSubscription = null;
        }

        /// <summary>
        /// Marshals to the UI thread, clears the position map, and subscribes to the current
        /// account's open positions for the symbol. With no account, the chart's positions are
        /// cleared.
        /// </summary>
        private void SubscribePositionUpdates()
        {
            if (InvokeRequired)
            {
                BeginInvoke(SubscribePositionUpdates);
                return;
            }

            UnsubscribePositionUpdates();

            lock (_positionsLock)
            {
                _positions.Clear();
            }

            var account = _portfolioManager.CurrentAccount;

            if (account == null)
            {
                ApplyPositionsToChart();
                return;
            }

            // The symbol is captured once, so the filter keeps the symbol that was current at
            // subscription time. A symbol change needs a new subscription, which the load callback
            // in LoadDataAsync provides.
            var symbol = CurrentSymbol;
            var observable = account.FlatAggregatedPositions
                .Connect(position => position.IsOpen()
                    && !string.IsNullOrEmpty(symbol)
                    && position.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase),
                true);
            if (_uiSyncContext != null)
                observable = observable.ObserveOn(_uiSyncContext);
            _positionSubscription = observable.Subscribe(OnPositionData);
            // Fills the map from the account's current items right away, instead of waiting for
            // the first change set.
            ApplyOpenPositionsFromCache();
        }

        /// <summary>
        /// Rebuilds the map from a full scan of the account's open positions for the symbol,
        /// matched without regard to case. With no account or no symbol, the chart is cleared.
        /// </summary>
        private void ApplyOpenPositionsFromCache()
        {
            var account = _portfolioManager.CurrentAccount;

            if (account == null || string.IsNullOrEmpty(CurrentSymbol))
            {
                ApplyPositionsToChart();
                return;
            }

            var symbol = CurrentSymbol;
            lock (_positionsLock)
            {
                _positions.Clear();
                foreach (var position in account.FlatAggregatedPositions.Items)
                {
                    if (position.IsOpen() && position.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase))
                    {
                        _positions[position.UniquePositionId] = position;
                    }
                }
            }

            ApplyPositionsToChart();
        }

        /// <summary>
        /// Applies add, update and refresh changes by UniquePositionId and drops removed positions.
        /// Other change reasons are ignored.
        /// </summary>
        private void OnPositionData(IChangeSet<IPortfolioPosition, string> changes)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => OnPositionData(changes));
                return;
            }

            if (_chart?.Model == null)
                return;

            lock (_positionsLock)
            {
                foreach (var change in changes)
                {
                    var position = change.Current;
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                        case ChangeReason.Refresh:
                            if (position != null)
                                _positions[position.UniquePositionId] = position;
                            break;

                        case ChangeReason.Remove:
                            // A remove without a current item clears the whole map instead of one
                            // entry.
                            if (position == null)
                                _positions.Clear();
                            else
                                _positions.Remove(position.UniquePositionId);
                            break;
                    }
                }
            }

            ApplyPositionsToChart();
        }

        /// <summary>
        /// An empty map sets Positions to null instead of an empty list. The average price is
        /// written only when it differs, so an unchanged value triggers no extra invalidation
        /// through UpdatePositionAvgPrice.
        /// </summary>
        private void ApplyPositionsToChart()
        {
            if (_chart?.Model == null)
                return;

            lock (_positionsLock)
            {
                _chart.Model.Positions = _positions.Count == 0
                    ? null
                    : _positions.Values
                        .Select(pos => (IPositionOnChart)new ChartPosition
                        {
                            AveragePrice = (double)pos.PriceAvg,
                            Quantity = pos.Shares,
                            Overnight = pos.IsOvernight()
                        })
                        .ToList();
            }

            var valuesSet = _chart.Model.MainSecurity?.ValuesSet;
            if (valuesSet != null)
            {
                var avgPrice = (double)CurrentPositionAverage();
                if (valuesSet.PositionAvgPrice != avgPrice)
                    valuesSet.UpdatePositionAvgPrice(avgPrice, performInvalidation: true);
            }

            _chart.Invalidate();
        }

        private void UnsubscribeOrderUpdates()
        {
            _orderSubscription?.Dispose();
            _orderSubscription = null;
        }

        /// <summary>
        /// A null filter subscribes to every order of the account. Symbol matching happens later,
        /// in ApplyOrderSnapshot. Unlike positions, the map is not pre-filled here; orders arrive
        /// only through change sets.
        /// </summary>
        private void SubscribeOrderUpdates()
        {
            if (InvokeRequired)
            {
                BeginInvoke(SubscribeOrderUpdates);
                return;
            }

            UnsubscribeOrderUpdates();

            lock (_ordersLock)
            {
                _orders.Clear();
            }

            var account = _portfolioManager.CurrentAccount;
            if (account == null)
            {
                ApplyOrdersToChart();
                return;
            }

            var observable = account.AllOrders.Connect(null, true);
            if (_uiSyncContext != null)
                observable = observable.ObserveOn(_uiSyncContext);
            _orderSubscription = observable.Subscribe(OnOrderData);
        }

        /// <summary>
        /// Exceptions are logged here instead of being thrown back into the observable pipeline.
        /// </summary>
        private void OnOrderData(IChangeSet<IPortfolioOrder, OrderId> changes)
        {
            if (InvokeRequired)
            {
                BeginInvoke(() => OnOrderData(changes));
                return;
            }

            if (_chart?.Model == null)
                return;

            try
            {
                ApplyOrderSnapshot(changes);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// An existing ChartTrade is updated in place, so the chart keeps the same object for a
        /// given UserOrderId. Orders for other symbols, including their removals, are skipped.
        /// </summary>
        private void ApplyOrderSnapshot(IChangeSet<IPortfolioOrder, OrderId> changes)
        {
            lock (_ordersLock)
            {
                foreach (var change in changes)
                {
                    var order = change.Current;
                    if (order == null || !OrderMatchesChart(order))
                        continue;

                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                        case ChangeReason.Refresh:
                            if (_orders.TryGetValue(order.UserOrderId, out var existing) && existing != null)
                                existing.UpdateFromPortfolioOrder(order);
                            else
                                _orders[order.UserOrderId] = new ChartTrade(order);
                            break;
                        case ChangeReason.Remove:
                            _orders.Remove(order.UserOrderId);
                            break;
                    }
                }
            }

            ApplyOrdersToChart();
        }

        /// <summary>
        /// An order matches on either its Symbol or its TradedSymbol, without regard to case. For
        /// example, a chart on "abc" matches an order whose Symbol is "ABC". With no symbol,
        /// nothing matches.
        /// </summary>
        private bool OrderMatchesChart(IPortfolioOrder order)
        {
            var symbol = CurrentSymbol;
            if (string.IsNullOrEmpty(symbol))
                return false;

            return symbol.Equals(order.Symbol, StringComparison.OrdinalIgnoreCase) ||
                   symbol.Equals(order.TradedSymbol, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The list is copied under the lock and handed to the model outside it, so the model is
        /// never called while _ordersLock is held.
        /// </summary>
        private void ApplyOrdersToChart()
        {
            if (_chart?.Model?.MainSecurity == null)
                return;

            List<ChartTrade> ordersSnapshot;
            lock (_ordersLock)
            {
                ordersSnapshot = _orders.Values.ToList();
            }

            _chart.Model.SetOrders(ordersSnapshot);
            _chart.Model.Invalidate();
        }

        /// <summary>
        /// Gives CybeVioBars access to the chart, managers and chart state. Reading Chart before
        /// the view is initialized throws.
        /// </summary>
        WpfChart ICybeVioBarsHost.Chart => _chart ?? throw new InvalidOperationException("Chart is not initialized.");
        IndicatorManager.IndicatorManager ICybeVioBarsHost.IndicatorManager => _indicatorManager;
        AlarmManager.AlarmManager ICybeVioBarsHost.AlarmManager => _alarmManager;
        /// <summary>
        /// Setting these only changes the stored value; nothing here reloads the chart.
        /// </summary>
        Period ICybeVioBarsHost.ChartPeriod { get => _chartPeriod; set => _chartPeriod = value; }
        int ICybeVioBarsHost.Interval { get => _interval; set => _interval = value; }
        VWAPType ICybeVioBarsHost.VwapType { get => _vwapType; set => _vwapType = value; }
        bool ICybeVioBarsHost.VWAPAll { get => VWAPAll; set => VWAPAll = value; }
        bool ICybeVioBarsHost.AllSessions { get => AllSessions; set => AllSessions = value; }
        WF.IWin32Window ICybeVioBarsHost.DialogOwner => this;

        /// <summary>
        /// The bottom-axis range is captured before the new window opens. A new chart window is
        /// then opened on the same symbol, placed, sized and grouped like this one, given the old
        /// period and interval, and scrolled to that axis range. This window then closes.
        /// </summary>
        bool ICybeVioBarsHost.TryResetChartToDefaults(ChartModel oldModel)
        {
            var (axisMin, axisMax) = (oldModel.BottomAxis.AxisMinValue, oldModel.BottomAxis.AxisMaxValue);

            var resetForm = DataManager.DataManager.MainForm.OpenNewWindow(
                TypeWindows.ChartsWpf,
                CurrentSymbol,
                new OptionInfo { IgnoreRangeEndDifference = true });

            if (resetForm is CybeVioWpfComponent resetComponent)
            {
                resetComponent.Location = Location;
                resetComponent.Size = Size;
                resetComponent.SetLinkedGroup(GroupName, CurrentSymbol);
                // forceRefresh makes the reload happen even when the new window's period and
                // interval already match.
                resetComponent.ReloadChartWithNewSettings(oldModel.Period, oldModel.Interval, forceRefresh: true);

                if (resetComponent.Model?.BottomAxis != null)
                    resetComponent.Model.DoSetMinMax(axisMin, axisMax);

                Close();
                Dispose();
                return true;
            }

            // If the new window is not a CybeVioWpfComponent, it is closed and this chart stays as
            // it is.
            resetForm?.Close();
            resetForm?.Dispose();
            return false;
        }

        public void SaveDefaultSettingsForCharts(Settings createFrom, bool saveToFile)
        {
            // The defaults are always saved. Writing the whole layout to layout.tlay in the user
            // files folder happens only when saveToFile is set and there is a parent form.
            CybeVioForm.SaveDefaultSettingsForCharts(createFrom);

            if (saveToFile)
            {
                MyParentForm?.SaveSettingsForAllWindowsToFile(Path.Combine(Global.ApplicationUserFiles, "layout.tlay"), LayoutVersion.Current);
            }
        }

        protected override bool ApplySettingsInternal(Settings settings)
        {
            // The drawing toolbar follows the settings once a model exists. Before that,
            // OnWpfViewHostInitialized takes the flag from CurrentSettings.
            if (_chart?.Model != null)
                _chart.Model.IsDrawingToolbarOn = settings.ShowDrawingToolbar;

            return base.ApplySettingsInternal(settings);
        }

        protected override void OnAfterApplyingSettings()
        {
            // Layout values parked while settings were applied are put on the chart first, so the
            // reload uses the restored profile and indicators.
            ApplyPendingLayoutToChart();
            Reload();
        }

        /// <summary>
        /// Restores preferences into fields, because the view may not exist yet. Any exception is
        /// logged, and the method returns false without calling the base.
        /// </summary>
        protected override bool DoApplyPreferencesSettings(Settings settings)
        {
            try
            {
                settings.HandlePreference<ChartsWpfPreferencesEnum, string>(ChartsWpfPreferencesEnum.ProfileColor,
                    colorName => _pendingProfileColor = colorName);

                settings.HandlePreference<ChartsWpfPreferencesEnum, VWAPType>(ChartsWpfPreferencesEnum.VWAP,
                    vwap =>
                    {
                        _vwapType = vwap;
                        VWAPAll = vwap == VWAPType.VWAPAll;
                    });

                settings.HandlePreference<ChartsWpfPreferencesEnum, bool>(ChartsWpfPreferencesEnum.ChartsFilterAfterHours,
                    allSessions => AllSessions = allSessions);

                settings.HandlePreference<ChartsWpfPreferencesEnum, string>(ChartsWpfPreferencesEnum.IndicatorSet,
                    indicatorSet => _pendingIndicatorSet = indicatorSet);

                settings.HandlePreference<ChartsWpfPreferencesEnum, string>(ChartsWpfPreferencesEnum.ChartAttributes,
                    chartAttributes => _pendingChartAttributes = chartAttributes);

                settings.HandlePreference<ChartsWpfPreferencesEnum, bool>(ChartsWpfPreferencesEnum.ShowTrades,
                    showTrades => _pendingShowTrades = showTrades);

                // The bar size is read before the fallback below, so a value of 0 or less can
                // still be corrected there.
                settings.HandlePreference<ChartsWpfPreferencesEnum, int>(ChartsWpfPreferencesEnum.BarSize, barSize => _interval = barSize);
                settings.HandlePreference<ChartsWpfPreferencesEnum, int>(ChartsWpfPreferencesEnum.Periodicity,
                    periodicityValue =>
                    {
                        var periodicity = (Periodicity)periodicityValue;
                        // Any periodicity other than BySecond or Daily becomes a minute chart.
                        _chartPeriod = periodicity switch
                        {
                            Periodicity.BySecond => Period.Second,
                            Periodicity.Daily => Period.Daily,
                            _ => Period.Minute
                        };
                    });

                // For example, a restored bar size of 0 on a minute or seconds chart becomes 5. On
                // a daily chart, 0 is kept.
                if (_interval <= 0 && (_chartPeriod == Period.Minute || _chartPeriod == Period.Second))
                    _interval = 5;

                settings.HandlePreference<ChartsWpfPreferencesEnum, int>(ChartsWpfPreferencesEnum.Range,
                    range => _initialRange = range);
                
                settings.HandlePreference<ChartsWpfPreferencesEnum, string>(ChartsWpfPreferencesEnum.ChartsSymbol,
                    symbol =>
                    {
                        // An empty saved symbol leaves the current symbol unchanged.
                        if (string.IsNullOrEmpty(symbol))
                            return;

                        CurrentSymbol = symbol;
                    });

                // Applied right away when the model exists; otherwise the values wait for
                // OnWpfViewHostInitialized.
                ApplyPendingLayoutToChart();
                _bars?.SyncRestoredToolbarState();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }

            return base.DoApplyPreferencesSettings(settings);
        }

        /// <summary>
        /// Keys that depend on the chart are written only when a model exists. If saving the
        /// attributes or the indicator set fails, an empty string is stored and saving goes on; any
        /// other failure returns false.
        /// </summary>
        protected override bool DoSavePreferencesSettings(Settings settings)
        {
            try
            {
                if (_chart?.Model != null)
                {
                    settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.ProfileColor, _chart.Model.Profile.ColorName);

                    var chartAttributes = string.Empty;
                    try
                    {
                        var node = new XmlPersistFile(ChartsWpfPreferencesEnum.ChartAttributes.ToString());
                        _chart.Model.Profile.Attributes.SaveAttributes(node);
                        chartAttributes = node.SaveToString(false);
                    }
                    catch ( Exception ex )
                    {
                        Logging.LogException(ex);
                    }

                    settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.ChartAttributes, chartAttributes);

                    var indicatorSetBytes = string.Empty;
                    try
                    {
                        var node = new XmlPersistFile(string.Empty);
                        _chart.Model.SaveIndicatorsToNode(node);
                        indicatorSetBytes = node.SaveToString(false);
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                    settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.IndicatorSet, indicatorSetBytes);
                    // The saved range comes back through DoApplyPreferencesSettings as
                    // _initialRange for the first load.
                    settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.Range, _chart.Model.Range);
                }
                
                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.VWAP, _vwapType);
                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.ChartsFilterAfterHours, AllSessions);
                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.ChartsSymbol, CurrentSymbol);
                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.BarSize, _interval);
                // Mirrors the mapping used on load, so every period other than Daily and Second is
                // saved as ByMinute.
                var periodicity = _chartPeriod switch
                {
                    Period.Daily => Periodicity.Daily,
                    Period.Second => Periodicity.BySecond,
                    _ => Periodicity.ByMinute
                };
                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.Periodicity, (int)periodicity);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }

            return base.DoSavePreferencesSettings(settings);
        }

        /// <summary>
        /// Does nothing without a model, so pending values wait. Otherwise it applies them inside
        /// an indicator-sync suspension scope.
        /// </summary>
        private void ApplyPendingLayoutToChart()
        {
            if (_chart?.Model == null)
                return;

            using (_chart.Model.SuspendSharedIndicatorSync())
            {
                ApplyPendingLayoutToChartCore();
            }
        }

        /// <summary>
        /// Each pending value is applied once and then cleared, so later calls from settings or
        /// view setup do not apply it again.
        /// </summary>
        private void ApplyPendingLayoutToChartCore()
        {
            if (_pendingProfileColor != null)
            {
                _chart!.Model!.Profile.ColorName = _pendingProfileColor;
                _pendingProfileColor = null;
            }

            if (_pendingChartAttributes != null)
            {
                LoadChartAttributes(_pendingChartAttributes);
                _pendingChartAttributes = null;
            }

            if (_pendingShowTrades.HasValue)
            {
                // true shows trades as ticks, arrows and text; false hides them.
                _chart!.Model!.Profile.ShowTrades = _pendingShowTrades.Value ? ShowTradesStyle.TicksArrowsAndText : ShowTradesStyle.NoTrades;
                _pendingShowTrades = null;
            }

            if (_pendingIndicatorSet != null)
            {
                LoadIndicatorSet(_pendingIndicatorSet);
                _pendingIndicatorSet = null;
                // Marks the loaded set as the layout's own, right after it is loaded.
                _chart!.Model!.PreserveLayoutIndicatorSet();
            }
            // The toolbar is synchronized even when nothing was pending, so it reflects the
            // current VWAP mode and restored state.
            _bars?.SetSelectedVWAPPopUp();
            _bars?.SyncRestoredToolbarState();
        }

        /// <summary>
        /// Like LoadIndicatorSet: an empty string reads from a blank node, and errors are logged
        /// rather than thrown.
        /// </summary>
        private void LoadChartAttributes(string chartAttributes)
        {
            try
            {
                XmlPersistNode node = new XmlPersistFile(string.Empty);
                if (!string.IsNullOrEmpty(chartAttributes))
                    node.LoadFromString(chartAttributes);
                _chart!.Model!.Profile.Attributes.ReadAttributes(node);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }
    }
}
