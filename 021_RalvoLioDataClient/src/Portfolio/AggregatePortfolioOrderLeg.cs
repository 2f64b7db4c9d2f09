using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.Portfolio;

/// <summary>
/// The legs of a multi-leg order summed into one leg: the aggregator sets its ask, bid, mid (as
/// PriceAvg) and last price totals.
/// </summary>
public class AggregatePortfolioOrderLeg : PortfolioOrderLeg
{
}
