/*
 * Subscribes to products by registering broadcast type keys of the form "PriceFeedData full type
 * name:exchange:product". removeProduct must build the identical key.
 */
using System;
using lib.util;
using lib.streaming;
using lib;

namespace obmeno.pricefeed
{
	[Serializable]
	public class PriceFeedFilter : StreamingFilter
	{
		public void addProduct (string a_exchange, string a_product_code)
		{
			addBroadcastType (typeof(PriceFeedData).FullName+":"+a_exchange+":"+a_product_code);
		}

		public void removeAllProducts ()
		{
			removeAllBroadcastTypes ();
		}

		public void removeProduct (string a_exchange, string a_product_code)
		{
			removeBroadcastType (typeof(PriceFeedData).FullName+":"+a_exchange+":"+a_product_code);
		}

		/// <summary>
		/// Passes every message; which products arrive depends only on the registered broadcast
		/// types.
		/// </summary>
		public override bool filter (StreamingMessage a_obj)
		{
			return true;
		}
	}
}
