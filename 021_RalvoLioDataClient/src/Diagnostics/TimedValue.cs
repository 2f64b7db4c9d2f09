namespace RalvoLio.DataClient.Diagnostics;

/// <summary>One value of a counter with the UTC time it was read.</summary>
public readonly record struct TimedValue(DateTime TimestampUtc, double Value);
