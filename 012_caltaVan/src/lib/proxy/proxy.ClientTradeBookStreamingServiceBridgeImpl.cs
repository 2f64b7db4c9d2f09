/*
 * Exposes an in-process IClientTradeBookStreamingService host through the same interface plus
 * IService. Each call, including file listing and file reads, is forwarded directly and its result
 * returned unchanged.
 */
using obmeno.hkex.cccg;
using obmeno.order;

using lib.util;
using lib.info;
using lib.service;
using obmeno.pricefeed;
using lib.exception;
namespace lib.proxy
{
	public class ClientTradeBookStreamingServiceBridgeImpl : IClientTradeBookStreamingService, IService
	{
		private obmeno.order.IClientTradeBookStreamingService host;
		public ClientTradeBookStreamingServiceBridgeImpl(object a_host)
		{
			// Throws InvalidCastException if a_host does not implement the streaming service
			// interface; a null host fails only at the first call.
			host = (IClientTradeBookStreamingService)a_host;
		}

		private void debugOut(object a_msg,params object[] a_param) {
			lib.util.Library.debugOut(this,a_msg,a_param);
		}

		#region IClientTradeBookStreamingService Members

		public virtual string getAE()
		{
			return host.getAE();
		}

		public virtual int getPort()
		{
			return host.getPort();
		}

		public virtual void enableClientAccTradeBook(TradeBookLoginInfo a_info)
		{
			host.enableClientAccTradeBook(a_info);
		}

		public virtual string[] getFiles(string a_path, string a_pattern)
		{
			return host.getFiles(a_path,a_pattern);
		}

		public virtual byte[] getFile(string a_file_name)
		{
			return host.getFile(a_file_name);
		}

		public virtual void sendUserDefinedAvgCost(string a_client_acc, string a_product_id, decimal a_ud_avg_cost)
		{
			host.sendUserDefinedAvgCost(a_client_acc,a_product_id,a_ud_avg_cost);
		}

		#endregion

		#region IService Members

		/// <summary>
		/// Empty because the host is used directly, so there is nothing to connect.
		/// </summary>
		public void connectServerService() {
		}

		#endregion
	}
}
