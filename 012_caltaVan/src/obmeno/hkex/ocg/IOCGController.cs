namespace obmeno.hkex.ocg
{
    /// <summary>The exchange order gateway controller: trade reports sent to the exchange.</summary>
    public interface IOCGController
    {
        void sendTradeCapture(string ocg_trade_report_id, string a_ocg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_trade_type, string a_buy_client_acc_id, string a_sell_client_acc_id, string a_buy_rri_bcan, string a_sell_rri_bcan);
    }
}
