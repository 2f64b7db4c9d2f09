namespace RalvoLio.DataClient.Subscriptions;

/// <summary>
/// What every subscription manager shares: the server time last reported by the quote feed, in
/// UTC, or DateTime.MinValue while none is known.
/// </summary>
public abstract class BaseSubscriptionManager
{
    public static DateTime ServerTime { get; protected set; } = DateTime.MinValue;
}
