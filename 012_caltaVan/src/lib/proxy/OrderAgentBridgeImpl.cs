/*
 * Passes IOrderAgent calls straight to a host object given at construction, with no serializing,
 * timing or logging; the constructor's cast throws when the host does not implement IOrderAgent.
 */
using lib.info;

using lib.util;
namespace lib.proxy
{
	public class OrderAgentBridgeImpl : lib.service.IService, obmeno.order.IOrderAgent
	{
		private obmeno.order.IOrderAgent host;
		public OrderAgentBridgeImpl(
			object a_host
		)
		{
			host = ((obmeno.order.IOrderAgent)(a_host));
		}

		private void debugOut
		(
			object a_msg,
			params object[] a_param
		)
		{
			lib.util.Library.debugOut(this, a_msg, a_param);
		}

		public void connectServerService()
		{
		}
		public virtual void notifyOrderAction(obmeno.order.OrderAction a_action, obmeno.order.DSOrders a_order)
		{
			host.notifyOrderAction(a_action, a_order);
		}
		public virtual void sendMarketData()
		{
			host.sendMarketData();
		}
	}
}
