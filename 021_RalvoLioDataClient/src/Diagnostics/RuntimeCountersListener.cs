using System.Diagnostics.Tracing;

namespace RalvoLio.DataClient.Diagnostics;

/// <summary>
/// Listens to the runtime's event counters (the System.Runtime event source: CPU, working set, GC
/// heap, allocation rate, thread pool, ...) once a second, keeps the latest reading of each and
/// its history for <see cref="HistoryRetention"/>.
/// </summary>
public sealed class RuntimeCountersListener : EventListener, IRuntimeCountersListener
{
    public const string RuntimeSourceName = "System.Runtime";

    /// <summary>How long readings are kept for <see cref="GetHistory"/>.</summary>
    public static readonly TimeSpan HistoryRetention = TimeSpan.FromMinutes(30);

    private const string IntervalSeconds = "1";

    private readonly object _lock = new();
    private readonly Dictionary<string, CounterSnapshot> _latest = new(StringComparer.Ordinal);
    private readonly Dictionary<string, Queue<TimedValue>> _history = new(StringComparer.Ordinal);

    // Sources announced by the base constructor, before this class's fields were set.
    private List<EventSource> _pendingSources;
    private bool _constructed;

    public RuntimeCountersListener()
    {
        _constructed = true;
        if (_pendingSources == null) return;
        foreach (var source in _pendingSources)
            EnableCounters(source);
        _pendingSources = null;
    }

    /// <summary>The key of a counter of a source, as the snapshots carry it.</summary>
    public static string MakeKey(string source, string name) => $"{source}|{name}";

    public IReadOnlyList<TimedValue> GetHistory(string counterKey, TimeSpan period)
    {
        var cutoff = DateTime.UtcNow - period;
        lock (_lock)
        {
            return _history.TryGetValue(counterKey, out var values)
                ? values.Where(value => value.TimestampUtc >= cutoff).ToList()
                : [];
        }
    }

    /// <summary>The latest reading of every counter seen so far.</summary>
    public IReadOnlyList<CounterSnapshot> GetSnapshots()
    {
        lock (_lock) return _latest.Values.ToList();
    }

    protected override void OnEventSourceCreated(EventSource eventSource)
    {
        if (eventSource.Name != RuntimeSourceName) return;
        if (!_constructed)
        {
            (_pendingSources ??= []).Add(eventSource);
            return;
        }
        EnableCounters(eventSource);
    }

    private void EnableCounters(EventSource eventSource) =>
        EnableEvents(eventSource, EventLevel.Verbose, EventKeywords.All,
            new Dictionary<string, string> { ["EventCounterIntervalSec"] = IntervalSeconds });

    protected override void OnEventWritten(EventWrittenEventArgs eventData)
    {
        if (eventData.EventName != "EventCounters" || eventData.Payload is not { Count: > 0 }) return;
        if (eventData.Payload[0] is not IDictionary<string, object> payload) return;
        Record(eventData.EventSource.Name, payload, DateTime.UtcNow);
    }

    /// <summary>
    /// Stores one event counter payload: "Sum" counters give their increment over the interval
    /// (a rate), the others their mean.
    /// </summary>
    internal void Record(string source, IDictionary<string, object> payload, DateTime utcNow)
    {
        var name = payload.TryGetValue("Name", out var n) ? n?.ToString() : null;
        if (string.IsNullOrEmpty(name)) return;

        var isSum = payload.TryGetValue("CounterType", out var type) && "Sum".Equals(type?.ToString());
        var value = Convert.ToDouble(payload.TryGetValue(isSum ? "Increment" : "Mean", out var v) ? v : 0d);
        var key = MakeKey(source, name);
        var snapshot = new CounterSnapshot
        {
            Key = key,
            Source = source,
            InstrumentName = name,
            InstrumentType = isSum ? "IncrementingEventCounter" : "EventCounter",
            Unit = payload.TryGetValue("DisplayUnits", out var unit) ? unit?.ToString() ?? string.Empty : string.Empty,
            Description = payload.TryGetValue("DisplayName", out var display) ? display?.ToString() ?? string.Empty : string.Empty,
            Value = value,
            IsRate = isSum,
        };

        lock (_lock)
        {
            _latest[key] = snapshot;
            if (!_history.TryGetValue(key, out var values))
                _history[key] = values = new Queue<TimedValue>();
            values.Enqueue(new TimedValue(utcNow, value));
            var cutoff = utcNow - HistoryRetention;
            while (values.Count > 0 && values.Peek().TimestampUtc < cutoff)
                values.Dequeue();
        }
    }
}
