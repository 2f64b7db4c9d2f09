/*
 * Reference-counts collection sessions: the first StartCollecting builds a MeterListener, each
 * returned handle releases one count, and the last release or Dispose stops the listener and
 * clears the aggregates. Measurement callbacks funnel into RecordValue, which keys each value by
 * meter, instrument and sorted tags and folds it into an Aggregate under one lock. TryGetSnapshots
 * polls observable instruments, copies every aggregate under the same lock and appends the runtime
 * counter snapshots.
 */
using System.Diagnostics.Metrics;

namespace RalvoLio.DataClient.Diagnostics;

/// <summary>
/// Listens to every meter instrument of the process while collecting, keeps one aggregate per
/// instrument and tag set (counters: running total; up-down counters: running level; gauges: last
/// value; histograms: count, sum, min and max), and adds the runtime's event counters to each sweep.
/// </summary>
public sealed class MeterCounterCollector : IMeterCounterCollector, IDisposable
{
    private readonly RuntimeCountersListener _runtimeCounters;
    private readonly object _lock = new();
    /// <summary>
    /// Key is the meter and instrument key from RuntimeCountersListener.MakeKey, plus "|" and the
    /// sorted tags when there are any; guarded by _lock, like everything the callbacks touch.
    /// </summary>
    private readonly Dictionary<string, Aggregate> _aggregates = new(StringComparer.Ordinal);
    private MeterListener _listener;
    /// <summary>
    /// Number of live Collecting handles; the listener exists only while this is above zero.
    /// </summary>
    private int _collectors;

    public MeterCounterCollector(RuntimeCountersListener runtimeCounters)
    {
        _runtimeCounters = runtimeCounters;
    }

    public IDisposable StartCollecting()
    {
        lock (_lock)
        {
            if (_collectors++ == 0)
                _listener = CreateListener();
        }
        // Each call gets its own handle, so two callers need two disposals before collection
        // stops.
        return new Collecting(this);
    }

    public IReadOnlyList<CounterSnapshot> TryGetSnapshots()
    {
        MeterListener listener;
        lock (_lock) listener = _listener;
        if (listener == null) return null;

        // Observable instruments report only when asked.
        listener.RecordObservableInstruments();

        List<CounterSnapshot> snapshots;
        // Aggregates are copied into snapshots under the lock, so their values cannot change
        // mid-copy while callbacks keep arriving.
        lock (_lock) snapshots = _aggregates.Values.Select(aggregate => aggregate.ToSnapshot()).ToList();
        snapshots.AddRange(_runtimeCounters?.GetSnapshots() ?? []);
        return snapshots;
    }

    public void Dispose()
    {
        lock (_lock)
        {
            // Forces the count to zero whatever handles remain, so their later disposal finds zero
            // in Stop and does nothing.
            _collectors = 0;
            StopListener();
        }
    }

    private void Stop()
    {
        lock (_lock)
        {
            if (_collectors > 0 && --_collectors == 0)
                StopListener();
        }
    }

    private void StopListener()
    {
        _listener?.Dispose();
        _listener = null;
        _aggregates.Clear();
    }

    private MeterListener CreateListener()
    {
        // InstrumentPublished enables every instrument in the process, whichever meter publishes
        // it.
        var listener = new MeterListener
        {
            InstrumentPublished = (instrument, meterListener) => meterListener.EnableMeasurementEvents(instrument)
        };
        listener.SetMeasurementEventCallback<byte>((i, m, t, _) => Record(listener, i, m, t));
        listener.SetMeasurementEventCallback<short>((i, m, t, _) => Record(listener, i, m, t));
        listener.SetMeasurementEventCallback<int>((i, m, t, _) => Record(listener, i, m, t));
        listener.SetMeasurementEventCallback<long>((i, m, t, _) => Record(listener, i, m, t));
        listener.SetMeasurementEventCallback<float>((i, m, t, _) => Record(listener, i, m, t));
        listener.SetMeasurementEventCallback<double>((i, m, t, _) => Record(listener, i, m, t));
        // Decimal is converted with an explicit cast rather than through Record; every measurement
        // type ends in RecordValue as a double.
        listener.SetMeasurementEventCallback<decimal>((i, m, t, _) => RecordValue(listener, i, (double)m, t));
        listener.Start();
        return listener;
    }

    private void Record<T>(MeterListener listener, Instrument instrument, T measurement, ReadOnlySpan<KeyValuePair<string, object>> tags)
        where T : struct, IConvertible =>
        RecordValue(listener, instrument, measurement.ToDouble(null), tags);

    private void RecordValue(MeterListener listener, Instrument instrument, double value, ReadOnlySpan<KeyValuePair<string, object>> tags)
    {
        var tagText = FormatTags(tags);
        // Example: meter M and instrument N with tags host=a and env=b give MakeKey(M, N) +
        // "|env=b,host=a"; without tags the key is MakeKey alone.
        var key = tagText.Length > 0
            ? $"{RuntimeCountersListener.MakeKey(instrument.Meter.Name, instrument.Name)}|{tagText}"
            : RuntimeCountersListener.MakeKey(instrument.Meter.Name, instrument.Name);

        lock (_lock)
        {
            // A measurement of a listener already stopped is dropped.
            if (!ReferenceEquals(listener, _listener)) return;
            if (!_aggregates.TryGetValue(key, out var aggregate))
                _aggregates[key] = aggregate = new Aggregate(key, instrument, tagText);
            aggregate.Add(value);
        }
    }

    private static string FormatTags(ReadOnlySpan<KeyValuePair<string, object>> tags)
    {
        if (tags.Length == 0) return string.Empty;
        var pairs = new List<string>(tags.Length);
        foreach (var tag in tags) pairs.Add($"{tag.Key}={tag.Value}");
        // Ordinal sorting makes the text independent of the order in which tags were passed, so
        // the same tag set always maps to one key.
        pairs.Sort(StringComparer.Ordinal);
        return string.Join(",", pairs);
    }

    /// <summary>The type name of an instrument without its generic suffix, e.g. "Counter".</summary>
    private static string KindOf(Instrument instrument)
    {
        var name = instrument.GetType().Name;
        var tick = name.IndexOf('`');
        // Cuts the generic arity suffix, so Histogram`1 becomes "Histogram"; a name without a
        // backtick is returned whole.
        return tick < 0 ? name : name[..tick];
    }

    private sealed class Aggregate(string key, Instrument instrument, string tags)
    {
        private readonly string _kind = KindOf(instrument);
        private double _value;
        private long _count;
        private double _sum;
        /// <summary>
        /// NaN marks that no value has arrived yet; the first value sets both bounds, and
        /// ToSnapshot reports 0 while a bound is still NaN.
        /// </summary>
        private double _min = double.NaN;
        private double _max = double.NaN;

        private bool IsHistogram => _kind is "Histogram";

        // Observable counters report their total so far, the others each increment.
        private bool IsCumulative => _kind is "Counter" or "ObservableCounter";

        public void Add(double value)
        {
            // Counter and UpDownCounter add each increment, Histogram keeps statistics and reports
            // the mean as its value, and every other kind, observable ones included, keeps the
            // last value. Example histogram: 2 then 6 gives count 2, sum 8, min 2, max 6 and value
            // 4.
            switch (_kind)
            {
                case "Counter":
                case "UpDownCounter":
                    _value += value;
                    break;
                case "Histogram":
                    _count++;
                    _sum += value;
                    _min = double.IsNaN(_min) ? value : Math.Min(_min, value);
                    _max = double.IsNaN(_max) ? value : Math.Max(_max, value);
                    _value = _sum / _count;
                    break;
                default:
                    _value = value;
                    break;
            }
        }

        public CounterSnapshot ToSnapshot() => new()
        {
            Key = key,
            Source = instrument.Meter.Name,
            InstrumentName = instrument.Name,
            Tags = tags,
            InstrumentType = _kind,
            Unit = instrument.Unit ?? string.Empty,
            Description = instrument.Description ?? string.Empty,
            Value = _value,
            Count = _count,
            Sum = _sum,
            Min = double.IsNaN(_min) ? 0 : _min,
            Max = double.IsNaN(_max) ? 0 : _max,
            IsHistogram = IsHistogram,
            IsCumulative = IsCumulative,
        };
    }

    private sealed class Collecting(MeterCounterCollector owner) : IDisposable
    {
        private int _disposed;

        public void Dispose()
        {
            // Interlocked.Exchange lets only the first Dispose of a handle release its count, even
            // if it is called twice or from two threads.
            if (Interlocked.Exchange(ref _disposed, 1) == 0) owner.Stop();
        }
    }
}
