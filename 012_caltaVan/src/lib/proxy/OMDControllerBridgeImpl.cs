/*
 * Adapter exposing an existing IOMDController object as an IOMDController and IService. The
 * constructor casts the host once, and each method forwards its argument to the same host method
 * and returns its result.
 */
using System.Collections;
using obmeno.hkex.omd;
using lib.service;
using obmeno.pricefeed;
using lib.util;

namespace lib.proxy
{
	/// <summary>
	/// Summary description for OMDControllerBridgeImpl.
	/// </summary>
	public class OMDControllerBridgeImpl : IOMDController, IService
	{
		IOMDController host = null;

		public OMDControllerBridgeImpl(object a_host)
		{
			host = (IOMDController)a_host;
		}

		private void debugOut(object a_msg, params object [] a_param)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}

		public void connectServerService()
		{
		}

		public virtual Hashtable getAllMarketStatus()
		{
			// The host's result is cast to Hashtable; a null result passes through unchanged.
			return (Hashtable)host.getAllMarketStatus();
		}

		public virtual Hashtable getMarketStatus(string a_marketCode)
		{
			return (Hashtable)host.getMarketStatus(a_marketCode);
		}

		public virtual void sendPriceQuoteData(PriceQuoteData a_data)
		{
			host.sendPriceQuoteData(a_data);
		}
	}
}
