/*
 * Implements the connector controller interface on the client side by turning each call into a
 * remote call through a PriceConnectorControllerProxy. Every method follows the same steps: note
 * the start time, serialize the current security session plus the call's arguments into one byte
 * array, and pick the plain-named or hex-named entry on the proxy. It then deserializes the reply
 * and logs the elapsed time in a finally block. Compression and encryption settings come from
 * AppInfo and are applied both when building the request and when reading the reply.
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
	
	public class PriceConnectorControllerProxyImpl : global::obmeno.pricefeed.IPriceConnectorController, global::lib.service.IService
	{
		string serviceName;
		global::lib.proxy.PriceConnectorControllerProxy service;
		
		public PriceConnectorControllerProxyImpl(string a_name, object a_service)
		{
			this.serviceName = a_name;
			// The cast throws InvalidCastException unless a_service is a
			// PriceConnectorControllerProxy. A null passes here and fails on the first remote call
			// instead.
			this.service = (global::lib.proxy.PriceConnectorControllerProxy)a_service;
		}
		
		private void debugOut(object a_msg, params object[] a_param)
		{
			global::lib.util.Library.debugOut(this, a_msg, a_param);
		}
		
		public void connectServerService()
		{
		}
		
		public void startConnector(string a_connector_id)
		{
			// Start time for the duration logged in the finally block.
			DateTime debugTime = DateTime.Now;
			try
			{
				// The payload is a positional array: the security session first, then the
				// connector id. Compression and encryption follow the AppInfo flags as read at
				// this moment.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_connector_id
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				// The hex-named method is called only when compression is on and plain-text names
				// are off. For example, compressed=true with plain=false goes to
				// a735b89e3742ae879e22571bcf4c81ac3_1, while compressed=false goes to
				// startConnector_1 whatever the plain-text flag says.
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.startConnector_1(paramData, out returnData);
					}
					else
					{
						this.service.a735b89e3742ae879e22571bcf4c81ac3_1(paramData, out returnData);
					}
				}
				else
				{
					this.service.startConnector_1(paramData, out returnData);
				}
				// The reply is decoded with the same flags, but its value is discarded; decoding
				// still runs for this void call.
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				// Runs even when the call throws, so failed calls are timed too. A 12 ms call with
				// compression on and encryption off logs "run startConnector t=12;c/e=True/False".
				debugOut("run startConnector t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		/// <summary>
		/// Same steps as startConnector, using stopConnector_1 or
		/// a83d84d2902b4a5f0054cb89ae8a2aebe_1 under the same flag rule.
		/// </summary>
		public void stopConnector(string a_connector_id)
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_connector_id
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.stopConnector_1(paramData, out returnData);
					}
					else
					{
						this.service.a83d84d2902b4a5f0054cb89ae8a2aebe_1(paramData, out returnData);
					}
				}
				else
				{
					this.service.stopConnector_1(paramData, out returnData);
				}
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run stopConnector t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		public void setConnectorSendingEnabled(string a_connector_id, bool a_enabled)
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				// Three entries: the session, the connector id, then the enabled flag boxed as a
				// bool. Two arguments after the session give the _2 suffix on the target methods.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_connector_id
					, a_enabled
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.setConnectorSendingEnabled_2(paramData, out returnData);
					}
					else
					{
						this.service.a3aec150abd15362ad2bd1a12be77a117_2(paramData, out returnData);
					}
				}
				else
				{
					this.service.setConnectorSendingEnabled_2(paramData, out returnData);
				}
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run setConnectorSendingEnabled t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		public void reloadConnectorPriceGroup()
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				// Only the session is sent, so the _0 entries are used.
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.reloadConnectorPriceGroup_0(paramData, out returnData);
					}
					else
					{
						this.service.a10f923d1ae4b9aae7eb9eb3884b0b7b9_0(paramData, out returnData);
					}
				}
				else
				{
					this.service.reloadConnectorPriceGroup_0(paramData, out returnData);
				}
				global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run reloadConnectorPriceGroup t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
		
		public string findConnectorStatus(string a_connector_id)
		{
			DateTime debugTime = DateTime.Now;
			try
			{
				byte[] paramData = global::lib.util.Library.serializeToByteArray(new object[] {
					global::lib.info.AppInfo.CurrentSecuritySession
					, a_connector_id
				}, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
				byte[] returnData = null;
				if (global::lib.info.AppInfo.isRemotingDataCompressed)
				{
					if (global::lib.info.AppInfo.isCallingPlainTextNameRemoteCall)
					{
						this.service.findConnectorStatus_1(paramData, out returnData);
					}
					else
					{
						this.service.a5041b9db8f364c5eb36c84d353ef95b3_1(paramData, out returnData);
					}
				}
				else
				{
					this.service.findConnectorStatus_1(paramData, out returnData);
				}
				// The reply is cast to string. A null reply yields null, and any other type throws
				// InvalidCastException, which the finally block still logs.
				return (string)global::lib.util.Library.deserializeFromByteArray(returnData, global::lib.info.AppInfo.isRemotingDataCompressed, global::lib.info.AppInfo.isRemotingDataEncrypted);
			}
			finally
			{
				debugOut("run findConnectorStatus t=" + (DateTime.Now - debugTime).TotalMilliseconds.ToString() + ";c/e=" + global::lib.info.AppInfo.isRemotingDataCompressed.ToString() + "/" + global::lib.info.AppInfo.isRemotingDataEncrypted.ToString(), new object[0]);
			}
		}
	}
}

#pragma warning restore 1591
