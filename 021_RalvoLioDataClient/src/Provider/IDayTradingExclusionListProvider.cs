namespace RalvoLio.DataClient.Provider;

/// <summary>
/// Gives the symbols excluded from day trading, for the day-trade-only indicator of the ticket,
/// the option chain and the level 1 header. Its callers only hand it on so far, so it declares no
/// members yet.
/// </summary>
public interface IDayTradingExclusionListProvider
{
}
