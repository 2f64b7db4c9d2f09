/*
 * Every method times itself and logs the elapsed milliseconds with the compression and encryption
 * flags in a finally block. Between those steps it picks one of two proxy entry points from
 * AppInfo flags, which are read fresh on each call. connectServerService does nothing, so the
 * proxy given to the constructor must already be ready to forward calls.
 */
using System;
using System.Collections;

using lib.info;
using lib.remote;
using lib.util;
namespace lib.proxy
{
	/// <summary>
	/// Client adapter for obmeno.hkex.omd.IOMDController: each call packs the current security session
	/// and arguments into one byte array, sends it through an OMDControllerProxy, and unpacks the
	/// reply with the same compression and encryption flags.
	/// </summary>
	public class OMDControllerProxyImpl : lib.service.IService, obmeno.hkex.omd.IOMDController
	{
		private string serviceName;
		private lib.proxy.OMDControllerProxy service;
		public OMDControllerProxyImpl(
			string a_name
			, object a_service
		)
		{
			serviceName = a_name;
			// A non-null object of another type throws InvalidCastException here; a null a_service
			// is stored and fails only at the first call.
			this.service = ((lib.proxy.OMDControllerProxy)(a_service));
		}

		private void debugOut
		(
			object a_msg,
			params object[] a_param
		)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}

		public void connectServerService()
		{
		}

		public System.Collections.Hashtable getAllMarketStatus()
		{
			DateTime m_time = DateTime.Now;
			try
			{
				// The session always goes first, then the interface arguments in declaration
				// order. The number after the underscore in the proxy method names is how many
				// arguments follow the session: none here, one for getMarketStatus and
				// sendPriceQuoteData.
				byte[] _a_data = lib.util.Library.serializeToByteArray(new object[] {  AppInfo.CurrentSecuritySession }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);

				byte[] a_return_data = null;
				// Only compression on with isCallingPlainTextNameRemoteCall off selects the
				// a-prefixed entry point; the other three flag combinations call
				// getAllMarketStatus_0.
				if ( lib.info.AppInfo.isRemotingDataCompressed )
				{ 
					if( lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
						service.getAllMarketStatus_0(_a_data,out a_return_data);
					else 
						service.a11110adf2f8ae462f66472d130a49aea_0(_a_data,out a_return_data);
				}
							
				else
					service.getAllMarketStatus_0(_a_data,out a_return_data);
				// Throws InvalidCastException if the reply holds anything other than a Hashtable;
				// a null result passes the cast as null.
				return (System.Collections.Hashtable)lib.util.Library.deserializeFromByteArray(a_return_data, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				// Runs on success and on exception, so every call is logged, for example t=250
				// when the call took a quarter of a second.
				debugOut("run getAllMarketStatus t=" + ((System.TimeSpan)(DateTime.Now - m_time)).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
			}
		}

		public System.Collections.Hashtable getMarketStatus(string a_marketCode)
		{
			DateTime m_time = DateTime.Now;
			try
			{
				byte[] _a_data = lib.util.Library.serializeToByteArray(new object[] {  AppInfo.CurrentSecuritySession, a_marketCode }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);

				byte[] a_return_data = null;
				if ( lib.info.AppInfo.isRemotingDataCompressed )
				{ 
					if( lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
						service.getMarketStatus_1(_a_data,out a_return_data);
					else 
						service.adeb1fff1abb63a7a4270ed42e4d97e6c_1(_a_data,out a_return_data);
				}
							
				else
					service.getMarketStatus_1(_a_data,out a_return_data);
				return (System.Collections.Hashtable)lib.util.Library.deserializeFromByteArray(a_return_data, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run getMarketStatus t=" + ((System.TimeSpan)(DateTime.Now - m_time)).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
			}
		}

		public void sendPriceQuoteData(obmeno.pricefeed.PriceQuoteData a_data)
		{
			DateTime m_time = DateTime.Now;
			try
			{
				byte[] _a_data = lib.util.Library.serializeToByteArray(new object[] {  AppInfo.CurrentSecuritySession, a_data }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);

				byte[] a_return_data = null;
				if ( lib.info.AppInfo.isRemotingDataCompressed )
				{ 
					if( lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
						service.sendPriceQuoteData_1(_a_data,out a_return_data);
					else 
						service.a0c19a1c8e9dc4e44521ed5c1cc19f92d_1(_a_data,out a_return_data);
				}
							
				else
					service.sendPriceQuoteData_1(_a_data,out a_return_data);
				// The reply is deserialized and then dropped, so a reply that cannot be
				// deserialized still makes this void method throw.
				lib.util.Library.deserializeFromByteArray(a_return_data, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run sendPriceQuoteData t=" + ((System.TimeSpan)(DateTime.Now - m_time)).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
			}
		}

	}
}
