namespace RalvoLio.DataClient.Diagnostics;

/// <summary>The runtime's event counters (System.Runtime) with their recent history.</summary>
public interface IRuntimeCountersListener
{
    /// <summary>The values of a counter read within <paramref name="period"/> of now, oldest first.</summary>
    IReadOnlyList<TimedValue> GetHistory(string counterKey, TimeSpan period);
}
