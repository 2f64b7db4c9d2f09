/*
 * Embeds a WPF chart control in a WinForms layout form and keeps it supplied with bar data,
 * positions, orders and the user's toolbar choices. OnLoad builds the chart inside an ElementHost,
 * applies default and pending layout values, and subscribes to connection and session-time
 * streams. Reload tears down the current chart-data and position subscriptions and starts
 * LoadDataAsync, which configures the model and awaits a new chart-data subscription; a version
 * counter discards results that arrive after a newer reload. Position and order change sets are
 * merged into lock-guarded dictionaries and pushed to the model, while toolbar clicks are
 * dispatched first by key prefix and then by exact key. Preferences read before the chart exists
 * wait in pending fields until the model is available, and the Disposed event runs Cleanup to
 * release every subscription and the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using BaseClasses;
using BaseUtils;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using caltaVan.Forms;
using caltaVan.IndicatorManager;
using caltaVan.Model;
using caltaVan.Option;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Implementation;
using caltaVan.UI.Enums;
using caltaVan.UI.Main;
using caltaVan.UI.CybeVio;
using caltaVan.UI.CybeVioUI;
using DynamicData;
using CybeVio;
using CybeVio.ChartControl;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using CybeVio.Extensions;
using CybeVio.Interfaces;
using CybeVio.WpfControl;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Charts;
using RalvoLio.DataClient.Connectivity;
using RalvoLio.DataClient.DataServices.MarketData;
using RalvoLio.DataClient.Options;
using RalvoLio.DataClient.OrderService;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.SessionManager;
using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.UI.CybeVio
{
    using Extensions = global::CybeVio.WinControl.Extensions;

    public partial class CybeVioWpfForm : OnDemandLayoutForm, ICybeVioPropertiesHost
    {
        /// <summary>
        /// Window title shown when no symbol is set; it is the same text the designer assigns as
        /// the initial caption.
        /// </summary>
        private const string EnterSymbolHere = "Enter Symbol Here";
        /// <summary>
        /// XML indicator set loaded by ApplyChartToolbarDefaults when the global configuration
        /// names no stored set that the indicator manager knows; it goes through
        /// XmlPersistFile.LoadFromString, so it must stay well-formed XML.
        /// </summary>
        private const string DefaultIndicatorSet = "<INDICATOR_SET><BAND NAME=\"PRICE\" SIZE_PCT=\"0.834905660377358\"><INDICATOR OBJECTID=\"00000004-0000-0000-0000-000000000000\" FRIENDLY=\"Previous Close\"><ATTR ATTRID=\"C2C02A40-6FD6-427a-AFE6-7FC33118CE39\" NAME=\"ValuesSet\" VALUE=\"\"/></INDICATOR></BAND><BAND NAME=\"Volume\" SIZE_PCT=\"0.165094339622642\"><INDICATOR OBJECTID=\"00000003-0000-0000-0000-000000000000\" FRIENDLY=\"Volume\"><ATTR ATTRID=\"C2C02A40-6FD6-427a-AFE6-7FC33118CE39\" NAME=\"ValuesSet\" VALUE=\"\"/></INDICATOR></BAND></INDICATOR_SET>";

        /// <summary>
        /// ObjectID of the indicator that the VWAP popup adds and removes; BuildIndicatorsPopup
        /// skips it, so it can only reach the chart through the VWAP choices or a loaded indicator
        /// set.
        /// </summary>
        private const string ApplyVwapIndicatorId = "EB61E6D6-1905-44a9-B2FE-64742B79D6D1";
        /// <summary>
        /// Values written to ChartCalculator.SessionsVisible: this one when AllSessions is on,
        /// MainSessionVisible when it is off or when LoadDataAsync forces main-session data for a
        /// symbol.
        /// </summary>
        private const int AllSessionsVisible = 0xFFFFFF;
        private const int MainSessionVisible = 2;

        /// <summary>
        /// Prefixes tested with StartsWith in DoToolbarToolClick before the exact-key switch;
        /// indicator menu items use this prefix plus the indicator's ObjectID, drawing menu items
        /// use MenuKeyDrawPrefix plus the drawing ObjectID.
        /// </summary>
        private const string MenuKeyIndicatorPrefix = "Indicator_";
        private const string MenuKeyDrawPrefix = "Draw_";
        /// <summary>
        /// Popup keys: the VWAP popup is looked up by this key in SetSelectedVWAPPopUp, and the
        /// drawing management popup is nested inside the Draw popup.
        /// </summary>
        private const string PopUpKeyVWAP = "335ce83a-7ad9-4b27-be67-aff9ec9364af";
        private const string PopUpKeyManageDrawingObjects = "b730bf5f-481f-442d-9cad-eec0fb2f61f3";
        private const string OptionSetKeyVWAP = "cd3d9126-14c9-4288-b85f-28bbd8f71fbe";
        /// <summary>
        /// Exact tool keys matched by the switch in DoToolbarToolClick or looked up in
        /// ToolbarsManager.Tools; each must stay unique across the toolbar manager, because a clash
        /// would route a click to the wrong case.
        /// </summary>
        private const string SYMBOL_TOOL_KEY = "eae37666-a158-424f-a72e-1e4d7726f155";
        private const string ALL_SESSIONS_TOOL_KEY = "2812b493-1e52-4932-907d-ef81a9f49cd2";
        private const string INDICATORS_TOOL_KEY = "50d36b64-742b-444b-907f-42916c93cd5b";
        private const string DRAW_TOOL_KEY = "2dc86378-3e28-494c-9813-acf7f0374817";
        private const string INDICATOR_SETS = "49636a97-670f-473a-b096-fd0a34d00546";
        private const string INDICATOR_HIDE_ALL = "73E9C43D-B1C4-4877-84E3-F210BD84662C";
        private const string INDICATOR_SHOW_ALL = "73E9C43D-B1C4-4877-84E3-F210BD84662D";
        private const string INDICATOR_SET_APPLY = "73cd495c-d5e8-4a26-a251-63055f0abc09";
        private const string INDICATOR_SET_APPLY_SELECT = "72155c1f-48e3-45fc-aafb-97fbb21f61b8";
        private const string INDICATOR_SET_SAVE_CURRENT = "5a6b572d-8c5b-406e-b67f-fb152a71ed28";
        private const string INDICATOR_SET_COPY = "fea1c878-0ae2-4d26-bc28-42e79bacb3d4";
        private const string INDICATOR_SET_PASTE = "dc6a242d-f2ac-48f4-98c1-1f344cda5de8";
        private const string ONE_MIN = "503860e9-2ecb-43d5-940c-f6a7092a2fef";
        private const string THREE_MIN = "6536decd-ab78-4a1b-b0a2-83ef6a8d362f";
        private const string FIVE_MIN = "ff5ee121-48cc-44b7-813e-c11d7a18d1e2";
        private const string FIFTEEN_MIN = "f0d05b78-90ba-4893-b8b8-0716b8ecfe96";
        private const string THIRTY_MIN = "4f246488-312b-4d41-b892-d3df7d376922";
        private const string SIXTY_MIN = "3b704475-6903-4b1b-9988-367cc8e6f0fa";
        private const string DAILY = "397276a3-797c-4951-a387-4169d7410ae0";
        private const string INTERVALS = "21b7cb5f-382e-4035-9015-908ae23f4ded";
        private const string ZOOM_OUT = "ad88e4b4-a98a-4e0e-8ba3-8398b0d8a9a2";
        private const string ZOOM_IN = "1ff3effe-e210-4279-a032-ee7cbe72eadf";
        private const string ZOOM_RESET = "913EC5D4-B3B9-4DA0-9429-BC94738F0DE0";
        private const string ZOOM_LOCK = "9AD6215B-9DE1-4EE2-B311-D1D6666DFB54";
        private const string CONTEXT_MENU = "875b049b-ae5d-48d9-becd-f27740eb58df";
        private const string CROSSHAIR = "24a8a53c-5fc2-4f69-ad02-9967c6a56dc2";
        private const string CROSSHAIR_BAR_VALUES = "a4c8e1b2-6d3f-4a91-9c27-1b5e8f0a6d44";
        private const string ADD_ALARM = "17FCB1A7-919E-4497-B36B-5E504B3C2934";
        private const string PopUpKeyChartProfile = "7d2b5087-a080-458a-b074-faf1dc75fd4e";
        private const string OptionSetKeyProfileColor = "0a87e206-1cd2-4731-a53a-b2c236190e37";
        /// <summary>
        /// Color profile item keys are this prefix followed by the index into
        /// ChartProfile.SystemColorsArray, for example prefix plus "0" for the first entry.
        /// </summary>
        private const string MenuKeyColorProfilePrefix = "a37f6e88-c532-41b6-9c61-806a15e844d1_";
        private const string CLEAR_DRAWING = "377e8b82-5ade-4ad0-8972-8faae6a684bc";
        private const string CLEAR_DRAWING_ALL = "410b611c-8c9d-4dd3-87a3-1f8ca7f5a7aa";
        private const string VWAP_NONE_KEY = "fe650a19-9897-4c8a-9a77-4f8ae82bbfa3";
        private const string VWAP_KEY = "693a5f3a-ca48-4bfe-bd59-001e30691c71";
        private const string VWAP_ALL_KEY = "045c9050-3789-445f-aae5-1625cb8c02ae";
        /// <summary>
        /// Key of the main toolbar, which receives the symbol box, VWAP, sessions, indicator,
        /// drawing, interval and zoom tools.
        /// </summary>
        private const string MainToolbarKey = "Main";

        /// <summary>
        /// Services are resolved once while the form is being constructed, so they are available
        /// before OnLoad runs and are shared by every method below.
        /// </summary>
        private readonly IChartDataProvider _chartDataProvider = ServicesUtils.ServiceForView<IChartDataProvider>();
        private readonly IMarketDataProvider _marketDataProvider = ServicesUtils.ServiceForView<IMarketDataProvider>();
        private readonly IMarketDataService _marketDataService = ServicesUtils.ServiceForView<IMarketDataService>();
        private readonly IPortfolioAccountProvider _portfolioManager = ServicesUtils.ServiceForView<IPortfolioAccountProvider>();
        private readonly ISessionManagerService _sessionManagerService = ServicesUtils.ServiceForView<ISessionManagerService>();
        private readonly IndicatorManager.IndicatorManager _indicatorManager = ServicesUtils.ServiceForView<IndicatorManager.IndicatorManager>();
        private readonly AlarmManager.AlarmManager _alarmManager = ServicesUtils.ServiceForView<AlarmManager.AlarmManager>();
        /// <summary>
        /// Filled into the client area by the designer code; OnLoad adds the ElementHost that
        /// carries the WPF chart to it.
        /// </summary>
        private readonly Panel _contentPanel = new Panel();
        /// <summary>
        /// Held by Reload so that unsubscribing, replacing the level 1 data and starting a new load
        /// happen as one step.
        /// </summary>
        private readonly object _reloadLock = new object();
        /// <summary>
        /// Guards _positions, which is keyed by UniquePositionId and rebuilt from both the change
        /// stream and the account's cached items.
        /// </summary>
        private readonly object _positionsLock = new object();
        private readonly Dictionary<string, IPortfolioPosition> _positions = new Dictionary<string, IPortfolioPosition>();
        /// <summary>
        /// Guards _orders, keyed by UserOrderId; existing ChartTrade objects are updated in place
        /// instead of being replaced.
        /// </summary>
        private readonly object _ordersLock = new object();
        private readonly Dictionary<string, ChartTrade> _orders = new Dictionary<string, ChartTrade>();
        private readonly ConcurrentDictionary<string, ToolBase> _drawingButtonMap = new ConcurrentDictionary<string, ToolBase>();

        private IDisposable _positionSubscription;
        private IDisposable _orderSubscription;
        /// <summary>
        /// Captured in the constructor; when it is non-null every Rx stream is observed on it so
        /// handlers run on the UI thread, and the handlers still check InvokeRequired as a
        /// fallback.
        /// </summary>
        private readonly SynchronizationContext _uiSyncContext;
        private ElementHost _elementHost;
        private WpfChart _chart;
        private ILevel1DataEx _l1Data;
        private bool _disposed;
        private bool _pendingReload;
        private IDisposable _connectionSubscription;
        private IDisposable _sessionTimeSubscription;
        /// <summary>
        /// Chart starts as a 5-minute chart; for the Day period the interval is stored as 0.
        /// </summary>
        private Sessions.Period _chartPeriod = Sessions.Period.Minute;
        private int _interval = 5;
        /// <summary>
        /// Guid.Empty means no chart-data subscription is active; UnsubscribeChartData and
        /// LoadDataAsync keep this field and IsSubscriptionDataReady in step.
        /// </summary>
        private Guid _subscriptionId = Guid.Empty;
        /// <summary>
        /// Increased by UnsubscribeChartData; LoadDataAsync compares its captured value after
        /// awaiting to decide whether its subscription is still wanted.
        /// </summary>
        private int _chartLoadVersion;
        /// <summary>
        /// True shows all sessions; toggled by the All Sessions tool and stored as the
        /// ChartsFilterAfterHours preference.
        /// </summary>
        private bool AllSessions { get; set; } = true;
        private VWAPType _vwapType;
        private bool _vwapAll = true;
        /// <summary>
        /// Setter pushes the flag into the main security's value set when one is loaded;
        /// LoadDataAsync copies it again before subscribing, so a value set created later also
        /// receives it.
        /// </summary>
        private bool VWAPAll
        {
            get => _vwapAll;
            set
            {
                _vwapAll = value;
                if (_chart?.Model?.MainSecurity?.ValuesSet != null)
                {
                    _chart.Model.MainSecurity.ValuesSet.VWAPAll = value;
                }
            }
        }

        /// <summary>
        /// Pending values are set by DoApplyPreferencesSettings and consumed, then reset to null,
        /// by ApplyPendingLayoutToChartCore; null (or no value for the bool) means nothing is
        /// waiting.
        /// </summary>
        private string _pendingIndicatorSet;
        private string _pendingChartAttributes;
        private string _pendingProfileColor;
        private bool? _pendingShowTrades;
        /// <summary>
        /// Range read from preferences; a positive value is applied once by LoadDataAsync and then
        /// reset to 0.
        /// </summary>
        private int _initialRange;

        /// <summary>
        /// Interval buttons kept in fields so HandleButtonHighlight can compare their keys with the
        /// current period and interval.
        /// </summary>
        private ButtonTool _btn1MinTool;
        private ButtonTool _btn3MinTool;
        private ButtonTool _btn5MinTool;
        private ButtonTool _btn15MinTool;
        private ButtonTool _btn30MinTool;
        private ButtonTool _btn60MinTool;
        private ButtonTool _btnDailyTool;
        private PopupMenuTool _popupIntervals;
        private ButtonTool _btnZoomLock;
        private PopupMenuTool _popupContext;
        /// <summary>
        /// Price under the cursor, captured when the context menu opens and used by the Add Alarm
        /// item.
        /// </summary>
        private double _alarmPrice;

        /// <summary>
        /// The synchronization context is captured before InitializeComponent, and Cleanup is tied
        /// to the Disposed event so it runs however the form is disposed.
        /// </summary>
        public CybeVioWpfForm() : base(FormTypeEnum.ChartsWpfForm)
        {
            // Falls back to the WinForms context if no context is current; when both are null the
            // streams are not marshalled and the handlers rely on InvokeRequired.
            _uiSyncContext = SynchronizationContext.Current ?? WindowsFormsSynchronizationContext.Current;
            UseSymbolKeyPressProcessor = true;
            SupportsOptionsSymbols = true;
            Visible = false;
            InitializeComponent();
            SetVisibleToolbarButtons(ToolbarButtons.Minimize | ToolbarButtons.Maximize | ToolbarButtons.LinkToGroup);
            Disposed += (_, _) => Cleanup();
        }

        /// <summary>
        /// Null until OnLoad creates the chart, so callers such as the indicator dropdown check it
        /// before use.
        /// </summary>
        public ChartModel Model => _chart?.Model;

        /// <summary>
        /// Window name used by the host, built from the fixed prefix and the current symbol.
        /// </summary>
        public override string GetWindowName()
        {
            return "Charts WPF - " + CurrentSymbol;
        }

        /// <summary>
        /// Creates the chart only at run time; everything that needs the model, including
        /// subscriptions and the first reload, follows the chart's creation.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In the designer no chart or subscriptions are created.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            _chart = new WpfChart();
            // Starts with the default session times; OnSessionTimeUpdate replaces them as the
            // session manager publishes updates.
            _chart.SessionTimeData = Sessions.SessionTimeData.Default;
            _chart.Focusable = true;
            _chart.PreviewKeyUp += OnChartPreviewKeyUp;
            _chart.ContextMenuRequested += OnChartContextMenuRequested;
            // Model events are hooked before IsDrawingToolbarOn is assigned, so the drawing
            // toolbar handlers are in place when the initial flag is set.
            HookDrawingToolbarModelEvents();
            _chart.Model.IsDrawingToolbarOn = CurrentSettings?.ShowDrawingToolbar ?? true;

            _elementHost = CreateHost(_chart);
            // Offsets the host 30 pixels from the top of the content panel.
            _elementHost.Margin = new Padding(0, 30, 0, 0);
            _contentPanel.Controls.Add(_elementHost);

            // Defaults and pending layout run inside one suspension of shared indicator sync; the
            // pending layout runs second, so values restored from preferences are applied after
            // the defaults.
            using (_chart.Model.SuspendSharedIndicatorSync())
            {
                ApplyChartToolbarDefaults();
                ApplyPendingLayoutToChart();
            }

            UpdateChartFormTitle();
            HandleButtonHighlight();
            UpdateChartRelatedToolItems();
            SubscribeMarketDataConnection();
            SubscribeSessionTime();
            _portfolioManager.CurrentAccountChanged += OnCurrentAccountChanged;

            // Reloads when an earlier Reload was deferred because the chart did not exist yet, or
            // when preferences already set a symbol.
            if (_pendingReload || !string.IsNullOrWhiteSpace(CurrentSymbol))
            {
                Reload();
            }
        }

        /// <summary>
        /// Loads the configured default indicator set if the indicator manager has it, otherwise
        /// the built-in XML, then sets up VWAP from the global configuration; any exception is
        /// logged so loading the form continues.
        /// </summary>
        private void ApplyChartToolbarDefaults()
        {
            try
            {
                // Both checks are needed: the configured name must be non-blank and also present
                // in the manager, or the built-in set is used.
                if (!string.IsNullOrWhiteSpace(ApplicationUtils.GlobalConfiguration?.DefaultIndicatorSet) &&
                    _indicatorManager.HasSet(ApplicationUtils.GlobalConfiguration.DefaultIndicatorSet))
                {
                    LoadIndicatorSet(_indicatorManager[ApplicationUtils.GlobalConfiguration.DefaultIndicatorSet]);
                }
                else
                {
                    LoadIndicatorSet(DefaultIndicatorSet);
                }

                // Missing configuration means no VWAP; VWAPAll becomes true only for the VWAPAll
                // type.
                _vwapType = ApplicationUtils.GlobalConfiguration?.DefaultVWAPType ?? VWAPType.VWAPNone;
                VWAPAll = _vwapType == VWAPType.VWAPAll;
                AddRemoveVWAPIndicator();
                SetSelectedVWAPPopUp();
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        /// <summary>
        /// Parses the XML into a node and hands it to the model; a null or empty string skips
        /// parsing and passes an empty node, and parse errors are logged rather than thrown.
        /// </summary>
        private void LoadIndicatorSet(string indicatorSet)
        {
            try
            {
                using (_chart.Model.SuspendSharedIndicatorSync())
                {
                    // The node is created with an empty name before loading, so
                    // LoadIndicatorsFromNode always receives a node.
                    XmlPersistNode node = new XmlPersistFile(string.Empty);
                    if (!string.IsNullOrEmpty(indicatorSet))
                    {
                        node.LoadFromString(indicatorSet);
                    }

                    _chart.Model.LoadIndicatorsFromNode(node);
                }
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        /// <summary>
        /// Returns early when period and interval are unchanged unless forceRefresh is set;
        /// otherwise stores them, updates the interval highlight and reloads.
        /// </summary>
        internal void ReloadChartWithNewSettings(Sessions.Period period, int interval, bool forceRefresh = false)
        {
            if (!forceRefresh && _interval == interval && _chartPeriod == period)
            {
                return;
            }

            _chartPeriod = period;
            // Daily charts store interval 0, so a later call (Day, 1) compares 0 with 1 and
            // reloads again; for example the DAILY button passes 1 and the field becomes 0.
            _interval = period == Sessions.Period.Day ? 0 : interval;
            HandleButtonHighlight();
            Reload();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            _chart?.Focus();
        }

        /// <summary>
        /// Lets the base form handle the symbol, computes which chart kind this window asks the
        /// group for, then always reloads and returns (true, NoChartsRequested).
        /// </summary>
        public override (bool, GroupSymbolChangeStatus) OnSymbolChange(string newSymbol, bool causedByGroupChange = false, GroupSymbolChangeStatus status = GroupSymbolChangeStatus.NoChartsRequested)
        {
            base.OnSymbolChange(newSymbol, causedByGroupChange, status);

            // A change coming from the group adds this chart's request flag to the incoming
            // status, and Second periods map to SecondsChartRequested only in this branch.
            if (causedByGroupChange)
            {
                status |= _chartPeriod switch
                {
                    Sessions.Period.Second => GroupSymbolChangeStatus.SecondsChartRequested,
                    Sessions.Period.Minute => GroupSymbolChangeStatus.MinutesChartRequested,
                    Sessions.Period.Day => GroupSymbolChangeStatus.DailyChartRequested,
                    _ => GroupSymbolChangeStatus.NoChartsRequested
                };
            }
            else
            {
                // A change made in this window replaces the status and passes it to
                // TriggerOnSymbol, which sends the symbol on to the rest of the group.
                status = _chartPeriod switch
                {
                    Sessions.Period.Day => GroupSymbolChangeStatus.DailyChartRequested,
                    Sessions.Period.Minute => GroupSymbolChangeStatus.MinutesChartRequested,
                    _ => GroupSymbolChangeStatus.NoChartsRequested
                };
                TriggerOnSymbol(CurrentSymbol, status);
            }

            // Reload runs in both branches, so the chart follows every symbol change.
            Reload();
            return (true, GroupSymbolChangeStatus.NoChartsRequested);
        }

        /// <summary>
        /// When this chart joins a group and has no symbol yet, it adopts the symbol of another
        /// window in that group; charts that already show a symbol keep it.
        /// </summary>
        public override void OnGroupNameChanged(string newGroupName)
        {
            base.OnGroupNameChanged(newGroupName);

            // An empty group name and the name "x" are both treated as no group.
            if (string.IsNullOrEmpty(newGroupName) || newGroupName == "x")
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(CurrentSymbol))
            {
                return;
            }

            if (caltaVan.DataManager.DataManager.MainForm is not BaseMain mainForm)
            {
                return;
            }

            // Takes the first other window whose group name matches ordinally and whose symbol is
            // not blank; null means no such window.
            string linkedSymbol = mainForm.GetWindows()
                .Select(w => w.Item2)
                .FirstOrDefault(f => !ReferenceEquals(f, this)
                                     && string.Equals(f.GroupName, newGroupName, StringComparison.Ordinal)
                                     && !string.IsNullOrWhiteSpace(f.CurrentSymbol))
                ?.CurrentSymbol;

            if (!string.IsNullOrWhiteSpace(linkedSymbol))
            {
                // Passing causedByGroupChange as true keeps this call from sending the symbol back
                // to the group through TriggerOnSymbol.
                OnSymbolChange(linkedSymbol, true);
            }
        }

        /// <summary>
        /// Restarts the data pipeline for the current symbol; while settings are being applied or
        /// the chart does not exist, it only records that a reload is owed, which OnLoad and
        /// OnAfterApplyingSettings then honour.
        /// </summary>
        private void Reload()
        {
            if (_disposed)
            {
                return;
            }

            // A pending reload is recorded only when a symbol is set, and the title is refreshed
            // so the deferred symbol still shows.
            if (IsApplyingSettings || _chart?.Model == null)
            {
                _pendingReload = !string.IsNullOrWhiteSpace(CurrentSymbol);
                if (_pendingReload)
                {
                    UpdateChartFormTitle();
                }
                return;
            }

            _pendingReload = false;
            // UnsubscribeChartData increases the load version inside this lock, so any
            // subscription still being awaited by an earlier load is released when it completes.
            lock (_reloadLock)
            {
                UnsubscribeChartData();
                UnsubscribePositionUpdates();
                // Level 1 data is cleared when there is no symbol, so UpdateChartFormTitle falls
                // back to the placeholder text.
                _l1Data = string.IsNullOrEmpty(CurrentSymbol) ? null : _marketDataProvider.GetLevel1Data(CurrentSymbol, true);
                // Started without awaiting; LoadDataAsync catches and logs exceptions from its
                // subscription step itself.
                _ = LoadDataAsync();
            }
        }

        /// <summary>
        /// Disposes any earlier subscription first, so calling this again does not leave two
        /// handlers attached.
        /// </summary>
        private void SubscribeMarketDataConnection()
        {
            _connectionSubscription?.Dispose();

            // Only transitions to Connected pass the filter, and each one triggers a reload
            // through OnConnectedMessage.
            IObservable<ConnectionPhase> connected = _marketDataService.ConnectionPhaseObservable
                .Where(conn => conn == ConnectionPhase.Connected);
            if (_uiSyncContext != null)
            {
                connected = connected.ObserveOn(_uiSyncContext);
            }

            _connectionSubscription = connected.Subscribe(OnConnectedMessage);
        }

        /// <summary>
        /// Replaces any earlier session-time subscription; updates come from the service's
        /// throttled stream.
        /// </summary>
        private void SubscribeSessionTime()
        {
            _sessionTimeSubscription?.Dispose();

            IObservable<Sessions.SessionTimeData> sessionTimes = _sessionManagerService.ThrottledSessionTimeObservable;
            if (_uiSyncContext != null)
            {
                sessionTimes = sessionTimes.ObserveOn(_uiSyncContext);
            }

            _sessionTimeSubscription = sessionTimes.Subscribe(OnSessionTimeUpdate);
        }

        /// <summary>
        /// Pushes new session times into the chart and repaints; it ignores updates once the form
        /// is disposed or before the chart exists.
        /// </summary>
        private void OnSessionTimeUpdate(Sessions.SessionTimeData sessionTime)
        {
            // Used when no synchronization context was captured and the update arrives on another
            // thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => OnSessionTimeUpdate(sessionTime)));
                return;
            }

            if (_chart == null || _disposed)
            {
                return;
            }

            _chart.SessionTimeData = sessionTime;
            _chart.Invalidate();
        }

        /// <summary>
        /// Reloads after every reconnect so the chart data subscription is rebuilt; with no symbol
        /// there is nothing to reload.
        /// </summary>
        private void OnConnectedMessage(ConnectionPhase status)
        {
            if (!string.IsNullOrWhiteSpace(CurrentSymbol))
            {
                Reload();
            }
        }

        /// <summary>
        /// Builds the caption from the period and from level 1 data if available, else from the raw
        /// symbol, else the placeholder.
        /// </summary>
        private void UpdateChartFormTitle()
        {
            // The caption is left unchanged while this form owns symbol key presses and the
            // processor's length is non-zero.
            if (IsSymbolKeyPressOwner && BaseForm.SymbolKeyPressesProcessor.Length > 0)
            {
                return;
            }

            string periodText;
            if (_chartPeriod == Sessions.Period.Day)
            {
                periodText = "Daily Chart";
            }
            else if (_chartPeriod == Sessions.Period.Minute)
            {
                periodText = _interval + " Minute Chart";
            }
            else if (_chartPeriod == Sessions.Period.Second)
            {
                periodText = _interval + " Second Chart";
            }
            else
            {
                // Any other period is normalised to a 5-minute chart here, which also changes the
                // stored period and interval.
                _chartPeriod = Sessions.Period.Minute;
                _interval = 5;
                periodText = _interval + " Minute Chart";
            }

            // Level 1 data whose description contains "Symbol Not Found" is not used for the
            // caption, so the raw symbol is shown instead.
            if (_l1Data != null && !(_l1Data.Description?.Contains("Symbol Not Found") ?? false))
            {
                string description = !string.IsNullOrEmpty(_l1Data.Description) ? ": " + _l1Data.Description : string.Empty;
                // For example, SymbolForTitle "ABC", description "ABC Corp" and a 5-minute chart
                // give "ABC : ABC Corp (5 Minute Chart)".
                Text = $"{_l1Data.SymbolForTitle} {description} ({periodText})";
                return;
            }

            if (!string.IsNullOrWhiteSpace(CurrentSymbol))
            {
                Text = CurrentSymbol + " (" + periodText + ")";
                return;
            }

            Text = EnterSymbolHere;
        }

        /// <summary>
        /// Configures the model for the current symbol and interval inside a data-update bracket,
        /// then subscribes to chart data and, if the result is still current, refreshes level 1
        /// data, drawings, positions and orders.
        /// </summary>
        private async Task LoadDataAsync()
        {
            if (_chart?.Model == null || string.IsNullOrWhiteSpace(CurrentSymbol) || _disposed)
            {
                UpdateChartFormTitle();
                return;
            }

            // The model may only be touched on the UI thread, so the load is restarted there.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => { _ = LoadDataAsync(); }));
                return;
            }

            ChartModel model = _chart.Model;
            // BeginDataUpdate and EndDataUpdate bracket all model changes; the finally block ends
            // the update even if configuration throws.
            model.BeginDataUpdate();
            try
            {
                bool allSessions = AllSessions;
                if (ToolbarsManager.Tools.Exists(ALL_SESSIONS_TOOL_KEY))
                {
                    var allSessionsTool = (StateButtonTool)ToolbarsManager.Tools[ALL_SESSIONS_TOOL_KEY];
                    // Symbols longer than 10 characters or starting with "%" hide the All Sessions
                    // tool and load main-session data for this load only; the AllSessions property
                    // itself keeps its value.
                    if (CurrentSymbol.Length > 10 || CurrentSymbol.StartsWith("%"))
                    {
                        allSessionsTool.SharedProps.Visible = false;
                        allSessions = false;
                    }
                    else
                    {
                        allSessionsTool.SharedProps.Visible = true;
                    }
                }

                model.Period = _chartPeriod;
                model.Interval = _interval;
                model.ChartType = ChartType.Candlestick;
                model.Symbol = CurrentSymbol;
                // Positions are cleared before the new symbol's position stream is subscribed, so
                // positions for the previous symbol do not remain on the chart.
                model.Positions = null;
                model.ChartChanged();
                // Both subscriptions read CurrentSymbol, so they are rebuilt after the model
                // switches symbol.
                SubscribePositionUpdates();
                SubscribeOrderUpdates();

                // The calculator exists only after ChartChanged has set up the main security;
                // until then SessionsVisible cannot be written.
                if (model.MainSecurity?.ValuesSet?.ChartCalculator != null)
                {
                    model.MainSecurity.ValuesSet.ChartCalculator.SessionsVisible = allSessions ? AllSessionsVisible : MainSessionVisible;
                }
            }
            finally
            {
                // Passes true when an initial range from preferences is waiting to be applied.
                model.EndDataUpdate(_initialRange != 0);
            }

            // A range from preferences is applied once and then cleared; otherwise the first
            // non-zero Range is recorded as InitialRange.
            if (_initialRange > 0)
            {
                model.Range = _initialRange;
                model.InitialRange = _initialRange;
                _initialRange = 0;
            }
            else if (model.InitialRange == 0 && model.Range > 0)
            {
                model.InitialRange = model.Range;
            }

            UpdateChartFormTitle();

            try
            {
                var valuesSet = model.MainSecurity?.ValuesSet;
                if (valuesSet == null)
                {
                    return;
                }

                // Copied before subscribing so the value set computes VWAP with the current
                // setting.
                valuesSet.VWAPAll = VWAPAll;
                // Captured before the await: if Reload or Cleanup runs meanwhile, the version no
                // longer matches and this load ends; for example a load that captured 3 sees 4
                // after a symbol change and releases its subscription.
                int loadVersion = _chartLoadVersion;
                // ConfigureAwait(true) resumes on the UI context, which the model and toolbar
                // updates below need.
                Guid subscriptionId = await _chartDataProvider.Subscribe(CurrentSymbol, _chartPeriod, _interval, valuesSet).ConfigureAwait(true);
                // A stale or post-dispose result is unsubscribed at once so the data provider does
                // not keep feeding an unused value set.
                if (_disposed || loadVersion != _chartLoadVersion)
                {
                    if (subscriptionId != Guid.Empty)
                    {
                        _chartDataProvider.Unsubscribe(subscriptionId);
                    }
                    return;
                }

                _subscriptionId = subscriptionId;

                // Marks data ready only when the provider returned a real subscription id.
                model.IsSubscriptionDataReady = _subscriptionId != Guid.Empty;
                _l1Data = _marketDataProvider.GetLevel1Data(CurrentSymbol, true);
                UpdateChartFormTitle();
                HandleButtonHighlight();
                // Drawing styles, positions, orders and crosshair are restored only after data is
                // ready, because they depend on the loaded main security.
                RestoreDrawingProperties();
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
        /// Forwards key releases from the WPF chart to the form's OnKeyUp, so keyboard handling on
        /// the WinForms side still receives keys pressed while the chart has focus.
        /// </summary>
        private void OnChartPreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Keys keys = ToWinFormsKeys(e);
            OnKeyUp(new System.Windows.Forms.KeyEventArgs(keys));
        }

        /// <summary>
        /// Converts a WPF key event to WinForms Keys with modifier flags; for example Ctrl+S
        /// becomes Keys.S combined with Keys.Control.
        /// </summary>
        private static Keys ToWinFormsKeys(System.Windows.Input.KeyEventArgs e)
        {
            // WPF reports Alt combinations as Key.System with the real key in SystemKey, so
            // SystemKey is preferred when set.
            var keys = (Keys)KeyInterop.VirtualKeyFromKey(e.SystemKey != Key.None ? e.SystemKey : e.Key);
            System.Windows.Input.ModifierKeys modifiers = Keyboard.Modifiers;

            if ((modifiers & System.Windows.Input.ModifierKeys.Alt) == System.Windows.Input.ModifierKeys.Alt)
            {
                keys |= Keys.Alt;
            }

            if ((modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
            {
                keys |= Keys.Control;
            }

            if ((modifiers & System.Windows.Input.ModifierKeys.Shift) == System.Windows.Input.ModifierKeys.Shift)
            {
                keys |= Keys.Shift;
            }

            return keys;
        }

        private void UnsubscribeChartData()
        {
            // Any subscribe call still pending is marked stale, so its result is released.
            _chartLoadVersion++;

            // With no active subscription there is nothing to release, but the version has already
            // been raised.
            if (_subscriptionId == Guid.Empty)
            {
                return;
            }

            try
            {
                _chartDataProvider.Unsubscribe(_subscriptionId);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }

            // The id and ready flag are reset even when Unsubscribe threw, since the error has
            // only been logged.
            _subscriptionId = Guid.Empty;
            if (_chart?.Model != null)
            {
                _chart.Model.IsSubscriptionDataReady = false;
            }
        }

        /// <summary>
        /// A different account has different positions and orders, so both streams are rebuilt.
        /// </summary>
        private void OnCurrentAccountChanged(object sender, EventArgs e)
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
        /// Subscribes to the current account's open positions for the current symbol; with no
        /// account it shows no positions.
        /// </summary>
        private void SubscribePositionUpdates()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(SubscribePositionUpdates));
                return;
            }

            // Clears the cache before the new stream starts, so positions from the previous symbol
            // or account cannot remain.
            UnsubscribePositionUpdates();
            lock (_positionsLock)
            {
                _positions.Clear();
            }

            IPortfolioAccount account = _portfolioManager.CurrentAccount;
            if (account == null)
            {
                ApplyPositionsToChart();
                return;
            }

            // The symbol is captured at subscribe time, so the filter keeps matching that symbol
            // until the next subscription; matching ignores case.
            string symbol = CurrentSymbol;
            IObservable<IChangeSet<IPortfolioPosition, string>> positions = account.FlatAggregatedPositions.Connect(
                p => p.IsOpen() && !string.IsNullOrEmpty(symbol) && p.TradedSym.Equals(symbol, StringComparison.OrdinalIgnoreCase));
            if (_uiSyncContext != null)
            {
                positions = positions.ObserveOn(_uiSyncContext);
            }

            _positionSubscription = positions.Subscribe(OnPositionData);
            // Fills the cache from the account's current items right away, without waiting for the
            // stream's first change set.
            ApplyOpenPositionsFromCache();
        }

        /// <summary>
        /// Rebuilds the position cache from a snapshot of the account's items using the same
        /// open-and-symbol filter as the stream, then pushes the result to the chart.
        /// </summary>
        private void ApplyOpenPositionsFromCache()
        {
            IPortfolioAccount account = _portfolioManager.CurrentAccount;
            if (account == null || string.IsNullOrEmpty(CurrentSymbol))
            {
                ApplyPositionsToChart();
                return;
            }

            string symbol = CurrentSymbol;
            lock (_positionsLock)
            {
                _positions.Clear();
                // Case-insensitive match on TradedSym, so "abc" and "ABC" are the same symbol
                // here.
                foreach (IPortfolioPosition position in account.FlatAggregatedPositions.Items)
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
        /// Merges a DynamicData change set into the position cache and redraws; Add, Update and
        /// Refresh upsert by UniquePositionId, and any other reason is ignored.
        /// </summary>
        private void OnPositionData(IChangeSet<IPortfolioPosition, string> changes)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => OnPositionData(changes)));
                return;
            }

            if (_chart?.Model == null)
            {
                return;
            }

            // The lock is held only while the dictionary changes; ApplyPositionsToChart takes it
            // again to read.
            lock (_positionsLock)
            {
                foreach (var change in changes)
                {
                    IPortfolioPosition position = change.Current;
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                        case ChangeReason.Refresh:
                            if (position != null)
                            {
                                _positions[position.UniquePositionId] = position;
                            }
                            break;
                        // A Remove with no current item clears the whole cache; otherwise only
                        // that position is dropped.
                        case ChangeReason.Remove:
                            if (position == null)
                            {
                                _positions.Clear();
                            }
                            else
                            {
                                _positions.Remove(position.UniquePositionId);
                            }
                            break;
                    }
                }
            }

            ApplyPositionsToChart();
        }

        /// <summary>
        /// Sends the cached positions to the model, an empty cache as null, and updates the value
        /// set's average price only when it differs.
        /// </summary>
        private void ApplyPositionsToChart()
        {
            if (_chart?.Model == null)
            {
                return;
            }

            lock (_positionsLock)
            {
                // Each cached position becomes one ChartPosition carrying its average price, share
                // count and overnight flag.
                _chart.Model.Positions = _positions.Count == 0
                    ? null
                    : _positions.Values.Select(pos => (IPositionOnChart)new ChartPosition
                    {
                        AveragePrice = (double)pos.PriceAvg,
                        Quantity = pos.Shares,
                        Overnight = pos.IsOvernight()
                    }).ToList();
            }

            var valuesSet = _chart.Model.MainSecurity?.ValuesSet;
            if (valuesSet != null)
            {
                // The value set is updated only on change, so repeated change sets with the same
                // average do not trigger extra updates.
                double averagePrice = (double)CurrentPositionAverage();
                if (valuesSet.PositionAvgPrice != averagePrice)
                {
                    valuesSet.UpdatePositionAvgPrice(averagePrice, true);
                }
            }

            _chart.Invalidate();
        }

        private void UnsubscribeOrderUpdates()
        {
            _orderSubscription?.Dispose();
            _orderSubscription = null;
        }

        /// <summary>
        /// Subscribes to all orders of the current account; filtering by symbol happens as each
        /// change set is applied, using the symbol current at that moment.
        /// </summary>
        private void SubscribeOrderUpdates()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(SubscribeOrderUpdates));
                return;
            }

            UnsubscribeOrderUpdates();
            lock (_ordersLock)
            {
                _orders.Clear();
            }

            IPortfolioAccount account = _portfolioManager.CurrentAccount;
            if (account == null)
            {
                ApplyOrdersToChart();
                return;
            }

            // No filter is passed to Connect, so every order change reaches OnOrderData and
            // OrderMatchesChart decides.
            IObservable<IChangeSet<IPortfolioOrder, OrderId>> orders = account.AllOrders.Connect();
            if (_uiSyncContext != null)
            {
                orders = orders.ObserveOn(_uiSyncContext);
            }

            _orderSubscription = orders.Subscribe(OnOrderData);
        }

        /// <summary>
        /// Applies order changes on the UI thread and logs any exception so the stream is not ended
        /// by it.
        /// </summary>
        private void OnOrderData(IChangeSet<IPortfolioOrder, OrderId> changes)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => OnOrderData(changes)));
                return;
            }

            if (_chart?.Model == null)
            {
                return;
            }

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
        /// Merges matching orders into the cache keyed by UserOrderId, updating existing ChartTrade
        /// objects in place, then sends a snapshot to the chart.
        /// </summary>
        private void ApplyOrderSnapshot(IChangeSet<IPortfolioOrder, OrderId> changes)
        {
            lock (_ordersLock)
            {
                foreach (var change in changes)
                {
                    IPortfolioOrder order = change.Current;
                    // Orders for other symbols are skipped for every change reason, so a
                    // non-matching Remove does not touch the cache.
                    if (order == null || !OrderMatchesChart(order))
                    {
                        continue;
                    }

                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                        case ChangeReason.Refresh:
                            // Reusing the existing ChartTrade keeps its identity across updates; a
                            // new order creates one.
                            if (_orders.TryGetValue(order.UserOrderId, out ChartTrade trade))
                            {
                                trade.UpdateFromPortfolioOrder(order);
                            }
                            else
                            {
                                _orders[order.UserOrderId] = new ChartTrade(order);
                            }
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
        /// An order matches when its Symbol or TradedSymbol equals the chart symbol ignoring case;
        /// with no symbol nothing matches.
        /// </summary>
        private bool OrderMatchesChart(IPortfolioOrder order)
        {
            string symbol = CurrentSymbol;
            if (string.IsNullOrEmpty(symbol) || order == null)
            {
                return false;
            }

            return symbol.Equals(order.Symbol, StringComparison.OrdinalIgnoreCase)
                   || symbol.Equals(order.TradedSymbol, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Copies the cache under the lock and hands the copy to the model outside it, so the model
        /// never reads the dictionary while it changes.
        /// </summary>
        private void ApplyOrdersToChart()
        {
            if (_chart?.Model?.MainSecurity == null)
            {
                return;
            }

            List<ChartTrade> orders;
            lock (_ordersLock)
            {
                // Nothing is sent until the main security exists, which LoadDataAsync ensures
                // before calling this.
                orders = _orders.Values.ToList();
            }

            _chart.Model.SetOrders(orders);
            _chart.Model.Invalidate();
        }

        #region Drawing toolbar

        /// <summary>
        /// Key of the second toolbar, which holds the drawing buttons, the pen style, weight and
        /// color tools and the properties, clear and close buttons.
        /// </summary>
        private const string DrawingToolbarKey = "DrawingToolbar";

        /// <summary>
        /// Exact keys of the drawing toolbar tools; the clear and close keys are also handled in
        /// the DoToolbarToolClick switch.
        /// </summary>
        private const string DRAWING_TOOLBAR_PROPERTIES = "6DC571CF-8C53-4C29-9DA7-5ED8D21B3118";
        private const string DRAWING_TOOLBAR_CLEAR = "441197D2-095E-4694-A05F-E594ADA9140D";
        private const string DRAWING_TOOLBAR_CLOSE = "7565A8C7-4C5C-400D-A745-9F16CB47243E";
        private const string DRAWING_TOOLBAR_STYLE_PEN = "65969065-5E3C-4615-985C-4C4115716B8B";
        private const string DRAWING_TOOLBAR_STYLE_WEIGHT = "EAA84A7E-9E8A-4DB4-A39A-C76DF697988C";
        private const string DRAWING_TOOLBAR_STYLE_COLOR = "CDAD5745-7165-4819-97C5-E68A6A986A79";

        /// <summary>The drawing toolbar's tool of the key as a <typeparamref name="T"/>; null when it has none.</summary>
        private T LocateDrawingToolbarButton<T>(string key) where T : ToolBase =>
            GetToolbarByKey(DrawingToolbarKey).Tools.FirstOrDefault(tool => tool.Key == key) as T;

        /// <summary>
        /// Re-located on every access, so these properties return null whenever the drawing toolbar
        /// or the tool does not exist.
        /// </summary>
        private PopupColorPickerTool DrawingPenColorPicker => LocateDrawingToolbarButton<PopupColorPickerTool>(DRAWING_TOOLBAR_STYLE_COLOR);
        private ComboBoxTool DrawingPenWeightCombobox => LocateDrawingToolbarButton<ComboBoxTool>(DRAWING_TOOLBAR_STYLE_WEIGHT);
        private ComboBoxTool DrawingPenStyleCombobox => LocateDrawingToolbarButton<ComboBoxTool>(DRAWING_TOOLBAR_STYLE_PEN);
        /// <summary>
        /// The object being drawn is preferred; the selected object counts only if it is a
        /// ChartDrawingObject.
        /// </summary>
        private ChartDrawingObject ActiveDrawingObject => _chart?.Model?.DrawingObj ?? _chart?.Model?.SelectedObj as ChartDrawingObject;

        /// <summary>
        /// Key of the last clicked tool, written in DoToolbarToolClick's finally block; clicking
        /// the same drawing button twice in a row turns multi-draw on.
        /// </summary>
        private string _lastDrawingToolKeyPressedId;
        /// <summary>
        /// True while a combo sync is queued, so several requests before it runs produce one sync.
        /// </summary>
        private bool _pendingDrawingStyleComboSync;
        /// <summary>
        /// Set during programmatic combo updates so the value-changed handlers do not write those
        /// values back to the drawing and settings.
        /// </summary>
        private bool _suppressDrawingStyleComboEvents;

        /// <summary>
        /// Builds the drawing toolbar's tools in display order: one button per registered drawing
        /// type that has an image, then pen style, weight and color, then properties, clear and
        /// close.
        /// </summary>
        private List<ToolBase> BuildDrawingToolbarButtons()
        {
            var toolbarButtons = new List<ToolBase>();

            foreach (ChartDrawingObjectAttribute attr in ChartModel.RegisteredDrawingObjectAttributes)
            {
                // Drawing types with no bitmap resource named after their type get no toolbar
                // button, though they still appear in the Draw popup.
                if (Properties.Resources.ResourceManager.GetObject(attr.TypeOf.Name) is not Bitmap image)
                {
                    continue;
                }

                var button = CreateButtonTool(attr.ObjectID, attr.Name, null, false);
                button.SharedProps.ToolTipText = "Select to draw '" + attr.Name + "'";
                button.CustomizedImage = image;
                toolbarButtons.Add(button);
            }

            // The style and weight combos are filled from their enums and start at the default
            // drawing style, and are added to ToolbarsManager.Tools here directly.
            var comboboxLinePen = new ComboBoxTool(DRAWING_TOOLBAR_STYLE_PEN);
            foreach (EnumData enumData in BaseUtils.EnumUtils.GetDataSource<PenStyle>())
            {
                comboboxLinePen.ValueList.ValueListItems.Add(enumData.Value, enumData.Name);
            }
            comboboxLinePen.SharedProps.ToolTipText = "Select line style for drawing object";
            comboboxLinePen.Value = DrawingPersistenceProperties.DefaultStyle.PenStyle;
            comboboxLinePen.ToolValueChanged += OnLineStyleComboboxValueChanged;
            toolbarButtons.Add(comboboxLinePen);
            // Registered in the manager's root tools so EnumerateComboTools can find this instance
            // as well as the toolbar copy.
            ToolbarsManager.Tools.Add(comboboxLinePen);

            var comboboxLineWeight = new ComboBoxTool(DRAWING_TOOLBAR_STYLE_WEIGHT);
            foreach (EnumData enumData in BaseUtils.EnumUtils.GetDataSource<IndicatorPenWeight>())
            {
                comboboxLineWeight.ValueList.ValueListItems.Add(enumData.Value, enumData.Name);
            }
            comboboxLineWeight.SharedProps.ToolTipText = "Select line weight for drawing object";
            comboboxLineWeight.Value = DrawingPersistenceProperties.DefaultStyle.PenWeight;
            comboboxLineWeight.ToolValueChanged += OnLineWeightComboboxValueChanged;
            toolbarButtons.Add(comboboxLineWeight);
            ToolbarsManager.Tools.Add(comboboxLineWeight);

            // Initial color comes from the default drawing style; no model is passed to the
            // conversion yet.
            var colorPickerTool = new PopupColorPickerTool(DRAWING_TOOLBAR_STYLE_COLOR)
            {
                SelectedColor = Extensions.ColorExtensions.ToColor(DrawingPersistenceProperties.DefaultStyle.PenColor, null)
            };
            colorPickerTool.SharedProps.ToolTipText = "Pick a color for drawing object";
            colorPickerTool.ToolValueChanged += ColorPickerToolOnToolValueChanged;
            toolbarButtons.Add(colorPickerTool);
            ToolbarsManager.Tools.Add(colorPickerTool);

            // The properties, clear and close buttons start new groups via the last
            // CreateButtonTool argument.
            var propertiesButton = CreateButtonTool(DRAWING_TOOLBAR_PROPERTIES, "Properties", null, true);
            propertiesButton.SharedProps.ToolTipText = "Open properties for selected item";
            propertiesButton.CustomizedImage = Properties.Resources.Settings;
            toolbarButtons.Add(propertiesButton);

            var clearButton = CreateButtonTool(DRAWING_TOOLBAR_CLEAR, "Clear Drawing", null, true);
            clearButton.SharedProps.ToolTipText = "Clear all drawings for current symbol";
            clearButton.CustomizedImage = Properties.Resources.Eraser;
            toolbarButtons.Add(clearButton);

            var closeButton = CreateButtonTool(DRAWING_TOOLBAR_CLOSE, "Close", null, true, ToolDisplayStyle.ImageAndText);
            closeButton.SharedProps.ToolTipText = "Close drawing toolbar";
            toolbarButtons.Add(closeButton);

            return toolbarButtons;
        }

        /// <summary>
        /// Places the drawing tools on the drawing toolbar, applies the passive button style and
        /// group separators, and makes sure the toolbar copies of the combos have their handlers.
        /// </summary>
        private void CreateDrawingToolbar(List<ToolBase> toolbarButtons)
        {
            var ultraToolbar = GetToolbarByKey(DrawingToolbarKey);
            if (ultraToolbar == null)
            {
                return;
            }

            ultraToolbar.Settings.ToolSpacing = 0;
            ultraToolbar.Visible = true;
            ultraToolbar.NonInheritedTools.AddRange(toolbarButtons.ToArray());

            foreach (ChartDrawingObjectAttribute attr in ChartModel.RegisteredDrawingObjectAttributes)
            {
                if (ultraToolbar.Tools.IndexOf(attr.ObjectID) != -1)
                {
                    SetButtonIconStyle(ultraToolbar.Tools[attr.ObjectID]);
                }
            }

            // Separators go before the pen style combo and before the close button.
            ultraToolbar.Tools[DRAWING_TOOLBAR_STYLE_PEN].InstanceProps.IsFirstInGroup = true;
            ultraToolbar.Tools[DRAWING_TOOLBAR_CLOSE].InstanceProps.IsFirstInGroup = true;
            SetButtonIconStyle(ultraToolbar.Tools[DRAWING_TOOLBAR_CLEAR]);
            SetButtonIconStyle(ultraToolbar.Tools[DRAWING_TOOLBAR_PROPERTIES]);
            // The tools placed on the toolbar may be separate instances from the root tools built
            // earlier, so their handlers are hooked here as well.
            HookComboValueChanged(ultraToolbar.Tools[DRAWING_TOOLBAR_STYLE_PEN] as ComboBoxTool, OnLineStyleComboboxValueChanged);
            HookComboValueChanged(ultraToolbar.Tools[DRAWING_TOOLBAR_STYLE_WEIGHT] as ComboBoxTool, OnLineWeightComboboxValueChanged);
        }

        /// <summary>
        /// Detaches and reattaches the handler, so repeated calls leave exactly one subscription;
        /// removing a handler that is not attached does nothing.
        /// </summary>
        private static void HookComboValueChanged(ComboBoxTool combo, ToolEventHandler handler)
        {
            if (combo == null)
            {
                return;
            }

            // A null combo is skipped above, so a missing tool leaves nothing to hook.
            combo.ToolValueChanged -= handler;
            combo.ToolValueChanged += handler;
        }

        /// <summary>
        /// Attaches the model events handled in this region; UnhookDrawingToolbarModelEvents
        /// detaches the same set during Cleanup.
        /// </summary>
        private void HookDrawingToolbarModelEvents()
        {
            if (_chart?.Model == null)
            {
                return;
            }

            _chart.Model.DrawingToolbarDialogRequest += DrawingToolbarDialogRequest;
            _chart.Model.DrawingToolbarDialogRequest += PersistDrawingToolbarVisibility;
            _chart.Model.DrawingObjectStatusChanged += ModelOnDrawingObjectStatusChanged;
            _chart.Model.PropertyChanged += ModelOnDrawingPropertyChanged;
            _chart.Model.PropertiesDialogRequest += ModelOnPropertiesDialogRequest;
        }

        private void UnhookDrawingToolbarModelEvents()
        {
            if (_chart?.Model == null)
            {
                return;
            }

            _chart.Model.DrawingToolbarDialogRequest -= DrawingToolbarDialogRequest;
            _chart.Model.DrawingToolbarDialogRequest -= PersistDrawingToolbarVisibility;
            _chart.Model.DrawingObjectStatusChanged -= ModelOnDrawingObjectStatusChanged;
            _chart.Model.PropertyChanged -= ModelOnDrawingPropertyChanged;
            _chart.Model.PropertiesDialogRequest -= ModelOnPropertiesDialogRequest;
        }

        /// <summary>
        /// Stores the drawing toolbar visibility in the window settings, which OnLoad and
        /// ApplySettingsInternal read back into the model.
        /// </summary>
        private void PersistDrawingToolbarVisibility(object sender, bool show)
        {
            CurrentSettings.ShowDrawingToolbar = show;
        }

        /// <summary>
        /// Shows or hides the drawing toolbar; hiding also turns off multi-draw and the model's
        /// toolbar flag.
        /// </summary>
        private void DrawingToolbarDialogRequest(object sender, bool show)
        {
            var drawingToolbar = GetToolbarByKey(DrawingToolbarKey);
            if (drawingToolbar == null)
            {
                return;
            }

            // Only hiding changes the model; showing just makes the toolbar visible.
            if (!show)
            {
                if (_chart?.Model != null)
                {
                    _chart.Model.MultiDrawingOn = false;
                    _chart.Model.IsDrawingToolbarOn = false;
                }
            }

            drawingToolbar.Visible = show;
        }

        /// <summary>
        /// Any change of MultiDrawingOn resets every drawing button to passive; StartMultiDraw
        /// restyles the active button after assigning the flag.
        /// </summary>
        private void ModelOnDrawingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_chart.Model.MultiDrawingOn))
            {
                StopMultiDraw();
            }
        }

        /// <summary>
        /// Loads the model's saved pen style, weight and color into the drawing toolbar tools; it
        /// does nothing if any of the three tools is missing.
        /// </summary>
        private void RestoreDrawingProperties()
        {
            if (_chart?.Model == null)
            {
                return;
            }

            var penStyleCombo = DrawingPenStyleCombobox;
            var penWeightCombo = DrawingPenWeightCombobox;
            var penColorPicker = DrawingPenColorPicker;
            if (penStyleCombo == null || penWeightCombo == null || penColorPicker == null)
            {
                return;
            }

            var persisted = _chart.Model.DrawingPersistenceProperties;
            penStyleCombo.Value = persisted.PenStyle;
            penWeightCombo.Value = persisted.PenWeight;
            penColorPicker.SelectedColor = Extensions.ColorExtensions.ToColor(persisted.PenColor, _chart.Model);
        }

        /// <summary>
        /// Applies the chosen pen style to the active drawing object, stores it as the default
        /// style, saves drawings and redraws; programmatic changes are ignored while suppression is
        /// on.
        /// </summary>
        private void OnLineStyleComboboxValueChanged(object sender, ToolEventArgs args)
        {
            if (sender is not ComboBoxTool combo || _chart?.Model == null || _suppressDrawingStyleComboEvents)
            {
                return;
            }

            if (!TryGetComboEnum(combo, out PenStyle style))
            {
                return;
            }

            // With no active object only the default for future drawings changes.
            ActiveDrawingObject?.SetStyle(style);
            _chart.Model.DrawingPersistenceProperties.PenStyle = style;
            _chart.Model.SaveDrawingObjects();
            _chart.Invalidate();
        }

        /// <summary>
        /// Same flow as the pen style handler, for line weight.
        /// </summary>
        private void OnLineWeightComboboxValueChanged(object sender, ToolEventArgs args)
        {
            if (sender is not ComboBoxTool combo || _chart?.Model == null || _suppressDrawingStyleComboEvents)
            {
                return;
            }

            if (!TryGetComboEnum(combo, out IndicatorPenWeight weight))
            {
                return;
            }

            ActiveDrawingObject?.SetStyle(weight);
            _chart.Model.DrawingPersistenceProperties.PenWeight = weight;
            _chart.Model.SaveDrawingObjects();
            _chart.Invalidate();
        }

        /// <summary>
        /// Applies the chosen color to the active drawing, stores it as the default and saves;
        /// unlike the combos, this handler is not suppressed during syncs.
        /// </summary>
        private void ColorPickerToolOnToolValueChanged(object sender, ToolEventArgs args)
        {
            if (sender is not PopupColorPickerTool colorPicker || _chart?.Model == null)
            {
                return;
            }

            ChartColor color = Extensions.ColorExtensions.ToChartColor(colorPicker.SelectedColor);
            ActiveDrawingObject?.SetColor(color);
            _chart.Model.DrawingPersistenceProperties.PenColor = color;
            _chart.Model.SaveDrawingObjects();
            _chart.Invalidate();
        }

        /// <summary>
        /// Keeps the style tools in step with the drawing lifecycle: enabled when idle, limited to
        /// what the active object supports while creating, editing or moving, and refilled from the
        /// object where needed.
        /// </summary>
        private void ModelOnDrawingObjectStatusChanged(object sender, (DrawingObjectStatus old, DrawingObjectStatus current) status)
        {
            if (_chart?.Model == null)
            {
                return;
            }

            var styleCombo = DrawingPenStyleCombobox;
            var weightCombo = DrawingPenWeightCombobox;
            var colorPicker = DrawingPenColorPicker;
            if (styleCombo == null || weightCombo == null || colorPicker == null)
            {
                return;
            }

            ChartDrawingObject activeDrawingObject = ActiveDrawingObject;
            bool editColor = activeDrawingObject?.CanSetColor ?? false;
            bool editStyle = activeDrawingObject?.CanSetStyle ?? false;
            ChartModel model = _chart.Model;

            // Starts the next drawing automatically only in multi-draw mode and only when the
            // model still has a drawing class chosen.
            void StartNewDrawingIfRequested()
            {
                if (!model.MultiDrawingOn)
                {
                    return;
                }

                if (model.CurrentDrawingObjClass == null)
                {
                    return;
                }

                model.InitiateDrawing = true;
            }

            switch (status.current)
            {
                // Idle: all style tools are enabled and a new drawing starts if multi-draw is
                // active.
                case DrawingObjectStatus.None:
                    styleCombo.SharedProps.Enabled = true;
                    weightCombo.SharedProps.Enabled = true;
                    colorPicker.SharedProps.Enabled = true;
                    StartNewDrawingIfRequested();
                    break;
                // A drawing has begun, so no further start is requested; the toolbar's style and
                // color are applied to the new object.
                case DrawingObjectStatus.Creating:
                    model.InitiateDrawing = false;
                    if (!model.MultiDrawingOn)
                    {
                        // Outside multi-draw the last key is forgotten, so clicking the same
                        // button again starts a single drawing instead of entering multi-draw.
                        _lastDrawingToolKeyPressedId = string.Empty;
                    }
                    styleCombo.SharedProps.Enabled = editStyle;
                    weightCombo.SharedProps.Enabled = editStyle;
                    colorPicker.SharedProps.Enabled = editColor;
                    if (editStyle)
                    {
                        ApplyToolbarStyleToDrawing(activeDrawingObject, model, styleCombo, weightCombo);
                    }
                    if (editColor)
                    {
                        activeDrawingObject.SetColor(Extensions.ColorExtensions.ToChartColor(colorPicker.SelectedColor));
                    }
                    break;
                // Editing or moving mirrors the object's properties into the tools, after first
                // applying the toolbar style when the object has just finished being created.
                case DrawingObjectStatus.Editing:
                case DrawingObjectStatus.Moving:
                    model.InitiateDrawing = false;
                    styleCombo.SharedProps.Enabled = editStyle;
                    weightCombo.SharedProps.Enabled = editStyle;
                    colorPicker.SharedProps.Enabled = editColor;
                    if (activeDrawingObject != null)
                    {
                        if (editStyle)
                        {
                            // Only right after creation is the toolbar style pushed into the
                            // object; editing an existing object keeps its own style.
                            if (status.old == DrawingObjectStatus.Creating)
                            {
                                ApplyToolbarStyleToDrawing(activeDrawingObject, model, styleCombo, weightCombo);
                            }
                            // The combo update is deferred, so it runs after this status event has
                            // been handled.
                            QueueDrawingStyleComboSync();
                        }
                        if (editColor)
                        {
                            colorPicker.SelectedColor = Extensions.ColorExtensions.ToColor(activeDrawingObject.Color, model);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Schedules one SyncDrawingStyleCombosFromSelection; with a window handle it runs later
        /// through BeginInvoke, without one it runs immediately.
        /// </summary>
        private void QueueDrawingStyleComboSync()
        {
            if (_pendingDrawingStyleComboSync)
            {
                return;
            }

            _pendingDrawingStyleComboSync = true;
            void Apply()
            {
                _pendingDrawingStyleComboSync = false;
                SyncDrawingStyleCombosFromSelection();
            };
            
            // BeginInvoke needs a window handle, hence the direct call otherwise.
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(Apply));
                return;
            }

            Apply();
        }

        /// <summary>
        /// Copies the active object's pen style and weight into every instance of the two combos
        /// while their handlers are detached and suppression is on, so the update does not feed
        /// back into the object or the defaults.
        /// </summary>
        private void SyncDrawingStyleCombosFromSelection()
        {
            ChartDrawingObject activeDrawingObject = ActiveDrawingObject;
            if (activeDrawingObject?.CanSetStyle != true)
            {
                return;
            }

            // Collects both the toolbar copy and the root tool for each key, because either may be
            // the one on screen.
            var penCombos = EnumerateComboTools(DRAWING_TOOLBAR_STYLE_PEN, DrawingPenStyleCombobox);
            var weightCombos = EnumerateComboTools(DRAWING_TOOLBAR_STYLE_WEIGHT, DrawingPenWeightCombobox);

            if (penCombos.Count == 0 || weightCombos.Count == 0)
            {
                return;
            }

            // Set before any handler is detached, so an event already queued also sees
            // suppression.
            _suppressDrawingStyleComboEvents = true;

            foreach (ComboBoxTool combo in penCombos)
            {
                combo.ToolValueChanged -= OnLineStyleComboboxValueChanged;
            }

            foreach (ComboBoxTool combo in weightCombos)
            {
                combo.ToolValueChanged -= OnLineWeightComboboxValueChanged;
            }

            try
            {
                foreach (ComboBoxTool combo in penCombos)
                {
                    AssignComboEnumValue(combo, activeDrawingObject.StylePen);
                }

                foreach (ComboBoxTool combo in weightCombos)
                {
                    AssignComboEnumValue(combo, activeDrawingObject.StyleWeight);
                }
            }
            finally
            {
                // Remove-then-add reattaches exactly one handler per combo even if one was already
                // attached.
                foreach (ComboBoxTool combo in penCombos)
                {
                    combo.ToolValueChanged -= OnLineStyleComboboxValueChanged;
                    combo.ToolValueChanged += OnLineStyleComboboxValueChanged;
                }

                foreach (ComboBoxTool combo in weightCombos)
                {
                    combo.ToolValueChanged -= OnLineWeightComboboxValueChanged;
                    combo.ToolValueChanged += OnLineWeightComboboxValueChanged;
                }

                _suppressDrawingStyleComboEvents = false;
            }
        }

        /// <summary>
        /// Sets the drawing's pen style and weight from the combos, falling back to the model's
        /// saved values when a combo cannot yield a value.
        /// </summary>
        private void ApplyToolbarStyleToDrawing(ChartDrawingObject drawingObject, ChartModel model, ComboBoxTool penCombobox, ComboBoxTool weightCombobox)
        {
            if (drawingObject?.CanSetStyle != true || model == null)
            {
                return;
            }

            // Two SetStyle calls: one with a PenStyle value, one with an IndicatorPenWeight value.
            drawingObject.SetStyle(GetComboEnum(penCombobox, DRAWING_TOOLBAR_STYLE_PEN, model.DrawingPersistenceProperties.PenStyle));
            drawingObject.SetStyle(GetComboEnum(weightCombobox, DRAWING_TOOLBAR_STYLE_WEIGHT, model.DrawingPersistenceProperties.PenWeight));
        }

        /// <summary>
        /// Tries the given combo, then every other instance with the same key, and returns the
        /// fallback when none holds a value of type T.
        /// </summary>
        private T GetComboEnum<T>(ComboBoxTool located, string toolKey, T fallback) where T : struct, Enum
        {
            if (TryGetComboEnum(located, out T value))
            {
                return value;
            }

            foreach (ComboBoxTool combo in EnumerateComboTools(toolKey, located))
            {
                if (TryGetComboEnum(combo, out value))
                {
                    return value;
                }
            }

            return fallback;
        }

        /// <summary>
        /// Reads the combo's Value first and falls back to the data value of its selected item; an
        /// out-of-range index or a null combo gives false with value set to default.
        /// </summary>
        private static bool TryGetComboEnum<T>(ComboBoxTool combo, out T value) where T : struct, Enum
        {
            value = default;
            if (combo == null)
            {
                return false;
            }

            if (TryCoerceEnum(combo.Value, out value))
            {
                return true;
            }

            // The index is checked against the item count before the list is read.
            if (combo.SelectedIndex >= 0 && combo.SelectedIndex < combo.ValueList.ValueListItems.Count)
            {
                return TryCoerceEnum(combo.ValueList.ValueListItems[combo.SelectedIndex].DataValue, out value);
            }

            return false;
        }

        /// <summary>
        /// Accepts only values whose runtime type is exactly T; an integer or an enum of another
        /// type gives false, for example a raw int 2 does not coerce to PenStyle.
        /// </summary>
        private static bool TryCoerceEnum<T>(object raw, out T value) where T : struct, Enum
        {
            value = default;
            if (raw is T typed)
            {
                value = typed;
                return true;
            }

            // Covers a boxed Enum whose type is T but which the pattern above did not match.
            if (raw is Enum boxed && boxed.GetType() == typeof(T))
            {
                value = (T)(object)boxed;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the distinct combo instances for a key in the order: given instance, root tool
        /// in the manager, drawing toolbar copy; nulls and repeats by reference are skipped.
        /// </summary>
        private List<ComboBoxTool> EnumerateComboTools(string toolKey, ComboBoxTool located)
        {
            var combos = new List<ComboBoxTool>();
            void Add(ComboBoxTool combo)
            {
                if (combo == null)
                {
                    return;
                }

                // Duplicates are detected by reference, since the given instance may be the same
                // object as one of the looked-up tools.
                if (combos.Exists(existing => ReferenceEquals(existing, combo)))
                {
                    return;
                }

                combos.Add(combo);
            }

            Add(located);

            // The root tool is read only if the key exists, so a missing tool adds nothing instead
            // of throwing.
            if (ToolbarsManager.Tools.Exists(toolKey))
            {
                Add(ToolbarsManager.Tools[toolKey] as ComboBoxTool);
            }

            var drawingBar = GetToolbarByKey(DrawingToolbarKey);
            if (drawingBar != null && drawingBar.Tools.IndexOf(toolKey) >= 0)
            {
                Add(drawingBar.Tools[toolKey] as ComboBoxTool);
            }

            return combos;
        }

        /// <summary>
        /// Selects the list item matching the enum value and sets its data value; if no item
        /// matches, the enum value itself is written to Value.
        /// </summary>
        private static void AssignComboEnumValue(ComboBoxTool combo, Enum value)
        {
            if (combo == null || value == null)
            {
                return;
            }

            // An empty list is filled from the enum first, so there is something to match against.
            EnsureComboValueList(combo, value.GetType());

            var items = combo.ValueList.ValueListItems;
            for (int index = 0; index < items.Count; index++)
            {
                ValueListItem item = items[index];
                if (!ComboItemMatches(item, value))
                {
                    continue;
                }

                combo.SelectedIndex = index;
                combo.Value = item.DataValue;
                return;
            }

            // Reached only when no item matched.
            combo.Value = value;
        }

        /// <summary>
        /// Leaves a filled list unchanged; an empty one gets one item per enum value with its
        /// description as text.
        /// </summary>
        private static void EnsureComboValueList(ComboBoxTool combo, Type enumType)
        {
            if (combo.ValueList.ValueListItems.Count > 0)
            {
                return;
            }

            foreach (Enum option in Enum.GetValues(enumType))
            {
                combo.ValueList.ValueListItems.Add(option, option.GetDescription());
            }
        }

        /// <summary>
        /// Matches an item to an enum value by equality, then by integer value, then by name, then
        /// by display text against the enum's description; for example a data value of int 1
        /// matches an enum member whose underlying value is 1.
        /// </summary>
        private static bool ComboItemMatches(ValueListItem item, Enum value)
        {
            object data = item.DataValue;
            if (data == null)
            {
                return false;
            }

            // Covers items that already hold the enum value itself.
            if (Equals(data, value))
            {
                return true;
            }

            // Conversion errors mean the data cannot be compared numerically, so the method
            // continues with the text checks.
            try
            {
                if (Convert.ToInt32(data) == Convert.ToInt32(value))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // Ignore invalid casts.
            }

            // Both text comparisons ignore case.
            return string.Equals(data.ToString(), value.ToString(), StringComparison.OrdinalIgnoreCase)
                   || string.Equals(item.DisplayText, value.GetDescription(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Used when multi-draw stops or the drawing button changes; buttons missing from the
        /// toolbar are skipped.
        /// </summary>
        private void StopMultiDraw()
        {
            // Reset all relevant buttons to passive styling
            foreach (ChartDrawingObjectAttribute attr in ChartModel.RegisteredDrawingObjectAttributes)
            {
                ButtonTool button = LocateDrawingToolbarButton<ButtonTool>(attr.ObjectID);
                if (button != null)
                {
                    SetButtonIconStyle(button);
                }
            }
        }

        /// <summary>
        /// Handles keys not matched by the click switch: if the key is a registered drawing
        /// ObjectID, starts drawing that type in single or multi-draw mode and returns true;
        /// otherwise returns false.
        /// </summary>
        private bool TryResolveAsDrawingButtonRequest(string objectId)
        {
            if (_chart?.Model == null)
            {
                return false;
            }

            ChartDrawingObjectAttribute attr = ChartModel.RegisteredDrawingObjectAttributes.FirstOrDefault(x => x.ObjectID == objectId);
            if (attr == null)
            {
                return false;
            }

            // Check if same drawing button was used - if so keep multi-draw going, otherwise back to single mode
            if (_lastDrawingToolKeyPressedId == objectId)
            {
                StartMultiDraw(objectId);
            }
            else
            {
                _chart.Model.MultiDrawingOn = false;
                StopMultiDraw();
            }

            // Drawing starts in both modes; the branch above only decides whether multi-draw stays
            // on.
            _chart.Model.DrawObject(attr);
            _chart.Invalidate();

            return true;
        }

        /// <summary>
        /// Toggles multi-draw for the pressed drawing button and gives every other drawing button
        /// the passive style.
        /// </summary>
        private void StartMultiDraw(string objectId)
        {
            foreach (ChartDrawingObjectAttribute attr in ChartModel.RegisteredDrawingObjectAttributes)
            {
                bool activeForMultiDraw = attr.ObjectID == objectId;

                ButtonTool button = LocateDrawingToolbarButton<ButtonTool>(attr.ObjectID);
                if (button != null)
                {
                    if (activeForMultiDraw)
                    {
                        // The pressed button's current style decides the new state: a passive
                        // button turns multi-draw on, an active one turns it off, so repeated
                        // clicks alternate.
                        activeForMultiDraw = !IsButtonIconActive(button);
                        _chart.Model.MultiDrawingOn = activeForMultiDraw;
                    }

                    SetButtonIconStyle(button, activeForMultiDraw);
                }
            }
        }

        /// <summary>
        /// A button counts as active when its back color equals ActiveBackColor, which only
        /// SetButtonIconStyle sets.
        /// </summary>
        private bool IsButtonIconActive(ToolBase toolBase)
            => toolBase.SharedProps.AppearancesSmall.Appearance.BackColor == ToolbarButtonSettings.ActiveBackColor;

        #endregion // Drawing toolbar

        /// <summary>
        /// Pushes the drawing toolbar setting into the model before the base class applies the
        /// remaining settings.
        /// </summary>
        protected override bool ApplySettingsInternal(Settings settings)
        {
            if (_chart?.Model != null)
            {
                _chart.Model.IsDrawingToolbarOn = settings.ShowDrawingToolbar;
            }

            return base.ApplySettingsInternal(settings);
        }

        /// <summary>
        /// Unlike ActiveDrawingObject, this returns any chart object, not only drawing objects.
        /// </summary>
        private ChartObject ActiveObject => _chart?.Model?.DrawingObj ?? _chart?.Model?.SelectedObj;

        private void ModelOnPropertiesDialogRequest(object sender, EventArgs e)
        {
            ShowPropertiesDialog();
        }

        /// <summary>
        /// Opens properties for the active object, or for the object under the last hit test; an
        /// inactive band is treated as no selection.
        /// </summary>
        private void ShowPropertiesDialog()
        {
            if (_chart?.Model == null)
            {
                return;
            }

            ChartObject selected = ActiveObject;
            if (selected == null)
            {
                selected = _chart.Model.HitTest?.Obj;

                // An inactive band is cleared, so the dialog opens with no object selected.
                if (selected is ChartBand { Active: false })
                {
                    selected = null;
                }
            }

            ShowPropertiesDialog(selected);
        }

        /// <summary>
        /// Shows the modal properties dialog, then recalculates indicators, saves drawings and
        /// resyncs the style combos; if the dialog asked to reset charts, this window is replaced
        /// by a new one with the same placement.
        /// </summary>
        private void ShowPropertiesDialog(ChartObject selected)
        {
            if (_chart?.Model == null)
            {
                return;
            }

            bool resetCurrentChartsToDefaults;

            using (var form = new CybeVioProperties(_chart.Model, selected, this))
            {
                form.ShowDialog(this);
                resetCurrentChartsToDefaults = form.ResetCurrentChartsToDefaults;
            }

            //full recalculate all user indicators
            foreach (ChartIndicator indicator in _chart.Model.Indicators)
            {
                indicator.Indicator.Calculate(0, _chart.Model.MainSecurity.ValuesSet.FirstBarIndex);
            }

            // Saves drawings and resyncs the combos, since the dialog may have changed drawing
            // objects.
            _chart.Model.SaveDrawingObjects();
            _chart.Invalidate();
            QueueDrawingStyleComboSync();

            if (!resetCurrentChartsToDefaults)
            {
                return;
            }

            //close current, open new chart
            ChartModel model = _chart.Model;
            // The axis range is read before this form closes, so the new window can show the same
            // span.
            var axisRange = (model.BottomAxis.AxisMinValue, model.BottomAxis.AxisMaxValue);

            // The new window is opened for the same symbol with IgnoreRangeEndDifference set.
            var formNew = caltaVan.DataManager.DataManager.MainForm.OpenNewWindow(TypeWindows.ChartsWpf, CurrentSymbol, new OptionInfo
            {
                IgnoreRangeEndDifference = true
            }, 0, false);

            if (formNew is CybeVioWpfForm newForm)
            {
                newForm.Location = Location;
                newForm.Size = Size;

                // The new window joins this window's group before it reloads.
                newForm.SetLinkedGroup(GroupName, CurrentSymbol);

                //reload new window form
                newForm.ReloadChartWithNewSettings(model.Period, model.Interval, forceRefresh: true);

                //set min/max
                if (newForm.Model?.BottomAxis != null)
                {
                    newForm.Model.DoSetMinMax(axisRange.Item1, axisRange.Item2);
                }

                // This window closes only when a replacement of the same type was created.
                Close();
                Dispose();
            }
            else
            {
                // Any other window type is closed and disposed instead, and this window stays
                // open.
                formNew?.Close();
                formNew?.Dispose();
            }
        }

        /// <summary>
        /// Saves these settings as the defaults for charts through CybeVioForm and, if asked,
        /// writes every window's layout to layout.tlay in the user files folder.
        /// </summary>
        public void SaveDefaultSettingsForCharts(Settings createFrom, bool saveToFile)
        {
            CybeVioForm.SaveDefaultSettingsForCharts(createFrom);
            
            if (saveToFile)
            {
                // Nothing is written when there is no parent form.
                MyParentForm?.SaveSettingsForAllWindowsToFile(Path.Combine(BaseUtils.Global.ApplicationUserFiles, "layout.tlay"), LayoutVersion.Current);
            }
        }

        /// <summary>
        /// Runs once settings are applied: pending layout values go to the chart, and the reload
        /// that Reload deferred while settings were being applied runs now.
        /// </summary>
        protected override void OnAfterApplyingSettings()
        {
            ApplyPendingLayoutToChart();
            Reload();
        }

        /// <summary>
        /// Reads this window's preferences: values that need the chart are held as pending, period,
        /// interval, sessions and VWAP go straight into fields, and the pending layout is applied
        /// at once if the chart exists; any exception is logged and returns false.
        /// </summary>
        protected override bool DoApplyPreferencesSettings(Settings settings)
        {
            try
            {
                // Each callback stores a value; none of them touches the model directly.
                settings.HandlePreference<ChartsWpfPreferencesEnum, string>(ChartsWpfPreferencesEnum.ProfileColor, colorName =>
                {
                    _pendingProfileColor = colorName;
                });

                settings.HandlePreference<ChartsWpfPreferencesEnum, VWAPType>(ChartsWpfPreferencesEnum.VWAP, vwap =>
                {
                    _vwapType = vwap;
                    VWAPAll = vwap == VWAPType.VWAPAll;
                });

                settings.HandlePreference<ChartsWpfPreferencesEnum, bool>(ChartsWpfPreferencesEnum.ChartsFilterAfterHours, allSessions =>
                {
                    AllSessions = allSessions;
                });

                settings.HandlePreference<ChartsWpfPreferencesEnum, string>(ChartsWpfPreferencesEnum.IndicatorSet, indicatorSet =>
                {
                    _pendingIndicatorSet = indicatorSet;
                });

                settings.HandlePreference<ChartsWpfPreferencesEnum, string>(ChartsWpfPreferencesEnum.ChartAttributes, chartAttributes =>
                {
                    _pendingChartAttributes = chartAttributes;
                });

                settings.HandlePreference<ChartsWpfPreferencesEnum, bool>(ChartsWpfPreferencesEnum.ShowTrades, showTrades =>
                {
                    _pendingShowTrades = showTrades;
                });

                settings.HandlePreference<ChartsWpfPreferencesEnum, int>(ChartsWpfPreferencesEnum.BarSize, barSize =>
                {
                    _interval = barSize;
                });

                settings.HandlePreference<ChartsWpfPreferencesEnum, int>(ChartsWpfPreferencesEnum.Periodicity, periodicityValue =>
                {
                    // Stored periodicity integers map to chart periods, and an unknown value means
                    // minutes.
                    var periodicity = (Periodicity)periodicityValue;
                    _chartPeriod = periodicity switch
                    {
                        Periodicity.ByMinute => Sessions.Period.Minute,
                        Periodicity.Daily => Sessions.Period.Day,
                        Periodicity.BySecond => Sessions.Period.Second,
                        _ => Sessions.Period.Minute
                    };
                });

                // A non-positive interval for minute or second charts becomes 5; for example
                // BarSize 0 with ByMinute loads a 5-minute chart, while daily charts keep 0.
                if (_interval <= 0 && (_chartPeriod == Sessions.Period.Minute || _chartPeriod == Sessions.Period.Second))
                {
                    _interval = 5;
                }

                // The range is applied by LoadDataAsync on the next load.
                settings.HandlePreference<ChartsWpfPreferencesEnum, int>(ChartsWpfPreferencesEnum.Range, range => _initialRange = range);
                
                // An empty stored symbol leaves the current symbol unchanged.
                settings.HandlePreference<ChartsWpfPreferencesEnum, string>(ChartsWpfPreferencesEnum.ChartsSymbol, symbol =>
                {
                    if (string.IsNullOrEmpty(symbol))
                    {
                        return;
                    }
                    CurrentSymbol = symbol;
                });

                // Without a chart this returns at once and the values stay pending until OnLoad.
                ApplyPendingLayoutToChart();
                SyncRestoredToolbarState();
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes this window's preferences; chart-dependent values are written only while the
        /// model exists, and any exception is logged and returns false.
        /// </summary>
        protected override bool DoSavePreferencesSettings(Settings settings)
        {
            try
            {
                // Profile color, attributes, indicator set and range come from the model, so they
                // are omitted when no chart exists.
                if (_chart?.Model != null)
                {
                    settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.ProfileColor, _chart.Model.Profile.ColorName);

                    // Serialisation failures are logged and an empty string is saved in place of
                    // the attributes, and likewise for the indicators below.
                    var attrString = string.Empty;
                    try
                    {
                        var xmlAttrs = new XmlPersistFile("ChartAttributes");
                        _chart.Model.Profile.Attributes.SaveAttributes(xmlAttrs);
                        attrString = xmlAttrs.SaveToString();
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }

                    settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.ChartAttributes, attrString);

                    var indicatorsString = string.Empty;
                    try
                    {
                        var node = new XmlPersistFile(string.Empty);
                        _chart.Model.SaveIndicatorsToNode(node);
                        indicatorsString = node.SaveToString();
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }

                    settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.IndicatorSet, indicatorsString);
                    settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.Range, _chart.Model.Range);
                }

                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.VWAP, _vwapType);
                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.ChartsFilterAfterHours, AllSessions);
                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.ChartsSymbol, CurrentSymbol);
                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.BarSize, _interval);

                // Inverse of the mapping in DoApplyPreferencesSettings; minute and any other
                // period are saved as ByMinute, so for example Day round-trips as Daily and back
                // to Day.
                var periodicity = _chartPeriod switch
                {
                    Sessions.Period.Day => Periodicity.Daily,
                    Sessions.Period.Second => Periodicity.BySecond,
                    _ => Periodicity.ByMinute
                };
                settings.PreferencesSettings.AddOrUpdate(ChartsWpfPreferencesEnum.Periodicity, (int)periodicity);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies pending layout values with shared indicator sync suspended; with no chart they
        /// stay pending.
        /// </summary>
        private void ApplyPendingLayoutToChart()
        {
            if (_chart?.Model == null)
            {
                return;
            }

            // The using declaration keeps the suspension until the method returns, covering the
            // whole core call.
            using var syncSuspend = _chart.Model.SuspendSharedIndicatorSync();

            ApplyPendingLayoutToChartCore();
        }

        /// <summary>
        /// Applies each pending value once and clears it, so a second call does not reapply stale
        /// values.
        /// </summary>
        private void ApplyPendingLayoutToChartCore()
        {
            if (_pendingProfileColor != null)
            {
                _chart.Model.Profile.ColorName = _pendingProfileColor;
                _pendingProfileColor = null;
            }

            if (_pendingChartAttributes != null)
            {
                LoadChartAttributes(_pendingChartAttributes);
                _pendingChartAttributes = null;
            }

            if (_pendingShowTrades.HasValue)
            {
                // True maps to ticks, arrows and text; false hides trades.
                _chart.Model.Profile.ShowTrades = _pendingShowTrades.Value ? ShowTradesStyle.TicksArrowsAndText : ShowTradesStyle.NoTrades;
                _pendingShowTrades = null;
            }

            if (_pendingIndicatorSet != null)
            {
                LoadIndicatorSet(_pendingIndicatorSet);
                _pendingIndicatorSet = null;
                // After loading a saved set the model is told to keep it as this layout's
                // indicator set.
                _chart.Model.PreserveLayoutIndicatorSet();
            }

            SetSelectedVWAPPopUp();
            SyncRestoredToolbarState();
        }

        /// <summary>
        /// Same parse-then-load pattern as LoadIndicatorSet, for profile attributes; an empty
        /// string passes an empty node and errors are logged.
        /// </summary>
        private void LoadChartAttributes(string chartAttributes)
        {
            try
            {
                XmlPersistNode node = new XmlPersistFile(string.Empty);
                if (!string.IsNullOrEmpty(chartAttributes))
                {
                    node.LoadFromString(chartAttributes);
                }

                _chart.Model.Profile.Attributes.ReadAttributes(node);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Updates the All Sessions toggle, the profile menu, the VWAP menu and the interval
        /// highlight to match the restored state; tools that do not exist yet are skipped.
        /// </summary>
        private void SyncRestoredToolbarState()
        {
            if (ToolbarsManager.Tools.Exists(ALL_SESSIONS_TOOL_KEY) &&
                ToolbarsManager.Tools[ALL_SESSIONS_TOOL_KEY] is StateButtonTool allSessionsTool)
            {
                allSessionsTool.Checked = AllSessions;
            }

            var profileColorName = _chart?.Model?.Profile?.ColorName;
            if (profileColorName != null && ToolbarsManager.Tools.Exists(PopUpKeyChartProfile) &&
                ToolbarsManager.Tools[PopUpKeyChartProfile] is PopupMenuTool profilesMenu)
            {
                // The first item whose caption equals the profile's color name is checked, and the
                // search stops there even if that item is not a state button.
                foreach (ToolBase item in profilesMenu.Tools)
                {
                    if (item.CaptionResolved != profileColorName)
                    {
                        continue;
                    }

                    if (item is not StateButtonTool toggle)
                    {
                        break;
                    }

                    toggle.InitializeChecked(true);
                    break;
                }
            }

            SetSelectedVWAPPopUp();
            HandleButtonHighlight();
        }
        
        /// <summary>
        /// Creates every tool of this window: main toolbar, drawing toolbar, context menu and
        /// popups; the VWAP and profile popups are filled from what AddAllTools returns right after
        /// their state buttons are created.
        /// </summary>
        protected override void DoCreateAndInitializeToolsForToolbars()
        {
            // Symbol text box upper-cases input and is created hidden.
            var txtActiveSymbol = CreateTextBoxTool(SYMBOL_TOOL_KEY, "Symbol", null, true, ToolDisplayStyle.ImageAndText, CharacterCasing.Upper);
            txtActiveSymbol.SharedProps.Visible = false;

            var popupVwap = CreatePopupMenuTool(PopUpKeyVWAP, "VWAP");
            var allSessions = CreateStateButtonTool(ALL_SESSIONS_TOOL_KEY, "All Sessions", null, string.Empty, true, true);
            var popupIndicators = CreatePopupMenuTool(INDICATORS_TOOL_KEY, "Indicators");
            var popupDrawing = CreatePopupMenuTool(DRAW_TOOL_KEY, "Draw");

            // The same interval buttons appear in the Intervals popup built below.
            _btn1MinTool = CreateButtonTool(ONE_MIN, "1m", null, true, ToolDisplayStyle.ImageAndText, "1 minute");
            _btn3MinTool = CreateButtonTool(THREE_MIN, "3m", null, false, ToolDisplayStyle.ImageAndText, "3 minutes");
            _btn5MinTool = CreateButtonTool(FIVE_MIN, "5m", null, false, ToolDisplayStyle.ImageAndText, "5 minutes");
            _btn15MinTool = CreateButtonTool(FIFTEEN_MIN, "15m", null, false, ToolDisplayStyle.ImageAndText, "15 minutes");
            _btn30MinTool = CreateButtonTool(THIRTY_MIN, "30m", null, false, ToolDisplayStyle.ImageAndText, "30 minutes");
            _btn60MinTool = CreateButtonTool(SIXTY_MIN, "1h", null, false, ToolDisplayStyle.ImageAndText, "Hourly");
            _btnDailyTool = CreateButtonTool(DAILY, "Daily", null, false, ToolDisplayStyle.ImageAndText, "Daily");

            // Must run before the main toolbar is filled, because it creates
            // _popupIntervalFavorites.
            GenerateIntervalPopup();
            _popupIntervals = CreatePopupMenuTool(INTERVALS, "Intervals", false);

            var zoomOut = CreateButtonTool(ZOOM_OUT, "Zoom -");
            zoomOut.CustomizedImage = Properties.Resources.ZoomDec;
            SetButtonIconStyle(zoomOut);

            var zoomIn = CreateButtonTool(ZOOM_IN, "Zoom +", null, false);
            zoomIn.CustomizedImage = Properties.Resources.ZoomInc;
            SetButtonIconStyle(zoomIn);

            var zoomReset = CreateButtonTool(ZOOM_RESET, "Reset zoom", null, false);
            zoomReset.CustomizedImage = Properties.Resources.ZoomReset;
            SetButtonIconStyle(zoomReset);

            _btnZoomLock = CreateButtonTool(ZOOM_LOCK, "Lock Vertical Zoom/Pan", null, false);
            _btnZoomLock.CustomizedImage = Properties.Resources.ZoomLock;
            SetButtonIconStyle(_btnZoomLock);

            var crosshair = CreateStateButtonTool(CROSSHAIR, "Crosshair", null, string.Empty, false, true);
            var crosshairBarValues = CreateStateButtonTool(CROSSHAIR_BAR_VALUES, "Crosshair bar values", null, string.Empty, false, true);
            var alarm = CreateButtonTool(ADD_ALARM, "Add Alarm");
            var profiles = CreatePopupMenuTool(PopUpKeyChartProfile, "Profiles", false);
            
            _popupContext = CreatePopupMenuTool(CONTEXT_MENU, "Context Menu", false);
            var popupManageDrawingObjects = CreatePopupMenuTool(PopUpKeyManageDrawingObjects, "Manage Drawn Objects");

            var clearDrawingButton = CreateButtonTool(CLEAR_DRAWING, "Clear Drawing", null, false, ToolDisplayStyle.ImageAndText);
            clearDrawingButton.SharedProps.DisplayStyle = ToolDisplayStyle.ImageOnly;
            clearDrawingButton.SharedPropsInternal.DisplayStyle = ToolDisplayStyle.ImageOnly;
            clearDrawingButton.CustomizedImage = Properties.Resources.Eraser_invert;

            var clearDrawingForAllButton = CreateButtonTool(CLEAR_DRAWING_ALL, "Clear Drawing for All Symbols", null, false, ToolDisplayStyle.ImageAndText);

            var toolbarButtons = BuildDrawingToolbarButtons();

            // The drawing toolbar is created after this call, using the tools built just before
            // it.
            AddAllTools();
            CreateDrawingToolbar(toolbarButtons);

            var ultraToolbar = GetToolbarByKey(MainToolbarKey);
            ultraToolbar.Visible = true;
            ultraToolbar.NonInheritedTools.AddRange(new ToolBase[]
            {
                txtActiveSymbol, popupVwap, allSessions, popupIndicators, popupDrawing, _btn1MinTool, _btn3MinTool, _btn5MinTool, _btn15MinTool, _btn30MinTool, _btn60MinTool, _btnDailyTool, _popupIntervalFavorites, zoomOut, zoomIn, zoomReset, _btnZoomLock
            });

            // Counting the list just added, index 5 is the 1-minute button and 13 is zoom out, so
            // separators fall before the interval buttons and before the zoom tools.
            ultraToolbar.Tools[5].InstanceProps.IsFirstInGroup = true;
            ultraToolbar.Tools[13].InstanceProps.IsFirstInGroup = true;

            popupManageDrawingObjects.Tools.AddRange(new ToolBase[]
            {
                clearDrawingButton, clearDrawingForAllButton
            });

            _popupIntervals.Tools.AddRange(new ToolBase[]
            {
                _btn1MinTool, _btn3MinTool, _btn5MinTool, _btn15MinTool, _btn30MinTool, _btn60MinTool, _btnDailyTool
            });

            // From here the zoom tools carry the inverted images, both on the toolbar and in the
            // context menu that reuses them.
            zoomOut.CustomizedImage = Properties.Resources.ZoomDec_invert;
            zoomIn.CustomizedImage = Properties.Resources.ZoomInc_invert;
            zoomReset.CustomizedImage = Properties.Resources.ZoomReset_invert;
            _btnZoomLock.CustomizedImage = Properties.Resources.ZoomLock_invert;

            _popupContext.Tools.AddRange(new ToolBase[]
            {
                crosshair, crosshairBarValues, zoomOut, zoomIn, zoomReset, _btnZoomLock, popupVwap, allSessions, _popupIntervals, popupIndicators, popupDrawing, profiles, alarm
            });

            // In the context menu, index 5 is the zoom lock button and 8 the Intervals popup, so
            // groups start there.
            _popupContext.Tools[5].InstanceProps.IsFirstInGroup = true;
            _popupContext.Tools[8].InstanceProps.IsFirstInGroup = true;

            // The dropdown handler can cancel the menu and refreshes the crosshair check states.
            _popupContext.BeforeToolDropdown += BeforeContextDropDown;

            ToolbarsManager.SetContextMenuUltra(this, CONTEXT_MENU);

            // All three VWAP items pass OptionSetKeyVWAP; SetSelectedVWAPPopUp later checks the
            // one that matches _vwapType.
            CreateStateButtonTool(VWAP_NONE_KEY, "None", null, OptionSetKeyVWAP, true, true);
            CreateStateButtonTool(VWAP_KEY, "VWAP", null, OptionSetKeyVWAP, false, false);
            CreateStateButtonTool(VWAP_ALL_KEY, "VWAP All", null, OptionSetKeyVWAP, false, false);

            // The VWAP popup gets the three items created just above.
            popupVwap.Tools.AddRange(AddAllTools());

            // One profile item per entry of SystemColorsArray except the last, keyed by prefix and
            // index; the first starts checked, and its Tag is read back as the color set on click.
            for (int i = 0; i < ChartProfile.SystemColorsArray.Length - 1; i++)
            {
                CreateStateButtonTool($"{MenuKeyColorProfilePrefix}{i}", ChartProfile.SystemColorsArray[i].Name, ChartProfile.SystemColorsArray[i], OptionSetKeyProfileColor, i == 0, i == 0);
            }

            profiles.Tools.AddRange(AddAllTools());

            BuildIndicatorsPopup(popupIndicators);
            BuildDrawingPopup(popupDrawing, popupManageDrawingObjects);
        }

        /// <summary>
        /// Period popup with one item per chart interval, created by GenerateIntervalPopup.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.PopupMenuTool _popupIntervalFavorites;

        /// <summary>
        /// Builds the Period popup from CybeVioForm's interval lists, stores each interval as the
        /// item's Tag, and colors the item matching the chart's interval when the popup opens.
        /// </summary>
        private void GenerateIntervalPopup()
        {
            _popupIntervalFavorites = CreatePopupMenuTool(ObjectIds.ChartMenu.IntervalFavorites, "Period", false);
            bool firstInGroup = false;
            List<ButtonTool> intervalItems = new List<ButtonTool>();

            // Zero intervals are skipped; a one-day interval is captioned "Daily", for example.
            foreach (TimeSpan interval in CybeVioForm.ChartIntervals)
            {
                if (interval.Equals(TimeSpan.Zero)) continue;
                string text = interval.ToHumanizedFormat(" Hrs", " Min", " Sec");
                if (interval.Days == 1) text = "Daily";
                var intervalButton = CreateButtonTool(ObjectIds.ChartMenu.IntervalFavoritesItem + "_" + text, text, interval, firstInGroup, ToolDisplayStyle.Default);
                intervalItems.Add(intervalButton);
                firstInGroup = false;
            }

            firstInGroup = true;
            // The extra intervals start a new group; whole-day values are captioned by day count,
            // for example 5 days becomes "5 Days".
            foreach (TimeSpan interval in CybeVioForm.ExtraChartIntervals)
            {
                string text = interval.ToHumanizedFormat(" Hrs", " Min", " Sec");
                if (interval.Days > 0) text = $"{interval.Days} Days";
                var intervalButton = CreateButtonTool(ObjectIds.ChartMenu.IntervalFavoritesItem + "_" + text, text, interval, firstInGroup, ToolDisplayStyle.Default);
                intervalItems.Add(intervalButton);
                firstInGroup = false;
            }

            AddAllTools();
            _popupIntervalFavorites.Tools.AddRange(intervalItems.ToArray());

            // Each time the popup opens, the item whose TimeSpan equals the model's interval turns
            // lime green and the rest grey.
            _popupIntervalFavorites.BeforeToolDropdown += delegate
            {
                var state = _chart?.Model;
                if (state == null) return;

                TimeSpan interval = state.GetIntervalAsTimeSpan();
                var colorInActive = Color.FromArgb(195, 195, 195);
                var colorActive = Color.LimeGreen;

                foreach (var item in intervalItems)
                {
                    // Every item was created with a TimeSpan tag, so the cast holds for all items
                    // in this list.
                    TimeSpan ts = (TimeSpan)item.SharedProps.Tag;
                    item.SharedProps.AppearancesSmall.Appearance.ForeColor = ts == interval ? colorActive : colorInActive;
                }
            };
        }

        /// <summary>
        /// Builds the Indicators popup: hide and show all, an Indicator Sets submenu rebuilt on
        /// each opening, and one submenu per indicator category.
        /// </summary>
        private void BuildIndicatorsPopup(PopupMenuTool popupIndicators)
        {
            var autoHide = CreateButtonTool(INDICATOR_HIDE_ALL, "Hide all indicators", null, true, ToolDisplayStyle.Default);
            var autoShow = CreateButtonTool(INDICATOR_SHOW_ALL, "Show all indicators", null, true, ToolDisplayStyle.Default);
            var indicatorSetsMenu = CreatePopupMenuTool(INDICATOR_SETS, "Indicator Sets");
            var indicatorSetSaveCurrent = CreateButtonTool(INDICATOR_SET_SAVE_CURRENT, "Save Current Set...", null, true, ToolDisplayStyle.Default);
            var popIndicatorSetApplySelect = CreatePopupMenuTool(INDICATOR_SET_APPLY_SELECT, "Apply", false);
            var indicatorSetApply = CreateButtonTool(INDICATOR_SET_APPLY, "Apply/Manage Indicator Sets...", null, false, ToolDisplayStyle.Default);
            var indicatorSetCopy = CreateButtonTool(INDICATOR_SET_COPY, "Copy Indicator Set", null, true, ToolDisplayStyle.Default);
            var popPasteIndicatorSet = CreateButtonTool(INDICATOR_SET_PASTE, "Paste Indicator Set", null, false, ToolDisplayStyle.Default);

            // The Apply submenu is rebuilt each time it opens so it lists the sets available right
            // now.
            popIndicatorSetApplySelect.BeforeToolDropdown += delegate
            {
                // Generated set buttons carry the Apply popup as their Tag, which identifies them
                // for removal here and for routing in DoToolbarToolClick.
                foreach (ToolBase setTool in ToolbarsManager.Tools.All.Where(t => ((ToolBase)t).Tag == popIndicatorSetApplySelect).ToArray())
                {
                    ToolbarsManager.Tools.Remove(setTool);
                }

                foreach (var availableSet in _indicatorManager.AvailableSets)
                {
                    var id = Guid.NewGuid().ToString();
                    var btn = CreateButtonTool(id, availableSet, popIndicatorSetApplySelect, false, ToolDisplayStyle.ImageAndText);
                    // Each set button gets a copy of the popup's appearance, and the configured
                    // default set is shown in bold.
                    btn.SharedProps.AppearancesSmall.Appearance = (AppearanceBase)popIndicatorSetApplySelect.SharedProps.AppearancesSmall.Appearance.Clone();
                    btn.SharedProps.AppearancesSmall.Appearance.FontData.Bold = availableSet == ApplicationUtils.GlobalConfiguration.DefaultIndicatorSet ? DefaultableBoolean.True : DefaultableBoolean.False;
                    ToolbarsManager.Tools.Add(btn);
                    popIndicatorSetApplySelect.Tools.AddTool(id);
                }
            };

            AddAllTools();

            indicatorSetsMenu.Tools.AddRange(new ToolBase[]
            {
                indicatorSetSaveCurrent, popIndicatorSetApplySelect, indicatorSetApply, indicatorSetCopy, popPasteIndicatorSet
            });

            // Only one of hide-all and show-all is useful at a time; the dropdown handler below
            // decides their visibility.
            popupIndicators.Tools.AddTool(autoHide.Key);
            popupIndicators.Tools.AddTool(autoShow.Key);
            popupIndicators.Tools.AddTool(indicatorSetsMenu.Key);

            // Hide-all shows only while some indicator is visible, and show-all only while some
            // indicator is hidden.
            popupIndicators.BeforeToolDropdown += delegate
            {
                if (Model == null)
                {
                    return;
                }

                var autoHideBtn = popupIndicators.Tools[INDICATOR_HIDE_ALL];
                var autoShowBtn = popupIndicators.Tools[INDICATOR_SHOW_ALL];

                autoHideBtn.CustomizedVisible = Model.HasVisibleIndicators() ? DefaultableBoolean.True : DefaultableBoolean.False;
                autoShowBtn.InstanceProps.Visible = Model.HasHiddenIndicators() ? DefaultableBoolean.True : DefaultableBoolean.False;
            };

            //get all available categories
            Dictionary<string, List<StrategyExtensibleAttribute>> dictCategories = IndicatorFactory.GetRegisteredExtensiblesByCategories(ExtensibleType.IndicatorOrStrategy);

            //create the menu items
            List<ToolBase> mainPopupItems = new List<ToolBase>();
            bool firstInGroup = true;
            // Each category popup is keyed by the ObjectID of its first indicator, and only the
            // first category starts a group.
            foreach (var pair in dictCategories)
            {
                var category = CreatePopupMenuTool(pair.Value.First().ObjectID, pair.Key, firstInGroup);
                mainPopupItems.Add(category);
                firstInGroup = false;
                AddAllTools();

                foreach (var attr in pair.Value)
                {
                    // The VWAP indicator is left out here; it is managed through the VWAP popup.
                    if (attr.ObjectID == ApplyVwapIndicatorId)
                    {
                        continue;
                    }

                    // Items are keyed by prefix and ObjectID, carry the attribute as Tag, and
                    // single-instance indicators get a "¹" marker in their caption.
                    CreateStateButtonTool(MenuKeyIndicatorPrefix + attr.ObjectID, attr.Name + (attr.SingleInstance ? "¹" : ""), attr, "", false, false);
                }

                category.Tools.AddRange(AddAllTools());
                // On opening, an item is checked only if it is single-instance and that indicator
                // is on the chart and active.
                category.BeforeToolDropdown += delegate
                {
                    foreach (StateButtonTool button in category.Tools.All)
                    {
                        var attr = (StrategyExtensibleAttribute)button.SharedProps.Tag;

                        var indicator = FindIndicator(attr.ObjectID);

                        button.InitializeChecked(attr.SingleInstance && (indicator?.Active ?? false));
                    }
                };
            }

            AddAllTools();
            popupIndicators.Tools.AddRange(mainPopupItems.ToArray());

            // Apply is enabled only when sets exist, Paste only when a set has been copied.
            indicatorSetsMenu.BeforeToolDropdown += delegate
            {
                popIndicatorSetApplySelect.SharedProps.Enabled = _indicatorManager.AvailableSets.Any();
                popPasteIndicatorSet.SharedProps.Enabled = _indicatorManager.HasCopiedSet;
            };

            // Copy and Paste form their own group below the save and apply items.
            indicatorSetsMenu.Tools[INDICATOR_SET_COPY].InstanceProps.IsFirstInGroup = true;
        }

        /// <summary>
        /// Adds one Draw popup item per registered drawing type, keyed by prefix and ObjectID with
        /// the type as Tag, then the drawing management submenu.
        /// </summary>
        private void BuildDrawingPopup(PopupMenuTool popupDrawing, PopupMenuTool popupManageDrawingObjects)
        {
            foreach (ChartDrawingObjectAttribute attr in ChartModel.RegisteredDrawingObjectAttributes)
            {
                var staticButton = CreateButtonTool(MenuKeyDrawPrefix + attr.ObjectID, attr.Name ?? "", attr.TypeOf, false, ToolDisplayStyle.ImageAndText);
                var overlayImage = attr.TypeOf.Name + "_invert";
                // Types with an inverted image resource show image-only; others show their name.
                if (Properties.Resources.ResourceManager.GetObject(overlayImage) is Bitmap invertedImage)
                {
                    staticButton.SharedProps.DisplayStyle = ToolDisplayStyle.ImageOnly;
                    staticButton.SharedPropsInternal.DisplayStyle = ToolDisplayStyle.ImageOnly;
                    staticButton.CustomizedImage = invertedImage;
                }
            }

            popupDrawing.Tools.AddRange(AddAllTools());
            popupDrawing.Tools.AddRange(new ToolBase[]
            {
                popupManageDrawingObjects
            });
        }

        /// <summary>
        /// Routes a toolbar click: indicator prefix, draw prefix, color profile prefix,
        /// indicator-set apply items, period items, then exact keys, and finally drawing-button
        /// keys; returns false when no chart exists.
        /// </summary>
        protected override bool DoToolbarToolClick(object sender, ToolClickEventArgs e)
        {
            if (_chart?.Model == null)
            {
                return false;
            }

            try
            {
                // Prefix checks run before the switch because these keys embed an id and cannot be
                // listed as cases.
                if (e.Tool.Key.StartsWith(MenuKeyIndicatorPrefix))
                {
                    return DoIndicatorToolClick(e);
                }

                if (e.Tool.Key.StartsWith(MenuKeyDrawPrefix))
                {
                    // Drawing chosen from the menu always starts in single mode.
                    _chart.Model.MultiDrawingOn = false;
                    _chart.Model.DrawObject(e.Tool.SharedProps.Tag as Type);
                    _chart.Invalidate();
                    return true;
                }

                // The item's Tag holds the color set for the chosen profile.
                if (e.Tool.Key.StartsWith(MenuKeyColorProfilePrefix))
                {
                    _chart.Model.ResetProfile(e.Tool.SharedProps.Tag as SystemColorsArray);
                    _chart.Invalidate();
                    return true;
                }

                // Generated apply-set buttons are recognised by the popup in their Tag, and their
                // caption is the set name used for lookup.
                var tag = e.Tool.SharedProps.Tag as PopupMenuTool;
                
                if (tag != null && tag.Key == INDICATOR_SET_APPLY_SELECT)
                {
                    var node = new XmlPersistNode(string.Empty);
                    node.LoadFromString(_indicatorManager[e.Tool.CaptionResolved]);
                    _chart.Model.LoadIndicatorsFromNode(node);
                    SyncVwapTypeFromChart();
                    SetSelectedVWAPPopUp();
                    _chart.Invalidate();
                    return true;
                }

                // Period items are matched by key prefix and must carry a TimeSpan tag.
                if (e.Tool.Key.StartsWith(ObjectIds.ChartMenu.IntervalFavoritesItem) && e.Tool.SharedProps.Tag is TimeSpan span)
                {
                    return DoIntervalPopupItemClick(span);
                }

                switch (e.Tool.Key)
                {
                    // No VWAP removes the indicator without reloading, since VWAPAll keeps its
                    // value and the data need not be refetched.
                    case VWAP_NONE_KEY:
                        _vwapType = VWAPType.VWAPNone;
                        AddRemoveVWAPIndicator();
                        SetSelectedVWAPPopUp();
                        return true;

                    // VWAP and VWAP All change VWAPAll and then force a reload so a new value set
                    // is subscribed with the flag.
                    case VWAP_KEY:
                        _vwapType = VWAPType.VWAP;
                        VWAPAll = false;
                        AddRemoveVWAPIndicator();
                        ReloadChartWithNewSettings(_chartPeriod, _interval, forceRefresh: true);
                        SetSelectedVWAPPopUp();
                        return true;

                    case VWAP_ALL_KEY:
                        _vwapType = VWAPType.VWAPAll;
                        VWAPAll = true;
                        AddRemoveVWAPIndicator();
                        ReloadChartWithNewSettings(_chartPeriod, _interval, forceRefresh: true);
                        SetSelectedVWAPPopUp();
                        return true;

                    // Applies the new session visibility to the current calculator at once and
                    // reloads; LoadDataAsync may still limit data to the main session for long or
                    // "%" symbols.
                    case ALL_SESSIONS_TOOL_KEY:
                        if (e.Tool is StateButtonTool allSessionsTool)
                        {
                            AllSessions = allSessionsTool.Checked;
                            if (_chart.Model.MainSecurity?.ValuesSet?.ChartCalculator != null)
                            {
                                _chart.Model.MainSecurity.ValuesSet.ChartCalculator.SessionsVisible =
                                    AllSessions ? AllSessionsVisible : MainSessionVisible;
                            }
                            ReloadChartWithNewSettings(_chartPeriod, _interval, forceRefresh: true);
                        }
                        return true;

                    case ONE_MIN:
                        ReloadChartWithNewSettings(Sessions.Period.Minute, 1);
                        return true;
                    case THREE_MIN:
                        ReloadChartWithNewSettings(Sessions.Period.Minute, 3);
                        return true;
                    case FIVE_MIN:
                        ReloadChartWithNewSettings(Sessions.Period.Minute, 5);
                        return true;
                    case FIFTEEN_MIN:
                        ReloadChartWithNewSettings(Sessions.Period.Minute, 15);
                        return true;
                    case THIRTY_MIN:
                        ReloadChartWithNewSettings(Sessions.Period.Minute, 30);
                        return true;
                    case SIXTY_MIN:
                        ReloadChartWithNewSettings(Sessions.Period.Minute, 60);
                        return true;
                    // Daily passes 1, which ReloadChartWithNewSettings stores as 0.
                    case DAILY:
                        ReloadChartWithNewSettings(Sessions.Period.Day, 1);
                        return true;

                    case ZOOM_IN:
                        _chart.Model.ZoomIn();
                        _chart.Invalidate();
                        return true;

                    case ZOOM_OUT:
                        _chart.Model.ZoomOut();
                        _chart.Invalidate();
                        return true;

                    case ZOOM_RESET:
                        _chart.Model.ResetZoomAndPan(false);
                        _chart.Invalidate();
                        return true;

                    // Toggles vertical zoom lock on the model and restyles the lock button to
                    // match.
                    case ZOOM_LOCK:
                        {
                            var model = _chart.Model;
                            if (model.Profile.AllAttributes.LockVerticalAutoZoom.Value)
                            {
                                model.UnlockVerticalAutoZoom();
                            }
                            else
                            {
                                model.LockVerticalAutoZoom();
                            }
                            UpdateChartRelatedToolItems();
                            _chart.Invalidate();
                        }
                        return true;

                    // Also sets the global CrossHairCursor flag before toggling the crosshair in
                    // the profile.
                    case CROSSHAIR:
                        ChartControlConsts.CrossHairCursor = true;
                        _chart.Model.Profile.AllAttributes.ShowCursorCross.Value = !_chart.Model.Profile.AllAttributes.ShowCursorCross.Value;
                        _chart.Invalidate();
                        return true;

                    case CROSSHAIR_BAR_VALUES:
                        _chart.Model.Profile.AllAttributes.ShowCrosshairBarValues.Value = !_chart.Model.Profile.AllAttributes.ShowCrosshairBarValues.Value;
                        _chart.Invalidate();
                        return true;

                    // Creates a "greater than" alarm at the captured cursor price and brings the
                    // alarm manager to the front.
                    case ADD_ALARM:
                        // Asterisks are trimmed from both ends of the symbol, and the price is
                        // rounded to 2 decimals at or above 1 and 4 below; for example 123.4567
                        // becomes 123.46 and 0.123456 becomes 0.1235.
                        _alarmManager.Add(new AlarmSetupEntity(Guid.NewGuid(), CurrentSymbol.Trim('*'), "charts", true, Math.Round(_alarmPrice.ToDecimal(), _alarmPrice >= 1 ? 2 : 4), AlarmCondition.Greater));
                        FormUtils.ForceBringToFront(ExtremeBaseForm.MainForm.frmAlarmManager);
                        return true;

                    case CLEAR_DRAWING:
                    case DRAWING_TOOLBAR_CLEAR:
                        _chart.Model.ClearAllDrawingObjects();
                        _chart.Invalidate();
                        return true;

                    case CLEAR_DRAWING_ALL:
                        ChartModel.ClearAllDrawingObjectsOnAllChartsAndSymbols();
                        _chart.Invalidate();
                        return true;
                        
                    case DRAWING_TOOLBAR_CLOSE:
                        DrawingToolbarDialogRequest(this, false);
                        return true;

                    case DRAWING_TOOLBAR_PROPERTIES:
                        ShowPropertiesDialog(ActiveObject);
                        return true;

                    // Saves the current indicators under the name typed in the dialog; cancelling
                    // saves nothing.
                    case INDICATOR_SET_SAVE_CURRENT:
                        try
                        {
                            AddIndicatorForm form = new AddIndicatorForm();
                            if (form.ShowDialog(this) == DialogResult.OK)
                            {
                                var node = new XmlPersistFile(string.Empty);
                                _chart.Model.SaveIndicatorsToNode(node);
                                _indicatorManager.AddOrUpdate(form.SetName, node.SaveToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }

                        return true;

                    case INDICATOR_HIDE_ALL:
                        Model.ChangeIndicatorsVisibility(false);
                        _chart.Invalidate();
                        return true;

                    case INDICATOR_SHOW_ALL:
                        Model.ChangeIndicatorsVisibility(true);
                        _chart.Invalidate();
                        return true;

                    // The chosen set replaces the current indicators, which are cleared first, and
                    // the VWAP state is then read back from the chart.
                    case INDICATOR_SET_APPLY:
                        try
                        {
                            var manager = new ManageIndicatorSetsForm(setForCurrentChart: true);
                            var result = manager.ShowDialog(this);
                            if (result == DialogResult.OK)
                            {
                                var node = new XmlPersistNode(string.Empty);
                                node.LoadFromString(_indicatorManager[manager.SelectedSetName]);
                                // This path clears the model's indicators before loading, unlike
                                // the Apply submenu and paste paths.
                                _chart.Model.Indicators.Clear();
                                _chart.Model.LoadIndicatorsFromNode(node);
                                SyncVwapTypeFromChart();
                                SetSelectedVWAPPopUp();
                                _chart.Invalidate();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }

                        return true;

                    // Copy stores the current indicators as XML in the indicator manager for
                    // Paste, possibly in another chart.
                    case INDICATOR_SET_COPY:
                        try
                        {
                            var node = new XmlPersistFile(string.Empty);
                            _chart.Model.SaveIndicatorsToNode(node);
                            _indicatorManager.CopiedSet = node.SaveToString();
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }

                        return true;

                    // Paste does nothing when no set has been copied.
                    case INDICATOR_SET_PASTE:
                        try
                        {
                            if (_indicatorManager.HasCopiedSet)
                            {
                                var node = new XmlPersistNode(string.Empty);
                                node.LoadFromString(_indicatorManager.CopiedSet);
                                _chart.Model.LoadIndicatorsFromNode(node);
                                SyncVwapTypeFromChart();
                                SetSelectedVWAPPopUp();
                                _chart.Invalidate();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogException(ex);
                        }

                        return true;

                    // Other keys go to the drawing-button resolver, which returns false when the
                    // key is not a drawing type.
                    default:
                        return TryResolveAsDrawingButtonRequest(e.Tool.Key);
                }
            }
            finally
            {
                // Runs for every click, so any tool clicked between two drawing-button clicks
                // prevents multi-draw.
                _lastDrawingToolKeyPressedId = e.Tool.Key;
            }
        }

        /// <summary>
        /// Adds an indicator, or toggles it for single-instance ones already on the chart; for
        /// example a single-instance indicator is added on the first click, hidden on the second
        /// and shown on the third.
        /// </summary>
        private bool DoIndicatorToolClick(ToolClickEventArgs e)
        {
            var attr = e.Tool.SharedProps.Tag as StrategyExtensibleAttribute;
            if (attr == null)
            {
                return true;
            }

            var indicator = FindIndicator(attr.ObjectID);
            // Multi-instance indicators always add a new instance, and single-instance ones are
            // added when absent.
            if (!attr.SingleInstance || indicator == null)
            {
                _chart.Model.AddIndicator(attr.ObjectID, null);
                _chart.Invalidate();
                return true;
            }

            // At this point the indicator is single-instance and present, so only its Active flag
            // flips.
            if (attr.SingleInstance)
            {
                indicator.Active = !indicator.Active;
                _chart.Invalidate();
                return true;
            }

            //we cannot have multiple instances of these indicators
            MessageBox.Show("This indicator is already on this chart and you can only have one instance of it. Please choose a different indicator.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        /// <summary>
        /// Maps a period item's TimeSpan to a chart period and interval using its first non-zero
        /// component, checking seconds, then minutes, hours and days; for example 30 seconds gives
        /// (Second, 30), 2 hours gives (Minute, 120), 5 days gives (Day, 5), and zero returns
        /// false.
        /// </summary>
        private bool DoIntervalPopupItemClick(TimeSpan span)
        {
            Sessions.Period period;
            int interval;

            // Hours are expressed as minutes because the chart has no hour period.
            if (span.Seconds > 0)
            {
                period = Sessions.Period.Second;
                interval = span.Seconds;
            }
            else if (span.Minutes > 0)
            {
                period = Sessions.Period.Minute;
                interval = span.Minutes;
            }
            else if (span.Hours > 0)
            {
                period = Sessions.Period.Minute;
                interval = span.Hours * 60;
            }
            else if (span.Days > 0)
            {
                period = Sessions.Period.Day;
                interval = span.Days;
            }
            else
            {
                return false;
            }

            ReloadChartWithNewSettings(period, interval);
            return true;
        }

        /// <summary>
        /// Applies the active or passive back color to all small appearances, with a white
        /// hot-track border and fixed disabled colors; the plain appearance color is what
        /// IsButtonIconActive reads.
        /// </summary>
        private void SetButtonIconStyle(ToolBase toolBase, bool active = false)
        {
            var appearances = toolBase.SharedProps.AppearancesSmall;
            Color backColor = active ? ToolbarButtonSettings.ActiveBackColor : ToolbarButtonSettings.PassiveBackColor;

            appearances.HotTrackAppearanceOnToolbar.BorderColor = ToolbarButtonSettings.BorderColor;
            appearances.HotTrackAppearanceOnToolbar.BackColor = backColor;
            appearances.HotTrackAppearanceOnToolbar.BackGradientStyle = GradientStyle.None;
            appearances.Appearance.BackColor = backColor;
            appearances.AppearanceOnToolbar.BackColor = backColor;
            appearances.AppearanceOnToolbar.BackColorDisabled = ToolbarButtonSettings.BackColorDisabled;
            appearances.AppearanceOnToolbar.ForeColorDisabled = ToolbarButtonSettings.ForeDisabledColor;
        }

        /// <summary>
        /// Styles the zoom lock button active while vertical zoom is locked; before the toolbar
        /// exists there is no button to style.
        /// </summary>
        private void UpdateChartRelatedToolItems()
        {
            if (_btnZoomLock == null)
            {
                return;
            }

            bool isLocked = _chart?.Model?.Profile?.AllAttributes?.LockVerticalAutoZoom?.Value ?? false;
            SetButtonIconStyle(_btnZoomLock, isLocked);
        }

        /// <summary>
        /// Checks the VWAP menu item that matches _vwapType, with unknown types mapped to None; the
        /// lookup is skipped until the popup exists.
        /// </summary>
        private void SetSelectedVWAPPopUp()
        {
            if (!ToolbarsManager.Tools.Exists(PopUpKeyVWAP))
            {
                return;
            }

            // Each VWAP type maps to the key of its menu item.
            string key = _vwapType switch
            {
                VWAPType.VWAPNone => VWAP_NONE_KEY,
                VWAPType.VWAP => VWAP_KEY,
                VWAPType.VWAPAll => VWAP_ALL_KEY,
                _ => VWAP_NONE_KEY
            };

            foreach (ToolBase item in ((PopupMenuTool)ToolbarsManager.Tools[PopUpKeyVWAP]).Tools)
            {
                if (item.Key != key)
                {
                    continue;
                }

                // Stops at the first matching key; a non-state item there is left unchanged.
                if (item is not StateButtonTool toggle)
                {
                    break;
                }

                toggle.InitializeChecked(true);
                break;
            }
        }

        /// <summary>
        /// Colors the Intervals popup so the button matching the current period and interval is
        /// lime green and the others grey.
        /// </summary>
        private void HandleButtonHighlight()
        {
            if (_popupIntervals == null)
            {
                return;
            }

            // highlight the menu item based on current view settings
            ButtonTool clickedButton = null;

            switch (_chartPeriod)
            {
                case Sessions.Period.Day:
                    clickedButton = _btnDailyTool;
                    break;
                case Sessions.Period.Minute:
                    clickedButton = _interval switch
                    {
                        1 => _btn1MinTool,
                        3 => _btn3MinTool,
                        5 => _btn5MinTool,
                        15 => _btn15MinTool,
                        30 => _btn30MinTool,
                        60 => _btn60MinTool,
                        _ => null
                    };
                    break;
            }


            // With no matching button, for example a second chart or a 10-minute interval,
            // clickedButton is null and every item is grey.
            foreach (ToolBase item in _popupIntervals.Tools)
            {
                Color color = item.Key == clickedButton?.Key ? Color.LimeGreen : Color.FromArgb(195, 195, 195);
                item.SharedProps.AppearancesSmall.Appearance.ForeColor = color;
            }
        }

        /// <summary>
        /// Derives the VWAP type after loading an indicator set: VWAP or VWAP All depending on the
        /// current VWAPAll flag if the VWAP indicator is on the chart, otherwise None.
        /// </summary>
        private void SyncVwapTypeFromChart()
        {
            if (IndicatorAlreadyOnChart(ApplyVwapIndicatorId, out _))
            {
                _vwapType = VWAPAll ? VWAPType.VWAPAll : VWAPType.VWAP;
                return;
            }

            _vwapType = VWAPType.VWAPNone;
        }

        /// <summary>
        /// Makes the chart match _vwapType: None removes the VWAP indicator, any other type adds it
        /// if absent, so it is never added twice.
        /// </summary>
        private void AddRemoveVWAPIndicator()
        {
            if (_chart?.Model == null)
            {
                return;
            }

            if (_vwapType == VWAPType.VWAPNone)
            {
                RemoveIndicator(ApplyVwapIndicatorId);
                return;
            }

            if (!IndicatorAlreadyOnChart(ApplyVwapIndicatorId, out _))
            {
                _chart.Model.AddIndicator(ApplyVwapIndicatorId);
            }
            _chart.Invalidate();
        }

        /// <summary>
        /// Returns the indicator's position, or -1 when it is absent or there is no chart.
        /// </summary>
        private bool IndicatorAlreadyOnChart(string objectId, out int indicatorIndex)
        {
            indicatorIndex = _chart?.Model?.Indicators?.FindIndex(x => x.ObjectID == objectId) ?? -1;
            return indicatorIndex >= 0;
        }

        private ChartIndicator FindIndicator(string objectId)
        {
            return _chart?.Model?.Indicators?.Find(x => x.ObjectID == objectId);
        }

        private void RemoveIndicator(string objectId)
        {
            var indicator = FindIndicator(objectId);
            if (indicator != null)
            {
                _chart.Model.RemoveIndicator(indicator);
                _chart.Invalidate();
            }
        }

        /// <summary>
        /// Cancels the context menu while there is no model or the model reports HasManipulated;
        /// otherwise updates the two crosshair items' check states.
        /// </summary>
        private void BeforeContextDropDown(object sender, BeforeToolDropdownEventArgs e)
        {
            // Setting Cancel keeps the popup closed.
            if (_chart?.Model == null || _chart.Model.HasManipulated())
            {
                e.Cancel = true;
                return;
            }

            var popup = sender as PopupMenuTool;
            if (popup == null)
            {
                return;
            }

            // Only the two crosshair items are updated; other items keep their state.
            foreach (var item in popup.Tools.All)
            {
                if (item is StateButtonTool crosshairItem && crosshairItem.Key == CROSSHAIR)
                {
                    crosshairItem.InitializeChecked(_chart.Model.Profile.AllAttributes.ShowCursorCross.Value);
                    continue;
                }

                if (item is StateButtonTool crosshairBarItem && crosshairBarItem.Key == CROSSHAIR_BAR_VALUES)
                {
                    crosshairBarItem.InitializeChecked(_chart.Model.Profile.AllAttributes.ShowCrosshairBarValues.Value);
                }
            }

        }

        /// <summary>
        /// Captures the cursor price before the popup opens, so Add Alarm uses the price where the
        /// menu was requested.
        /// </summary>
        internal void OnChartContextMenuRequested(object sender, EventArgs e)
        {
            if (_chart?.Model == null || _popupContext == null)
            {
                return;
            }

            // Must precede ShowPopup so the price is ready when the alarm item is clicked.
            CaptureAlarmPriceFromCursor();
            _popupContext.ShowPopup();
        }

        /// <summary>
        /// Converts the cursor point to band coordinates and then to a price on that band's axis;
        /// outside any band the previous price is kept.
        /// </summary>
        private void CaptureAlarmPriceFromCursor()
        {
            if (_chart?.Model == null)
            {
                return;
            }

            // The chart point is built from the model's cursor coordinates.
            var cursor = new ChartPoint(_chart.Model.CursorData.X, _chart.Model.CursorData.Y);
            var band = _chart.Model.GetBandFromPos(cursor);
            if (band?.Axis != null)
            {
                var bandPoint = band.ChartToBand(cursor);
                _alarmPrice = band.Axis.CalcYPosPoint(bandPoint.Y);
            }
        }

        /// <summary>
        /// Releases everything the form subscribed to and disposes the model; the _disposed flag
        /// makes a second call do nothing.
        /// </summary>
        private void Cleanup()
        {
            if (_disposed)
            {
                return;
            }
            
            // Set first, so a LoadDataAsync resuming after its await, or a queued session-time
            // update, sees the form as disposed and stops.
            _disposed = true;
            _connectionSubscription?.Dispose();
            _connectionSubscription = null;
            _sessionTimeSubscription?.Dispose();
            _sessionTimeSubscription = null;
            if (_chart != null)
            {
                _chart.PreviewKeyUp -= OnChartPreviewKeyUp;
                _chart.ContextMenuRequested -= OnChartContextMenuRequested;
            }
            UnhookDrawingToolbarModelEvents();
            UnsubscribeChartData();
            UnsubscribePositionUpdates();
            UnsubscribeOrderUpdates();
            _portfolioManager.CurrentAccountChanged -= OnCurrentAccountChanged;
            // The model is disposed last, after its events are unhooked and its data subscription
            // is released.
            _chart?.Model?.Dispose();
        }

        /// <summary>
        /// Colors for toolbar button styles; ActiveBackColor is also how IsButtonIconActive tells
        /// active buttons apart.
        /// </summary>
        private static class ToolbarButtonSettings
        {
            public static Color BorderColor { get; } = Color.White;
            public static Color ActiveBackColor { get; } = Color.DarkGoldenrod;
            public static Color PassiveBackColor { get; } = Color.Transparent;
            public static Color BackColorDisabled { get; } = Color.DimGray;
            public static Color ForeDisabledColor { get; } = Color.Gray;
        }
    }
}
