using RalvoLio.Models.Accounts;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Types
{
    /// <summary>
    /// An order's error as the order error stream carries it: the order's user order id and the
    /// text the server sent with the error.
    /// </summary>
    public sealed record OrderErrorNotification(string? UserOrderId, string? ErrorMessage) : IOrderErrorNotification;

    public static class OrderErrorNotificationExtensions
    {
        public static IOrderErrorNotification AsErrorNotification(this IOrderDetails1 order)
            => new OrderErrorNotification(order.UserOrdId, order.Text);

        public static IOrderErrorNotification AsErrorNotification(this ExecutionReportDto report)
            => new OrderErrorNotification(report.UserOrderId, report.Text);
    }
}
