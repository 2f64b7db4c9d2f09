/*
 * Adapts an in-process CCCG controller object to ICCCGController and IService by forwarding every
 * call, its arguments and any return value unchanged to the wrapped host. Unlike the remoting
 * proxy classes, it adds no serialization, no security session, no timing and no logging, so
 * exceptions from the host reach the caller directly.
 */
using System.Data;
using obmeno.hkex.cccg;
using obmeno.order;

using lib.util;
using lib.info;
using lib.service;
using obmeno.pricefeed;
using lib.exception;
namespace lib.proxy
{
	public class CCCGControllerBridgeImpl : ICCCGController, IService
	{
		/// <summary>
		/// The wrapped controller, set once in the constructor and never replaced, so all
		/// forwarding goes to the same instance.
		/// </summary>
		private obmeno.hkex.cccg.ICCCGController host;
		public CCCGControllerBridgeImpl(object a_host)
		{
			// Throws InvalidCastException if a_host does not implement ICCCGController; a null
			// host passes the cast and fails only at the first forwarded call with
			// NullReferenceException.
			host = (ICCCGController)a_host;
		}

		private void debugOut(object a_msg,params object[] a_param) {
			lib.util.Library.debugOut(this,a_msg,a_param);
		}

		#region ICCCGController Members

		/// <summary>
		/// Each interface method is virtual, so a subclass can intercept one operation while the
		/// rest keep forwarding.
		/// </summary>
		public virtual void startCCCG(string a_cccg_id, obmeno.hkex.cccg.CCCGStartupOption a_option)
		{
			host.startCCCG(a_cccg_id, a_option);
		}

		public virtual void stopCCCG(string a_cccg_id)
		{
			host.stopCCCG(a_cccg_id);
		}

		public virtual System.Data.DataTable findCCCGInfo(string a_cccg_id)
		{
			return host.findCCCGInfo(a_cccg_id);
		}

		public virtual void setMainMarketStatus(string a_main_status)
		{
			host.setMainMarketStatus(a_main_status);
		}

		public virtual void cancelTrade(string a_cccg_id, string a_trade_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs)
		{
			host.cancelTrade(a_cccg_id,a_trade_id,a_product_code,a_execution_quantity,a_execution_price,a_bs);
		}

		public virtual void sendTradeCapture(string a_cccg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_trade_type)
		{
			host.sendTradeCapture(a_cccg_id,a_product_code,a_execution_quantity,a_execution_price,a_bs,a_trade_type);
		}

		public virtual void onBehaOfCancelSingleOrder(string a_cccg_id, obmeno.order.DSOrders a_order)
		{
			host.onBehaOfCancelSingleOrder(a_cccg_id,a_order);
		}

		public virtual void semiAutomaticTrade(string a_trade_counter_broker, string a_order_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, bool a_price_check)
		{
			host.semiAutomaticTrade(a_trade_counter_broker,a_order_id,a_product_code,a_execution_quantity,a_execution_price,a_bs,a_price_check);
		}

		public virtual void onBehalfOfMassCancel(string a_owning_broker, string a_bs, string a_product_code, string a_market)
		{
			host.onBehalfOfMassCancel(a_owning_broker,a_bs,a_product_code,a_market);
		}

		public virtual void setNotificationHandlerThreadSize(int a_size)
		{
			host.setNotificationHandlerThreadSize(a_size);
		}

		#endregion

		#region IService Members

		/// <summary>
		/// Empty because the host is used directly and there is nothing to connect.
		/// </summary>
		public void connectServerService() {
		}

		#endregion
	}
}
