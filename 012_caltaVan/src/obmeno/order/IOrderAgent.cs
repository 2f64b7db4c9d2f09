namespace obmeno.order
{
    /// <summary>The order agent: told of each order action, and asked to send market data.</summary>
    public interface IOrderAgent
    {
        void notifyOrderAction(obmeno.order.OrderAction a_action, obmeno.order.DSOrders a_order);

        void sendMarketData();
    }
}
