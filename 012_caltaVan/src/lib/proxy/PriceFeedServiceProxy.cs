/*
 * Forwards serialized price feed calls to a server-side PriceFeedServiceProxy that
 * setSecureServiceImpl finds by name in ObjectRepository. Each method passes its request bytes to
 * the same-named method on that target and returns the reply bytes through its out parameter,
 * without reading either buffer. PriceFeedServiceProxyImpl chooses between the plain-named and
 * hex-named member of each pair. The numeric suffix equals the number of arguments it sends after
 * the security session.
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
	
	
	
	public class PriceFeedServiceProxy : global::lib.remote.AbstractServiceImpl
	{
		
		/// <summary>
		/// Set only by setSecureServiceImpl; any forwarding call made before that throws
		/// NullReferenceException.
		/// </summary>
		global::lib.proxy.PriceFeedServiceProxy service;
		
		private void debugOut(object a_msg, params object[] a_param)
		{
			global::lib.util.Library.debugOut(this, a_msg, a_param);
		}
		
		public override void setSecureServiceImpl(string a_service_name)
		{
			// Throws InvalidCastException if the repository holds another type under
			// a_service_name.
			this.service = (global::lib.proxy.PriceFeedServiceProxy)global::lib.service.ObjectRepository.getServerSecureService(a_service_name);
		}
		
		/// <summary>
		/// Used for getPriceFeedData when data is compressed and plain-text names are off;
		/// getPriceFeedData_2 serves every other case.
		/// </summary>
		public virtual void adc28a4ecde730d1e90a4ba45c4901f0a_2(byte[] a_data, out byte[] a_return_data)
		{
			this.service.adc28a4ecde730d1e90a4ba45c4901f0a_2(a_data, out a_return_data);
		}
		
		
		public virtual void getPriceFeedData_2(byte[] a_data, out byte[] a_return_data)
		{
			this.service.getPriceFeedData_2(a_data, out a_return_data);
		}
		
		public virtual void a759e36272c41d72b4d69f94f832d0469_0(byte[] a_data, out byte[] a_return_data)
		{
			this.service.a759e36272c41d72b4d69f94f832d0469_0(a_data, out a_return_data);
		}
		
		
		public virtual void savePriceFeedChangedData_0(byte[] a_data, out byte[] a_return_data)
		{
			this.service.savePriceFeedChangedData_0(a_data, out a_return_data);
		}
		
		public virtual void a3f1b5a38bad0085a3f18bc7c1d476c29_0(byte[] a_data, out byte[] a_return_data)
		{
			this.service.a3f1b5a38bad0085a3f18bc7c1d476c29_0(a_data, out a_return_data);
		}
		
		
		public virtual void savePriceFeedData_0(byte[] a_data, out byte[] a_return_data)
		{
			this.service.savePriceFeedData_0(a_data, out a_return_data);
		}
		
		public virtual void ad0f9177ae099d224cedf1f9d08fb43f1_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.ad0f9177ae099d224cedf1f9d08fb43f1_1(a_data, out a_return_data);
		}
		
		
		public virtual void updatePriceFeedData_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.updatePriceFeedData_1(a_data, out a_return_data);
		}
		
		public virtual void a257b694fa00419f9d108da8123e58425_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.a257b694fa00419f9d108da8123e58425_1(a_data, out a_return_data);
		}
		
		
		public virtual void loadPriceFeedDataFromDb_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.loadPriceFeedDataFromDb_1(a_data, out a_return_data);
		}
		
		/// <summary>
		/// Counterpart of refreshFromDb_2, chosen under the same flag rule.
		/// </summary>
		public virtual void aa6613f9cac3899fcec31bde1d6b6ac98_2(byte[] a_data, out byte[] a_return_data)
		{
			this.service.aa6613f9cac3899fcec31bde1d6b6ac98_2(a_data, out a_return_data);
		}
		
		
		public virtual void refreshFromDb_2(byte[] a_data, out byte[] a_return_data)
		{
			this.service.refreshFromDb_2(a_data, out a_return_data);
		}
	}
}

#pragma warning restore 1591
