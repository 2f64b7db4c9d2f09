/*
 * Carries order-receiver control calls between a caller and an IOrderReceiverController host.
 * OrderReceiverControllerProxyImpl turns each interface call into a byte array with the security
 * session first and the arguments after it. It then invokes one of two entry points on an
 * OrderReceiverControllerProxy, decodes the reply, and logs the elapsed time.
 * OrderReceiverControllerProxy passes the bytes unchanged to a second instance of itself obtained
 * from ObjectRepository. OrderReceiverControllerBridgeImpl implements the same interface on its
 * own by handing each call directly to the host passed to its constructor. Serializing and
 * deserializing both read AppInfo's compression and encryption flags, so a reply is decoded with
 * the request's settings unless those flags change mid-call.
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
	public class OrderReceiverControllerBridgeImpl : obmeno.interfaces.IOrderReceiverController, lib.service.IService
	{
		/// <summary>
		/// Receives every interface call. It is set once, in the constructor.
		/// </summary>
		private obmeno.interfaces.IOrderReceiverController host;
		/// <summary>
		/// The cast throws InvalidCastException when a_host does not implement
		/// IOrderReceiverController, so a wrong host fails at construction. A null host passes the
		/// cast and fails only when a method is first called.
		/// </summary>
		public OrderReceiverControllerBridgeImpl(object a_host) { host = (obmeno.interfaces.IOrderReceiverController)a_host; }
		private void debugOut(object a_msg, params object[] a_param) { Library.debugOut(this, a_msg, a_param); }
		public void connectServerService() { }
		/// <summary>
		/// Each bridge method calls the host with the same arguments in the same order and adds no
		/// checks. Null strings and any DateTime value reach the host as given.
		/// </summary>
		public virtual void sendOrderRecovery(string a_receiver_id, System.DateTime a_time) { host.sendOrderRecovery(a_receiver_id, a_time); }
		public virtual void sendMarketData() { host.sendMarketData(); }
		public virtual void sendDayEndOrderCancelCompleted(string a_exchange, System.DateTime a_cancel_time) { host.sendDayEndOrderCancelCompleted(a_exchange, a_cancel_time); }
		public virtual void sendSystemRefreshNotification(System.DateTime a_time) { host.sendSystemRefreshNotification(a_time); }
		public virtual void removeAndNotifyOldLoginSession(string a_site, string a_policy, string a_user) { host.removeAndNotifyOldLoginSession(a_site, a_policy, a_user); }
	}
	/// <summary>
	/// This class is the service bridge (executed on the client if Secure Proxy is used, else executed on the server)
	/// </summary>
	public class OrderReceiverControllerProxyImpl : obmeno.interfaces.IOrderReceiverController, lib.service.IService
	{
		private string serviceName;
		/// <summary>
		/// Proxy that receives the serialized calls. The constructor casts its untyped argument to
		/// this type and throws InvalidCastException for any other type.
		/// </summary>
		private OrderReceiverControllerProxy service;
		public OrderReceiverControllerProxyImpl(string a_name, object a_service) { serviceName = a_name; service = (OrderReceiverControllerProxy)a_service; }
		private void debugOut(object a_msg, params object[] a_param) { Library.debugOut(this, a_msg, a_param); }
		public void connectServerService() { }
		/// <summary>
		/// Blocks until the proxy call returns. The reply is decoded and then discarded, because
		/// the method returns nothing.
		/// </summary>
		public void sendOrderRecovery(string a_receiver_id, System.DateTime a_time)
		{
			// Start time for the elapsed-milliseconds figure in the finally block. That block runs
			// whether the call returns or throws, so failed calls are logged with their duration
			// too.
			System.DateTime time = System.DateTime.Now;
			try 
			{
				// The element order is the payload layout: session, a_receiver_id, a_time, making
				// three elements. Reordering these changes what each position carries. The entry
				// points' _2 suffix equals the two arguments that follow the session.
				byte[] data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_receiver_id, a_time },
								AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				byte[] return_data = null;
				// How the entry point is chosen. With compression off, the readable name is always
				// used. With compression on, isCallingPlainTextNameRemoteCall picks the readable
				// name when true and the long-named method when false. Example: compressed true
				// and plain-text false calls a009374e1a3862d23442f4d54e8f78b70_2.
				if (AppInfo.isRemotingDataCompressed)
				{
					if (AppInfo.isCallingPlainTextNameRemoteCall) service.sendOrderRecovery_2(data, out return_data);
					else service.a009374e1a3862d23442f4d54e8f78b70_2(data, out return_data);
				}
				else service.sendOrderRecovery_2(data, out return_data);
				// Decoding uses the same two flags as encoding. An exception here or in the remote
				// call still reaches the caller after the finally block has logged it.
				Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				return;
			}
			finally { debugOut("run sendOrderRecovery t=" + (System.DateTime.Now - time).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()); }
		}
		/// <summary>
		/// With no arguments the payload still carries the security session, giving a one-element
		/// array. The entry points carry the _0 suffix.
		/// </summary>
		public void sendMarketData()
		{
			System.DateTime time = System.DateTime.Now;
			try 
			{
				byte[] data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession },
								AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				byte[] return_data = null;
				if (AppInfo.isRemotingDataCompressed)
				{
					if (AppInfo.isCallingPlainTextNameRemoteCall) service.sendMarketData_0(data, out return_data);
					else service.a751a7996a65414a39bc24303e06ceebb_0(data, out return_data);
				}
				else service.sendMarketData_0(data, out return_data);
				Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				return;
			}
			finally { debugOut("run sendMarketData t=" + (System.DateTime.Now - time).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()); }
		}
		/// <summary>
		/// Same sequence as sendOrderRecovery. The payload is session, a_exchange, a_cancel_time.
		/// </summary>
		public void sendDayEndOrderCancelCompleted(string a_exchange, System.DateTime a_cancel_time)
		{
			System.DateTime time = System.DateTime.Now;
			try 
			{
				byte[] data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_exchange, a_cancel_time },
								AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				byte[] return_data = null;
				if (AppInfo.isRemotingDataCompressed)
				{
					if (AppInfo.isCallingPlainTextNameRemoteCall) service.sendDayEndOrderCancelCompleted_2(data, out return_data);
					else service.aa97800d2f2c0a8b733f18bc6789ebae5_2(data, out return_data);
				}
				else service.sendDayEndOrderCancelCompleted_2(data, out return_data);
				Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				return;
			}
			finally { debugOut("run sendDayEndOrderCancelCompleted t=" + (System.DateTime.Now - time).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()); }
		}
		/// <summary>
		/// The payload is two elements, session and a_time, which matches the _1 suffix.
		/// </summary>
		public void sendSystemRefreshNotification(System.DateTime a_time)
		{
			System.DateTime time = System.DateTime.Now;
			try 
			{
				byte[] data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_time },
								AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				byte[] return_data = null;
				if (AppInfo.isRemotingDataCompressed)
				{
					if (AppInfo.isCallingPlainTextNameRemoteCall) service.sendSystemRefreshNotification_1(data, out return_data);
					else service.a0b0c278d8433f9c2db0462e1f667daeb_1(data, out return_data);
				}
				else service.sendSystemRefreshNotification_1(data, out return_data);
				Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				return;
			}
			finally { debugOut("run sendSystemRefreshNotification t=" + (System.DateTime.Now - time).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()); }
		}
		/// <summary>
		/// The payload is four elements: session, a_site, a_policy, a_user. The three arguments
		/// after the session match the _3 suffix.
		/// </summary>
		public void removeAndNotifyOldLoginSession(string a_site, string a_policy, string a_user)
		{
			System.DateTime time = System.DateTime.Now;
			try 
			{
				byte[] data = Library.serializeToByteArray(new object[] { AppInfo.CurrentSecuritySession, a_site, a_policy, a_user },
								AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				byte[] return_data = null;
				if (AppInfo.isRemotingDataCompressed)
				{
					if (AppInfo.isCallingPlainTextNameRemoteCall) service.removeAndNotifyOldLoginSession_3(data, out return_data);
					else service.ad440988aa93ec1e394cf4144e9041b6b_3(data, out return_data);
				}
				else service.removeAndNotifyOldLoginSession_3(data, out return_data);
				Library.deserializeFromByteArray(return_data, AppInfo.isRemotingDataCompressed, AppInfo.isRemotingDataEncrypted);
				return;
			}
			finally { debugOut("run removeAndNotifyOldLoginSession t=" + (System.DateTime.Now - time).TotalMilliseconds.ToString() + ";c/e=" + AppInfo.isRemotingDataCompressed.ToString() + "/" + AppInfo.isRemotingDataEncrypted.ToString()); }
		}
	}
	/// <summary>
	/// This class implements the OBMENO OrderReceiverControllerProxy Class
	/// </summary>
	public class OrderReceiverControllerProxy : lib.remote.AbstractServiceImpl
	{
		/// <summary>
		/// Forwarding target filled in by setSecureServiceImpl. Every method below dereferences it,
		/// so calling one before binding throws NullReferenceException.
		/// </summary>
		private OrderReceiverControllerProxy service;

		private void debugOut(object a_msg, params object[] a_param)
		{
			Library.debugOut(this, a_msg, a_param);
		}
		/// <summary>
		/// The cast throws InvalidCastException if the repository returns a different type for
		/// a_service_name.
		/// </summary>
		public override void setSecureServiceImpl(string a_service_name)
		{
			service = (OrderReceiverControllerProxy)ObjectRepository.getServerSecureService(a_service_name);
		}
		/// <summary>
		/// Each long-named method and its readable twin forward to the method of the same name on
		/// the target. OrderReceiverControllerProxyImpl decides which of the two is called.
		/// </summary>
		public virtual void a009374e1a3862d23442f4d54e8f78b70_2(byte[] a_data, out byte[] a_return_data)
		{
			service.a009374e1a3862d23442f4d54e8f78b70_2(a_data, out a_return_data);
		}
		public virtual void sendOrderRecovery_2(byte[] a_data, out byte[] a_return_data)
		{
			service.sendOrderRecovery_2(a_data, out a_return_data);
		}
		public virtual void a751a7996a65414a39bc24303e06ceebb_0(byte[] a_data, out byte[] a_return_data)
		{
			service.a751a7996a65414a39bc24303e06ceebb_0(a_data, out a_return_data);
		}
		public virtual void sendMarketData_0(byte[] a_data, out byte[] a_return_data)
		{
			service.sendMarketData_0(a_data, out a_return_data);
		}
		public virtual void aa97800d2f2c0a8b733f18bc6789ebae5_2(byte[] a_data, out byte[] a_return_data)
		{
			service.aa97800d2f2c0a8b733f18bc6789ebae5_2(a_data, out a_return_data);
		}
		public virtual void sendDayEndOrderCancelCompleted_2(byte[] a_data, out byte[] a_return_data)
		{
			service.sendDayEndOrderCancelCompleted_2(a_data, out a_return_data);
		}
		public virtual void a0b0c278d8433f9c2db0462e1f667daeb_1(byte[] a_data, out byte[] a_return_data)
		{
			service.a0b0c278d8433f9c2db0462e1f667daeb_1(a_data, out a_return_data);
		}
		public virtual void sendSystemRefreshNotification_1(byte[] a_data, out byte[] a_return_data)
		{
			service.sendSystemRefreshNotification_1(a_data, out a_return_data);
		}
		public virtual void ad440988aa93ec1e394cf4144e9041b6b_3(byte[] a_data, out byte[] a_return_data)
		{
			service.ad440988aa93ec1e394cf4144e9041b6b_3(a_data, out a_return_data);
		}
		public virtual void removeAndNotifyOldLoginSession_3(byte[] a_data, out byte[] a_return_data)
		{
			service.removeAndNotifyOldLoginSession_3(a_data, out a_return_data);
		}
	}
}
