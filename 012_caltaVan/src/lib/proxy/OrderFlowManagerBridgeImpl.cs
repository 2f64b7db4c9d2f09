/*
 * Adapts an IOrderFlowManager host for use as a service. Every interface method passes its
 * arguments unchanged to the host given at construction and returns the host's result as it is.
 * Nothing is serialized, cached or logged here, and connectServerService does nothing, so
 * behaviour on null or unknown order numbers is whatever the host does.
 */
using System;

using lib.info;

using lib.util;
namespace lib.proxy
{
	public class OrderFlowManagerBridgeImpl : lib.service.IService, obmeno.order.IOrderFlowManager
	{
		private obmeno.order.IOrderFlowManager host;
		public OrderFlowManagerBridgeImpl(
			object a_host
		)
		{
			// The cast throws InvalidCastException for a host that does not implement
			// IOrderFlowManager; a null host is stored and makes each later call throw
			// NullReferenceException.
			host = ((obmeno.order.IOrderFlowManager)(a_host));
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
		public virtual void performOrderAction(obmeno.order.OrderAction a_action)
		{
			host.performOrderAction(a_action);
		}
		/// <summary>
		/// The host's bool is returned unchanged; this class gives true or false no meaning of its
		/// own.
		/// </summary>
		public virtual bool performBatchOrderActionAndReturnResult(obmeno.order.OrderAction a_action)
		{
			return host.performBatchOrderActionAndReturnResult(a_action);
		}
		public virtual obmeno.order.DSOrders performOrderActionAndReturnOrder(obmeno.order.OrderAction a_action)
		{
			return host.performOrderActionAndReturnOrder(a_action);
		}
		public virtual obmeno.order.OrderActionPerformedResult performOrderActionAndReturnResult(obmeno.order.OrderAction a_action)
		{
			return host.performOrderActionAndReturnResult(a_action);
		}
		public virtual obmeno.order.DSOrders findOrderByExchangeNo(string a_order_no)
		{
			return host.findOrderByExchangeNo(a_order_no);
		}
		public virtual obmeno.order.DSOrders findOrderByExchangeNoAndOtherFieldValue(string a_order_no, string[] a_fields, string[] a_value)
		{
			return host.findOrderByExchangeNoAndOtherFieldValue(a_order_no, a_fields, a_value);
		}
		/// <summary>
		/// The shorter overload does not call this one; it calls the host's own three-argument
		/// version, so any default day count is decided by the host.
		/// </summary>
		public virtual obmeno.order.DSOrders findOrderByExchangeNoAndOtherFieldValue(string a_order_no, string[] a_fields, string[] a_value, Int32 a_num_of_days)
		{
			return host.findOrderByExchangeNoAndOtherFieldValue(a_order_no, a_fields, a_value, a_num_of_days);
		}
		public virtual obmeno.order.DSOrders findOrderByNo(string a_order_no)
		{
			return host.findOrderByNo(a_order_no);
		}
		public virtual obmeno.order.DSOrders findOrderById(string a_order_id)
		{
			return host.findOrderById(a_order_id);
		}
		public virtual obmeno.order.DSOrders findOrderByReference(string a_ref)
		{
			return host.findOrderByReference(a_ref);
		}
		public virtual obmeno.order.DSOrders findOrderByOrderAndAmendId(string a_id)
		{
			return host.findOrderByOrderAndAmendId(a_id);
		}
		public virtual obmeno.order.DSOrders findOrderByAmendId(string a_id)
		{
			return host.findOrderByAmendId(a_id);
		}
		/// <summary>
		/// The find and get families go to different host methods, and any difference between them,
		/// such as throwing versus returning null, is decided by the host.
		/// </summary>
		public virtual obmeno.order.DSOrders getOrderByExchangeNo(string a_order_no)
		{
			return host.getOrderByExchangeNo(a_order_no);
		}
		public virtual obmeno.order.DSOrders getOrderByNo(string a_order_no)
		{
			return host.getOrderByNo(a_order_no);
		}
		public virtual obmeno.order.DSOrders getOrderById(string a_order_id)
		{
			return host.getOrderById(a_order_id);
		}
		public virtual obmeno.order.DSOrders getOrderByReference(string a_ref)
		{
			return host.getOrderByReference(a_ref);
		}
		public virtual obmeno.order.DSOrders getUserOrderByNo(string a_order_no)
		{
			return host.getUserOrderByNo(a_order_no);
		}
		public virtual obmeno.order.DSOrders getUserOrderById(string a_order_id)
		{
			return host.getUserOrderById(a_order_id);
		}
		public virtual void removeOrderCacheByOrderId(string a_order_id)
		{
			host.removeOrderCacheByOrderId(a_order_id);
		}
		/// <summary>
		/// The whole array goes to the host in one call rather than one removeOrderCacheByOrderId
		/// call per id.
		/// </summary>
		public virtual void removeOrderCacheByOrderIds(string[] a_order_ids)
		{
			host.removeOrderCacheByOrderIds(a_order_ids);
		}
		public virtual void removeTradingLineCache()
		{
			host.removeTradingLineCache();
		}
	}
}
