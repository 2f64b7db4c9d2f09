using RalvoLio.DataClient.Subscriptions;
using RalvoLio.Models.Accounts;

namespace RalvoLio.DataClient.Portfolio;

/// <summary>
/// The legs of a multi-leg order summed into one leg: it starts as an empty order, and the
/// aggregator sets its ask, bid, mid (as PriceAvg) and last price totals.
/// </summary>
public class AggregatePortfolioOrderLeg : PortfolioOrderLeg
{
    public AggregatePortfolioOrderLeg()
        : base(new Order())
    {
    }
}
