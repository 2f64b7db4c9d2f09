/*
 * Shows live runtime counters in a grid, summary tiles and chart panels, all fed from one periodic
 * sweep. The constructor restores settings and the saved chart layout, starts collection,
 * subscribes to the metrics broker and only then starts the dispatcher timer. Each tick fetches
 * snapshots on the thread pool, returns to the dispatcher and applies them to rows, tiles and
 * chart series in that order. Throughput does not come from the snapshots: the broker callback
 * stores the latest speed, and each sweep reads it. Each change to settings or the chart layout is
 * written back immediately, and Dispose stops the timer before releasing the subscriptions.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Media;
using System.Windows.Threading;
using BaseUtils;
using caltaVan.Core.Component;
using caltaVan.Core.Settings;
using caltaVan.Forms;
using caltaVan.SettingsUtilityTools;
using caltaVan.UI.ConnectionInfo;
using caltaVan.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using RalvoLio.DataClient.Diagnostics;

namespace caltaVan.UI.AppDiagnostics;

/// <summary>
/// Polls the counter collector on a dispatcher timer, drives the counter grid
/// and the tiles, and maintains a list of user-configurable chart panels.
/// The settings and the set of panels are persisted through the component
/// settings, also on SnapshotSettings().
/// </summary>
[ComponentDeclaration("AppDiagnostics", typeof(AppDiagnosticsView),
                      FormType = FormTypeEnum.AppDiagnostics,
                      TypeWindows = TypeWindows.AppDiagnostics,
                      ToolbarKey = "AppDiagnostics",
                      Title = "App Diagnostics",
                      Singleton = true,
                      ToolbarButtons = ToolbarButtons.MinimizeMaximize,
                      DisableUpdateSymbolTitle = true,
                      DefaultWidth = 900, DefaultHeight = 650,
                      RibbonGroup = WpfShellRibbonGroup.Application)]
public sealed partial class AppDiagnosticsViewModel :
    ObservableObject, IDisposable, IComponentSettingsSnapshot, IZoomViewerViewModelProvider
{
    /// <summary>
    /// Internal key for the network throughput series.
    /// </summary>
    public const string ThroughputKey = "ConnectionInfo|speed_kbps";

    /// <summary>
    /// Keys in the component settings store. The display period is stored as an int and the chart
    /// layout as one JSON string.
    /// </summary>
    private const string DisplayPeriodSetting = "DisplayPeriod";
    private const string RefreshIntervalSetting = "RefreshIntervalSeconds";
    private const string FilterTextSetting = "FilterText";
    private const string ChartsSetting = "Charts";

    /// <summary>
    /// Lookup keys for the tiles and the default charts. They are matched by ordinal equality
    /// against the snapshot keys of each sweep.
    /// </summary>
    private static readonly string s_cpuKey = RuntimeCountersListener.MakeKey("System.Runtime", "cpu-usage");
    private static readonly string s_workingSetKey = RuntimeCountersListener.MakeKey("System.Runtime", "working-set");
    private static readonly string s_gcHeapKey = RuntimeCountersListener.MakeKey("System.Runtime", "gc-heap-size");
    private static readonly string s_gcCommittedKey = RuntimeCountersListener.MakeKey("System.Runtime", "gc-committed");
    private static readonly string s_allocRateKey = RuntimeCountersListener.MakeKey("System.Runtime", "alloc-rate");
    private static readonly string s_gen0Key = RuntimeCountersListener.MakeKey("System.Runtime", "gen-0-gc-count");
    private static readonly string s_threadPoolQueueKey = RuntimeCountersListener.MakeKey("System.Runtime", "threadpool-queue-length");

    /// <summary>
    /// The enum converter writes enum values, such as series modes, as names in the stored chart
    /// JSON, and reads them back from those names.
    /// </summary>
    private static readonly JsonSerializerOptions s_jsonOptions = new()
    {
        Converters = { new JsonStringEnumConverter() }
    };

    private readonly IMeterCounterCollector _collector;
    private readonly IRuntimeCountersListener _runtimeCounters;
    private readonly IConnectionInfoMetricsBroker _metricsBroker;
    private readonly IComponentSettings _settings;
    /// <summary>
    /// Both handles are kept only so that Dispose can release them.
    /// </summary>
    private readonly IDisposable _collecting;
    private readonly IDisposable _brokerSubscription;
    private readonly DispatcherTimer _refreshTimer;
    /// <summary>
    /// Mirrors Rows by counter key, so a sweep finds an existing row without scanning. UpdateRows
    /// always changes both together.
    /// </summary>
    private readonly Dictionary<string, CounterRowViewModel> _rowsByKey = new(StringComparer.Ordinal);
    /// <summary>
    /// NaN means no broker sample has arrived yet. The broker callback writes it and the
    /// dispatcher-side sweep reads it, so both sides go through Volatile.
    /// </summary>
    private double _latestThroughputKbps = double.NaN;
    private bool _refreshInFlight;
    private bool _disposed;

    public AppDiagnosticsViewModel(IMeterCounterCollector collector,
                                   IRuntimeCountersListener runtimeCounters,
                                   IConnectionInfoMetricsBroker metricsBroker,
                                   IComponentSettings settings,
                                   Dispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(collector);
        ArgumentNullException.ThrowIfNull(runtimeCounters);
        ArgumentNullException.ThrowIfNull(metricsBroker);
        ArgumentNullException.ThrowIfNull(settings);
        ArgumentNullException.ThrowIfNull(dispatcher);

        _collector = collector;
        _runtimeCounters = runtimeCounters;
        _metricsBroker = metricsBroker;
        _settings = settings;

        // Backing fields are assigned directly so that the generated change handlers do not run
        // here. OnRefreshIntervalSecondsChanged would touch _refreshTimer, which is still null at
        // this point.
        _displayPeriod = ReadDisplayPeriod();
        // The interval defaults to 1 and is clamped to the 1–60 range: a stored 0 becomes 1, and a
        // stored 300 becomes 60.
        _refreshIntervalSeconds = Math.Clamp(
            settings.ValueOf(RefreshIntervalSetting, 1), MinRefreshIntervalSeconds, MaxRefreshIntervalSeconds);
        _filterText = settings.ValueOf(FilterTextSetting, string.Empty) ?? string.Empty;

        // LoadCharts backfills value series from the broker and the runtime listener, so it must
        // run after those fields are set and before the timer starts.
        LoadCharts();

        _collecting = _collector.StartCollecting();

        // The callback only records the latest speed. Charts and tiles pick it up on the next
        // sweep.
        _brokerSubscription = _metricsBroker.Subscribe(snapshot =>
            Volatile.Write(ref _latestThroughputKbps, snapshot.SpeedKbps));

        // The timer is bound to the given dispatcher, so OnRefreshTimerTick runs on that
        // dispatcher's thread.
        _refreshTimer = new DispatcherTimer(DispatcherPriority.Background, dispatcher)
        {
            Interval = TimeSpan.FromSeconds(_refreshIntervalSeconds)
        };
        _refreshTimer.Tick += OnRefreshTimerTick;
        _refreshTimer.Start();
    }

    /// <summary>
    /// Every member of the period enum, offered to the view as the selectable display periods.
    /// </summary>
    public IReadOnlyList<ConnectionInfoDisplayPeriod> AvailablePeriods { get; } =
        Enum.GetValues<ConnectionInfoDisplayPeriod>();

    public int MinRefreshIntervalSeconds => 1;

    public int MaxRefreshIntervalSeconds => 60;

    public ObservableCollection<CounterRowViewModel> Rows { get; } = [];

    public ObservableCollection<CounterRowViewModel> SelectedRows { get; } = [];

    public ObservableCollection<ChartPanelViewModel> ChartPanels { get; } = [];

    /// <summary>
    /// Hosted by the view through the IZoomViewerViewModelProvider mechanism.
    /// </summary>
    public global::caltaVan.ViewModels.ZoomViewerViewModel ZoomViewerViewModel { get; } = new()
    {
        HideDefaultControls = true
    };

    /// <summary>
    /// Raised again whenever IsPaused changes, through the NotifyPropertyChangedFor attribute on
    /// _isPaused.
    /// </summary>
    public string PauseButtonText => IsPaused ? "Resume" : "Pause";

    /// <summary>
    /// Persists the current values through the component settings mechanism.
    /// </summary>
    public void SnapshotSettings()
    {
        // The change handlers already write these values. This writes them all at once and also
        // stores the current chart layout.
        _settings.Set(DisplayPeriodSetting, (int)DisplayPeriod);
        _settings.Set(RefreshIntervalSetting, RefreshIntervalSeconds);
        _settings.Set(FilterTextSetting, FilterText);
        SaveCharts();
    }

    public void Dispose()
    {
        // A second call returns here, so disposing twice does nothing.
        if (_disposed) return;
        _disposed = true;

        // The timer is stopped first so no new tick begins. A tick already awaiting its fetch sees
        // _disposed afterwards and applies nothing.
        _refreshTimer.Stop();
        _refreshTimer.Tick -= OnRefreshTimerTick;
        _brokerSubscription.Dispose();
        _collecting.Dispose();
    }

    #region Properties

    [ObservableProperty]
    private ConnectionInfoDisplayPeriod _displayPeriod;

    [ObservableProperty]
    private int _refreshIntervalSeconds;

    [ObservableProperty]
    private string _filterText;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(PauseButtonText))]
    private bool _isPaused;

    [ObservableProperty]
    private string _cpuText = "—";

    [ObservableProperty]
    private string _workingSetText = "—";

    [ObservableProperty]
    private string _gcHeapText = "—";

    [ObservableProperty]
    private string _gcCommittedText = "—";

    [ObservableProperty]
    private string _allocRateText = "—";

    [ObservableProperty]
    private string _gen0Text = "—";

    [ObservableProperty]
    private string _threadPoolQueueText = "—";

    [ObservableProperty]
    private string _throughputText = "—";

    partial void OnDisplayPeriodChanged(ConnectionInfoDisplayPeriod value)
    {
        // The period is stored as an int, the same form ReadDisplayPeriod expects on the next
        // start.
        _settings.Set(DisplayPeriodSetting, (int)value);
        // Reapply the new visible window immediately.
        UpdateVisibleRanges(DateTime.UtcNow);
    }

    partial void OnRefreshIntervalSecondsChanged(int value)
    {
        // Entering 90 sets the property to 60, which runs this handler again with 60. That second
        // pass updates the timer and the settings.
        var clamped = Math.Clamp(value, MinRefreshIntervalSeconds, MaxRefreshIntervalSeconds);
        if (clamped != value)
        {
            // Re-enters this handler once with the clamped value; persist and
            // retune the timer from that pass only.
            RefreshIntervalSeconds = clamped;
            return;
        }

        _refreshTimer.Interval = TimeSpan.FromSeconds(value);
        _settings.Set(RefreshIntervalSetting, value);
    }

    partial void OnFilterTextChanged(string value)
    {
        _settings.Set(FilterTextSetting, value);
    }

    #endregion

    #region Commands

    [RelayCommand]
    private void TogglePause() => IsPaused = !IsPaused;

    [RelayCommand]
    private void PlotSelectedInNewChart()
    {
        // Empty selection creates no panel. The list copy fixes the rows even if the selection
        // changes while series are being added.
        var rows = SelectedRows.ToList();
        if (rows.Count == 0) return;

        // The new panel takes the first selected row's series name as its title and has no Y
        // limits.
        var panel = new ChartPanelViewModel(rows[0].SeriesName, null, null);
        ChartPanels.Add(panel);
        AddRowsToPanel(panel, rows);
    }

    [RelayCommand]
    private void AddSelectedToChart(ChartPanelViewModel panel)
    {
        // A null command parameter does nothing.
        if (panel is null) return;
        AddRowsToPanel(panel, SelectedRows.ToList());
    }

    [RelayCommand]
    private void AddChart()
    {
        // The title is numbered from the current count, so with two panels the new one is "Chart
        // 3".
        ChartPanels.Add(new ChartPanelViewModel($"Chart {ChartPanels.Count + 1}", null, null));
        SaveCharts();
    }

    [RelayCommand]
    private void RemoveChart(ChartPanelViewModel panel)
    {
        // The layout is saved only when the panel was actually in the collection.
        if (panel is not null && ChartPanels.Remove(panel))
            SaveCharts();
    }

    [RelayCommand]
    private void ResetCharts()
    {
        // ApplyChartDefinitions appends to ChartPanels, so clearing first keeps the old panels
        // from remaining beside the defaults.
        ChartPanels.Clear();
        ApplyChartDefinitions(CreateDefaultCharts());
        SaveCharts();
    }

    #endregion

    #region Refresh machinery

    private async void OnRefreshTimerTick(object sender, EventArgs e)
    {
        // The timer keeps ticking on the dispatcher while the awaited snapshot fetch runs, so this
        // flag drops any tick that arrives before the previous one finishes; without it two sweeps
        // could apply out of order. It is read and written only on the dispatcher thread. A paused
        // window takes no sweep: its grid, tiles and charts stay as they are until resumed.
        if (_refreshInFlight || IsPaused) return;
        _refreshInFlight = true;
        try
        {
            // The fetch runs on the thread pool. ConfigureAwait(true) resumes on the dispatcher,
            // which Apply needs because it changes bound collections.
            var snapshots = await Task.Run(() => _collector.TryGetSnapshots()).ConfigureAwait(true);
            // A null snapshot set skips this sweep, and the next tick tries again.
            if (_disposed || snapshots is null) return;
            var utcNow = DateTime.UtcNow;
            Apply(snapshots, utcNow);
        }
        catch (Exception ex)
        {
            // Logging here keeps an exception from escaping the async void handler, and the next
            // tick refreshes normally.
            Logging.LogException(ex, "AppDiagnosticsViewModel: exception while refreshing.");
        }
        finally
        {
            _refreshInFlight = false;
        }
    }

    /// <summary>
    /// Applies one snapshot set: a grid row is appended for each new counter
    /// key and removed when its key is absent from the set, the tiles are
    /// refreshed and the chart series are fed from their sources. Nothing is
    /// fed for a counter key absent from the set.
    /// </summary>
    private void Apply(IReadOnlyList<CounterSnapshot> snapshots, DateTime utcNow)
    {
        // If two snapshots share a key, the later one replaces the earlier, without throwing.
        var byKey = new Dictionary<string, CounterSnapshot>(snapshots.Count, StringComparer.Ordinal);
        foreach (var snapshot in snapshots)
            byKey[snapshot.Key] = snapshot;

        // All three steps use the same timestamp, so rows and chart points of one sweep line up.
        UpdateRows(byKey, utcNow);
        UpdateTiles(byKey);
        UpdateCharts(byKey, utcNow);
    }

    private void UpdateRows(Dictionary<string, CounterSnapshot> byKey, DateTime utcNow)
    {
        foreach (var snapshot in byKey.Values)
        {
            // A key seen for the first time gets a new row appended at the end of Rows.
            if (!_rowsByKey.TryGetValue(snapshot.Key, out var row))
            {
                row = new CounterRowViewModel(snapshot);
                _rowsByKey.Add(snapshot.Key, row);
                Rows.Add(row);
            }
            row.Update(snapshot, utcNow);
        }

        // A counter key that disappears from a sweep loses its grid row; any
        // panel series are left in place.
        if (_rowsByKey.Count != byKey.Count)
        {
            // The stale rows are copied to a list first, because Rows is changed while they are
            // removed.
            foreach (var removed in Rows.Where(row => !byKey.ContainsKey(row.Key)).ToList())
            {
                _rowsByKey.Remove(removed.Key);
                Rows.Remove(removed);
            }
        }
    }

    private void UpdateTiles(Dictionary<string, CounterSnapshot> byKey)
    {
        // Each tile shows "—" when its key is missing from this sweep.
        CpuText = FormatTile(byKey, s_cpuKey, value => $"{value:0.0} %");
        WorkingSetText = FormatTile(byKey, s_workingSetKey, value => $"{value:#,0} MB");
        GcHeapText = FormatTile(byKey, s_gcHeapKey, value => $"{value:#,0} MB");
        GcCommittedText = FormatTile(byKey, s_gcCommittedKey, value => $"{value:#,0} MB");
        // The alloc-rate value is divided by 1024×1024 for display; 5,242,880 shows as "5.00
        // MB/s". The memory tiles above format their value unscaled, so 1234.4 shows as "1,234
        // MB".
        AllocRateText = FormatTile(byKey, s_allocRateKey, value => $"{value / (1024 * 1024):0.00} MB/s");
        Gen0Text = FormatTile(byKey, s_gen0Key, value => $"{value:0}/s");
        ThreadPoolQueueText = FormatTile(byKey, s_threadPoolQueueKey, value => $"{value:0}");

        var throughput = Volatile.Read(in _latestThroughputKbps);
        // The tile keeps "—" until the broker has delivered a sample.
        ThroughputText = double.IsNaN(throughput) ? "—" : $"{throughput:0.00} kbps";
    }

    private void UpdateCharts(Dictionary<string, CounterSnapshot> byKey, DateTime utcNow)
    {
        // Read once, so every throughput series in this sweep gets the same value.
        var latestThroughput = Volatile.Read(in _latestThroughputKbps);

        foreach (var panel in ChartPanels)
        foreach (var series in panel.Series)
        {
            // Throughput series are fed from the broker value, never from snapshots, and get no
            // point while that value is NaN.
            if (series.CounterKey == ThroughputKey)
            {
                if (!double.IsNaN(latestThroughput))
                    series.AddPoint(utcNow, latestThroughput);
            }
            else if (byKey.TryGetValue(series.CounterKey, out var snapshot))
            {
                // A series whose key is missing from this sweep gets no reading, but Trim below
                // still runs, so its old points keep ageing out.
                series.AddReading(utcNow, snapshot);
            }
            series.Trim(utcNow);
        }

        // The window moves forward after the points are added, so the newest point sits at the
        // right edge.
        UpdateVisibleRanges(utcNow);
    }

    // The visible range ends at the local "now" and spans the display period.
    private void UpdateVisibleRanges(DateTime utcNow)
    {
        // The end is converted to local time, and the start lies one display period earlier.
        var end = utcNow.ToLocalTime();
        var start = end - DisplayPeriod.ToTimeSpan();
        foreach (var panel in ChartPanels) panel.SetVisibleRange(start, end);
    }

    #endregion

    #region Panels and series

    private void AddRowsToPanel(ChartPanelViewModel panel, IReadOnlyList<CounterRowViewModel> rows)
    {
        // Each series starts in its default mode, and rows whose key the panel already has are
        // skipped by AddSeries.
        foreach (var row in rows)
            AddSeries(panel, row.Key, row.SeriesName, DefaultMode(row.Snapshot));

        // A new series is given the current window at once, and the layout is saved.
        UpdateVisibleRanges(DateTime.UtcNow);
        SaveCharts();
    }

    private void AddSeries(ChartPanelViewModel panel, string counterKey, string name, ChartSeriesMode mode, string? color = null)
    {
        // A panel holds at most one series per counter key. A duplicate is ignored without error,
        // including when loading a stored layout.
        if (panel.Contains(counterKey)) return;

        var series = new ChartSeriesViewModel(
            counterKey,
            name,
            mode,
            ChartPalette.FromString(color, panel.Series.Select(existing => existing.Brush)));

        // A newly added value series backfills from the stored history.
        if (mode == ChartSeriesMode.Value)
            series.Backfill(GetHistory(counterKey));

        panel.Series.Add(series);
    }

    private IReadOnlyList<TimedValue> GetHistory(string counterKey)
    {
        // The throughput key reads the broker's samples, converted to timed values; all other keys
        // read the runtime listener. Both are limited to the series retention span.
        if (counterKey == ThroughputKey)
            return _metricsBroker.GetSamples(ChartSeriesViewModel.Retention)
                .Select(sample => new TimedValue(sample.TimestampUtc, sample.SpeedKbps))
                .ToList();

        return _runtimeCounters.GetHistory(counterKey, ChartSeriesViewModel.Retention);
    }

    /// <summary>
    /// Default mode for a newly added series: histograms show their interval
    /// mean, cumulative counters their rate and all others their value.
    /// </summary>
    private static ChartSeriesMode DefaultMode(CounterSnapshot snapshot)
    {
        // The histogram check comes first, so a snapshot flagged both histogram and cumulative
        // gets IntervalMean.
        if (snapshot.IsHistogram) return ChartSeriesMode.IntervalMean;
        return snapshot.IsCumulative ? ChartSeriesMode.Rate : ChartSeriesMode.Value;
    }

    #endregion

    #region Helpers

    private static string FormatTile(Dictionary<string, CounterSnapshot> byKey, string key, Func<double, string> format)
    {
        // The formatter runs only when the key is present in this sweep.
        return byKey.TryGetValue(key, out var snapshot) ? format(snapshot.Value) : "—";
    }

    private ConnectionInfoDisplayPeriod ReadDisplayPeriod()
    {
        // An unset value reads as 5. A stored int that names no member of the enum falls back to
        // FiveMinutes.
        var stored = _settings.ValueOf<int>(DisplayPeriodSetting, 5);
        return Enum.IsDefined(typeof(ConnectionInfoDisplayPeriod), stored)
            ? (ConnectionInfoDisplayPeriod)stored
            : ConnectionInfoDisplayPeriod.FiveMinutes;
    }

    #endregion

    #region Chart persistence

    private void LoadCharts()
    {
        // A missing, blank or unreadable value, or the JSON literal null, leads to the default
        // layout. A stored empty list gives no panels at all.
        List<ChartPanelDefinition> definitions = null;
        var json = _settings.ValueOf<string>(ChartsSetting, null);
        if (!string.IsNullOrWhiteSpace(json))
        {
            try
            {
                definitions = JsonSerializer.Deserialize<List<ChartPanelDefinition>>(json, s_jsonOptions);
            }
            catch (JsonException ex)
            {
                Logging.LogException(ex, "AppDiagnosticsViewModel: ignoring unreadable chart settings");
            }
        }

        ApplyChartDefinitions(definitions ?? CreateDefaultCharts());
    }

    private void ApplyChartDefinitions(IEnumerable<ChartPanelDefinition> definitions)
    {
        foreach (var definition in definitions)
        {
            // Series are added before the panel joins ChartPanels, and value series are backfilled
            // in the process.
            var panel = new ChartPanelViewModel(definition.Title, definition.YMin, definition.YMax);
            foreach (var series in definition.Series)
                AddSeries(panel, series.CounterKey, series.Name, series.Mode, series.Color);

            ChartPanels.Add(panel);
        }

        // The window is set once for all loaded panels, not per panel.
        UpdateVisibleRanges(DateTime.UtcNow);
    }

    private void SaveCharts()
    {
        // The whole layout is serialized each time and replaces the stored value.
        var definitions = ChartPanels.Select(panel => panel.ToDefinition()).ToList();
        _settings.Set(ChartsSetting, JsonSerializer.Serialize(definitions, s_jsonOptions));
    }

    /// <summary>
    /// The default layout, used when no charts are stored and on reset.
    /// </summary>
    private static List<ChartPanelDefinition> CreateDefaultCharts() =>
    [
        new()
        {
            // This panel's series uses ThroughputKey, so UpdateCharts feeds it from the broker
            // instead of from snapshots.
            Title = "Network throughput (kbps)",
            Series =
            [
                new ChartSeriesDefinition
                {
                    CounterKey = ThroughputKey,
                    Name = "Throughput",
                    Mode = ChartSeriesMode.Value
                }
            ]
        },
        new()
        {
            Title = "CPU (%)",
            YMin = 0,
            YMax = 100,
            Series =
            [
                new ChartSeriesDefinition
                {
                    // Only the CPU panel gets fixed Y limits, 0 to 100; the other default panels
                    // have none.
                    CounterKey = s_cpuKey,
                    Name = "CPU",
                    Mode = ChartSeriesMode.Value
                }
            ]
        },
        new()
        {
            Title = "Memory (MB)",
            Series =
            [
                new ChartSeriesDefinition
                {
                    // The three memory series share one panel. All are in Value mode, so each is
                    // backfilled from history when the layout is applied.
                    CounterKey = s_workingSetKey,
                    Name = "Working set",
                    Mode = ChartSeriesMode.Value
                },
                new ChartSeriesDefinition
                {
                    CounterKey = s_gcHeapKey,
                    Name = "GC heap",
                    Mode = ChartSeriesMode.Value
                },
                new ChartSeriesDefinition
                {
                    CounterKey = s_gcCommittedKey,
                    Name = "GC committed",
                    Mode = ChartSeriesMode.Value
                }
            ]
        }
    ];

    #endregion
}
