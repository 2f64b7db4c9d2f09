/*
 * Adapts an object that already implements the price feed service so it can be used as a lib
 * service. Every interface method calls the same method on the wrapped host directly and returns
 * its result unchanged. There is no serialization, no security session and no timing.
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
	
	public class PriceFeedServiceBridgeImpl : global::obmeno.pricefeed.IPriceFeedService, global::lib.service.IService
	{
		private global::obmeno.pricefeed.IPriceFeedService host;
		public PriceFeedServiceBridgeImpl(object a_host)
		{
			// The cast throws InvalidCastException if a_host does not implement the price feed
			// interface. A null host passes here and fails on the first call.
			this.host = (global::obmeno.pricefeed.IPriceFeedService)a_host;
		}
		private void debugOut(object a_msg, params object[] a_param)
		{
			global::lib.util.Library.debugOut(this, a_msg, a_param);
		}
		
		public void connectServerService()
		{
		}
		public virtual global::obmeno.pricefeed.PriceFeedData getPriceFeedData(string a_exchange, string a_code){return this.host.getPriceFeedData(a_exchange,a_code);}
		public virtual void savePriceFeedChangedData(){this.host.savePriceFeedChangedData();}
		public virtual void savePriceFeedData(){this.host.savePriceFeedData();}
		public virtual void updatePriceFeedData(global::obmeno.pricefeed.PriceFeedData a_data){this.host.updatePriceFeedData(a_data);}
		public virtual void loadPriceFeedDataFromDb(string a_exchange){this.host.loadPriceFeedDataFromDb(a_exchange);}
		public virtual void refreshFromDb(string a_exchange, global::obmeno.pricefeed.PQField[] a_fields){this.host.refreshFromDb(a_exchange,a_fields);}
	}
}

#pragma warning restore 1591
