using System.Data;
using obmeno.info;

namespace obmeno.cache
{
    /// <summary>The server's cache of exchanges, currencies, charges and client settings.</summary>
    public interface ICacheService
    {
        DataTable getExchangeCharges(string a_exchange);

        DataTable findExchange(string a_exchange);

        DataTable getCcy(string a_ccy);

        OBMENOClientSetting getClientSetting();
    }

    /// <summary>The cache shared by all sites: products by code.</summary>
    public interface ICommonCacheService
    {
        DataTable getProductByCode(string a_exchange, string a_code);

        DataTable getProductPriceSpread(string a_ps_code);
    }
}
