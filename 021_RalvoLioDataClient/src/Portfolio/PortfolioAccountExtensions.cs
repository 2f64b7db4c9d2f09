using System;
using System.Linq;
using System.Threading.Tasks;
using RalvoLio.DataClient.Portfolio.Interfaces;
using RalvoLio.FixAPI.Enums;

namespace RalvoLio.DataClient.Portfolio;

public static class PortfolioAccountExtensions
{
    /// <summary>
    /// How long a window waits for a sent cancel to show in the portfolio.
    /// </summary>
    private static readonly TimeSpan OrderCancellationTimeout = TimeSpan.FromMilliseconds(10000);

    private static readonly TimeSpan OrderCancellationPollInterval = TimeSpan.FromMilliseconds(100);

    /// <summary>
    /// An account can be traded on only when it is there and names an account number.
    /// </summary>
    public static bool IsValid(this IPortfolioAccount? account)
    {
        return account is not null && !string.IsNullOrEmpty(account.Account);
    }

    /// <summary>
    /// Waits until the account's orders show the order with this user order id as canceled.
    /// The orders are polled every 100 ms; false when the timeout (10 s unless given) passes
    /// first.
    /// </summary>
    public static async Task<bool> AwaitOrderCancellation(this IPortfolioAccount account, string userOrderId, TimeSpan? timeout = null)
    {
        var deadline = DateTime.UtcNow + (timeout ?? OrderCancellationTimeout);
        while (true)
        {
            if (IsCanceled(account, userOrderId))
            {
                return true;
            }

            if (DateTime.UtcNow >= deadline)
            {
                return false;
            }

            await Task.Delay(OrderCancellationPollInterval).ConfigureAwait(false);
        }
    }

    private static bool IsCanceled(IPortfolioAccount account, string userOrderId)
    {
        return account.AllOrders.Items.Any(order =>
            string.Equals(order.UserOrderId, userOrderId, StringComparison.Ordinal) &&
            order.OrderStatus == FixOrderStatus.Canceled);
    }
}
