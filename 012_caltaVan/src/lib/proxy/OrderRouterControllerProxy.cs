/*
 * Lets callers start, stop and query routers named by a_router_id, and send them custom requests,
 * through IOrderRouterController. OrderRouterControllerBridgeImpl calls a host object directly.
 * OrderRouterControllerProxyImpl serializes each call, with the security session first and then
 * the arguments, and sends it to an OrderRouterControllerProxy. That proxy forwards the bytes to
 * an instance obtained from ObjectRepository. findRouterStatus and sendCustomRequest return
 * values, which ProxyImpl gets by casting the deserialized reply. Every ProxyImpl call logs its
 * duration and the compression and encryption flags in a finally block, so failed calls are timed
 * as well.
 */
using System;
using lib.info;
using lib.remote;
using lib.service;
using lib.util;
using lib.data;


namespace lib.proxy
{
	/// <summary>
	/// This class is the service bridge (executed on the server)
	/// </summary>
	public class OrderRouterControllerBridgeImpl : obmeno.interfaces.IOrderRouterController, lib.service.IService
	{
		private obmeno.interfaces.IOrderRouterController host;
		/// <summary>
		/// The cast throws InvalidCastException when a_host does not implement
		/// IOrderRouterController. A null host is accepted and fails on the first call.
		/// </summary>
		public OrderRouterControllerBridgeImpl(object a_host) { host = (obmeno.interfaces.IOrderRouterController)a_host; }
		private void debugOut(object a_msg, params object[] a_param) { Library.debugOut(this, a_msg, a_param); }
		public void connectServerService() { }
		/// <summary>
		/// Router ids go to the host without any check. How a null or unknown id is handled is left
		/// to the host.
		/// </summary>
		public virtual void startRouter(string a_router_id) { host.startRouter(a_router_id); }
		public virtual void stopRouter(string a_router_id) { host.stopRouter(a_router_id); }
		/// <summary>
		/// Both value-returning calls pass the host's result back unchanged, null included.
		/// </summary>
		public virtual string findRouterStatus(string a_router_id) { return host.findRouterStatus(a_router_id); }
		public virtual lib.info.CustomReply sendCustomRequest(string a_router_id, lib.info.CustomRequest a_req) { return host.sendCustomRequest(a_router_id, a_req); }
	}
	/// <summary>
	/// This class is the service bridge (executed on the client if Secure Proxy is used, else executed on the server)
	/// </summary>
	public class OrderRouterControllerProxyImpl : obmeno.interfaces.IOrderRouterController, lib.service.IService
	{
		private string serviceName;
		private OrderRouterControllerProxy service;
		/// <summary>
		/// The untyped a_service is cast here, so passing a different proxy type fails at
		/// construction.
		/// </summary>
		public OrderRouterControllerProxyImpl(string a_name, object a_service) { serviceName = a_name; service = (OrderRouterControllerProxy)a_service; }
		private void debugOut(object a_msg, params object[] a_param) { Library.debugOut(this, a_msg, a_param); }
		public void connectServerService() { }
		/// <summary>
		/// Returns only after the remote side replies. Success is signalled solely by the absence
		/// of an exception.
		/// </summary>
		public void startRouter(string a_router_id)
		{
			System.DateTime time = System.DateTime.Now;
			try 
			{
				// startRouter, stopRouter and findRouterStatus all send the same two-element
				// payload of session and router id. Only the chosen entry point tells the
				// operations apart.
				byte[] data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_router_id },
								AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				byte[] return_data = null;
				// With compression off, startRouter_1 is always called. With compression on,
				// isCallingPlainTextNameRemoteCall picks startRouter_1 when true and
				// a6205b3ecf88759b4b915cfd9bd0a7836_1 when false.
				if (AppInfo.isRemotingDataCompressed)
				{
					if (AppInfo.isCallingPlainTextNameRemoteCall) service.startRouter_1(data, out return_data);
					else service.a6205b3ecf88759b4b915cfd9bd0a7836_1(data, out return_data);
				}
				else service.startRouter_1(data, out return_data);
				// The reply is decoded and dropped, since stopping or starting returns nothing to
				// the caller.
				Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				return;
			}
			finally { debugOut("run startRouter t=" + (System.DateTime.Now - time).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()); }
		}
		public void stopRouter(string a_router_id)
		{
			System.DateTime time = System.DateTime.Now;
			try 
			{
				byte[] data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_router_id },
								AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				byte[] return_data = null;
				if (AppInfo.isRemotingDataCompressed)
				{
					if (AppInfo.isCallingPlainTextNameRemoteCall) service.stopRouter_1(data, out return_data);
					else service.a9fd6b5bb6986904f9e3971ab2cb5cd48_1(data, out return_data);
				}
				else service.stopRouter_1(data, out return_data);
				Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				return;
			}
			finally { debugOut("run stopRouter t=" + (System.DateTime.Now - time).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()); }
		}
		/// <summary>
		/// Builds the same payload as startRouter but reads the reply as the result.
		/// </summary>
		public string findRouterStatus(string a_router_id)
		{
			System.DateTime time = System.DateTime.Now;
			try 
			{
				byte[] data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_router_id },
								AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				byte[] return_data = null;
				if (AppInfo.isRemotingDataCompressed)
				{
					if (AppInfo.isCallingPlainTextNameRemoteCall) service.findRouterStatus_1(data, out return_data);
					else service.a14a4e39771a5747bac80822e69f3f1f1_1(data, out return_data);
				}
				else service.findRouterStatus_1(data, out return_data);
				// The decoded reply must be a string or null. Any other type makes the cast throw
				// InvalidCastException, which reaches the caller after the timing log.
				return (string)Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally { debugOut("run findRouterStatus t=" + (System.DateTime.Now - time).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()); }
		}
		public lib.info.CustomReply sendCustomRequest(string a_router_id, lib.info.CustomRequest a_req)
		{
			System.DateTime time = System.DateTime.Now;
			try 
			{
				// The payload has three elements: session, a_router_id, a_req. The _2 suffix on
				// the entry points counts the two arguments after the session.
				byte[] data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_router_id, a_req },
								AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				byte[] return_data = null;
				if (AppInfo.isRemotingDataCompressed)
				{
					if (AppInfo.isCallingPlainTextNameRemoteCall) service.sendCustomRequest_2(data, out return_data);
					else service.af3a04c0885cb35d4fff5487b4ac48e81_2(data, out return_data);
				}
				else service.sendCustomRequest_2(data, out return_data);
				// The reply must decode to a CustomReply or null, otherwise the cast throws.
				return (lib.info.CustomReply)Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
			}
			finally { debugOut("run sendCustomRequest t=" + (System.DateTime.Now - time).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()); }
		}
	}
	/// <summary>
	/// This class implements the OBMENO OrderRouterControllerProxy Class
	/// </summary>
	public class OrderRouterControllerProxy : lib.remote.AbstractServiceImpl
	{
		/// <summary>
		/// Set by setSecureServiceImpl. Until then every forwarding method throws
		/// NullReferenceException.
		/// </summary>
		private OrderRouterControllerProxy service;

		private void debugOut(object a_msg, params object[] a_param)
		{
			Library.debugOut(this, a_msg, a_param);
		}
		public override void setSecureServiceImpl(string a_service_name)
		{
			service = (OrderRouterControllerProxy)ObjectRepository.getServerSecureService(a_service_name);
		}
		/// <summary>
		/// Each pair of entry points forwards bytes to the method of the same name on the target,
		/// unchanged and uninspected.
		/// </summary>
		public virtual void a6205b3ecf88759b4b915cfd9bd0a7836_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a6205b3ecf88759b4b915cfd9bd0a7836_1(a_data, out a_return_data);
		}
		public virtual void startRouter_1(byte[] a_data, out byte[] a_return_data)
		{
			service.startRouter_1(a_data, out a_return_data);
		}
		public virtual void a9fd6b5bb6986904f9e3971ab2cb5cd48_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a9fd6b5bb6986904f9e3971ab2cb5cd48_1(a_data, out a_return_data);
		}
		public virtual void stopRouter_1(byte[] a_data, out byte[] a_return_data)
		{
			service.stopRouter_1(a_data, out a_return_data);
		}
		public virtual void a14a4e39771a5747bac80822e69f3f1f1_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a14a4e39771a5747bac80822e69f3f1f1_1(a_data, out a_return_data);
		}
		public virtual void findRouterStatus_1(byte[] a_data, out byte[] a_return_data)
		{
			service.findRouterStatus_1(a_data, out a_return_data);
		}
		public virtual void af3a04c0885cb35d4fff5487b4ac48e81_2(byte[] a_data, out byte[] a_return_data)
		{
			service.af3a04c0885cb35d4fff5487b4ac48e81_2(a_data, out a_return_data);
		}
		public virtual void sendCustomRequest_2(byte[] a_data, out byte[] a_return_data)
		{
			service.sendCustomRequest_2(a_data, out a_return_data);
		}
	}
}
