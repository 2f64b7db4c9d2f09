/*
 * Adapter that presents an existing IOCGController object as an IOCGController and IService. The
 * constructor casts the supplied host once. Every interface method then hands its arguments to the
 * same method on that host, in the same order, and returns what it returns, so behaviour,
 * validation and exceptions all come from the host.
 */
using System.Data;
using lib.service;
using lib.util;
using obmeno.hkex.ocg;
using obmeno.order;

namespace lib.proxy
{
	/// <summary>
	/// Summary description for OCGControllerBridgeImpl.
	/// </summary>
	public class OCGControllerBridgeImpl : IOCGController, IService
	{
		/// <summary>
		/// Set only in the constructor; it is null if a null host was passed, in which case every
		/// call throws NullReferenceException.
		/// </summary>
		IOCGController host = null;

		public OCGControllerBridgeImpl(object a_host)
		{
			// Throws InvalidCastException when the object does not implement IOCGController, so a
			// wrong host is caught at construction rather than at the first call.
			host = (IOCGController)a_host;
		}

		private void debugOut(object a_msg, params object [] a_param)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}

		/// <summary>
		/// Does nothing, because the host is already supplied to the constructor and no lookup is
		/// made before calls.
		/// </summary>
		public void connectServerService()
		{
		}

		public virtual void startOCG(string a_ocg_id, OCGStartupOption a_option)
		{
			host.startOCG(a_ocg_id, a_option);
		}

		public virtual void stopOCG(string a_ocg_id)
		{
			host.stopOCG(a_ocg_id);
		}

		public virtual DataTable findOCGInfo(string a_ocg_id)
		{
			// The host's result is cast to DataTable; a null result passes through as null.
			return (DataTable)host.findOCGInfo(a_ocg_id);
		}

		public virtual void setMarketStatus(string a_market, uint a_market_status, uint a_substatus)
		{
			host.setMarketStatus(a_market, a_market_status, a_substatus);
		}

		public virtual void cancelTrade(string a_ocg_id, string a_trade_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs)
		{
			host.cancelTrade(a_ocg_id, a_trade_id, a_product_code, a_execution_quantity, a_execution_price, a_bs);
		}

		public virtual void sendTradeCapture(string ocg_trade_report_id, string a_ocg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_trade_type, string a_buy_client_acc_id, string a_sell_client_acc_id, string a_buy_rri_bcan, string a_sell_rri_bcan)
		{
			host.sendTradeCapture(ocg_trade_report_id, a_ocg_id, a_product_code, a_execution_quantity, a_execution_price, a_bs, a_trade_type, a_buy_client_acc_id, a_sell_client_acc_id, a_buy_rri_bcan, a_sell_rri_bcan);
		}

		public virtual void sendTradeCaptureBuyBCAN(string capture_id, string a_ocg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_hkex_trade_id, string a_buy_client_acc_id, string a_buy_rri_bcan)
		{
			host.sendTradeCaptureBuyBCAN(capture_id, a_ocg_id, a_product_code, a_execution_quantity, a_execution_price, a_bs, a_hkex_trade_id, a_buy_client_acc_id, a_buy_rri_bcan);
		}

		public virtual void onBehaOfCancelSingleOrder(string a_ocg_id, DSOrders a_order)
		{
			host.onBehaOfCancelSingleOrder(a_ocg_id, a_order);
		}

		public virtual void semiAutomaticTrade(string a_trade_counter_broker, string a_order_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, bool a_price_check)
		{
			host.semiAutomaticTrade(a_trade_counter_broker, a_order_id, a_product_code, a_execution_quantity, a_execution_price, a_bs, a_price_check);
		}

		public virtual void onBehalfOfMassCancel(string a_owning_broker, string a_bs, string a_product_code, string a_market)
		{
			host.onBehalfOfMassCancel(a_owning_broker, a_bs, a_product_code, a_market);
		}

		public virtual void setNotificationHandlerThreadSize(int a_size)
		{
			// The size is passed on as given, with no range check here; any handling of zero or
			// negative values is up to the host.
			host.setNotificationHandlerThreadSize(a_size);
		}
	}
}
