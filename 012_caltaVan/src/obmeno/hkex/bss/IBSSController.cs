namespace obmeno.hkex.bss
{
    /// <summary>The broker supplied system gateway controller: gateways, traders, gateway messages and recoveries.</summary>
    public interface IBSSController
    {
        void startOG(string a_og_code, obmeno.hkex.bss.BSSStartupOption a_option);

        void stopOG(string a_og_code);

        string getCrossDeviceOrderCancelOG(string a_og_code);

        System.Data.DataTable findOGInfo(string a_og_code);

        string getDefaultMarket(string a_og);

        void sendBSSMessage(string a_og_code, string a_market, obmeno.hkex.bss.BSSMessage a_msg);

        obmeno.hkex.ams.AMSMessage sendSyncBSSMessage(string a_og_code, string a_market, obmeno.hkex.bss.BSSMessage a_msg);

        void traderLogin(string a_og_code, string a_trader, string a_pwd);

        void traderLogout(string a_og_code, string a_trader);

        void requestPriceFeed(string a_og_code);

        void requestTradeRecovery(string a_og_code, bool a_full_recovery);

        void changeBSSInfo(string a_og_code, lib.data.ParameterRow a_data);

        void cancelExchangeOrder(string a_exch_order_id);

        obmeno.hkex.ams.AMSMessage crossDeviceCancelOrder(System.Data.DataTable a_order);
    }

    /// <summary>How a gateway is started; handed through to the controller as it is.</summary>
    [System.Serializable]
    public class BSSStartupOption
    {
    }

    /// <summary>A message to the broker supplied system, in the gateway message form.</summary>
    [System.Serializable]
    public class BSSMessage : obmeno.hkex.ams.AMSMessage
    {
    }
}
