/*
 * A distribution filter that stores a dealer user name but passes every message, whatever the site
 * or object.
 */
using System;

using lib.queue;

namespace obmeno.queue
{
	[Serializable]
	public class OrderProcessFilter : DistributionFilter
	{
		private string _dealer_user;
		public string dealer_user
		{
			get
			{
				return _dealer_user;
			}
		}

		public OrderProcessFilter(string a_user)
		{
			this._dealer_user = a_user;
		}
		
		public override bool isMessageDistributed(string a_site, object a_obj)
		{
			return true;
		}
	}
}
