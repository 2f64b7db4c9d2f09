/*
 * Classifies portfolio orders by status. An order is cancelable unless it is filled or canceled.
 * An order is open only if it also is not rejected and has a nonzero leaves quantity. A null order
 * is neither.
 */
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Portfolio;

public static class PortfolioOrderExtensions
{
    public static bool IsCancelable(this Interfaces.IPortfolioOrder order)
    {
        return order is not null && order.OrderStatus
            is not FixOrderStatus.Filled
            and not FixOrderStatus.Canceled;
    }

    public static bool IsOpenOrder(this Interfaces.IPortfolioOrder order)
    {
        return order is not null && order.LeavesQuantity != 0 &&
             (order.OrderStatus != FixOrderStatus.Filled &&
              order.OrderStatus != FixOrderStatus.Canceled &&
              order.OrderStatus != FixOrderStatus.Rejected);
    }
}
