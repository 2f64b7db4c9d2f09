/*
 * Forwards price quote calls as raw byte arrays to a PriceQuoteServiceProxy looked up by name
 * through ObjectRepository. Each method hands its request to the same-named method on that target
 * and returns the reply through its out parameter.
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
	
	
	
	public class PriceQuoteServiceProxy : global::lib.remote.AbstractServiceImpl
	{
		
		/// <summary>
		/// Null until setSecureServiceImpl assigns it, so the forwarding methods depend on that
		/// call coming first.
		/// </summary>
		global::lib.proxy.PriceQuoteServiceProxy service;
		
		private void debugOut(object a_msg, params object[] a_param)
		{
			global::lib.util.Library.debugOut(this, a_msg, a_param);
		}
		
		public override void setSecureServiceImpl(string a_service_name)
		{
			this.service = (global::lib.proxy.PriceQuoteServiceProxy)global::lib.service.ObjectRepository.getServerSecureService(a_service_name);
		}
		
		/// <summary>
		/// PriceQuoteServiceProxyImpl.getPriceQuoteData takes this entry only when data is
		/// compressed and plain-text names are off.
		/// </summary>
		public virtual void ae110067223a6914c837161a51b4e6c99_2(byte[] a_data, out byte[] a_return_data)
		{
			this.service.ae110067223a6914c837161a51b4e6c99_2(a_data, out a_return_data);
		}
		
		
		public virtual void getPriceQuoteData_2(byte[] a_data, out byte[] a_return_data)
		{
			this.service.getPriceQuoteData_2(a_data, out a_return_data);
		}
		
		public virtual void ab52f2ace787e7c49732171aee80b0d37_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.ab52f2ace787e7c49732171aee80b0d37_1(a_data, out a_return_data);
		}
		
		
		public virtual void updatePriceQuoteData_1(byte[] a_data, out byte[] a_return_data)
		{
			this.service.updatePriceQuoteData_1(a_data, out a_return_data);
		}
	}
}

#pragma warning restore 1591
