/*
 * Declares what callers can ask of the derivatives gateway controller, with no implementation
 * here. Calls tied to one gateway name it by its ID, while the main market status, mass cancels,
 * semi-automatic trades and the notification thread size take no gateway ID.
 */
namespace obmeno.hkex.cccg
{
    /// <summary>The derivatives gateway controller: gateways, market state, trade reports and on-behalf cancels.</summary>
    public interface ICCCGController
    {
        void startCCCG(string a_cccg_id, obmeno.hkex.cccg.CCCGStartupOption a_option);

        void stopCCCG(string a_cccg_id);

        System.Data.DataTable findCCCGInfo(string a_cccg_id);

        void setMainMarketStatus(string a_main_status);

        /// <summary>
        /// The trade to cancel is named by its ID, along with its product, quantity, price and
        /// side.
        /// </summary>
        void cancelTrade(string a_cccg_id, string a_trade_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs);

        void sendTradeCapture(string a_cccg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_trade_type);

        void onBehaOfCancelSingleOrder(string a_cccg_id, obmeno.order.DSOrders a_order);

        /// <summary>
        /// Takes a counter broker and an order ID in place of a gateway ID.
        /// </summary>
        void semiAutomaticTrade(string a_trade_counter_broker, string a_order_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, bool a_price_check);

        void onBehalfOfMassCancel(string a_owning_broker, string a_bs, string a_product_code, string a_market);

        void setNotificationHandlerThreadSize(int a_size);
    }

    /// <summary>How a gateway is started; handed through to the controller as it is.</summary>
    [System.Serializable]
    public class CCCGStartupOption
    {
    }
}
