/*
 * Wraps an object implementing the price quote service and passes getPriceQuoteData and
 * updatePriceQuoteData straight to it, returning its result. No remoting or serialization takes
 * place, and it can be used as a lib service.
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
	
	public class PriceQuoteServiceBridgeImpl : global::obmeno.pricefeed.IPriceQuoteService, global::lib.service.IService
	{
		private global::obmeno.pricefeed.IPriceQuoteService host;
		public PriceQuoteServiceBridgeImpl(object a_host)
		{
			// Throws InvalidCastException if a_host does not implement the price quote interface.
			this.host = (global::obmeno.pricefeed.IPriceQuoteService)a_host;
		}
		private void debugOut(object a_msg, params object[] a_param)
		{
			global::lib.util.Library.debugOut(this, a_msg, a_param);
		}
		
		public void connectServerService()
		{
		}
		public virtual global::obmeno.pricefeed.PriceQuoteData getPriceQuoteData(string a_exchange, string a_code){return this.host.getPriceQuoteData(a_exchange,a_code);}
		public virtual void updatePriceQuoteData(global::obmeno.pricefeed.PriceQuoteData a_data){this.host.updatePriceQuoteData(a_data);}
	}
}

#pragma warning restore 1591
