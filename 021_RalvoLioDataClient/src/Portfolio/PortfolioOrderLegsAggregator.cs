/*
 * Accumulates quote prices from the legs of a multi-leg order into running totals and returns them
 * as one aggregate leg. Callers reset with Initialize, pass each leg through AggregateField once
 * for each field, then read GetAggregate. Ask and bid totals are weighted by quantity. In the
 * default mode, a short leg is priced on the opposite side of its quote. In near/far mode, the
 * same side is weighted by the signed quantity.
 */
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.DataClient.Subscriptions;

namespace RalvoLio.DataClient.Portfolio;

public class PortfolioOrderLegsAggregator : IPortfolioOrderLegsAggregator
{
    private AggregatePortfolioOrderLeg _aggregatePortfolioOrderLeg;

    private decimal _totalAsk;
    private decimal _totalMid;
    private decimal _totalBid;
    private decimal _totalLastPrice;
    private decimal _totalQuantity;

    /// <summary>
    /// Chooses between near/far weighting and the default opposite-side pricing for ask and bid.
    /// </summary>
    public bool _useNearFar { get; set; }

    public PortfolioOrderLegsAggregator(bool UseNearFar = false)
    {
        _useNearFar = UseNearFar;
        Initialize();
    }

    public void Initialize()
    {
        _totalQuantity = decimal.Zero;
        _totalAsk = decimal.Zero;
        _totalMid = decimal.Zero;
        _totalBid = decimal.Zero;
        _totalLastPrice = decimal.Zero;
    }

    public void AggregateField(AggregateFieldEnum aggregateField, IAggregatedLeg leg)
    {
        switch (aggregateField)
        {
            case AggregateFieldEnum.Ask:
                AggregateAsk(leg.Qty, leg.Ask, leg.Bid);
                break;

            case AggregateFieldEnum.Mid:
                AggregateMid(leg.Qty, leg.Mid);
                break;

            case AggregateFieldEnum.Bid:
                AggregateBid(leg.Qty, leg.Ask, leg.Bid);
                break;

            case AggregateFieldEnum.LastPrice:
                // A missing last price counts as 0, which leaves the total unchanged.
                AggregateLastPrice(leg.Qty, leg.Last ?? 0);
                break;

            case AggregateFieldEnum.Quantity:
                if (leg.Qty < _totalQuantity)
                {
                    _totalQuantity = leg.Qty;
                }
                break;

            default:
                break;
        }
    }

    private void AggregateAsk(decimal quantity, decimal ask, decimal bid)
    {
        if (_useNearFar)
        {
            // Signed quantity: a short leg lowers the total at its own ask, for example -1 at 0.90
            // subtracts 0.90.
            _totalAsk += ask * quantity;
        }
        else
        {
            // For example, buying 2 at ask 1.50 adds 3.00 and selling 1 at bid 1.20 subtracts
            // 1.20, for a net ask of 1.80.
            if (quantity >= decimal.Zero)
            {
                _totalAsk += (ask * Math.Abs(quantity));
            }
            else
            {
                _totalAsk -= (bid * Math.Abs(quantity));
            }
        }
    }

    private void AggregateMid(decimal quantity, decimal mid)
    {
        // Mid is weighted by signed quantity in both modes.
        _totalMid += (mid * quantity);
    }

    private void AggregateBid(decimal quantity, decimal ask, decimal bid)
    {
        if (_useNearFar)
        {
            _totalBid += (bid * quantity);
        }
        else
        {
            if (quantity >= decimal.Zero)
            {
                _totalBid += bid * Math.Abs(quantity);
            }
            else
            {
                // A short leg is subtracted at the ask, for example quantity -1 with ask 0.90
                // removes 0.90 from the bid total.
                _totalBid -= ask * Math.Abs(quantity);
            }
        }
    }

    private void AggregateLastPrice(decimal quantity, decimal lastPrice)
    {
        // Quantity only sets the sign: a non-negative leg adds its last price unweighted and a
        // negative leg subtracts it.
        if (quantity == Math.Abs(quantity))
        {
            _totalLastPrice += lastPrice;
        }
        else
        {
            _totalLastPrice -= lastPrice;
        }
    }

    public Interfaces.IPortfolioOrderLeg GetAggregate()
    {
        // Builds a new leg from the current totals on every call, with the mid total exposed as
        // PriceAvg. The totals are not reset, so call Initialize before aggregating another order.
        _aggregatePortfolioOrderLeg = new AggregatePortfolioOrderLeg()
        {
            Ask = _totalAsk,
            PriceAvg = _totalMid,
            Bid = _totalBid,
            LastPrice = _totalLastPrice
        };

        return _aggregatePortfolioOrderLeg;
    }
}
