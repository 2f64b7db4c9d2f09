namespace RalvoLio.DataClient.Diagnostics;

/// <summary>
/// Collects the process's meter instruments and runtime counters and hands out their current
/// readings.
/// </summary>
public interface IMeterCounterCollector
{
    /// <summary>Starts listening; disposing the result stops it.</summary>
    IDisposable StartCollecting();

    /// <summary>The readings of every known counter, or null while nothing is being collected.</summary>
    IReadOnlyList<CounterSnapshot> TryGetSnapshots();
}
