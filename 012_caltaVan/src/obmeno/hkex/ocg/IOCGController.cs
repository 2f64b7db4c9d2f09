/*
 * Declares the controller contract for exchange order gateways, plus a serializable option class
 * with no members that startOCG receives. Calls that start, stop or query a gateway, or send
 * trades and cancels through one, take its a_ocg_id string. Market status and mass cancel are
 * addressed by market and owning broker instead.
 */
namespace obmeno.hkex.ocg
{
    /// <summary>The exchange order gateway controller: gateways, market state, trade reports and on-behalf cancels.</summary>
    public interface IOCGController
    {
        void startOCG(string a_ocg_id, OCGStartupOption a_option);

        void stopOCG(string a_ocg_id);

        System.Data.DataTable findOCGInfo(string a_ocg_id);

        /// <summary>
        /// Status and substatus are unsigned ints.
        /// </summary>
        void setMarketStatus(string a_market, uint a_market_status, uint a_substatus);

        void cancelTrade(string a_ocg_id, string a_trade_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs);

        void sendTradeCapture(string ocg_trade_report_id, string a_ocg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_trade_type, string a_buy_client_acc_id, string a_sell_client_acc_id, string a_buy_rri_bcan, string a_sell_rri_bcan);

        /// <summary>
        /// Unlike sendTradeCapture, carries only the buy side's account and a_buy_rri_bcan, plus
        /// the exchange trade id.
        /// </summary>
        void sendTradeCaptureBuyBCAN(string capture_id, string a_ocg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_hkex_trade_id, string a_buy_client_acc_id, string a_buy_rri_bcan);

        /// <summary>
        /// Takes the whole DSOrders set for the order rather than an order id.
        /// </summary>
        void onBehaOfCancelSingleOrder(string a_ocg_id, obmeno.order.DSOrders a_order);

        void semiAutomaticTrade(string a_trade_counter_broker, string a_order_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, bool a_price_check);

        void onBehalfOfMassCancel(string a_owning_broker, string a_bs, string a_product_code, string a_market);

        /// <summary>
        /// Takes the thread count as a plain int.
        /// </summary>
        void setNotificationHandlerThreadSize(int a_size);
    }

    /// <summary>How a gateway is started; handed through to the controller as it is.</summary>
    [System.Serializable]
    public class OCGStartupOption
    {
    }
}
