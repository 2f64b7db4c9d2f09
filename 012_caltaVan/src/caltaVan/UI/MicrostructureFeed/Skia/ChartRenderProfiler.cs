using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace caltaVan.UI.MicrostructureFeed.Skia;

/// <summary>
/// Diagnostic profiler for
/// chart painting.
/// Enabled via env var <c>TZ_CHART_PROFILE=1</c>.
///
/// <para>
/// <c>BeginFrame</c> wraps a paint pass with a
/// <see cref="Stopwatch" /> timed scope. Samples are batched per label
/// and written to
/// <c>%LOCALAPPDATA%\RalvoLio\Logs\chart-render-profile.log</c>.
/// </para>
///
/// <para>
/// <see cref="SetChartFlags" /> records the feature-flag summary of a
/// chart (de-duplicated), so each sample's log
/// line carries the active feature-flag configuration.
/// </para>
/// </summary>
public static class ChartRenderProfiler
{
    /// <summary>
    /// Samples per label buffered before one log line is written; RollingStats is sized to this, so
    /// the flush always happens exactly when the buffer is full.
    /// </summary>
    private const int FlushBatchSize = 256;

    /// <summary>
    /// Heavy is entered at or above 100 ms and left only below 80 ms; the 20 ms gap keeps the level
    /// from toggling when the EMA hovers near 100.
    /// </summary>
    private const double PaintHeavyOnMs = 100.0;

    private const double PaintHeavyOffMs = 80.0;

    /// <summary>
    /// EMA weight of each new sample; with alpha 0.08 a sample's weight halves after about 8
    /// updates, and 1/alpha is about 12.5 samples.
    /// </summary>
    private const double PaintEmaAlpha = 0.08;

    /// <summary>
    /// Moderate is left only below 28 ms while it is entered at 35 ms, giving the same kind of
    /// hysteresis gap as Heavy.
    /// </summary>
    private const double PaintModerateOffMs = 28.0;

    // Paint EMA thresholds for
    // BidAskChart.Skia.Paint, with hysteresis to
    // avoid flapping close to the boundary.
    private const double PaintModerateOnMs = 35.0;

    /// <summary>
    /// Load tri-state, driven by the EMA of
    /// <see cref="BidAskPaintLabel" /> sample times.
    /// </summary>
    public enum LoadLevel
    {
        Normal = 0,

        Moderate = 1,

        Heavy = 2
    }

    /// <summary>
    /// Only samples recorded under exactly this label, compared ordinally, feed the EMA and the
    /// load level.
    /// </summary>
    private const string BidAskPaintLabel = "BidAskChart.Skia.Paint";

    /// <summary>
    /// Guards Stats, ChartFlags and all EMA and load-level fields; file I/O and event raising are
    /// kept outside it.
    /// </summary>
    private static readonly
        object Lock = new object();

    private static readonly
        Dictionary<string, RollingStats>
        Stats = new Dictionary<string,
            RollingStats>(System
                .StringComparer.Ordinal);

    /// <summary>
    /// Read once at type initialization, so changing the variable later in the process has no
    /// effect. Only the exact string "1" enables profiling.
    /// </summary>
    public static bool Enabled { get; } =
        string.Equals(
            System.Environment
                .GetEnvironmentVariable(
                    "TZ_CHART_PROFILE"),
            "1",
            System.StringComparison.Ordinal);

    /// <summary>
    /// Resolved lazily on the first write, so a disabled profiler never touches the file system.
    /// </summary>
    private static readonly Lazy<string> LogPath =
        new Lazy<string>(ResolveLogPath);

    // Most
    // recent feature-flag summary per chart key.
    // Updated via SetChartFlags; read when
    // writing a log line so it carries the full
    // flag context.
    private static readonly
        Dictionary<
        string, string> ChartFlags =
        new Dictionary<
        string, string>(System
            .StringComparer.Ordinal);

    // EMA of the paint times
    // recorded for BidAskChart.Skia.Paint
    // (alpha 0.08 -> ~12-sample window).
    private static double
        _bidAskPaintEmaMs;

    /// <summary>
    /// False until the first paint sample arrives; that sample seeds the EMA directly instead of
    /// being blended with 0, which would drag the average low.
    /// </summary>
    private static bool
        _bidAskPaintEmaSeeded;

    // Last committed load level,
    // written with Volatile.Write under the lock
    // so readers get a lock-free read.
    private static int
        _bidAskPaintLoadLevelStorage;

    // Current load level, only
    // touched under the lock.
    private static LoadLevel
        _bidAskPaintLoadLevel =
            LoadLevel.Normal;

    /// <summary>
    /// Lock-free read of the last committed level; it can trail a transition that is in progress
    /// under the lock by one sample.
    /// </summary>
    public static LoadLevel BidAskPaintLoadLevel
    {
        get
        {
            return (LoadLevel)
                Volatile.Read(
                    ref _bidAskPaintLoadLevelStorage);
        }
    }

    /// <summary>
    /// Raised once when the load level changes (e.g. Normal -> Moderate
    /// -> Heavy), so consumers can react instead of polling
    /// <see cref="BidAskPaintLoadLevel" />. Invoked OUTSIDE the profiler lock.
    /// </summary>
    public static event
        System.EventHandler<LoadLevel> BidAskPaintLoadLevelChanged;

    /// <summary>
    /// Wrap a paint pass in a using block. When profiling is off, the shared no-op scope is
    /// returned, so nothing is allocated or timed.
    /// </summary>
    public static IDisposable
        BeginFrame(string label)
    {
        if (!Enabled)
            return DisabledScope
                .Instance;
        return new EnabledScope(
            label,
            Stopwatch
                .GetTimestamp());
    }

    /// <summary>
    /// Drops buffered samples for the label without logging them. It does not reset the EMA or the
    /// load level.
    /// </summary>
    public static void Reset(
        string label)
    {
        lock (Lock)
        {
            Stats.Remove(label);
        }
    }

    // No-op when
    // profiling disabled. Writes a log line only
    // when the summary for the chart key changes.
    public static void
        SetChartFlags(
            string chartKey,
            string flagsSummary)
    {
        if (!Enabled) return;
        // The method returns early from inside the lock when nothing changed, so this flag is only
        // read after it has been set to true.
        bool shouldWrite;

        lock (Lock)
        {
            string prev;
            // Repeated identical summaries are skipped, so the log records only transitions per
            // chart key.
            if (ChartFlags
                    .TryGetValue(chartKey,
                        out prev) &&
                string.Equals(
                    prev,
                    flagsSummary,
                    System.StringComparison
                        .Ordinal)) return;
            ChartFlags[chartKey] =
                flagsSummary;
            shouldWrite = true;
        }

        if (shouldWrite)
        {
            // The file append happens outside the lock so disk latency cannot stall other threads
            // that are recording samples.
            WriteFlagsTransition(
                chartKey,
                flagsSummary);
        }
    }

    private static void
        WriteFlagsTransition(
            string chartKey,
            string flagsSummary)
    {
        try
        {
            // The invariant culture keeps the number and time formatting stable whatever the
            // user's locale is.
            string line =
                string.Create(
                    CultureInfo.InvariantCulture,
                    $"{System.DateTime.Now:HH:mm:ss.fff} [chart-profile] {chartKey,-32} flags=[{flagsSummary}]{System.Environment.NewLine}");
            File.AppendAllText(
                LogPath.Value, line);
        }
        catch
        {
        }
    }

    // extracts the chart-key prefix from
    // a Record label like "TradeChart.Skia.Paint".
    // Returns null for labels that have no
    // "Key.Suffix" shape or no recorded flags.
    private static string
        GetFlagsForLabel(
            string label)
    {
        // The key is the text before the first dot. For a label with no dot or a leading dot, no
        // flags are attached.
        int dot = label.IndexOf('.');
        if (dot <= 0) return null;
        string key =
            label.Substring(0, dot);

        lock (Lock)
        {
            string v;
            if (ChartFlags.TryGetValue(
                    key,
                    out v))
                return v;
        }

        return null;
    }

    private static void Record(
        string label,
        double ms)
    {
        // Both values are captured under the lock and acted on after it is released.
        RollingStats snap = null;
        System.Nullable<LoadLevel>
            loadChangeToRaise = null;

        lock (Lock)
        {
            RollingStats stat;
            if (!Stats.TryGetValue(
                    label,
                    out stat))
            {
                // One buffer per distinct label, created on the label's first sample and kept
                // until Reset.
                stat = new RollingStats(
                    FlushBatchSize);
                Stats[label] = stat;
            }

            stat.Add(ms);
            // Once the buffer holds FlushBatchSize samples, it is snapshotted and cleared, so each
            // log line summarizes exactly 256 samples.
            if (stat.Count >=
                FlushBatchSize)
                snap = stat
                    .SnapshotAndReset();

            // Smooth + tri-state transitions for paint.
            if (string.Equals(
                    label,
                    BidAskPaintLabel,
                    System.StringComparison
                        .Ordinal))
            {
                // Update EMA from this sample. alpha=0.08
                // gives ~12-sample window; much tighter
                // than the 256-sample flush batch.
                if (!_bidAskPaintEmaSeeded)
                {
                    // The first sample seeds the EMA. Example: a first sample of 40 ms with level
                    // Normal moves straight to Moderate.
                    _bidAskPaintEmaMs = ms;
                    _bidAskPaintEmaSeeded =
                        true;
                }
                else
                {
                    // Example: an EMA of 30 ms followed by a 130 ms sample gives 30*0.92 +
                    // 130*0.08 = 38 ms, which enters Moderate from Normal.
                    _bidAskPaintEmaMs =
                        _bidAskPaintEmaMs *
                        (1.0 -
                         PaintEmaAlpha) +
                        ms *
                        PaintEmaAlpha;
                }

                // Tri-state load detection with hysteresis,
                // recomputed on each sample.
                //
                // Transitions:
                //   Normal   ->  Moderate        when EMA >= 35 ms
                //   Normal   ->  Heavy           when EMA >= 100 ms
                //   Moderate ->  Heavy           when EMA >= 100 ms
                //   Heavy    ->  Moderate        when EMA <  80 ms
                //   Moderate -> Normal           when EMA <  28 ms
                LoadLevel next =
                    _bidAskPaintLoadLevel;

                switch (_bidAskPaintLoadLevel)
                {
                    case LoadLevel.Normal:
                        // Heavy is checked first, so a single jump can skip Moderate entirely.
                        if (_bidAskPaintEmaMs >=
                            PaintHeavyOnMs)
                            next = LoadLevel.Heavy;
                        else if (
                            _bidAskPaintEmaMs >=
                            PaintModerateOnMs)
                            next = LoadLevel.Moderate;
                        break;
                    case LoadLevel.Moderate:
                        if (_bidAskPaintEmaMs >=
                            PaintHeavyOnMs)
                            next = LoadLevel.Heavy;
                        else if (
                            _bidAskPaintEmaMs <
                            PaintModerateOffMs)
                            next = LoadLevel.Normal;
                        break;
                    case LoadLevel.Heavy:
                        // Heavy only steps down to Moderate. Reaching Normal takes a later sample
                        // whose EMA is below 28 ms.
                        if (_bidAskPaintEmaMs <
                            PaintHeavyOffMs)
                            next = LoadLevel.Moderate;
                        break;
                }

                if (next !=
                    _bidAskPaintLoadLevel)
                {
                    _bidAskPaintLoadLevel =
                        next;
                    // Volatile.Write so cross-thread readers
                    // observe the new load level without lock.
                    Volatile.Write(
                        ref
                        _bidAskPaintLoadLevelStorage,
                        (int)next);
                    // Only actual changes are captured, so subscribers never receive repeated
                    // events for the same level.
                    loadChangeToRaise =
                        next;
                }
            }
        }

        // A snapshot is returned only on the sample that filled the batch, so most calls skip the
        // log write.
        if (snap != null)
            // I/O off the lock.
            WriteLine(label, snap);

        // fire the load-
        // level-changed event OUTSIDE the lock.
        // Subscribers are responsible for their
        // own dispatcher / threading model: we just notify.
        if (loadChangeToRaise.HasValue)
        {
            LoadLevel lvl =
                loadChangeToRaise.Value;
            try
            {
                // Raised on the thread that disposed the scope, with a null sender because the
                // class is static.
                BidAskPaintLoadLevelChanged
                    ?.Invoke(
                        null,
                        lvl);
            }
            catch
            {
                // Defensive: a misbehaving subscriber
                // must not break the chart render path.
            }
        }
    }

    private static void WriteLine(
        string label,
        RollingStats snap)
    {
        try
        {
            string flags =
                GetFlagsForLabel(
                    label);
            string suffix =
                flags == null
                    ? string.Empty
                    : $" [{flags}]";
            string line =
                string.Create(
                    CultureInfo.InvariantCulture,
                    $"{System.DateTime.Now:HH:mm:ss.fff} [chart-profile] {label,-32} n={snap.Count,4} p50={snap.P50,7:F2} p95={snap.P95,7:F2} max={snap.Max,7:F2} ms{suffix}{System.Environment.NewLine}");
            File.AppendAllText(
                LogPath.Value, line);
        }
        catch
        {
            // Logging failure must not break
            // rendering. Best-effort.
        }
    }

    /// <summary>
    /// Falls back to the temp directory if the folder cannot be resolved or created; a failure
    /// there surfaces later, when the Lazy value is read inside the logging try block.
    /// </summary>
    private static string
        ResolveLogPath()
    {
        try
        {
            string dir =
                Path.Combine(
                    System.Environment
                        .GetFolderPath(
                            System
                                .Environment
                                .SpecialFolder
                                .LocalApplicationData),
                    "RalvoLio",
                    "Logs");
            Directory.CreateDirectory(
                dir);
            return Path.Combine(
                dir,
                "chart-render-profile.log");
        }
        catch
        {
            return Path.Combine(
                Path.GetTempPath(),
                "tz-chart-render-profile.log");
        }
    }

    private sealed class
        RollingStats
    {
        private readonly double[]
            _buf;

        private int _i;

        private double _max;

        public RollingStats(
            int capacity)
        {
            _buf =
                new double[capacity];
        }

        public int Count => _i;

        public double Max =>
            _max;

        public void Add(double ms)
        {
            // Extra samples beyond capacity are dropped silently. Record flushes at exactly
            // capacity, so this guard does not trigger in that path.
            if (_i >= _buf.Length)
                return;
            _buf[_i++] = ms;
            if (ms > _max) _max = ms;
        }

        // Snapshot + reset by
        // value: copy the live buffer, compute
        // P50/P95 over the sorted copy, then reset
        // this instance.

        public RollingStats
            SnapshotAndReset()
        {
            int n = _i;
            double[] copy = new double[n];
            System.Array.Copy(
                _buf,
                copy,
                n);

            System.Array.Sort(copy);
            // The result is a stats-only instance with capacity 0 that carries the count, max and
            // percentiles.
            RollingStats result = new RollingStats(0)
            {
                _i = n,
                _max = _max,
                P50 =
                    n > 0
                        ? copy[n /
                               2]
                        : 0,
                P95 =
                    n > 0
                        ? copy[
                            System.Math.Min(
                                n - 1,
                                (int)(n *
                                      0.95))]
                        : 0
            };
            _i = 0;
            // Max restarts at 0, which assumes durations are never negative.
            _max = 0;
            return result;
        }

        public double P50
        {
            get;
            private init;
        }

        public double P95
        {
            get;
            private init;
        }
    }

    private sealed class
        EnabledScope : IDisposable
    {
        private readonly string
            _label;

        private readonly long
            _startTicks;

        private int _disposed;

        public EnabledScope(
            string label,
            long startTicks)
        {
            _label = label;
            _startTicks =
                startTicks;
        }

        public void Dispose()
        {
            // Disposing a second time is ignored, so a scope records at most one sample.
            if (Interlocked.Exchange(
                    ref _disposed,
                    1) != 0)
                return;
            // Converts Stopwatch ticks to milliseconds using the timer's own frequency.
            double ms =
                (Stopwatch
                     .GetTimestamp() -
                 _startTicks) *
                1000.0 /
                Stopwatch.Frequency;
            Record(_label, ms);
        }
    }

    private sealed class
        DisabledScope : IDisposable
    {
        public static readonly
            DisabledScope Instance =
            new DisabledScope();

        public void Dispose()
        {
        }

        public DisabledScope()
        {
        }
    }
}
