/*
 * Defines the request and response records for commission estimates, and builds a request from an
 * order placement by casting its instrument, quantity, limit price and route to plain values.
 */
using BaseUtils.Markets;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Orders;

public record CommissionEstimatorRequest(
    string AccountName,
    SecurityType SecurityType,
    FixSide Side,
    string Instrument,
    int Quantity,
    decimal Price,
    FixOrderType OrderType,
    FixTimeInForce TimeInForce,
    string Route,
    MultiLegId? MlegID = null
)
{
    /// <summary>
    /// The multi-leg ID is passed only when it differs from MultiLegId.Empty; otherwise it becomes
    /// null, so the estimator leaves it out of the query.
    /// </summary>
    public static CommissionEstimatorRequest FromOrder(OrderPlacementRequest order, string accountName)
    {
        return new CommissionEstimatorRequest(
            accountName,
            order.SecurityType,
            order.Side,
            (string)order.Instrument,
            (int)order.Quantity.Quantity,
            (decimal)order.LimitPrice,
            order.OrderType,
            order.TimeInForce,
            (string)order.Route,
            order.MLegId != MultiLegId.Empty ? order.MLegId : (MultiLegId?)null);
    }
}

public record CommissionEstimatorResponse(decimal Commission, decimal Fees, string TransactionCostAnalysisUrl)
{
    /// <summary>
    /// Zero commission and fees with an empty URL; the estimator returns it when its attempts fail
    /// or an exception is caught.
    /// </summary>
    public static readonly CommissionEstimatorResponse Default = new(0, 0, string.Empty);
}
