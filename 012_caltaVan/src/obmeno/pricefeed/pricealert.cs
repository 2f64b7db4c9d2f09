/*
 * Holds one price alert: an id, exchange and product code, a handler delegate and caller state.
 * The constructor rejects an empty id.
 */
using lib.util;
using System;

namespace obmeno.pricefeed
{
	public class PriceAlert
	{
		private string _id = lib.util.Library.newGuid ();

		public string id {
			get {
				return _id;
			}
		}

		public string exchange;

		public string product_code;

		public PriceAlertHandler alertFunc;

		public object state;

		public PriceAlert (string a_id)
		{
			if (lib.util.Library.isEmpty (a_id))
			{
				throw new Exception ("no alert id defined");
			}
			_id = a_id;
		}
	}
}
