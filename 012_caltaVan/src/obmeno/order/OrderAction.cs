/*
 * Describes one action on an order: an action code (Add by default), the order data to apply and,
 * for actions on an existing order, the old order. The client account, product and product info
 * rows are looked up on first use and then kept. Each lookup is keyed from row 0 of the old order
 * when it is set, and of the action order otherwise. These cached rows are not serialized, so
 * after deserialization they are fetched again on demand. OrderActionPerformedResult records
 * timestamps of one processing run and turns them into millisecond durations for logging.
 */
using System;
using System.Data;
using lib.data;
using lib.service;
using lib.exception;
using lib.util;
using obmeno.cache;
using obmeno.info;

namespace obmeno.order {
	[Serializable]
	public class OrderAction {
		public string actionCode = OrderActionCode.Add;
		public DSOrders actionOrder = new DSOrders();
		/// <summary>
		/// Stays null for a new order; when set, it takes priority over actionOrder as the key
		/// source for all three cache lookups.
		/// </summary>
		public DSOrders oldOrder = null;

		private Transaction _transaction = null;
		private DSOrdersInfo _orderInfo = null;
	
		public bool enableApprovalWarning;	
		public bool enableLargeLot = true;
		public bool enablePriceWarningChecking = true;
		/// <summary>
		/// Excluded from serialization, so a deserialized copy has null here and refetches on first
		/// access.
		/// </summary>
		[NonSerialized]
		private DataRow _clientAccCache = null;
		[NonSerialized]
		private DataRow _productCache = null;
		[NonSerialized]
		private DataRow _productInfoCache = null;
		public string actionIP;
		public string actionChannel;
		public bool validationOnly;

		public string tradingBreak = "N";

		public string tradeDate;
		public DateTime? tradeTime;

		public bool enableValidateTriggerPrice = true;

		public Transaction transaction {
			get {
				if (_transaction == null) {
					_transaction = new Transaction();
				}
				return _transaction;
			}
		}
    public DSOrdersInfo orderInfo {
      get {
        if (_orderInfo == null) {
          _orderInfo = new DSOrdersInfo();
        }
        return _orderInfo;
      }
    }
		public DataRow clientAccCache {
			get {
				if (_clientAccCache == null) {
					DSOrders a_order = oldOrder == null ? actionOrder : oldOrder;
					ICacheService cache = (ICacheService) ObjectRepository.getServerService(OBMENOServiceNames.CacheService);
					// Takes the first row of the lookup result by account code.
					_clientAccCache = cache.getUserClientAccByCode(a_order.orders[0]["client_acc_code"].ToString()).Rows[0];
				}
				return _clientAccCache;
			}
		}
		public DataRow productCache {
			get {
				if (_productCache == null) {
					DSOrders a_order = oldOrder == null ? actionOrder : oldOrder;
					ICommonCacheService cache = (ICommonCacheService) ObjectRepository.getServerService(OBMENOServiceNames.CommonCacheService);
					// Exchange and product are checked before the lookup, so an empty key fails
					// with an AppException naming the missing field.
					if (Library.isEmpty(a_order.orders[0]["exchange_code"])) {
						throw new AppException("Error.NullValue","=Exchange");
					}
					if (Library.isEmpty(a_order.orders[0]["product_code"])) {
						throw new AppException("Error.NullValue","=Product");
					}
					_productCache = cache.getProductByCode(a_order.orders[0]["exchange_code"].ToString(),a_order.orders[0]["product_code"].ToString()).Rows[0];
				}
				return _productCache;
			}
		}

		public DataRow productInfoCache {
			get {
				if (_productInfoCache == null) {
					DSOrders a_order = oldOrder == null ? actionOrder : oldOrder;
					ICacheService cache = (ICacheService) ObjectRepository.getServerService(OBMENOServiceNames.CacheService);
					DataTable dt =cache.findProductInfoByCode(a_order.orders[0]["exchange_code"].ToString(),a_order.orders[0]["product_code"].ToString());
					// An empty or null result yields null; because null is also the "not loaded"
					// marker, a missing product info is queried again on every access.
					_productInfoCache =(dt == null||dt.Rows.Count == 0)?null:dt.Rows[0];
				}
				return _productInfoCache;
			}
		}
		public OrderAction() {
			// The getters read orders[0], so this blank row must exist. AcceptChanges then marks
			// it Unchanged, so later edits show up as modifications.
			actionOrder.orders.AddordersRow(actionOrder.orders.NewordersRow());
			actionOrder.AcceptChanges();
		}
	}

	/// <summary>
	/// Timestamps are expected in the order start, startStateMachine, beforeDb, afterDb and end.
	/// The four phase durations then add up to the total. For example, marks at 0, 5, 12, 30 and 33
	/// ms give 5, 7, 18 and 3, which sum to 33.
	/// </summary>
	public class OrderActionPerformedResult {
		public DSOrders order;
		public System.DateTime startTime;
		public System.DateTime startStateMachineTime;
		public System.DateTime beforeDbTime;
		public System.DateTime afterDbTime;
		public System.DateTime endTime;
		public bool batchDbUpdate = false;

		public double validationDuration {
			get {
				return (startStateMachineTime - startTime).TotalMilliseconds;
			}
		}
		
		public double beforeDbDuration {
			get {
				return (beforeDbTime - startStateMachineTime).TotalMilliseconds;
			}
		}

		public double dbDuration {
			get {
				return (afterDbTime - beforeDbTime).TotalMilliseconds;
			}
		}

		public double afterDbDuration {
			get {
				return (endTime - afterDbTime).TotalMilliseconds;
			}
		}

		public double totalDuration {
			get {
				return (endTime - startTime).TotalMilliseconds;
			}
		}
		public string getStatistics() {
			string order_no = order?.orders[0]?.order_no;
			string order_id = order?.orders[0]?.order_id;
			// Prints as "Order no: no/id, Batch db=flag," followed by the four phase durations and
			// then "=total".
			return string.Format("Order no: {0}/{1}, Batch db={2},{3},{4},{5},{6}={7}",order_no,order_id,batchDbUpdate,validationDuration,beforeDbDuration,dbDuration,afterDbDuration,totalDuration);
		}
	}
}
