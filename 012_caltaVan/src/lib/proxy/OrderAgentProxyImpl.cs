/*
 * Implements IOrderAgent on the client side. It packs the security session and arguments into
 * bytes, sends them through an OrderAgentProxy and deserializes the reply, logging each call's
 * duration whether or not the call succeeds. Both methods return nothing, so each reply is
 * deserialized only to be discarded.
 */
using System;

using lib.info;
using lib.remote;
using lib.util;
namespace lib.proxy
{
	public class OrderAgentProxyImpl : lib.service.IService, obmeno.order.IOrderAgent
	{
		private string serviceName;
		private lib.proxy.OrderAgentProxy service;
		public OrderAgentProxyImpl(
			string a_name
			, object a_service
		)
		{
			serviceName = a_name;
			// A null a_service is accepted here and fails only at the first call; a non-null
			// object of another type throws InvalidCastException now.
			this.service = ((lib.proxy.OrderAgentProxy)(a_service));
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

		public void notifyOrderAction(obmeno.order.OrderAction a_action, obmeno.order.DSOrders a_order)
		{
			DateTime m_time = DateTime.Now;
			try
			{
				// Two arguments follow the session, matching the _2 suffix of both proxy methods
				// this calls.
				byte[] _a_data = lib.util.Library.serializeToByteArray(new object[] {  AppInfo.CurrentSecuritySession, a_action, a_order }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);

				byte[] a_return_data = null;
				// Only compression on with isCallingPlainTextNameRemoteCall off selects the
				// a-prefixed method; every other flag combination calls notifyOrderAction_2.
				if ( lib.info.AppInfo.isRemotingDataCompressed )
				{ 
					if( lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
						service.notifyOrderAction_2(_a_data,out a_return_data);
					else 
						service.ad2bd710081def6771678d2039ea45c29_2(_a_data,out a_return_data);
				}
							
				else
					service.notifyOrderAction_2(_a_data,out a_return_data);
				lib.util.Library.deserializeFromByteArray(a_return_data, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run notifyOrderAction t=" + ((System.TimeSpan)(DateTime.Now - m_time)).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
			}
		}

		public void sendMarketData()
		{
			DateTime m_time = DateTime.Now;
			try
			{
				// Only the session is sent, matching the _0 suffix.
				byte[] _a_data = lib.util.Library.serializeToByteArray(new object[] {  AppInfo.CurrentSecuritySession }, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);

				byte[] a_return_data = null;
				if ( lib.info.AppInfo.isRemotingDataCompressed )
				{ 
					if( lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
						service.sendMarketData_0(_a_data,out a_return_data);
					else 
						service.a751a7996a65414a39bc24303e06ceebb_0(_a_data,out a_return_data);
				}
							
				else
					service.sendMarketData_0(_a_data,out a_return_data);
				// Any exception from the call or from deserializing still reaches the caller after
				// the finally block has logged the time.
				lib.util.Library.deserializeFromByteArray(a_return_data, lib.info.AppInfo.isRemotingDataCompressed, lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run sendMarketData t=" + ((System.TimeSpan)(DateTime.Now - m_time)).TotalMilliseconds.ToString() + ";c/e=" + lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString());
			}
		}

	}
}
