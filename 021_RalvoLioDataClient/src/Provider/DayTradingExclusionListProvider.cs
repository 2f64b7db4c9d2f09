namespace RalvoLio.DataClient.Provider;

/// <summary>
/// The program's day-trading exclusion list provider: the ticket, the option chain and the level 1
/// header are handed it; they ask it for nothing yet.
/// </summary>
public class DayTradingExclusionListProvider : IDayTradingExclusionListProvider
{
}
