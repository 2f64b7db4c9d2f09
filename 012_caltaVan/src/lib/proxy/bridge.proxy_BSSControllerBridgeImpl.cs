/*
 * Implements IBSSController by handing every call unchanged to a host object given at
 * construction, and returns the host's result where there is one. Unlike the byte-array proxy in
 * this namespace, nothing is serialized, timed or logged on the way. Arguments and results pass
 * through as the same references, so whatever the host does with them is what the caller sees.
 */
using System.Data;

namespace lib.proxy {
public class BSSControllerBridgeImpl : obmeno.hkex.bss.IBSSController, lib.service.IService {

	private obmeno.hkex.bss.IBSSController host;

	public BSSControllerBridgeImpl(object a_host) {
		// The cast throws InvalidCastException if a_host does not implement IBSSController; a null
		// host passes the cast and makes every later call throw NullReferenceException.
		this.host = (obmeno.hkex.bss.IBSSController)a_host;
	}

	private void debugOut(object a_msg, params object[] a_param) {
		lib.util.Library.debugOut(this, a_msg, a_param);
	}

	/// <summary>
	/// No-op, because the host is already bound in the constructor.
	/// </summary>
	public void connectServerService() {}

	/// <summary>
	/// Members are virtual, so a subclass can override a single operation and leave the rest
	/// forwarding to the host.
	/// </summary>
	public virtual void startOG(string a_og_code, obmeno.hkex.bss.BSSStartupOption a_option) {
		host.startOG(a_og_code, a_option);
	}

	public virtual void stopOG(string a_og_code) {
		host.stopOG(a_og_code);
	}

	public virtual string getCrossDeviceOrderCancelOG(string a_og_code) {
		return host.getCrossDeviceOrderCancelOG(a_og_code);
	}

	public virtual System.Data.DataTable findOGInfo(string a_og_code) {
		return host.findOGInfo(a_og_code);
	}

	public virtual string getDefaultMarket(string a_og) {
		return host.getDefaultMarket(a_og);
	}

	public virtual void sendBSSMessage(string a_og_code, string a_market, obmeno.hkex.bss.BSSMessage a_msg) {
		host.sendBSSMessage(a_og_code, a_market, a_msg);
	}

	/// <summary>
	/// Unlike sendBSSMessage, this returns the host's AMSMessage reply to the caller.
	/// </summary>
	public virtual obmeno.hkex.ams.AMSMessage sendSyncBSSMessage(string a_og_code, string a_market, obmeno.hkex.bss.BSSMessage a_msg) {
		return host.sendSyncBSSMessage(a_og_code, a_market, a_msg);
	}

	public virtual void traderLogin(string a_og_code, string a_trader, string a_pwd) {
		host.traderLogin(a_og_code, a_trader, a_pwd);
	}

	public virtual void traderLogout(string a_og_code, string a_trader) {
		host.traderLogout(a_og_code, a_trader);
	}

	public virtual void requestPriceFeed(string a_og_code) {
		host.requestPriceFeed(a_og_code);
	}

	public virtual void requestTradeRecovery(string a_og_code, bool a_full_recovery) {
		host.requestTradeRecovery(a_og_code, a_full_recovery);
	}

	public virtual void changeBSSInfo(string a_og_code, lib.data.ParameterRow a_data) {
		host.changeBSSInfo(a_og_code, a_data);
	}

	public virtual void cancelExchangeOrder(string a_exch_order_id) {
		host.cancelExchangeOrder(a_exch_order_id);
	}

	public virtual obmeno.hkex.ams.AMSMessage crossDeviceCancelOrder(System.Data.DataTable a_order) {
		return host.crossDeviceCancelOrder(a_order);
	}

} // end of class BSSControllerBridgeImpl

} // end of namespace lib.proxy
