namespace obmeno.interfaces
{
    /// <summary>The order receiver controller: order recovery, market data and day-end notices to the receivers.</summary>
    public interface IOrderReceiverController
    {
        void sendOrderRecovery(string a_receiver_id, System.DateTime a_time);

        void sendMarketData();

        void sendDayEndOrderCancelCompleted(string a_exchange, System.DateTime a_cancel_time);

        void sendSystemRefreshNotification(System.DateTime a_time);

        void removeAndNotifyOldLoginSession(string a_site, string a_policy, string a_user);
    }
}
