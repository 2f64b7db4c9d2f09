namespace caltaVan.UI.ConnectionInfo;

using System;

/// <summary>
/// What the broker hands its subscribers on each publish: the mapped status and the connection's
/// figures as the popup shows them.
/// </summary>
public sealed record ConnectionInfoMetricsSnapshot(
    ConnectionInfoStatus Status,
    string StatusText,
    double SpeedKbps,
    double RxTxTimeSeconds,
    long MsgsIn,
    long MsgsOut,
    double TotalMegabytes,
    string ServerHostName,
    TimeSpan EstimatedDelay,
    bool Connected,
    int Level1Subs,
    int Level2Subs);

/// <summary>
/// One kept sample of the charted figures, stamped in UTC.
/// </summary>
public sealed record ConnectionInfoMetricsSample(
    DateTime TimestampUtc,
    double SpeedKbps,
    double RxTxTimeSeconds);
