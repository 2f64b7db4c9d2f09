/*
 * Checks which orders each order-process queue filter hands out: the cancel-replace filter only to
 * the dealer named in the order row, the plain filter every message.
 */
using obmeno.order;
using obmeno.queue;

namespace DalmeTix.Tests.Obmeno;

public class OrderQueueTests
{
    private static DSOrders order(string a_dealer)
    {
        var ds = new DSOrders();
        var row = ds.orders.NewordersRow();
        row.order_id = "O1";
        // A null dealer leaves the column unset, which the cancel-replace filter refuses.
        if (a_dealer != null) row.dealer_user = a_dealer;
        ds.orders.AddordersRow(row);
        return ds;
    }

    [Fact]
    public void CancelReplaceQueueHandsOrdersOnlyToTheirDealer()
    {
        var filter = new OrderProcessCRFilter("alice");
        Assert.True(filter.isMessageDistributed("S1", order("alice")));
        Assert.False(filter.isMessageDistributed("S1", order("bob")));
        Assert.False(filter.isMessageDistributed("S1", order(null)));
        Assert.False(filter.isMessageDistributed("S1", "not an order"));
        Assert.True(new OrderProcessFilter("alice").isMessageDistributed("S1", "anything"));
    }
}
