namespace caltaVan.UI.MicrostructureFeed.Flow;

/// <summary>One sample of the reconstructed love/hate flow timeseries.</summary>
/// <param name="Time">Sample timestamp (UTC).</param>
/// <param name="Value">Signed flow reading. <c>+100</c> = maximum buying/love pressure,
/// <c>-100</c> = maximum selling/hate pressure, <c>0</c> = balanced or absorbed.</param>
/// <param name="Confidence">0..1, how much data backed this sample (buffer fill, recency).</param>
public readonly record struct FlowPoint(DateTime Time, double Value, double Confidence);
