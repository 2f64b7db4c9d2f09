/*
 * Client-side implementation of IOCGController that turns each typed call into a remote byte-array
 * call on an OCGControllerProxy. Every method follows the same steps. It records the start time
 * and builds an object array with AppInfo.CurrentSecuritySession first and the arguments after it
 * in signature order. It serializes that array with the current compression and encryption flags,
 * calls one member of the matching pair on service, deserializes the reply with the same flags and
 * logs the elapsed time in a finally block. Only findOCGInfo returns the deserialized reply; the
 * void methods deserialize it and discard the result.
 */
using System;
using obmeno.hkex.ocg;
using lib.service;
using obmeno.order;
using System.Data;
using lib.info;
using lib.util;

namespace lib.proxy
{
	/// <summary>
	/// Summary description for OCGControllerProxyImpl.
	/// </summary>
	public class OCGControllerProxyImpl : IOCGController, IService
	{
		/// <summary>
		/// Remote target for every call; it is set once in the constructor and never replaced.
		/// </summary>
		private OCGControllerProxy service;

		private string serviceName = "";

		/// <summary>
		/// The cast throws InvalidCastException unless a_service is an OCGControllerProxy; a null
		/// service is stored and makes every later call throw NullReferenceException.
		/// </summary>
		public OCGControllerProxyImpl(string a_name, object a_service)
		{
			serviceName = a_name;
			service = (OCGControllerProxy)a_service;
		}

		private void debugOut(object a_msg, params object [] a_param)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}

		/// <summary>
		/// No setup happens here, because the proxy is already given to the constructor.
		/// </summary>
		public void connectServerService()
		{
		}

		public void startOCG(string a_ocg_id, OCGStartupOption a_option)
		{
			// Taken before the parameter array is built, so the logged time covers serialization,
			// the remote call and deserialization.
			System.DateTime beg = System.DateTime.Now;
			// The layout is the session first, then the arguments in signature order; two
			// arguments after the session is why the remote method ends in _2.
			object[] param = new object []{AppInfo.CurrentSecuritySession, a_ocg_id, a_option};
			try
			{
			// The same two AppInfo flags are read again for deserializeFromByteArray below, so the
			// request and the reply are processed with matching settings.
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			// With compression off, the readable name is always used. With compression on,
			// isCallingPlainTextNameRemoteCall true picks the readable name and false picks the
			// hashed-looking one. So of the four flag combinations, only compressed with
			// plain-text naming off reaches the hashed method.
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.startOCG_2(param_data, out return_data);
				}
				else
				{
									service.a437eb906e8a045814e58583374c6ecb1_2(param_data, out return_data);
	
				}
			}
			else
			{
				service.startOCG_2(param_data, out return_data);
			}
			// The reply is deserialized even though the method returns nothing, and the resulting
			// value is dropped.
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				// Runs on success and on exception, so every call is logged; a compressed,
				// unencrypted call taking 12.5 ms logs as "run startOCG t=12.5;c/e=True/False".
				debugOut("run startOCG t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		/// <summary>
		/// Same steps as startOCG with only the OCG id after the session, hence the _1 remote pair.
		/// </summary>
		public void stopOCG(string a_ocg_id)
		{
			System.DateTime beg = System.DateTime.Now;
			object[] param = new object []{AppInfo.CurrentSecuritySession, a_ocg_id};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.stopOCG_1(param_data, out return_data);
				}
				else
				{
									service.a9d07665456dce4931a647e499585037c_1(param_data, out return_data);
	
				}
			}
			else
			{
				service.stopOCG_1(param_data, out return_data);
			}
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run stopOCG t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		/// <summary>
		/// The only method here that returns a value: the reply is cast to DataTable, so a reply of
		/// another type throws InvalidCastException and a null reply comes back as null.
		/// </summary>
		public DataTable findOCGInfo(string a_ocg_id)
		{
			System.DateTime beg = System.DateTime.Now;
			object[] param = new object []{AppInfo.CurrentSecuritySession, a_ocg_id};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.findOCGInfo_1(param_data, out return_data);
				}
				else
				{
									service.abe12413322af8cf808e7228f8eb32e3b_1(param_data, out return_data);
	
				}
			}
			else
			{
				service.findOCGInfo_1(param_data, out return_data);
			}
			// The return happens inside try, so the finally block logs the elapsed time before the
			// table reaches the caller.
			return (DataTable)Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run findOCGInfo t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		public void setMarketStatus(string a_market, uint a_market_status, uint a_substatus)
		{
			System.DateTime beg = System.DateTime.Now;
			// Both uint statuses are boxed into the object array; with the market code that makes
			// three arguments after the session and selects the _3 pair.
			object[] param = new object []{AppInfo.CurrentSecuritySession, a_market, a_market_status, a_substatus};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.setMarketStatus_3(param_data, out return_data);
				}
				else
				{
									service.a2f255b6b4842c3e76d989bcbd30f41c1_3(param_data, out return_data);
	
				}
			}
			else
			{
				service.setMarketStatus_3(param_data, out return_data);
			}
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run setMarketStatus t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		public void cancelTrade(string a_ocg_id, string a_trade_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs)
		{
			System.DateTime beg = System.DateTime.Now;
			// Six arguments follow the session (OCG id, trade id, product code, quantity, price
			// and side), matching the _6 pair.
			object[] param = new object []{AppInfo.CurrentSecuritySession, a_ocg_id, a_trade_id, a_product_code, a_execution_quantity, a_execution_price, a_bs};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.cancelTrade_6(param_data, out return_data);
				}
				else
				{
									service.aeb6abbe22e275d8b7b052cc286ea506e_6(param_data, out return_data);
	
				}
			}
			else
			{
				service.cancelTrade_6(param_data, out return_data);
			}
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run cancelTrade t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		public void sendTradeCapture(string ocg_trade_report_id, string a_ocg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_trade_type, string a_buy_client_acc_id, string a_sell_client_acc_id, string a_buy_rri_bcan, string a_sell_rri_bcan)
		{
			System.DateTime beg = System.DateTime.Now;
			// Eleven arguments after the session go to the _11 pair. Because they travel as an
			// untyped object array, swapping two strings in it, such as the buy and sell client
			// accounts, would not be caught by the compiler.
			object[] param = new object []{AppInfo.CurrentSecuritySession, ocg_trade_report_id, a_ocg_id, a_product_code, a_execution_quantity, a_execution_price, a_bs, a_trade_type, a_buy_client_acc_id, a_sell_client_acc_id, a_buy_rri_bcan, a_sell_rri_bcan};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.sendTradeCapture_11(param_data, out return_data);
				}
				else
				{
									service.ad573f661b3aaeed6e8fd349dc7341a65_11(param_data, out return_data);
	
				}
			}
			else
			{
				service.sendTradeCapture_11(param_data, out return_data);
			}
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run sendTradeCapture t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		public void sendTradeCaptureBuyBCAN(string capture_id, string a_ocg_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, string a_hkex_trade_id, string a_buy_client_acc_id, string a_buy_rri_bcan)
		{
			System.DateTime beg = System.DateTime.Now;
			// Nine arguments after the session, covering only the buy-side account and BCAN, go to
			// the _9 pair.
			object[] param = new object []{AppInfo.CurrentSecuritySession, capture_id, a_ocg_id, a_product_code, a_execution_quantity, a_execution_price, a_bs, a_hkex_trade_id, a_buy_client_acc_id, a_buy_rri_bcan};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.sendTradeCaptureBuyBCAN_9(param_data, out return_data);
				}
				else
				{
									service.a32009c1456c77bd963fa4e8142b0157e_9(param_data, out return_data);
	
				}
			}
			else
			{
				service.sendTradeCaptureBuyBCAN_9(param_data, out return_data);
			}
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run sendTradeCaptureBuyBCAN t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		public void onBehaOfCancelSingleOrder(string a_ocg_id, DSOrders a_order)
		{
			System.DateTime beg = System.DateTime.Now;
			// The whole DSOrders object goes into the array next to the session and OCG id and is
			// serialized with them, giving the _2 pair.
			object[] param = new object []{AppInfo.CurrentSecuritySession, a_ocg_id, a_order};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.onBehaOfCancelSingleOrder_2(param_data, out return_data);
				}
				else
				{
									service.a135381e5513e35e2a18bad8087fa4421_2(param_data, out return_data);
	
				}
			}
			else
			{
				service.onBehaOfCancelSingleOrder_2(param_data, out return_data);
			}
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run onBehaOfCancelSingleOrder t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		public void semiAutomaticTrade(string a_trade_counter_broker, string a_order_id, string a_product_code, decimal a_execution_quantity, decimal a_execution_price, string a_bs, bool a_price_check)
		{
			System.DateTime beg = System.DateTime.Now;
			// a_price_check is packed last as a boxed bool, the seventh argument after the
			// session, so the _7 pair is used.
			object[] param = new object []{AppInfo.CurrentSecuritySession, a_trade_counter_broker, a_order_id, a_product_code, a_execution_quantity, a_execution_price, a_bs, a_price_check};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.semiAutomaticTrade_7(param_data, out return_data);
				}
				else
				{
									service.a75475f018ade67333ba6756e23c905cc_7(param_data, out return_data);
	
				}
			}
			else
			{
				service.semiAutomaticTrade_7(param_data, out return_data);
			}
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run semiAutomaticTrade t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		public void onBehalfOfMassCancel(string a_owning_broker, string a_bs, string a_product_code, string a_market)
		{
			System.DateTime beg = System.DateTime.Now;
			// Four strings follow the session (owning broker, side, product code and market), for
			// the _4 pair.
			object[] param = new object []{AppInfo.CurrentSecuritySession, a_owning_broker, a_bs, a_product_code, a_market};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.onBehalfOfMassCancel_4(param_data, out return_data);
				}
				else
				{
									service.a7fc4deb97533395673e585be8008ff09_4(param_data, out return_data);
	
				}
			}
			else
			{
				service.onBehalfOfMassCancel_4(param_data, out return_data);
			}
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run onBehalfOfMassCancel t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}

		public void setNotificationHandlerThreadSize(int a_size)
		{
			System.DateTime beg = System.DateTime.Now;
			// The size is sent as given, with no range check on this side; with the session it
			// forms a two-element array for the _1 pair.
			object[] param = new object []{AppInfo.CurrentSecuritySession, a_size};
			try
			{
			byte [] param_data = Library.serializeToByteArray(param, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			byte [] return_data = null;
			if (AppInfo.isRemotingDataCompressed)
			{
				if (AppInfo.isCallingPlainTextNameRemoteCall)
				{
					service.setNotificationHandlerThreadSize_1(param_data, out return_data);
				}
				else
				{
									service.a0eebe277553653852018c9f138d03306_1(param_data, out return_data);
	
				}
			}
			else
			{
				service.setNotificationHandlerThreadSize_1(param_data, out return_data);
			}
			Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				// The flags are read again when this message is built, so the log shows their
				// values at the end of the call.
				debugOut("run setNotificationHandlerThreadSize t="+(System.DateTime.Now - beg).TotalMilliseconds+";c/e="+AppInfo.isRemotingDataCompressed+"/"+AppInfo.isRemotingDataEncrypted);
			}
		}
	}
}
