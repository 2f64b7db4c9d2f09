/*
 * Forwards serialized connector calls to a server-side object of this same class.
 * setSecureServiceImpl first looks that object up in ObjectRepository. After that, each method
 * hands its request bytes to the same-named method on the object and returns the reply bytes
 * through its out parameter. Methods come in pairs, one plain-named and one hex-named. The numeric
 * suffix equals the number of arguments PriceConnectorControllerProxyImpl packs after the security
 * session.
 */
#pragma warning disable 1591

namespace lib.proxy {
	using System.Data.SqlClient;
	using System.Windows.Forms;
	
	using lib.util;
	using lib.info;
	using lib.service;
	using lib.remote;
	
	using Dapfor = global::Dapfor.Library;
	using lib = global::lib;
	using obmeno = global::obmeno;
	
	
	
	public class PriceConnectorControllerProxy : global::lib.remote.AbstractServiceImpl
	{
		
		/// <summary>
		/// Target of every forwarding method. It is null until setSecureServiceImpl runs, so any
		/// call made earlier throws NullReferenceException.
		/// </summary>
		global::lib.proxy.PriceConnectorControllerProxy service;
		
		private void debugOut(object a_msg, params object[] a_param)
		{
			global::lib.util.Library.debugOut(this, a_msg, a_param);
		}
		
		public override void setSecureServiceImpl(string a_service_name)
		{
			// The cast throws InvalidCastException if the repository returns an object of another
			// type under this name.
			this.service = (global::lib.proxy.PriceConnectorControllerProxy)global::lib.service.ObjectRepository.getServerSecureService(a_service_name);
		}
		
		/// <summary>
		/// PriceConnectorControllerProxyImpl.startConnector calls this entry only when data is
		/// compressed and plain-text names are off; in every other case it calls startConnector_1.
		/// The bytes pass through unread.
		/// </summary>
		public virtual void a735b89e3742ae879e22571bcf4c81ac3_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.a735b89e3742ae879e22571bcf4c81ac3_1(a_data, out a_return_data);
		}
		
		
		public virtual void startConnector_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.startConnector_1(a_data, out a_return_data);
		}
		
		public virtual void a83d84d2902b4a5f0054cb89ae8a2aebe_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.a83d84d2902b4a5f0054cb89ae8a2aebe_1(a_data, out a_return_data);
		}
		
		
		public virtual void stopConnector_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.stopConnector_1(a_data, out a_return_data);
		}
		
		public virtual void a3aec150abd15362ad2bd1a12be77a117_2(byte[] a_data, out byte[] a_return_data)
		{
			this.service.a3aec150abd15362ad2bd1a12be77a117_2(a_data, out a_return_data);
		}
		
		
		public virtual void setConnectorSendingEnabled_2(byte[] a_data, out byte[] a_return_data)
		{
			this.service.setConnectorSendingEnabled_2(a_data, out a_return_data);
		}
		
		public virtual void a10f923d1ae4b9aae7eb9eb3884b0b7b9_0(byte[] a_data, out byte[] a_return_data)
		{
			this.service.a10f923d1ae4b9aae7eb9eb3884b0b7b9_0(a_data, out a_return_data);
		}
		
		
		public virtual void reloadConnectorPriceGroup_0(byte[] a_data, out byte[] a_return_data)
		{
			this.service.reloadConnectorPriceGroup_0(a_data, out a_return_data);
		}
		
		public virtual void a5041b9db8f364c5eb36c84d353ef95b3_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.a5041b9db8f364c5eb36c84d353ef95b3_1(a_data, out a_return_data);
		}
		
		
		public virtual void findConnectorStatus_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.findConnectorStatus_1(a_data, out a_return_data);
		}
	}
}

#pragma warning restore 1591
