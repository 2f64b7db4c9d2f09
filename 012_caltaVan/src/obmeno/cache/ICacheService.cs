/*
 * Declares two cache contracts: one per site and one shared by all sites. Neither interface holds
 * any state. Most keyed lookups come with a remove call that takes the same key arguments, such as
 * getExchangeCharges and removeExchangeChargesCache on an exchange code. Results come back as
 * DataTable rows, except for single limits and ratios, dates, flags, and a few typed objects.
 */
using System.Collections;
using System.Data;
using obmeno.info;

namespace obmeno.cache
{
    /// <summary>
    /// The server's cache of a site: limits, groups, exchanges, currencies, charges, client
    /// accounts and client settings, each looked up by key and dropped by its remove call.
    /// </summary>
    public interface ICacheService
    {
        /// <summary>
        /// Counterpart of getCaccTradeAllocationAction at the end of this interface; neither takes
        /// a key, so the entry is handled as a whole.
        /// </summary>
        void removeCaccTradeAllocationAction();

        /// <summary>
        /// Needs both the exchange code and the product group; the same pair keys
        /// findProductGroupOrderLimit and its remove call further down.
        /// </summary>
        System.Data.DataTable getProductGroupLimits(string a_exchange_code, string a_product_group);

        System.Data.DataTable getAEGroupLimits(string a_group_code);

        void removeAEGroupCache(string a_group_code);

        System.Data.DataTable getTradingGroup(string a_code);

        void removeTradingGroupCache(string a_code);

        System.Data.DataTable getHKExBrokerQuoteColor();

        void removeHKExBrokerQuoteColor();

        System.Data.DataTable getDefaultLimitsParam(string a_limit_type);

        /// <summary>
        /// Takes orders, cash positions and product positions as three tables in one call, while
        /// the other members each read or drop entries by key.
        /// </summary>
        void updateCaccDataCache(System.Data.DataTable a_orders, System.Data.DataTable a_cash_pos, System.Data.DataTable a_product_pos);

        System.Data.DataTable getRoutingGroupDetails(string a_code);

        void removeRoutingGroupDetailsCache(string a_code);

        System.Data.DataTable getLoanPool(string a_code);

        void removeLoanPoolCache(string a_code);

        string findCaccDiscretionaryGroup(string client_acc_id);

        System.Data.DataTable findCaccSubAcc(string client_acc_id);

        /// <summary>
        /// The only member here that returns a CaccProductGroup object; it is keyed by account,
        /// exchange code and product group together.
        /// </summary>
        obmeno.cache.CaccProductGroup findCaccProductGroup(string a_cacc_id, string a_exchange_code, string a_product_group);

        System.Data.DataTable findClientAccById(string a_id);

        System.Data.DataTable findClientAccByCode(string a_code);

        System.Data.DataTable findClientAccByMobile(string a_code);

        System.Data.DataTable findClientAccByEmail(string a_code);

        System.Data.DataTable getClientAccById(string a_id);

        System.Data.DataTable getClientAccByCode(string a_code);

        System.Data.DataTable getClientAccByIVRSCode(string a_code);

        System.Data.DataTable getClientAccByInternetCode(string a_code);

        System.Data.DataTable getClientAccByMobile(string a_code);

        System.Data.DataTable getClientAccByEmail(string a_code);

        System.Data.DataTable getUserClientAccById(string a_id);

        System.Data.DataTable getUserClientAccByCode(string a_code);

        System.Data.DataTable getCaccBankAcc(string a_cacc_id);

        /// <summary>
        /// getCaccLimits is overloaded: with a limit code it returns one decimal, and without one
        /// (below) it returns the whole limits table for the account.
        /// </summary>
        decimal getCaccLimits(string a_cacc_id, string a_limit_code);

        /// <summary>
        /// This member and getCaccStringData read one named field of an account, returning it as a
        /// decimal and as a string respectively.
        /// </summary>
        decimal getCaccRatio(string a_cacc_id, string a_field);

        string getCaccStringData(string a_cacc_id, string a_field);

        System.Data.DataTable getCaccLimits(string a_cacc_id);

        System.Collections.IDictionary getCaccRemarks(string a_cacc_id);

        System.Data.DataTable findCaccProductInfoByCode(string a_cacc_id, string a_exchange, string a_code);

        /// <summary>
        /// Takes no key and covers every client account, while removeClientAccCache below takes one
        /// id.
        /// </summary>
        void removeAllClientAccCache();

        void removeClientAccCache(string a_id);

        System.Data.DataTable findCaccCovered(string a_cacc_id);

        System.Data.DataTable findUserCache(string a_user);

        System.Data.DataTable getUserLimits(string a_user);

        void removeUserCache(string a_user);

        /// <summary>
        /// Has no return value, so its result can only reach the caller by throwing or through
        /// shared state.
        /// </summary>
        void checkUserManagedCacc(string a_user, string a_cacc_id);

        /// <summary>
        /// Takes a_sql_key beside the user, so one user can have more than one entry here.
        /// </summary>
        System.Data.DataTable getUserCache(string a_user, string a_sql_key);

        System.Data.DataTable findProductInfoById(string a_id);

        System.Data.DataTable findProductInfoByCode(string a_exchange, string a_code);

        System.Data.DataTable getProductLimits(string a_product_id);

        void removeProductInfoCache(string a_id);

        System.Data.DataTable findAccType(string a_code);

        System.Data.DataTable getAccType(string a_code);

        System.Data.DataTable getAccTypeLimits(string a_acc_type);

        void removeAccTypeCache(string a_acc_type);

        System.Data.DataTable findAECache(string a_ae);

        void removeAECache(string a_ae);

        System.Data.DataTable findExchange(string a_exchange);

        System.Data.DataTable getExchange(string a_exchange);

        System.Data.DataTable getExchangeChannelInfo(string a_exchange, string a_channel);

        System.Data.DataTable getExchangeOrderType(string a_exchange, string a_order_type);

        System.Data.DataTable getExchangeCharges(string a_exchange);

        /// <summary>
        /// Returns a DateTime worked out from a start date and an int a_day for one exchange,
        /// rather than a table.
        /// </summary>
        System.DateTime getExchangeNextTradeDate(string a_exchange, System.DateTime a_trade_date, int a_day);

        void removeExchangeCache(string a_exchange);

        void removeExchangeChannelInfoCache(string a_exchange, string a_channel);

        void removeExchangeOrderTypeCache(string a_exchange, string a_order_type);

        void removeExchangeChargesCache(string a_exchange);

        System.Data.DataTable findProductGroup(string a_exchange, string a_product_group);

        void removeProductGroupCache(string a_exchange, string a_product_group);

        System.Data.DataTable findProductGroupOrderLimit(string a_exchange_code, string a_product_group);

        void removeProductGroupOrderLimitCache(string a_exchange_code, string a_product_group);

        System.Data.DataTable getUserShortcut(string a_shortcut_type);

        void removeUserShortcutCache(string a_shortcut_type);

        System.Data.DataTable findCcy(string a_ccy);

        System.Data.DataTable getCcy(string a_ccy);

        void removeCcyCache(string a_ccy);

        void removeSiteCache(string a_site);

        void removeDefaultLimitCache(string a_limit_type);

        void removeDefaultLimitParamCache(string a_limit_type);

        void removeLinkedProductCache();

        void removeSystemCache(string a_cache_type);

        /// <summary>
        /// Shares its name with ICommonCacheService.getClientSetting, but that one returns
        /// OBMENOCommonClientSetting; which result a caller gets depends on the interface it holds.
        /// </summary>
        obmeno.info.OBMENOClientSetting getClientSetting();

        obmeno.info.OBMENOStationPreloadCache preloadStationCache();

        System.Data.DataTable getCodeTable(string a_codetable_type);

        void removeCodeTableCache(string a_codetable_type);

        System.Data.DataTable getMarginScaling(string a_scale_code);

        void removeMarginScaling(string a_scale_code);

        System.Data.DataTable getConnectivityStatus();

        System.Data.DataTable getCompanyLimits();

        System.Data.DataTable getClientGroupLimits(string a_group_code);

        void removeClientGroupCache(string a_group_code);

        /// <summary>
        /// Answers with a bool, while checkTradingAllowed below takes the same seven arguments and
        /// returns nothing.
        /// </summary>
        bool isTradingAllowed(string a_client_acc_id, string a_trading_group, string a_exchange, string a_product_grp, string a_product_type, string a_product_sub_type, string a_product_code);

        void checkTradingAllowed(string a_client_acc_id, string a_trading_group, string a_exchange, string a_product_grp, string a_product_type, string a_product_sub_type, string a_product_code);

        /// <summary>
        /// Takes the seven checkTradingAllowed arguments plus a_product_id, a_qty and a_price.
        /// </summary>
        void checkTradingAllowedWithOSLimit(string a_client_acc_id, string a_trading_group, string a_exchange, string a_product_grp, string a_product_type, string a_product_sub_type, string a_product_code, string a_product_id, decimal a_qty, decimal a_price);

        System.Data.DataTable getTradingGroupDetails(string a_code);

        void removeTradingGroupDetailsCache(string a_code);

        System.Data.DataTable findClientGroup(string a_group_code);

        System.Data.DataTable getClientGroup(string a_group_code);

        void removeClientGroup(string a_group_code);

        /// <summary>
        /// Keyed by group type and code together, so the same code under two types names two
        /// entries; removeGroup takes the same pair.
        /// </summary>
        System.Data.DataTable getGroup(string a_group_type, string a_group_code);

        void removeGroup(string a_group_type, string a_group_code);

        System.Data.DataTable getCaccTradeAllocationAction();
    }

    /// <summary>The cache shared by all sites: products, their spreads and legs, and the common settings.</summary>
    public interface ICommonCacheService
    {
        DataTable findProductById(string a_id);

        /// <summary>
        /// Batch form of findProductById: it takes an array of ids and returns an IDictionary
        /// instead of one table. removeProductCaches and removeProductLegsMulti are the array forms
        /// of their single-id remove calls.
        /// </summary>
        IDictionary findProductsByIds(string[] a_ids);

        DataTable findProductByCode(string a_exchange, string a_code);

        /// <summary>
        /// Looks up by code alone, without an exchange, unlike findProductByCode, which needs both.
        /// </summary>
        DataTable findFirstProductByCode(string a_code);

        DataTable findProductByExchangeProductCode(string a_exchange, string a_exch_code);

        DataTable findProductExchangeInfoByCode(string a_exchange, string a_code);

        DataTable findProductSPANInfoByCode(string a_exchange, string a_code);

        /// <summary>
        /// Takes no key, unlike findProductSPANInfoByCode, which takes an exchange and a code.
        /// </summary>
        void removeProductSPANInfoCache();

        DataTable getProductById(string a_id);

        DataTable getProductByCode(string a_exchange, string a_code);

        DataTable getFirstProductByCode(string a_code);

        void removeProductCache(string a_id);

        void removeProductCaches(string[] a_ids);

        /// <summary>
        /// Keyed by a code alone, not by exchange and code like the product lookups above.
        /// </summary>
        DataTable getProductPriceSpread(string a_code);

        void removeProductPriceSpread(string a_code);

        DataTable getProductLegs(string a_product_id);

        void removeProductLegs(string a_product_id);

        void removeProductLegsMulti(string[] a_ids);

        OBMENOCommonClientSetting getClientSetting();

        void removeSystemSiteCache();
    }
}
