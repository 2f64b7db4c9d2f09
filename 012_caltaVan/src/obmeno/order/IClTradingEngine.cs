namespace obmeno.order
{
    /// <summary>
    /// The client order engine: placing, changing and cancelling client orders, reading one, and
    /// the dealer's acknowledge/accept/reject, broadcast and algo-trading flags.
    /// </summary>
    public interface IClTradingEngine
    {
        ClOrderReturnInfo placeClOrder(ClOrderInputInfo a_input);

        ClOrderReturnInfo updateClOrder(ClOrderUpdateInfo a_info);

        ClOrderReturnInfo cancelClOrder(ClOrderCancelInfo a_info);

        ClOrderReturnInfo cancelSentClOrder(ClOrderCancelInfo a_info);

        System.Data.DataTable getClOrderById(string a_cacc_order_id);

        void acknowledgeClOrder(string a_cacc_order_id);

        void acceptClOrderCR(string a_cacc_order_id);

        void acceptClOrder(string a_cacc_order_id);

        void rejectClOrderCR(string a_cacc_order_id);

        void requestBroadcast(string a_cacc_order_id);

        void setAlgoTrading(string a_cacc_order_id, string a_prog_trade);
    }
}
