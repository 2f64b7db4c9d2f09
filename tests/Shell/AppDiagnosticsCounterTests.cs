/*
 * Checks four parts of the diagnostics counters. MeterCounterCollector aggregates a test Meter's
 * instruments while collection is on, and CounterRowViewModel turns readings into text and a rate.
 * RuntimeCountersListener publishes the runtime's counters under keys built by MakeKey, and
 * AppDiagnosticsViewModel refreshes its rows on its timer tick unless paused. Each test names its
 * Meter with a fresh GUID, so its snapshots can be told apart from any other source by Source and
 * key.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.Metrics;
using System.Reflection;
using caltaVan.UI.AppDiagnostics;
using DalmeTix.Tests.caltaVan;
using RalvoLio.DataClient.Diagnostics;
using static DalmeTix.Tests.DataClient.PortfolioAccountTotalsTests;

namespace DalmeTix.Tests.Shell;

public class AppDiagnosticsCounterTests
{
    [Fact]
    public void TheCollectorAggregatesMeterInstrumentsPerTagSetWhileCollecting()
    {
        // A unique meter name keeps instruments from other tests or runs out of the snapshots
        // filtered below.
        using var meter = new Meter("DalmeTix.Tests.Diagnostics." + Guid.NewGuid().ToString("N"));
        var orders = meter.CreateCounter<long>("orders", "{order}");
        var latency = meter.CreateHistogram<double>("latency", "ms");
        using var collector = new MeterCounterCollector(new RuntimeCountersListener());

        // Before StartCollecting there is nothing to read, so TryGetSnapshots returns null rather
        // than an empty set.
        Assert.Null(collector.TryGetSnapshots());
        // The returned handle ends collection when it is disposed.
        var collecting = collector.StartCollecting();

        orders.Add(2, new KeyValuePair<string, object>("side", "buy"));
        orders.Add(3, new KeyValuePair<string, object>("side", "buy"));
        orders.Add(7, new KeyValuePair<string, object>("side", "sell"));
        latency.Record(10);
        latency.Record(30);

        var snapshots = collector.TryGetSnapshots().Where(s => s.Source == meter.Name).ToDictionary(s => s.Key);
        // Counter values are summed per tag set, so 2 + 3 gives 5 for side=buy while side=sell
        // keeps its own 7; the key joins meter, instrument and tags with '|'.
        var buys = snapshots[$"{meter.Name}|orders|side=buy"];
        Assert.Equal(5, buys.Value);
        Assert.True(buys.IsCumulative);
        Assert.Equal("Counter", buys.InstrumentType);
        Assert.Equal(7, snapshots[$"{meter.Name}|orders|side=sell"].Value);

        // A histogram without tags gets a two-part key, and its Value is the mean: two records
        // with a sum of 40 give 40 / 2 = 20.
        var histogram = snapshots[$"{meter.Name}|latency"];
        Assert.True(histogram.IsHistogram);
        Assert.Equal((2L, 40d, 10d, 30d, 20d), (histogram.Count, histogram.Sum, histogram.Min, histogram.Max, histogram.Value));

        // Once the last collector stops, nothing is collected and the aggregates are gone.
        collecting.Dispose();
        orders.Add(1, new KeyValuePair<string, object>("side", "buy"));
        Assert.Null(collector.TryGetSnapshots());
    }

    [Fact]
    public void TheCounterRowShowsARateOfACumulativeCounterFromTwoReadings()
    {
        var start = new DateTime(2026, 1, 5, 12, 0, 0, DateTimeKind.Utc);
        // A cumulative byte counter; its unit makes the text scale to KB and MB.
        var snapshot = new CounterSnapshot { Key = "m|bytes", InstrumentName = "bytes", InstrumentType = "Counter", Unit = "By", Value = 1024, IsCumulative = true };
        var row = new CounterRowViewModel(snapshot);

        // The first reading has no earlier one to subtract from, so only the value is shown and
        // the rate stays empty.
        row.Update(snapshot, start);
        Assert.Equal("1.00 KB", row.ValueText);
        Assert.Equal(string.Empty, row.RateText);

        // An increase of 3 MiB over 2 seconds is 1.5 MiB per second, shown as "1.50 MB", just as
        // 1024 bytes showed as "1.00 KB".
        row.Update(snapshot with { Value = 1024 + 3 * 1024 * 1024 }, start.AddSeconds(2));
        Assert.Equal("1.50 MB", row.RateText);
        Assert.Equal("bytes", row.SeriesName);

        var histogram = new CounterRowViewModel(new CounterSnapshot { InstrumentName = "latency", Tags = "route=A", IsHistogram = true });
        // A histogram with no records shows its count, and its series name adds the tags in
        // brackets.
        histogram.Update(new CounterSnapshot { IsHistogram = true, Count = 0 }, start);
        Assert.Equal("count=0", histogram.ValueText);
        Assert.Equal("latency [route=A]", histogram.SeriesName);
    }
    [Fact]
    public async Task TheRuntimeCountersArriveUnderTheKeysTheDashboardTilesRead()
    {
        using var listener = new RuntimeCountersListener();
        var cpu = RuntimeCountersListener.MakeKey("System.Runtime", "cpu-usage");
        var allocations = RuntimeCountersListener.MakeKey("System.Runtime", "alloc-rate");

        Dictionary<string, CounterSnapshot> latest = [];
        // Polls every 100 ms for up to 100 rounds, about 10 seconds, until both counters have been
        // published.
        for (var i = 0; i < 100 && !(latest.ContainsKey(cpu) && latest.ContainsKey(allocations)); i++)
        {
            await Task.Delay(100);
            latest = listener.GetSnapshots().ToDictionary(s => s.Key);
        }

        // CPU usage is a plain reading, not a rate.
        Assert.False(latest[cpu].IsRate);
        // Incrementing counters give their amount per interval.
        Assert.True(latest[allocations].IsRate);
        // History for a known key covers the last minute, and an unknown key gives an empty
        // history rather than an error.
        Assert.NotEmpty(listener.GetHistory(cpu, TimeSpan.FromMinutes(1)));
        Assert.Empty(listener.GetHistory("System.Runtime|no-such-counter", TimeSpan.FromMinutes(1)));
    }

    // The view model takes WPF's Dispatcher for its refresh timer, so it is made without its
    // constructor and given the collector it polls and its rows; the test ticks it as the timer does
    // and waits for each tick to end (its in-flight flag cleared), as the next timer tick finds it.
    [Fact]
    public async Task A_paused_dashboard_keeps_its_rows_over_a_tick_and_takes_the_new_counters_after_resume()
    {
        using var meter = new Meter("DalmeTix.Tests.Diagnostics." + Guid.NewGuid().ToString("N"));
        var orders = meter.CreateCounter<long>("orders");
        using var runtime = new RuntimeCountersListener();
        using var collector = new MeterCounterCollector(runtime);
        using var collecting = collector.StartCollecting();
        var dashboard = LinkGroupTests.Uninitialized<AppDiagnosticsViewModel>();
        // Fields are set by name through reflection, so a renamed field makes GetField return null
        // and SetValue throw.
        foreach (var (field, value) in new (string, object)[] { ("_collector", collector), ("_rowsByKey", new Dictionary<string, CounterRowViewModel>()),
                     ("<Rows>k__BackingField", new ObservableCollection<CounterRowViewModel>()), ("<ChartPanels>k__BackingField", new ObservableCollection<ChartPanelViewModel>()) })
            typeof(AppDiagnosticsViewModel).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(dashboard, value);
        var inFlight = typeof(AppDiagnosticsViewModel).GetField("_refreshInFlight", BindingFlags.Instance | BindingFlags.NonPublic)!;
        async Task Tick()
        {
            typeof(AppDiagnosticsViewModel).GetMethod("OnRefreshTimerTick", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(dashboard, [null, EventArgs.Empty]);
            // Returns once the refresh started by the tick has finished.
            await Until(() => !(bool)inFlight.GetValue(dashboard)!);
        }
        // The rows are copied before searching, and SingleOrDefault gives null while the meter has
        // no row yet.
        string Orders() => dashboard.Rows.ToList().SingleOrDefault(row => row.Source == meter.Name)?.ValueText;

        orders.Add(5);
        await Tick();
        // Only the 5 added so far is shown.
        Assert.Equal("5", Orders());

        dashboard.TogglePauseCommand.Execute(null);
        orders.Add(3);
        await Tick();
        // While paused, the tick leaves the row at 5 even though 3 more were added, and the button
        // offers Resume.
        Assert.Equal(("5", "Resume"), (Orders(), dashboard.PauseButtonText));

        dashboard.TogglePauseCommand.Execute(null);
        await Tick();
        // After resuming, the counter's running total shows: 5 + 3 = 8.
        Assert.Equal("8", Orders());
    }
}
