/*
 * Client-side implementation of the price feed service that sends each call over a
 * PriceFeedServiceProxy. Every method builds a positional object array with
 * AppInfo.CurrentSecuritySession first and the arguments after it. It serializes that array under
 * the current compression and encryption flags, calls either the plain-named or the hex-named
 * proxy entry, and deserializes the reply with the same flags. Only getPriceFeedData uses the
 * reply; the other methods decode it and drop it. A finally block logs each call's duration and
 * flags, whether the call succeeds or throws.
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
	
	public class PriceFeedServiceProxyImpl : global::obmeno.pricefeed.IPriceFeedService, global::lib.service.IService
	{
		string serviceName;
		global::lib.proxy.PriceFeedServiceProxy service;
		
		public PriceFeedServiceProxyImpl(string a_name, object a_service)
		{
			this.serviceName = a_name;
			// a_service must be a PriceFeedServiceProxy or the cast throws InvalidCastException. A
			// null is accepted here and fails on the first call.
			this.service = (global::lib.proxy.PriceFeedServiceProxy)a_service;
		}
		private void debugOut(object a_msg, params object[] a_param)
		{
			global::lib.util.Library.debugOut(this, a_msg, a_param);
		}
		
		public void connectServerService()
		{
		}
		
		public global::obmeno.pricefeed.PriceFeedData getPriceFeedData(string a_exchange, string a_code)
		{
			// Wall-clock start for the elapsed time in the finally log.
			DateTime debugTime = DateTime.Now;
			try
			{
				// Array order is session, exchange, code; the two arguments make this a _2 call.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_exchange
					, a_code
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				// The hex-named entry is used only when compressed and plain-text names are off.
				// compressed=true with plain=true, and compressed=false with either plain value,
				// both go to getPriceFeedData_2.
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.getPriceFeedData_2(paramData, out returnData);
					}
					else
					{
						this.service.adc28a4ecde730d1e90a4ba45c4901f0a_2(paramData, out returnData);
					}
				}
				else
				{
					this.service.getPriceFeedData_2(paramData, out returnData);
				}
				// A null reply returns null. An object of another type throws
				// InvalidCastException, which the finally block still times.
				return (global::obmeno.pricefeed.PriceFeedData)global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run getPriceFeedData t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		public void savePriceFeedChangedData()
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				// The session is sent alone, so the _0 entries are called.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.savePriceFeedChangedData_0(paramData, out returnData);
					}
					else
					{
						this.service.a759e36272c41d72b4d69f94f832d0469_0(paramData, out returnData);
					}
				}
				else
				{
					this.service.savePriceFeedChangedData_0(paramData, out returnData);
				}
				// The reply is decoded but nothing is returned.
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run savePriceFeedChangedData t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		public void savePriceFeedData()
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				// This payload is identical to savePriceFeedChangedData's, so the two calls differ
				// only in which proxy entry receives it.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.savePriceFeedData_0(paramData, out returnData);
					}
					else
					{
						this.service.a3f1b5a38bad0085a3f18bc7c1d476c29_0(paramData, out returnData);
					}
				}
				else
				{
					this.service.savePriceFeedData_0(paramData, out returnData);
				}
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run savePriceFeedData t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		public void updatePriceFeedData(global::obmeno.pricefeed.PriceFeedData a_data)
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				// Session plus the whole PriceFeedData object, hence the _1 entries.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_data
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.updatePriceFeedData_1(paramData, out returnData);
					}
					else
					{
						this.service.ad0f9177ae099d224cedf1f9d08fb43f1_1(paramData, out returnData);
					}
				}
				else
				{
					this.service.updatePriceFeedData_1(paramData, out returnData);
				}
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run updatePriceFeedData t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		public void loadPriceFeedDataFromDb(string a_exchange)
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				// Session and exchange, received by loadPriceFeedDataFromDb_1 or
				// a257b694fa00419f9d108da8123e58425_1.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_exchange
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.loadPriceFeedDataFromDb_1(paramData, out returnData);
					}
					else
					{
						this.service.a257b694fa00419f9d108da8123e58425_1(paramData, out returnData);
					}
				}
				else
				{
					this.service.loadPriceFeedDataFromDb_1(paramData, out returnData);
				}
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run loadPriceFeedDataFromDb t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		public void refreshFromDb(string a_exchange, global::obmeno.pricefeed.PQField[] a_fields)
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				// Session, exchange and the PQField array, in that order, matching the _2 suffix.
				// A null or empty array is packed as given.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_exchange
					, a_fields
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.refreshFromDb_2(paramData, out returnData);
					}
					else
					{
						this.service.aa6613f9cac3899fcec31bde1d6b6ac98_2(paramData, out returnData);
					}
				}
				else
				{
					this.service.refreshFromDb_2(paramData, out returnData);
				}
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				// Logged even when the call throws. For example, a 40 ms uncompressed, unencrypted
				// call logs "run refreshFromDb t=40;c/e=False/False".
				debugOut("run refreshFromDb t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
	}
}

#pragma warning restore 1591
