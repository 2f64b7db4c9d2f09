/*
 * Wraps an object supplied at construction as an obmeno.cache.ICacheService and satisfies that
 * interface, plus lib.service.IService, by handing each cache call straight to it. Every lookup,
 * check and removal method passes its arguments to the host member of the same name, in the same
 * order, and returns whatever the host returns, with no caching, checking or translation of its
 * own. Any exception the host raises reaches the caller untouched, since nothing here catches. The
 * only state is the host reference, fixed in the constructor; connectServerService has an empty
 * body and never touches the host.
 */
namespace lib.proxy
{
	public class CacheServiceBridgeImpl :
		obmeno.cache.ICacheService,
		lib.service.IService
	{
		/// <summary>
		/// Assigned only in the constructor and read by every forwarding method, so all calls
		/// through one bridge instance reach the same host object.
		/// </summary>
		private obmeno.cache.ICacheService host;

		/// <summary>
		/// Takes the host as a plain object and casts it. An object that does not implement
		/// ICacheService makes the constructor throw InvalidCastException. A null reference passes
		/// the cast and fails only later, with a NullReferenceException, on the first forwarding
		/// call.
		/// </summary>
		public CacheServiceBridgeImpl(object a_host)
		{
			host = (obmeno.cache.ICacheService)a_host;
		}

		/// <summary>
		/// Passes the message and parameters on to lib.util.Library.debugOut, adding this instance
		/// as the first argument.
		/// </summary>
		private void debugOut(object a_msg, params object[] a_param)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}


		/// <summary>
		/// Satisfies an interface member with an empty body, so calling it has no effect and
		/// nothing is forwarded to the host.
		/// </summary>
		public void connectServerService() { }

		/// <summary>
		/// Members are virtual, so a subclass can override a single call, for example to add
		/// logging or a guard, and still inherit the pass-through for every other member.
		/// </summary>
		public virtual void removeCaccTradeAllocationAction()
		{
			host.removeCaccTradeAllocationAction();
		}

		/// <summary>
		/// Returns the host's DataTable reference directly, null included. This layer adds no copy
		/// and no empty-table default, so callers see exactly what the host produced.
		/// </summary>
		public virtual System.Data.DataTable getProductGroupLimits(string a_exchange_code, string a_product_group)
		{
			return host.getProductGroupLimits(a_exchange_code, a_product_group);
		}

		public virtual System.Data.DataTable getAEGroupLimits(string a_group_code)
		{
			return host.getAEGroupLimits(a_group_code);
		}

		public virtual void removeAEGroupCache(string a_group_code)
		{
			host.removeAEGroupCache(a_group_code);
		}

		public virtual System.Data.DataTable getTradingGroup(string a_code)
		{
			return host.getTradingGroup(a_code);
		}

		public virtual void removeTradingGroupCache(string a_code)
		{
			host.removeTradingGroupCache(a_code);
		}

		public virtual System.Data.DataTable getHKExBrokerQuoteColor()
		{
			return host.getHKExBrokerQuoteColor();
		}

		public virtual void removeHKExBrokerQuoteColor()
		{
			host.removeHKExBrokerQuoteColor();
		}

		public virtual System.Data.DataTable getDefaultLimitsParam(string a_limit_type)
		{
			return host.getDefaultLimitsParam(a_limit_type);
		}

		/// <summary>
		/// The three tables reach the host in the order orders, cash positions, product positions.
		/// All three share one type, so swapping two arguments here would still compile, and the
		/// host would receive mislabelled data.
		/// </summary>
		public virtual void updateCaccDataCache(System.Data.DataTable a_orders, System.Data.DataTable a_cash_pos, System.Data.DataTable a_product_pos)
		{
			host.updateCaccDataCache(a_orders, a_cash_pos, a_product_pos);
		}

		public virtual System.Data.DataTable getRoutingGroupDetails(string a_code)
		{
			return host.getRoutingGroupDetails(a_code);
		}

		public virtual void removeRoutingGroupDetailsCache(string a_code)
		{
			host.removeRoutingGroupDetailsCache(a_code);
		}

		public virtual System.Data.DataTable getLoanPool(string a_code)
		{
			return host.getLoanPool(a_code);
		}

		public virtual void removeLoanPoolCache(string a_code)
		{
			host.removeLoanPoolCache(a_code);
		}

		/// <summary>
		/// Unlike most lookups this returns a plain string, passed back from the host unchanged.
		/// </summary>
		public virtual string findCaccDiscretionaryGroup(string client_acc_id)
		{
			return host.findCaccDiscretionaryGroup(client_acc_id);
		}

		public virtual System.Data.DataTable findCaccSubAcc(string client_acc_id)
		{
			return host.findCaccSubAcc(client_acc_id);
		}

		/// <summary>
		/// Returns the host's CaccProductGroup object as is. Its construction and any null result
		/// are decided entirely by the host.
		/// </summary>
		public virtual obmeno.cache.CaccProductGroup findCaccProductGroup(string a_cacc_id, string a_exchange_code, string a_product_group)
		{
			return host.findCaccProductGroup(a_cacc_id, a_exchange_code, a_product_group);
		}

		public virtual System.Data.DataTable findClientAccById(string a_id)
		{
			return host.findClientAccById(a_id);
		}

		public virtual System.Data.DataTable findClientAccByCode(string a_code)
		{
			return host.findClientAccByCode(a_code);
		}

		public virtual System.Data.DataTable findClientAccByMobile(string a_code)
		{
			return host.findClientAccByMobile(a_code);
		}

		public virtual System.Data.DataTable findClientAccByEmail(string a_code)
		{
			return host.findClientAccByEmail(a_code);
		}

        /// <summary>
        /// The find and get families for client accounts forward to separate host members. Any
        /// difference between them, such as how a missing account is treated, lies in the host and
        /// not here.
        /// </summary>
        public virtual System.Data.DataTable getClientAccById(string a_id)
		{
			return host.getClientAccById(a_id);
		}

		public virtual System.Data.DataTable getClientAccByCode(string a_code)
		{
			return host.getClientAccByCode(a_code);
		}

		public virtual System.Data.DataTable getClientAccByIVRSCode(string a_code)
		{
			return host.getClientAccByIVRSCode(a_code);
		}

		public virtual System.Data.DataTable getClientAccByInternetCode(string a_code)
		{
			return host.getClientAccByInternetCode(a_code);
		}

		public virtual System.Data.DataTable getClientAccByMobile(string a_code)
		{
			return host.getClientAccByMobile(a_code);
		}

		public virtual System.Data.DataTable getClientAccByEmail(string a_code)
		{
			return host.getClientAccByEmail(a_code);
		}

		public virtual System.Data.DataTable getUserClientAccById(string a_id)
		{
			return host.getUserClientAccById(a_id);
		}

		public virtual System.Data.DataTable getUserClientAccByCode(string a_code)
		{
			return host.getUserClientAccByCode(a_code);
		}

		public virtual System.Data.DataTable getCaccBankAcc(string a_cacc_id)
		{
			return host.getCaccBankAcc(a_cacc_id);
		}

		/// <summary>
		/// Overloaded with the single-argument getCaccLimits below. Supplying a limit code selects
		/// this decimal form; passing only the account id selects the DataTable form. Each overload
		/// forwards to the matching host overload.
		/// </summary>
		public virtual decimal getCaccLimits(string a_cacc_id, string a_limit_code)
		{
			return host.getCaccLimits(a_cacc_id, a_limit_code);
		}

		/// <summary>
		/// a_field is passed through as given, so which field names are accepted is decided solely
		/// by the host.
		/// </summary>
		public virtual decimal getCaccRatio(string a_cacc_id, string a_field)
		{
			return host.getCaccRatio(a_cacc_id, a_field);
		}

		public virtual string getCaccStringData(string a_cacc_id, string a_field)
		{
			return host.getCaccStringData(a_cacc_id, a_field);
		}

		public virtual System.Data.DataTable getCaccLimits(string a_cacc_id)
		{
			return host.getCaccLimits(a_cacc_id);
		}

		/// <summary>
		/// Returns a non-generic IDictionary from the host, so callers must cast its keys and
		/// values themselves.
		/// </summary>
		public virtual System.Collections.IDictionary getCaccRemarks(string a_cacc_id)
		{
			return host.getCaccRemarks(a_cacc_id);
		}

		public virtual System.Data.DataTable findCaccProductInfoByCode(string a_cacc_id, string a_exchange, string a_code)
		{
			return host.findCaccProductInfoByCode(a_cacc_id, a_exchange, a_code);
		}

		/// <summary>
		/// Takes no key, so it is the only client-account removal here that is not limited to one
		/// account.
		/// </summary>
		public virtual void removeAllClientAccCache()
		{
			host.removeAllClientAccCache();
		}

		public virtual void removeClientAccCache(string a_id)
		{
			host.removeClientAccCache(a_id);
		}

		public virtual System.Data.DataTable findCaccCovered(string a_cacc_id)
		{
			return host.findCaccCovered(a_cacc_id);
		}

		public virtual System.Data.DataTable findUserCache(string a_user)
		{
			return host.findUserCache(a_user);
		}

		public virtual System.Data.DataTable getUserLimits(string a_user)
		{
			return host.getUserLimits(a_user);
		}

		public virtual void removeUserCache(string a_user)
		{
			host.removeUserCache(a_user);
		}

		/// <summary>
		/// Returns void, so the caller can learn the outcome of this check only through an
		/// exception or a side effect in the host.
		/// </summary>
		public virtual void checkUserManagedCacc(string a_user, string a_cacc_id)
		{
			host.checkUserManagedCacc(a_user, a_cacc_id);
		}

		public virtual System.Data.DataTable getUserCache(string a_user, string a_sql_key)
		{
			return host.getUserCache(a_user, a_sql_key);
		}

		public virtual System.Data.DataTable findProductInfoById(string a_id)
		{
			return host.findProductInfoById(a_id);
		}

		public virtual System.Data.DataTable findProductInfoByCode(string a_exchange, string a_code)
		{
			return host.findProductInfoByCode(a_exchange, a_code);
		}

		public virtual System.Data.DataTable getProductLimits(string a_product_id)
		{
			return host.getProductLimits(a_product_id);
		}

		public virtual void removeProductInfoCache(string a_id)
		{
			host.removeProductInfoCache(a_id);
		}

		public virtual System.Data.DataTable findAccType(string a_code)
		{
			return host.findAccType(a_code);
		}

		public virtual System.Data.DataTable getAccType(string a_code)
		{
			return host.getAccType(a_code);
		}

		public virtual System.Data.DataTable getAccTypeLimits(string a_acc_type)
		{
			return host.getAccTypeLimits(a_acc_type);
		}

		public virtual void removeAccTypeCache(string a_acc_type)
		{
			host.removeAccTypeCache(a_acc_type);
		}

		public virtual System.Data.DataTable findAECache(string a_ae)
		{
			return host.findAECache(a_ae);
		}

		public virtual void removeAECache(string a_ae)
		{
			host.removeAECache(a_ae);
		}

		public virtual System.Data.DataTable findExchange(string a_exchange)
		{
			return host.findExchange(a_exchange);
		}

		public virtual System.Data.DataTable getExchange(string a_exchange)
		{
			return host.getExchange(a_exchange);
		}

		public virtual System.Data.DataTable getExchangeChannelInfo(string a_exchange, string a_channel)
		{
			return host.getExchangeChannelInfo(a_exchange, a_channel);
		}

		public virtual System.Data.DataTable getExchangeOrderType(string a_exchange, string a_order_type)
		{
			return host.getExchangeOrderType(a_exchange, a_order_type);
		}

		public virtual System.Data.DataTable getExchangeCharges(string a_exchange)
		{
			return host.getExchangeCharges(a_exchange);
		}

		/// <summary>
		/// The trade date and day count reach the host unchanged. No range check on a_day happens
		/// here, so the host alone interprets or rejects a zero or negative count.
		/// </summary>
		public virtual System.DateTime getExchangeNextTradeDate(string a_exchange, System.DateTime a_trade_date, int a_day)
		{
			return host.getExchangeNextTradeDate(a_exchange, a_trade_date, a_day);
		}

		public virtual void removeExchangeCache(string a_exchange)
		{
			host.removeExchangeCache(a_exchange);
		}

		/// <summary>
		/// Both keys are strings passed positionally, exchange first and then channel. Reversing
		/// them would compile and would target a different cache entry in the host.
		/// </summary>
		public virtual void removeExchangeChannelInfoCache(string a_exchange, string a_channel)
		{
			host.removeExchangeChannelInfoCache(a_exchange, a_channel);
		}

		public virtual void removeExchangeOrderTypeCache(string a_exchange, string a_order_type)
		{
			host.removeExchangeOrderTypeCache(a_exchange, a_order_type);
		}

		public virtual void removeExchangeChargesCache(string a_exchange)
		{
			host.removeExchangeChargesCache(a_exchange);
		}

		/// <summary>
		/// Exchange comes before product group here and in the matching removal below. Both are
		/// strings, so the order is not checked by the compiler.
		/// </summary>
		public virtual System.Data.DataTable findProductGroup(string a_exchange, string a_product_group)
		{
			return host.findProductGroup(a_exchange, a_product_group);
		}

		public virtual void removeProductGroupCache(string a_exchange, string a_product_group)
		{
			host.removeProductGroupCache(a_exchange, a_product_group);
		}

		public virtual System.Data.DataTable findProductGroupOrderLimit(string a_exchange_code, string a_product_group)
		{
			return host.findProductGroupOrderLimit(a_exchange_code, a_product_group);
		}

		public virtual void removeProductGroupOrderLimitCache(string a_exchange_code, string a_product_group)
		{
			host.removeProductGroupOrderLimitCache(a_exchange_code, a_product_group);
		}

		public virtual System.Data.DataTable getUserShortcut(string a_shortcut_type)
		{
			return host.getUserShortcut(a_shortcut_type);
		}

		public virtual void removeUserShortcutCache(string a_shortcut_type)
		{
			host.removeUserShortcutCache(a_shortcut_type);
		}

		public virtual System.Data.DataTable findCcy(string a_ccy)
		{
			return host.findCcy(a_ccy);
		}

		public virtual System.Data.DataTable getCcy(string a_ccy)
		{
			return host.getCcy(a_ccy);
		}

		public virtual void removeCcyCache(string a_ccy)
		{
			host.removeCcyCache(a_ccy);
		}

		public virtual void removeSiteCache(string a_site)
		{
			host.removeSiteCache(a_site);
		}

		public virtual void removeDefaultLimitCache(string a_limit_type)
		{
			host.removeDefaultLimitCache(a_limit_type);
		}

		public virtual void removeDefaultLimitParamCache(string a_limit_type)
		{
			host.removeDefaultLimitParamCache(a_limit_type);
		}

		public virtual void removeLinkedProductCache()
		{
			host.removeLinkedProductCache();
		}

		/// <summary>
		/// a_cache_type is an opaque string to this bridge, and the host decides which cache it
		/// names.
		/// </summary>
		public virtual void removeSystemCache(string a_cache_type)
		{
			host.removeSystemCache(a_cache_type);
		}

		public virtual obmeno.info.OBMENOClientSetting getClientSetting()
		{
			return host.getClientSetting();
		}

		/// <summary>
		/// Returns the host's preload object directly; the bridge does not keep or reuse it between
		/// calls.
		/// </summary>
		public virtual obmeno.info.OBMENOStationPreloadCache preloadStationCache()
		{
			return host.preloadStationCache();
		}

		public virtual System.Data.DataTable getCodeTable(string a_codetable_type)
		{
			return host.getCodeTable(a_codetable_type);
		}

		public virtual void removeCodeTableCache(string a_codetable_type)
		{
			host.removeCodeTableCache(a_codetable_type);
		}

		public virtual System.Data.DataTable getMarginScaling(string a_scale_code)
		{
			return host.getMarginScaling(a_scale_code);
		}

		public virtual void removeMarginScaling(string a_scale_code)
		{
			host.removeMarginScaling(a_scale_code);
		}

		public virtual System.Data.DataTable getConnectivityStatus()
		{
			return host.getConnectivityStatus();
		}

		public virtual System.Data.DataTable getCompanyLimits()
		{
			return host.getCompanyLimits();
		}

		public virtual System.Data.DataTable getClientGroupLimits(string a_group_code)
		{
			return host.getClientGroupLimits(a_group_code);
		}

		public virtual void removeClientGroupCache(string a_group_code)
		{
			host.removeClientGroupCache(a_group_code);
		}

		/// <summary>
		/// Seven string parameters are forwarded by position, in this order: client account,
		/// trading group, exchange, product group, product type, product sub type, product code.
		/// Because they share one type, any reordering still compiles, and the host receives
		/// mislabelled values.
		/// </summary>
		public virtual bool isTradingAllowed(string a_client_acc_id, string a_trading_group, string a_exchange, string a_product_grp, string a_product_type, string a_product_sub_type, string a_product_code)
		{
			return host.isTradingAllowed(a_client_acc_id, a_trading_group, a_exchange, a_product_grp, a_product_type, a_product_sub_type, a_product_code);
		}

		/// <summary>
		/// Same seven arguments in the same order as isTradingAllowed, but returns void. A refusal
		/// can reach the caller only as an exception from the host.
		/// </summary>
		public virtual void checkTradingAllowed(string a_client_acc_id, string a_trading_group, string a_exchange, string a_product_grp, string a_product_type, string a_product_sub_type, string a_product_code)
		{
			host.checkTradingAllowed(a_client_acc_id, a_trading_group, a_exchange, a_product_grp, a_product_type, a_product_sub_type, a_product_code);
		}

		/// <summary>
		/// Extends the seven-argument check with product id, quantity and price. The two decimals
		/// pass through without rounding or sign checks, so a zero or negative quantity reaches the
		/// host as given.
		/// </summary>
		public virtual void checkTradingAllowedWithOSLimit(string a_client_acc_id, string a_trading_group, string a_exchange, string a_product_grp, string a_product_type, string a_product_sub_type, string a_product_code, string a_product_id, decimal a_qty, decimal a_price)
		{
			host.checkTradingAllowedWithOSLimit(a_client_acc_id, a_trading_group, a_exchange, a_product_grp, a_product_type, a_product_sub_type, a_product_code, a_product_id, a_qty, a_price);
		}

		public virtual System.Data.DataTable getTradingGroupDetails(string a_code)
		{
			return host.getTradingGroupDetails(a_code);
		}

		public virtual void removeTradingGroupDetailsCache(string a_code)
		{
			host.removeTradingGroupDetailsCache(a_code);
		}

		public virtual System.Data.DataTable findClientGroup(string a_group_code)
		{
			return host.findClientGroup(a_group_code);
		}

		public virtual System.Data.DataTable getClientGroup(string a_group_code)
		{
			return host.getClientGroup(a_group_code);
		}

		public virtual void removeClientGroup(string a_group_code)
		{
			host.removeClientGroup(a_group_code);
		}

		/// <summary>
		/// Group type precedes group code here and in removeGroup below. Both are strings, so
		/// swapping them would compile and address a different group.
		/// </summary>
		public virtual System.Data.DataTable getGroup(string a_group_type, string a_group_code)
		{
			return host.getGroup(a_group_type, a_group_code);
		}

		public virtual void removeGroup(string a_group_type, string a_group_code)
		{
			host.removeGroup(a_group_type, a_group_code);
		}

		/// <summary>
		/// Pairs with removeCaccTradeAllocationAction at the top of the class; both take no key and
		/// forward directly to the host.
		/// </summary>
		public virtual System.Data.DataTable getCaccTradeAllocationAction()
		{
			return host.getCaccTradeAllocationAction();
		}



	}
}
