using System.Collections.Concurrent;
using System.Diagnostics;

namespace caltaVan.UIFramework;

/// <summary>What set off a UI update.</summary>
public enum UiUpdateTrigger
{
    Rx,
    Timer,
}

/// <summary>Times the UI updates of the windows.</summary>
public interface IAppHealthMetrics
{
    /// <summary>Starts timing one update; disposing the scope ends it.</summary>
    IDisposable MeasureUiUpdate(string component, UiUpdateTrigger trigger, string? symbol = null);
}

/// <summary>
/// Counts the UI updates per component and trigger with their total and longest time, and traces
/// every update that holds the UI thread longer than <see cref="SlowUpdateThreshold"/>.
/// </summary>
public sealed class AppHealthMetrics : IAppHealthMetrics
{
    public static readonly TimeSpan SlowUpdateThreshold = TimeSpan.FromMilliseconds(100);

    private readonly ConcurrentDictionary<(string Component, UiUpdateTrigger Trigger), Totals> _totals = new();

    public IDisposable MeasureUiUpdate(string component, UiUpdateTrigger trigger, string? symbol = null) =>
        new Scope(this, component ?? string.Empty, trigger, symbol, Stopwatch.GetTimestamp());

    private void Record(string component, UiUpdateTrigger trigger, string? symbol, TimeSpan elapsed)
    {
        var totals = _totals.GetOrAdd((component, trigger), _ => new Totals());
        lock (totals)
        {
            totals.Count++;
            totals.Total += elapsed;
            if (elapsed > totals.Longest) totals.Longest = elapsed;
        }

        if (elapsed > SlowUpdateThreshold)
        {
            Trace.WriteLine($"Slow UI update: {component} ({trigger}{(string.IsNullOrEmpty(symbol) ? string.Empty : ", " + symbol)}) took {elapsed.TotalMilliseconds:F0} ms");
        }
    }

    private sealed class Totals
    {
        public long Count;
        public TimeSpan Total;
        public TimeSpan Longest;
    }

    private sealed class Scope : IDisposable
    {
        private readonly AppHealthMetrics _owner;
        private readonly string _component;
        private readonly UiUpdateTrigger _trigger;
        private readonly string? _symbol;
        private readonly long _started;
        private int _disposed;

        public Scope(AppHealthMetrics owner, string component, UiUpdateTrigger trigger, string? symbol, long started)
        {
            _owner = owner;
            _component = component;
            _trigger = trigger;
            _symbol = symbol;
            _started = started;
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref _disposed, 1) != 0) return;
            _owner.Record(_component, _trigger, _symbol, Stopwatch.GetElapsedTime(_started));
        }
    }
}
