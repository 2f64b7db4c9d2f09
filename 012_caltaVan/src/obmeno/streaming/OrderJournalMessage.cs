/*
 * A streaming message that carries an order's dataset after an order action. Alongside it, the
 * constructor keeps the previous order's status, change-request codes, acknowledged flag and
 * quantity, the status that results from the action, and the trades executed by exec or
 * cancel-exec actions. The dataset is stored wrapped when fast serialization is on. dsOrder
 * unwraps it on first use and caches a typed DSOrders in a field that is not serialized. The
 * is…Action helpers classify the last action from the first order row.
 */
using System;
using System.Data;

using lib.data;
using lib.util;
using lib.info;
using lib.streaming;
using lib.fastSerialization;

using obmeno.order;

namespace obmeno.streaming
{
	[Serializable]
	public class OrderJournalMessage : StreamingMessage
	{
		public string old_order_status;
		public string old_cr_action_code;
		public string old_cr_amend_status;
		public string old_acknowledged;
		public string action_order_status;
		public decimal old_order_qty;
		
		public bool checkStatus = true;
		
		public string[] last_exec_id;
		public decimal[] last_exec_qty;
		public decimal[] last_exec_price;
		public decimal[] last_exec_charge;
		
				
		/// <summary>
		/// Holds a WrappedDataSet or a DSOrders depending on AppInfo.isFastSerialization; dsOrder
		/// casts by the same flag, so the flag must have the same value when the message is read as
		/// when it was built.
		/// </summary>
		private object _dsOrder;
		
		/// <summary>
		/// Not serialized, so after deserialization it is null and is rebuilt on the first dsOrder
		/// access.
		/// </summary>
		[NonSerialized]
		private	obmeno.order.DSOrders tempDsOrder;
	
		public OrderJournalMessage(OrderAction a_action,DSOrders a_old_order,DSOrders a_order)
		{
			if(AppInfo.isFastSerialization)
			{
				this._dsOrder = new WrappedDataSet(a_order);
			}
			else
			{
				this._dsOrder = a_order;
			}
			
			// Without a previous order, the old_* strings stay null and old_order_qty stays 0.
			if(a_old_order != null)
			{
				obmeno.order.DSOrders.ordersRow row = a_old_order.orders[0];
				this.old_order_status = row["order_status"].ToString();
				this.old_cr_action_code = row["cr_action_code"].ToString();
				this.old_cr_amend_status = row["cr_amend_status"].ToString();
				this.old_acknowledged = row["acknowledged"].ToString();
				this.old_order_qty = row.qty;
			}
			
			// This code from the new order's first row selects the change-request and execution
			// branches below.
			string code = a_order.orders[0]["last_order_action_code"].ToString();
			
		
			
			// Allocate always yields Allocated; otherwise the status comes from the action order's
			// first row, or stays null when it has no rows.
			if(OrderActionCode.Allocate == a_action.actionCode)
			{
				this.action_order_status = OrderStatus.Allocated;
			}
			else if(a_action.actionOrder.orders.Count > 0)
			{
				this.action_order_status = a_action.actionOrder.orders[0]["order_status"].ToString();
			}
			
			
			
			// For confirming or rejecting a change request, the codes of the first amendment row
			// replace those taken from the previous order.
			if(code == OrderActionCode.ConfirmCR || code == OrderActionCode.RejectCR)
			{
				if(a_action.orderInfo != null && a_action.orderInfo.orders_amendment.Count > 0)
				{
					this.old_cr_action_code = a_action.orderInfo.orders_amendment[0]["action_code"].ToString();
					this.old_cr_amend_status = a_action.orderInfo.orders_amendment[0]["amend_status"].ToString();
				}
				
			}
	
	
			if(code == OrderActionCode.Exec || code == OrderActionCode.CancelExec)
			{
				// The four arrays run in parallel, one index per trade row; e.g. two executed
				// trades give arrays of length 2, with index 0 holding the first trade's price,
				// qty, id and charge.
				int count = a_action.actionOrder.executed_trades.Select().Length;
				this.last_exec_id = new string[count];
				this.last_exec_price = new decimal[count];
				this.last_exec_qty = new decimal[count];
				this.last_exec_charge = new decimal[count];
				for(int i=0; i<count; i++)
				{
					DataRow row = a_action.actionOrder.executed_trades.Select()[i];
					
					this.last_exec_price[i] = Library.toDecimal(row["price"]);
					this.last_exec_qty[i] = Library.toDecimal(row["qty"]);
					this.last_exec_id[i] = row["trade_id"].ToString();
					this.last_exec_charge[i] = Library.toDecimal(row["charge"]);
				}
			}
			else
			{
				// Other actions get empty arrays rather than null, so consumers can loop without
				// checking.
				this.last_exec_id = new string[0];
				this.last_exec_price = new decimal[0];
				this.last_exec_qty = new decimal[0];
				this.last_exec_charge = new decimal[0];
			}
		}
	
		public DSOrders dsOrder
		{
			get
			{
				if(this.tempDsOrder == null)
				{
					DataSet ds = null;
					
					if(AppInfo.isFastSerialization)
					{
						ds = ((WrappedDataSet)this._dsOrder).DataSet;
					}
					else
					{
						ds = (DataSet)this._dsOrder;
					}
					
					// A dataset that is not typed DSOrders is merged into a new DSOrders;
					// AcceptChanges then marks the merged rows as unchanged.
					if(ds is DSOrders)
					{
						tempDsOrder = (DSOrders)ds;
					}
					else
					{
						DSOrders newDS = new DSOrders();
						newDS.Merge(ds);
						newDS.AcceptChanges();
						tempDsOrder = newDS;
					}
				}
				return tempDsOrder;
			}
		}
		
		/// <summary>
		/// Counts as a reject when the status is Rejected, the last action is any reject code, or
		/// an exchange status update produced a Rejected status.
		/// </summary>
		public bool isRejectAction()
		{
			DSOrders.ordersRow order = this.dsOrder.orders[0];
			
			string last_order_action_code = order["last_order_action_code"].ToString();
			
			return order.order_status == OrderStatus.Rejected
				||last_order_action_code == OrderActionCode.Reject
				||last_order_action_code == OrderActionCode.RejectCR
				||last_order_action_code == OrderActionCode.RejectWA
				||(last_order_action_code == OrderActionCode.ExchangeStatus && this.action_order_status == OrderStatus.Rejected);
			
		}
		/// <summary>
		/// Also true when the change request on the previous order was an update.
		/// </summary>
		public bool isUpdateAction()
		{
			return this.dsOrder.orders[0]["last_order_action_code"].ToString() == OrderActionCode.Update || this.old_cr_action_code == OrderActionCode.Update;
		}
		public bool isCancelAction()
		{
			return this.dsOrder.orders[0]["last_order_action_code"].ToString() == OrderActionCode.Cancel || this.old_cr_action_code == OrderActionCode.Cancel;
		}
	}
}
