/*
 * Drives a hover popup that shows a quote card and a small intraday chart for a symbol. Hover
 * events from source windows arrive at OnHoverSymbol. It waits on a delay timer, honours a
 * cooldown after hiding, and switches at once while the popup is open. ShowForSymbol fills the
 * view model from a synchronous Level 1 snapshot, subscribes for live Level 1 updates and starts a
 * background chart load. A generation counter, bumped for each new symbol, lets late Level 1
 * callbacks and chart results drop themselves once another symbol has taken the popup.
 * OnLeaveSymbol starts a short grace timer that ends in Hide, which disposes the subscription and
 * starts the cooldown.
 */
using BaseUtils.Interfaces;
using BaseUtils.Services;
using RalvoLio.Models.DataClient.Interfaces;

namespace caltaVan.Core.SymbolHoverPopup;
#nullable enable

using System.Windows;
using System.Windows.Threading;
using caltaVan;
using caltaVan.Converters;
using caltaVan.Entities;
using caltaVan.Services;
using RalvoLio.DataClient.Extensions;
using T = RalvoLio.FixAPI.Enums;

/// <summary>
/// Provides symbol-hover popup data from existing app services.
/// </summary>
public sealed class SymbolHoverPopupService : ISymbolHoverPopupService
{
    #region PRIVATE MEMBERS

    private const string NotAvailable = "N/A";

    private readonly RalvoLio.DataClient.Subscriptions.IMarketDataProvider _marketDataProvider;
    private readonly SymbolHoverChartProvider _chartProvider;
    private SymbolHoverPopupWindow? _window;
    private Dispatcher? _dispatcher;
    /// <summary>
    /// Set and cleared on the UI thread inside Invoke; it decides whether a hover switches the
    /// popup immediately or waits for the delay timer.
    /// </summary>
    private bool _popupVisible;
    /// <summary>
    /// UTC time before which new hovers are ignored while the popup is hidden; Hide sets it from
    /// CooldownMs.
    /// </summary>
    private DateTime _cooldownUntil;
    /// <summary>
    /// Symbol under the mouse; OnLeaveSymbol clears it so a pending delay tick shows nothing.
    /// </summary>
    private string? _lastHoveredSymbol;
    /// <summary>
    /// Latest hover coordinates, used when the delay timer fires rather than the coordinates of the
    /// first hover.
    /// </summary>
    private double _pendingX;
    private double _pendingY;
    private DispatcherTimer? _hoverDispatcherTimer;
    private DispatcherTimer? _leaveGraceTimer;
    /// <summary>
    /// Incremented by ShowForSymbol for each newly displayed symbol; async work captures the value
    /// and compares it before touching the view model.
    /// </summary>
    private long _showGeneration;
    /// <summary>
    /// Symbol currently shown; ShowForSymbol compares against it to refresh in place instead of
    /// resetting the card.
    /// </summary>
    private string? _currentDisplayedSymbol;
    // Only one L1 subscription exists per popup instance. Symbol changes must dispose the old one.
    private IDisposable? _l1Subscription;

    /// <summary>
    /// Read on every access, with default settings when the global configuration or its section is
    /// null, so setting changes apply on the next hover.
    /// </summary>
    private SymbolHoverConfig Config => ApplicationUtils.GlobalConfiguration?.SymbolHover ?? new();

    #endregion

    #region CONSTRUCTOR

    public SymbolHoverPopupService(RalvoLio.DataClient.Subscriptions.IMarketDataProvider marketDataProvider,
                                   SymbolHoverChartProvider chartProvider)
    {
        _marketDataProvider = marketDataProvider ?? throw new ArgumentNullException(nameof(marketDataProvider));
        _chartProvider = chartProvider ?? throw new ArgumentNullException(nameof(chartProvider));
    }

    /// <summary>
    /// Caches the application dispatcher on the first successful read; while no application exists
    /// it stays null, each access retries, and the public entry points return early.
    /// </summary>
    private Dispatcher? Dispatcher => _dispatcher is null
        ? _dispatcher = Application.Current?.Dispatcher
        : _dispatcher;

    /// <summary>Create the window on UI thread.</summary>
    private void EnsureWindow()
    {
        // Creates the window at most once; the null check is repeated inside Invoke because the
        // outer check runs before the call reaches the UI thread.
        var dispatcher = Dispatcher;
        if (dispatcher is null || _window is not null) return;

        dispatcher.Invoke(() =>
        {
            if (_window is not null) return;
            _window = new SymbolHoverPopupWindow();
        });
    }

    /// <summary>Show popup immediately and load only critical visible data.</summary>
    public void ShowForSymbol(string symbol, double screenX, double screenY)
    {
        if (string.IsNullOrEmpty(symbol)) return;
        var dispatcher = Dispatcher;
        if (dispatcher is null) return;

        // Skip only while the same symbol is visibly popped up. Keep stale-request protection for newer symbols.
        if (_popupVisible && string.Equals(symbol, _currentDisplayedSymbol, StringComparison.Ordinal))
        {
            // Refreshes quotes and moves the window without resetting the card, so the loaded
            // chart stays and a chart load still running under the same generation still applies.
            dispatcher.Invoke(() =>
            {
                if (_window is null) return;
                UpdateL1Data(_window.ViewModel, symbol);
                _window.UpdateChangeColors();
                _window.PositionAndShow(screenX, screenY);
            });
            return;
        }

        // Bumping the generation before the new subscription and chart load means both capture the
        // new value, and any callback still carrying the old one is dropped.
        var generation = ++_showGeneration;
        _currentDisplayedSymbol = symbol;
        // This drops the previous L1 subscription; only current symbol should receive updates.
        ReplaceL1Subscription(symbol, generation);

        dispatcher.Invoke(() =>
        {
            EnsureWindow();
            if (_window is null) return;

            var vm = _window.ViewModel;
            // Every field the previous symbol could have set is reset, so no stale name, exchange
            // or chart shows while new data loads; Exchange must be empty here for
            // ApplyUnavailableQuotes to show N/A.
            vm.Symbol = symbol;
            vm.LogoSymbol = ResolveLogoSymbol(symbol);
            vm.FullName = string.Empty;
            vm.Exchange = string.Empty;
            vm.IsLoading = true;
            vm.IsNoData = false;
            vm.HasChart = false;
            vm.IsChartUnavailable = false;
            vm.IsChartLoading = true;
            vm.ChartNormalized = null;
            vm.SessionMarkers = null;

            // Fills quote fields synchronously from the Level 1 snapshot; the chart flags stay in
            // their loading state until LoadChartAsync finishes.
            UpdateL1Data(vm, symbol);

            _window.UpdateChangeColors();
            _window.PositionAndShow(screenX, screenY);
            _popupVisible = true;
        });

        // Not awaited: LoadChartAsync catches its own exceptions and sends its results back
        // through the dispatcher.
        _ = LoadChartAsync(symbol, generation);
    }

    private void ReplaceL1Subscription(string symbol, long generation)
    {
        // Disposing first keeps at most one live subscription, so the old symbol's updates stop
        // before the new one starts.
        _l1Subscription?.Dispose();
        _l1Subscription = null;
        try
        {
            // A notification's content is ignored; it only triggers a fresh snapshot read through
            // UpdateL1Data on the UI thread. BeginInvoke queues without blocking the data source's
            // thread, and the generation check drops callbacks queued before a switch.
            _l1Subscription = _marketDataProvider.GetLevel1Observable(symbol)
                .Subscribe(_ =>
                {
                    Dispatcher?.BeginInvoke(new Action(() =>
                    {
                        if (generation != _showGeneration) return;
                        if (_window is null) return;
                        UpdateL1Data(_window.ViewModel, symbol);
                        _window.UpdateChangeColors();
                    }));
                }, _ => { });
        }
        catch (Exception)
        {
            /* data source may not support L1 subscription */
        }
    }

    // UI property assignment stays here so PropertyChanged bindings update normally.
    private void UpdateL1Data(SymbolHoverPopupViewModel vm, string symbol)
    {
        // A throw and a result that is not Level1Data both leave l1 null and lead to the no-data
        // card.
        RalvoLio.DataClient.Subscriptions.Level1Data? l1 = null;
        try
        {
            l1 = _marketDataProvider.GetLevel1Data(symbol, true) as RalvoLio.DataClient.Subscriptions.Level1Data;
        }
        catch
        {
            /* data source may not support level1 */
        }

        if (l1 is null)
        {
            // No snapshot: quotes show N/A, and for an OSI-form option the name and underlying are
            // still derived from the symbol text.
            vm.IsLoading = false;
            vm.IsNoData = true;
            ApplyUnavailableQuotes(vm);
            ApplyLocalOptionIdentity(vm, symbol);
            return;
        }

        vm.IsLoading = false;

        var unresolved = IsUnresolved(l1);
        var hasQuote = HasUsableQuote(l1);

        // Identity is applied before the quote checks, so the name and logo update even when no
        // price is available.
        ApplyIdentity(vm, symbol, l1, unresolved);

        if (unresolved && !hasQuote)
        {
            vm.IsNoData = true;
            ApplyUnavailableQuotes(vm);
            return;
        }

        vm.IsNoData = false;
        // Resolved but priceless: quotes show N/A, yet a known exchange replaces the N/A that
        // ApplyUnavailableQuotes put there.
        if (!hasQuote)
        {
            ApplyUnavailableQuotes(vm);
            if (!unresolved && !IsBlankOrNone(l1.Exchange))
                vm.Exchange = l1.Exchange;
            return;
        }

        var optionMarketValue = l1.GetOptionMarketValue();
        // Options show their market value when it is positive; otherwise the last trade price is
        // used.
        var displayPrice = optionMarketValue > 0 ? (double)optionMarketValue : l1.Last;
        vm.LastPrice = FormatPrice(displayPrice);

        // Change needs both a previous close and a last price; DayChanged -1.5 gives "-1.50" with
        // no added sign and Negative, while 0 gives "+0.00" and Neutral.
        if (l1.PrevClose > 0 && l1.Last > 0)
        {
            var change = l1.DayChanged;
            var changePct = l1.DayPercentageChanged;
            var direction = change > 0 ? PriceDirection.Positive : change < 0 ? PriceDirection.Negative : PriceDirection.Neutral;
            var sign = change >= 0 ? "+" : "";
            vm.ChangeText = $"{sign}{change:N2}";
            vm.ChangePctText = $"({sign}{changePct:N2}%)";
            vm.ChangeDirection = direction;
        }
        else
        {
            vm.ChangeText = NotAvailable;
            vm.ChangePctText = string.Empty;
            vm.ChangeDirection = PriceDirection.Neutral;
        }

        // Either bound being positive is enough, so Low 0 with High 12 prints "0.00 - 12.00". This
        // write and the volume write run on every Level 1 tick and replace the chart-derived
        // values from LoadChartAsync.
        if (l1.Low > 0 || l1.High > 0)
            vm.PriceRange = $"{l1.Low:N2} - {l1.High:N2}";
        else
            vm.PriceRange = NotAvailable;

        vm.VolumeFormatted = l1.Volume > 0 ? $"Volume: {NumberHumanizerConverter.ToFinanceHuman(l1.Volume, "0")}" : "Volume: N/A";

        // A real exchange wins; options without one show empty; otherwise l1.Exchange is copied as
        // it is, which here can only be blank, whitespace or NONE.
        if (!IsBlankOrNone(l1.Exchange))
        {
            vm.Exchange = l1.Exchange;
            return;
        }

        if (l1.IsOption)
        {
            vm.Exchange = string.Empty;
            return;
        }

        vm.Exchange = l1.Exchange ?? string.Empty;
    }

    private static void ApplyIdentity(SymbolHoverPopupViewModel vm, string symbol, RalvoLio.DataClient.Subscriptions.Level1Data l1, bool unresolved)
    {
        vm.LogoSymbol = ResolveLogoSymbol(symbol, l1);

        // Options with parsed properties show the option display form, and the feed description is
        // used only when it is a real name; unresolved, not-found or blank descriptions fall back
        // to a name built from root, expiry, strike and side.
        if (l1.IsOption && l1.OptionProperties is not null)
        {
            vm.Symbol = l1.OptionProperties.Display;
            vm.FullName = unresolved || IsSymbolNotFoundDescription(l1.Description)
                ? FormatOptionFullName(l1.OptionProperties)
                : string.IsNullOrWhiteSpace(l1.Description)
                    ? FormatOptionFullName(l1.OptionProperties)
                    : l1.Description;
            return;
        }

        // Unresolved non-options try local OSI parsing first; ShowForSymbol emptied FullName, so
        // the not-found name shows on first display unless parsing set one.
        if (unresolved)
        {
            ApplyLocalOptionIdentity(vm, symbol, l1);
            if (string.IsNullOrEmpty(vm.Symbol)) vm.Symbol = symbol;
            if (string.IsNullOrEmpty(vm.FullName)) vm.FullName = "Symbol Not Found";
            return;
        }

        vm.Symbol = string.IsNullOrWhiteSpace(l1.SymbolForDisplay) ? symbol : l1.SymbolForDisplay;
        vm.FullName = l1.Description ?? string.Empty;
    }

    private static void ApplyLocalOptionIdentity(SymbolHoverPopupViewModel vm, string symbol, RalvoLio.DataClient.Subscriptions.Level1Data? l1 = null)
    {
        // Prefers properties from the snapshot and parses the raw symbol only when it is in OSI
        // form; absent or invalid properties leave the view model untouched, so callers supply
        // their own fallbacks.
        var optionProps = l1?.OptionProperties;
        if (optionProps is null && BaseUtils.Options.OptionsUtils.IsOSISymbol(symbol))
            optionProps = new RalvoLio.DataClient.Subscriptions.OptionProperties(symbol);

        if (optionProps is not null && optionProps.IsValid)
        {
            vm.Symbol = optionProps.Display;
            vm.FullName = FormatOptionFullName(optionProps);
            vm.LogoSymbol = BaseUtils.Options.OptionsUtils.GetUnderlying(symbol);
        }
    }

    private static string FormatOptionFullName(RalvoLio.DataClient.Subscriptions.OptionProperties props)
    {
        // Sides other than CALL and PUT print their enum name.
        var callPut = props.CallPut == T.FixPutCall.CALL ? "Call" :
                      props.CallPut == T.FixPutCall.PUT ? "Put" :
                      props.CallPut.ToString();
        // The strike format drops trailing zeros up to four decimals, so 150.5 prints as 150.5 and
        // 150 as 150.
        return $"{props.Root} {props.Expiry:dd MMM yyyy} {props.Strike:0.####} {callPut}";
    }

    private static string ResolveLogoSymbol(string symbol, RalvoLio.DataClient.Subscriptions.Level1Data? l1 = null)
    {
        // Options, OSI-form symbols and symbols starting with '%' map to their underlying; any
        // other symbol is its own logo symbol, and without l1 only the symbol text decides.
        if (l1?.IsOption == true || BaseUtils.Options.OptionsUtils.IsOSISymbol(symbol) || symbol.StartsWith('%'))
            return BaseUtils.Options.OptionsUtils.GetUnderlying(symbol);

        return symbol;
    }

    private static void ApplyUnavailableQuotes(SymbolHoverPopupViewModel vm)
    {
        vm.LastPrice = NotAvailable;
        vm.ChangeText = NotAvailable;
        vm.ChangePctText = string.Empty;
        vm.ChangeDirection = PriceDirection.Neutral;
        vm.PriceRange = NotAvailable;
        vm.VolumeFormatted = "Volume: N/A";
        // Exchange is filled only when nothing usable is there, so a known exchange survives.
        if (IsBlankOrNone(vm.Exchange))
            vm.Exchange = NotAvailable;
    }

    private static bool IsUnresolved(RalvoLio.DataClient.Subscriptions.Level1Data l1)
    {
        // Any one of three signals marks the symbol unresolved: a display form starting with "??",
        // a not-found description, or no exchange together with no recorded update time.
        if (l1.SymbolForDisplay.StartsWith("??", StringComparison.Ordinal))
            return true;

        if (IsSymbolNotFoundDescription(l1.Description))
            return true;

        if (IsBlankOrNone(l1.Exchange) && l1.LastUpdated == DateTime.MinValue)
            return true;

        return false;
    }

    private static bool IsSymbolNotFoundDescription(string? description)
    {
        if (string.IsNullOrWhiteSpace(description))
            return false;

        // Case-insensitive; the prefix test also accepts text that carries extra detail after the
        // phrase.
        if (string.Equals(description, "Symbol Not Found", StringComparison.OrdinalIgnoreCase))
            return true;

        return description.StartsWith("Symbol not found", StringComparison.OrdinalIgnoreCase);
    }

    private static bool HasUsableQuote(RalvoLio.DataClient.Subscriptions.Level1Data l1)
    {
        // "Symbol Not Found" Level1Data often has zeroed quote fields. Treat that as unavailable.
        if (IsSymbolNotFoundDescription(l1.Description) && l1.Last <= 0d && l1.Bid <= 0d && l1.Ask <= 0d)
            return false;

        // A quote counts when any of last, bid or ask is positive.
        return l1.Last > 0 || l1.Bid > 0 || l1.Ask > 0;
    }

    private static bool IsBlankOrNone(string? exchange)
    {
        // NONE, in any case, counts the same as an empty exchange.
        return string.IsNullOrWhiteSpace(exchange) ||
               string.Equals(exchange, "NONE", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Runs on background thread. Loads chart data and marshals to UI.</summary>
    private async Task LoadChartAsync(string symbol, long generation)
    {
        try
        {
            // ConfigureAwait(false) resumes off the UI thread, so every view-model write below
            // goes through the dispatcher.
            var chartData = await _chartProvider.GetChartAsync(symbol).ConfigureAwait(false);

            // After await, generation may have changed - another tile claimed the popup.
            if (generation != _showGeneration) return;

            Dispatcher?.Invoke(() =>
            {
                // Checked again on the UI thread because another ShowForSymbol may have run while
                // this call waited to be dispatched.
                if (generation != _showGeneration || _window is null) return;
                var vm = _window.ViewModel;

                if (chartData is not null && HasUsableChartData(chartData))
                {
                    // Chart values replace the Level 1 range and volume; a zero chart volume keeps
                    // the existing volume text.
                    vm.DateRange = chartData.DateRange;
                    vm.PriceRange = $"{chartData.Low:N2} - {chartData.High:N2}";
                    vm.VolumeFormatted = chartData.TotalVolume > 0
                        ? $"Volume: {NumberHumanizerConverter.ToFinanceHuman((decimal)chartData.TotalVolume, "0.#")}"
                        : vm.VolumeFormatted;

                    BuildChartPoints(vm, chartData);
                    vm.HasChart = true;
                    vm.IsChartUnavailable = false;

                    // A single bar compares its close with its open; otherwise the first close is
                    // compared with the last, so closes 10 then 12 give Positive.
                    var first = chartData.Bars.Count == 1 ? chartData.Bars[0].Open : chartData.Bars.First().Close;
                    var last = chartData.Bars.Last().Close;
                    var chartDir = last > first ? PriceDirection.Positive :
                                   last < first ? PriceDirection.Negative :
                                   PriceDirection.Neutral;
                    vm.ChartDirection = chartDir;

                    // Chart direction colours the change only when Level 1 gave none, such as when
                    // it had no previous close.
                    if (vm.ChangeDirection == PriceDirection.Neutral && first > 0 && last > 0)
                        vm.ChangeDirection = chartDir;

                    _window.UpdateChangeColors();
                }
                else
                {
                    vm.HasChart = false;
                    vm.ChartNormalized = null;
                    vm.SessionMarkers = null;
                    vm.IsChartUnavailable = true;
                    if (string.IsNullOrEmpty(vm.DateRange)) vm.DateRange = string.Empty;
                }

                // The chart loading flag is cleared in both branches.
                vm.IsChartLoading = false;
            });
        }
        catch (Exception)
        {
            /* chart data unavailable; metadata stays visible */
            Dispatcher?.Invoke(() =>
            {
                // On failure only the chart area changes; quote fields from Level 1 stay as they
                // were.
                if (generation != _showGeneration || _window is null) return;
                _window.ViewModel.IsChartLoading = false;
                _window.ViewModel.HasChart = false;
                _window.ViewModel.IsChartUnavailable = true;
            });
        }
    }

    private static bool HasUsableChartData(SymbolChartData data)
    {
        // Needs at least one bar with a positive close, high or open; all-zero bars count as no
        // chart.
        if (data.Bars.Count < 1)
            return false;

        return data.Bars.Any(b =>
            b.Close > 0 ||
            b.High > 0 ||
            b.Open > 0);
    }

    /// <summary>
    /// Compared with each bar's time of day in CalcSessionMarkers; the bar DateTime is used as it
    /// is, with no time zone conversion.
    /// </summary>
    private static readonly TimeOnly MarketOpen = new(9, 30);
    private static readonly TimeOnly MarketClose = new(16, 0);

    /// <summary>Normalize bar close prices to 0-1 range and compute session markers.</summary>
    private static void BuildChartPoints(SymbolHoverPopupViewModel vm, SymbolChartData data)
    {
        var bars = data.Bars;
        double[] values;
        // A single bar becomes two points, open then close, so the line has a start and an end.
        if (bars.Count == 1)
        {
            values = new[] { bars[0].Open, bars[0].Close };
        }
        else
        {
            values = new double[bars.Count];
            for (var i = 0; i < bars.Count; i++)
                values[i] = bars[i].Close;
        }

        // Min-max scaling: closes 10, 12, 11 give min 10, range 2 and points 0, 1, 0.5; a flat
        // series has range 0, replaced by 1 so every point is 0.
        var min = values.Min();
        var max = values.Max();
        var range = max - min;
        if (range <= 0) range = 1.0;

        var normalized = new double[values.Length];
        for (var i = 0; i < values.Length; i++)
            normalized[i] = (values[i] - min) / range;

        vm.ChartNormalized = normalized;
        vm.SessionMarkers = CalcSessionMarkers(bars);
    }

    /// <summary>
    /// Compute normalized positions (0-1) for 9:30 AM and 4:00 PM crossings.
    /// Iterates bars to find where bar time >= target, then interpolates within the
    /// previous interval for sub-bar accuracy. Only positions strictly inside the chart are kept.
    /// </summary>
    private static double[]? CalcSessionMarkers(List<BaseUtils.Interfaces.IChartBar> bars)
    {
        // At least two bars are needed to have any interval to interpolate in.
        if (bars.Count < 2) return null;

        var targets = new[] { MarketOpen, MarketClose };
        var markers = new List<double>();
        // Positions are measured in bar intervals divided by their count, matching the evenly
        // spaced points from BuildChartPoints.
        var totalIntervals = bars.Count - 1;

        foreach (var target in targets)
        {
            for (var i = 0; i < bars.Count; i++)
            {
                var barTime = TimeOnly.FromDateTime(bars[i].DateTime);
                if (barTime >= target)
                {
                    double position;
                    // A crossing at the first bar gets position 0, which the strictly-inside check
                    // then drops.
                    if (i == 0)
                    {
                        position = 0.0;
                    }
                    else
                    {
                        // Example: bars at 9:00, 9:15, 9:45 and 10:00 give 3 intervals; for 9:30
                        // the first bar at or after it is index 2, the gap is 30 minutes, ahead is
                        // 15, fraction 0.5, position (1 + 0.5) / 3 = 0.5.
                        var prevTime = TimeOnly.FromDateTime(bars[i - 1].DateTime);
                        var gapMinutes = (barTime - prevTime).TotalMinutes;
                        var aheadMinutes = (target - prevTime).TotalMinutes;
                        var fraction = gapMinutes > 0 ? aheadMinutes / gapMinutes : 0.0;
                        position = (i - 1 + fraction) / totalIntervals;
                    }

                    if (position > 0 && position < 1)
                        markers.Add(position);

                    break; // found the crossing for this target
                }
            }
        }

        // Returns null rather than an empty array when neither target falls inside.
        return markers.Count > 0 ? markers.ToArray() : null;
    }

    /// <summary>Hide popup immediately (e.g. leave, Esc) and set cooldown.</summary>
    public void Hide()
    {
        var dispatcher = Dispatcher;
        if (dispatcher is null) return;

        // Clearing the displayed symbol and disposing the subscription means the next
        // ShowForSymbol always does a full reset, even for the same symbol.
        _currentDisplayedSymbol = null;
        _l1Subscription?.Dispose();
        _l1Subscription = null;

        dispatcher.Invoke(() =>
        {
            _popupVisible = false;
            _window?.Hide();
        });
        // OnHoverSymbol ignores hovers until the cooldown passes.
        _cooldownUntil = DateTime.UtcNow.AddMilliseconds(Config.CooldownMs);
    }

    /// <summary>
    /// Entry point from Watchlist, Top List, News, etc.
    /// </summary>
    public void OnHoverSymbol(string symbol, double screenX, double screenY,
        SymbolHoverSourceWindow sourceWindow = SymbolHoverSourceWindow.Unknown)
    {
        if (string.IsNullOrEmpty(symbol)) return;

        // Config is read once, so every check in this call uses the same settings.
        var cfg = Config;
        if (!cfg.Enabled) return;
        if (!IsWindowEnabled(cfg, sourceWindow)) return;

        _pendingX = screenX;
        _pendingY = screenY;
        _lastHoveredSymbol = symbol;

        // Stopping the grace timer keeps the popup open when the mouse reaches another hover
        // target within the grace period.
        _leaveGraceTimer?.Stop();

        // While visible, the popup follows the mouse to the new symbol with no delay.
        if (_popupVisible)
        {
            ShowForSymbol(symbol, screenX, screenY);
            return;
        }

        if (DateTime.UtcNow < _cooldownUntil)
            return;

        // A running delay timer is not restarted, so moving across symbols during the delay keeps
        // the first countdown and shows whichever symbol was hovered last; the interval is
        // refreshed from config before each start.
        EnsureHoverDispatcherTimer();
        if (_hoverDispatcherTimer!.IsEnabled == false)
        {
            _hoverDispatcherTimer.Interval = TimeSpan.FromMilliseconds(cfg.HoverDelayMs);
            _hoverDispatcherTimer.Start();
        }
    }

    /// <summary>Call when mouse leaves the tile. Clears hover; popup uses a 150ms grace to allow re-enter.</summary>
    public void OnLeaveSymbol()
    {
        // Clearing the symbol makes a pending delay tick do nothing.
        _lastHoveredSymbol = null;
        _hoverDispatcherTimer?.Stop();

        if (_popupVisible)
        {
            _leaveGraceTimer ??= new DispatcherTimer(DispatcherPriority.Normal)
            {
                Interval = TimeSpan.FromMilliseconds(150)
            };
            // Removing and then adding the handler keeps exactly one across repeated calls; Stop
            // then Start restarts the full 150 ms.
            _leaveGraceTimer.Tick -= LeaveGrace_Tick;
            _leaveGraceTimer.Tick += LeaveGrace_Tick;
            _leaveGraceTimer.Stop();
            _leaveGraceTimer.Start();
        }
    }

    private void LeaveGrace_Tick(object? sender, EventArgs e)
    {
        // Stopped first, so the timer fires once per leave.
        _leaveGraceTimer?.Stop();
        Hide();
    }

    private void EnsureHoverDispatcherTimer()
    {
        if (_hoverDispatcherTimer is not null) return;
        // Created lazily, which ties it to the calling thread's dispatcher; the interval set here
        // is overwritten before each start.
        _hoverDispatcherTimer = new DispatcherTimer(DispatcherPriority.Normal)
        {
            Interval = TimeSpan.FromMilliseconds(Config.HoverDelayMs)
        };
        _hoverDispatcherTimer.Tick -= HoverTimer_Tick;
        _hoverDispatcherTimer.Tick += HoverTimer_Tick;
    }

    private void HoverTimer_Tick(object? sender, EventArgs e)
    {
        // One-shot: the timer stops, then the latest hovered symbol is shown at the latest
        // coordinates.
        _hoverDispatcherTimer?.Stop();
        var sym = _lastHoveredSymbol;
        if (string.IsNullOrEmpty(sym)) return;
        ShowForSymbol(sym, _pendingX, _pendingY);
    }

    /// <summary>
    /// Each listed source maps to its own setting; Unknown and any other value are allowed.
    /// </summary>
    private static bool IsWindowEnabled(SymbolHoverConfig cfg, SymbolHoverSourceWindow sourceWindow) => sourceWindow switch
    {
        SymbolHoverSourceWindow.Watchlist    => cfg.Watchlist,
        SymbolHoverSourceWindow.News         => cfg.News,
        SymbolHoverSourceWindow.TopList      => cfg.TopList,
        SymbolHoverSourceWindow.Portfolio    => cfg.Portfolio,
        SymbolHoverSourceWindow.SymbolSearch => cfg.SymbolSearch,
        SymbolHoverSourceWindow.ProScanner   => cfg.ProScanner,
        SymbolHoverSourceWindow.MarketWatch  => cfg.MarketWatch,
        SymbolHoverSourceWindow.AlarmManager => cfg.AlarmManager,
        _                                    => true
    };

    #endregion

    #region HELPERS

    /// <summary>
    /// Groups thousands with at least one integer digit and two decimals, so 1234.5 becomes
    /// 1,234.50 under a culture that groups with commas.
    /// </summary>
    private static string FormatPrice(double value) => value.ToString("###,##0.00");

    #endregion
}
