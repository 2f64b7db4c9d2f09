/*
 * Client-side price quote service that serializes each call and sends it through a
 * PriceQuoteServiceProxy. getPriceQuoteData sends the session, exchange and code and casts the
 * decoded reply to PriceQuoteData. updatePriceQuoteData sends the session and the data object and
 * discards the reply. Both time themselves and log the duration and the AppInfo compression and
 * encryption flags in a finally block.
 */
#pragma warning disable 1591

namespace lib.proxy {
	using System;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	
	using lib.util;
	using lib.info;
	using lib.service;
	using lib.remote;
	
	using Dapfor = global::Dapfor.Library;
	using lib = global::lib;
	using obmeno = global::obmeno;
	
	public class PriceQuoteServiceProxyImpl : global::obmeno.pricefeed.IPriceQuoteService, global::lib.service.IService
	{
		string serviceName;
		global::lib.proxy.PriceQuoteServiceProxy service;
		
		public PriceQuoteServiceProxyImpl(string a_name, object a_service)
		{
			this.serviceName = a_name;
			// The cast throws InvalidCastException for any type other than PriceQuoteServiceProxy.
			this.service = (global::lib.proxy.PriceQuoteServiceProxy)a_service;
		}
		private void debugOut(object a_msg, params object[] a_param)
		{
			global::lib.util.Library.debugOut(this, a_msg, a_param);
		}
		
		public void connectServerService()
		{
		}
		
		public global::obmeno.pricefeed.PriceQuoteData getPriceQuoteData(string a_exchange, string a_code)
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				// Session first, then exchange and code; two arguments select the _2 entries.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_exchange
					, a_code
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				// compressed=true with plain-text names off calls
				// ae110067223a6914c837161a51b4e6c99_2; every other flag combination calls
				// getPriceQuoteData_2.
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.getPriceQuoteData_2(paramData, out returnData);
					}
					else
					{
						this.service.ae110067223a6914c837161a51b4e6c99_2(paramData, out returnData);
					}
				}
				else
				{
					this.service.getPriceQuoteData_2(paramData, out returnData);
				}
				// The reply is decoded with the flags as read now, not as read when the request
				// was built; if AppInfo changes in between, the two can differ.
				return (global::obmeno.pricefeed.PriceQuoteData)global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run getPriceQuoteData t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		public void updatePriceQuoteData(global::obmeno.pricefeed.PriceQuoteData a_data)
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				// The second entry is the PriceQuoteData object itself, matching the _1 entries.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_data
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.updatePriceQuoteData_1(paramData, out returnData);
					}
					else
					{
						this.service.ab52f2ace787e7c49732171aee80b0d37_1(paramData, out returnData);
					}
				}
				else
				{
					this.service.updatePriceQuoteData_1(paramData, out returnData);
				}
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run updatePriceQuoteData t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
	}
}

#pragma warning restore 1591
