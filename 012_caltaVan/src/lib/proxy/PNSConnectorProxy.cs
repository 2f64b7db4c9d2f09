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
	public class PNSConnectorBridgeImpl : obmeno.hkex.pns.IPNSConnector, lib.service.IService
	{
		/// <summary>
		/// The interface declares no members here, so the bridge only stores the host; the cast
		/// still fails if the host does not implement IPNSConnector.
		/// </summary>
		private obmeno.hkex.pns.IPNSConnector host;
		public PNSConnectorBridgeImpl(object a_host) { host = (obmeno.hkex.pns.IPNSConnector)a_host; }
		private void debugOut(object a_msg, params object[] a_param) { Library.debugOut(this, a_msg, a_param); }
		public void connectServerService() { }
	}
	/// <summary>
	/// This class is the service bridge (executed on the client if Secure Proxy is used, else executed on the server)
	/// </summary>
	public class PNSConnectorProxyImpl : obmeno.hkex.pns.IPNSConnector, lib.service.IService
	{
		private string serviceName;
		private PNSConnectorProxy service;
		/// <summary>
		/// The constructor throws InvalidCastException if the service is not a PNSConnectorProxy.
		/// </summary>
		public PNSConnectorProxyImpl(string a_name, object a_service) { serviceName = a_name; service = (PNSConnectorProxy)a_service; }
		private void debugOut(object a_msg, params object[] a_param) { Library.debugOut(this, a_msg, a_param); }
		public void connectServerService() { }
	}
	/// <summary>
	/// This class implements the OBMENO PNSConnectorProxy Class
	/// </summary>
	public class PNSConnectorProxy : lib.remote.AbstractServiceImpl
	{
		private PNSConnectorProxy service;

		private void debugOut(object a_msg, params object[] a_param)
		{
			Library.debugOut(this, a_msg, a_param);
		}
		public override void setSecureServiceImpl(string a_service_name)
		{
			// The repository entry registered under this name must be a PNSConnectorProxy.
			service = (PNSConnectorProxy)ObjectRepository.getServerSecureService(a_service_name);
		}
	}
}
