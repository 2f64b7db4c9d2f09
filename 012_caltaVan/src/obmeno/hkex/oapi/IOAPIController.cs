namespace obmeno.hkex.oapi
{
    /// <summary>The exchange quote interface controller: interfaces, quote requests and quotations, logins and the quote data kept in the database.</summary>
    public interface IOAPIController
    {
        System.Data.DataTable initSetting();

        void startOAPI(string a_code, OAPIStartupOption a_option);

        void stopOAPI(string a_code);

        System.Data.DataTable findOAPIInfo(string a_code);

        void sendQuoteRequest(string a_product_id);

        void sendQuoteRequest(string a_product_id, string a_bs, decimal a_qty);

        string sendPriceQuotation(bool a_mass_quote, OAPIPriceQuotation[] a_quotes);

        void login(string a_oapi_code, string a_user, string a_password, string a_new_password);

        void logout(string a_oapi_code);

        void changePwd(string a_oapi_code, string a_old_password, string a_new_password);

        void loadPriceQuoteDataFromDb(string a_exchange);

        void refreshPriceQuoteFromDb(string a_exchange, obmeno.pricefeed.PQField[] a_fields);
    }

    /// <summary>How an interface is started; handed through to the controller as it is.</summary>
    [System.Serializable]
    public class OAPIStartupOption
    {
    }

    /// <summary>One quotation of a (mass) quote; handed through to the controller as it is.</summary>
    [System.Serializable]
    public class OAPIPriceQuotation
    {
    }
}
