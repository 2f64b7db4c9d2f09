/*
 * A distribution filter that passes a message only when it is a DSOrders whose first order has a
 * non-null dealer_user equal to the user given at construction.
 */
using System;

using lib.queue;

using obmeno.order;

namespace obmeno.queue
{
	[Serializable]
	public class OrderProcessCRFilter : DistributionFilter
	{
		private string _dealer_user;
		public string dealer_user
		{
			get
			{
				return _dealer_user;
			}
		}
		public OrderProcessCRFilter(string a_user)
		{
			this._dealer_user = a_user;
		}
		public override bool isMessageDistributed(string a_site, object a_obj)
		{
			DSOrders ds = a_obj as DSOrders;
			if (ds != null)
			{
				// Only the first order row decides, so the dataset must hold at least one order.
				return !ds.orders[0].Isdealer_userNull() && ds.orders[0].dealer_user == this.dealer_user;
			}
			return false;
				
		}
	}
}
