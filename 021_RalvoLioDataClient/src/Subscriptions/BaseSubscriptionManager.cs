namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// What every subscription manager shares: the server time last reported by the quote feed, in
/// Eastern (market) time, or DateTime.MinValue while none is known.
/// </summary>
public abstract class BaseSubscriptionManager
{
    public static DateTime ServerTime { get; protected set; } = DateTime.MinValue;

    private static long _orderIdSeed;

    /// <summary>The next number of the running count that keeps new order ids unique.</summary>
    protected static long OrderIdSeed => Interlocked.Increment(ref _orderIdSeed);
}
