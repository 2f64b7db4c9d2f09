/*
 * Forwards every trading-engine call to a second object that the constructor receives as a plain
 * object and casts to ITradingEngine, so this class can stand in wherever ITradingEngine or
 * IService is expected. Data takes one path: arguments go unchanged to the host member with the
 * same name and overload, and that member's return value or exception comes straight back with no
 * checks, caching or retries. The only state is the host reference, set once in the constructor,
 * so construction must succeed before any member is used. The IService hook does nothing, and
 * every ITradingEngine member is virtual, so a subclass can replace one call while the rest keep
 * forwarding.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using lib.data;
using lib.service;
using lib.streaming;
using lib.util;

using obmeno.data;
using obmeno.order;
using obmeno.pricefeed;
using System.Security.Authentication;
using obmeno.streaming;

namespace lib.proxy
{
	/// <summary>
	/// Implements both interfaces by composition and holds no engine logic of its own, so what any
	/// member does depends entirely on the object passed to the constructor.
	/// </summary>
	public class TradingEngineBridgeImpl : ITradingEngine, IService
	{
		/// <summary>
		/// Sole state of the bridge. It is assigned only in the constructor, and every
		/// ITradingEngine member reads it through this.host, so changing it would redirect all
		/// later calls at once.
		/// </summary>
		private ITradingEngine host;

		/// <summary>
		/// Taking object rather than ITradingEngine moves the type check to run time. A host that
		/// does not implement ITradingEngine makes the cast throw InvalidCastException here. Null
		/// passes the cast and leaves host null, so the first forwarded call would then throw
		/// NullReferenceException.
		/// </summary>
		public TradingEngineBridgeImpl(object a_host)
		{
			host = (ITradingEngine)a_host;
		}

		private void debugOut(Object a_msg, params object[] a_param)
		{
			Library.debugOut(this, a_msg, a_param);
		}

		#region IService Members

		/// <summary>
		/// Does nothing, so the bridge opens no connection of its own, and whatever connection the
		/// host needs is not arranged through this call.
		/// </summary>
		public void connectServerService()
		{
		}

		#endregion

		#region ITradingEngine Members

		/// <summary>
		/// Like every member below, passes its argument through unchanged and returns the host's
		/// result as is. An exception from the host is not caught and reaches the caller.
		/// </summary>
		public virtual decimal cancelExternalOrder(OrderCancelInfo a_order)
		{
			return this.host.cancelExternalOrder(a_order);
		}

		/// <summary>
		/// DataTable is a reference type, so the host receives the caller's own table, not a copy.
		/// Any rows the host adds or edits are visible to the caller after return.
		/// </summary>
		public virtual System.Data.DataTable validateCaccCashUpload(System.Data.DataTable a_upload_table)
		{
			return this.host.validateCaccCashUpload(a_upload_table);
		}

		/// <summary>
		/// Validation and upload are separate host calls that the bridge does not link, so calling
		/// this without validateCaccCashUpload first is not prevented here. The same holds for the
		/// product pair below.
		/// </summary>
		public virtual string uploadCaccCash(System.Data.DataTable a_upload_table, bool a_noApprovalRequired)
		{
			return this.host.uploadCaccCash(a_upload_table, a_noApprovalRequired);
		}

		public virtual System.Data.DataTable validateCaccProductUpload(System.Data.DataTable a_upload_table)
		{
			return this.host.validateCaccProductUpload(a_upload_table);
		}

		public virtual string uploadCaccProduct(System.Data.DataTable a_upload_table, bool a_noApprovalRequired)
		{
			return this.host.uploadCaccProduct(a_upload_table, a_noApprovalRequired);
		}

		public virtual void uploadBatchOrders(System.Data.DataTable a_table)
		{
			this.host.uploadBatchOrders(a_table);
		}

		/// <summary>
		/// The trade date goes through unchanged. The bridge applies no calendar adjustment, and
		/// the holiday check is the separate isHoliday call.
		/// </summary>
		public virtual void sendPendingBatchOrders(DateTime trade_date)
		{
			this.host.sendPendingBatchOrders(trade_date);
		}

		public virtual string inputBatchOrdersMapping(System.Data.DataTable a_table)
		{
			return this.host.inputBatchOrdersMapping(a_table);
		}

		public virtual DataTable getTradeVolmue(string a_cacc_id, string a_product_code, string a_create_user)
		{
			return this.host.getTradeVolmue(a_cacc_id, a_product_code, a_create_user);
		}

		public virtual void updateOrderRef(OrderUpdateInfo a_info)
		{
			this.host.updateOrderRef(a_info);
		}

		/// <summary>
		/// All seven arguments are handed on in the same order. Several are strings, so swapping
		/// two while editing would still compile but send the wrong values to the host.
		/// </summary>
		public virtual string resetClientAccPassword(string a_site, string a_lang, string a_client_acc_code,
			bool a_web_user, string a_loc, string a_registered_email, string a_registered_sms)
		{
			return this.host.resetClientAccPassword(a_site, a_lang, a_client_acc_code, a_web_user, a_loc, a_registered_email, a_registered_sms);
		}

		public virtual void regenerateTradePos(DateTime a_date, string a_exchange)
		{
			this.host.regenerateTradePos(a_date, a_exchange);
		}

		/// <summary>
		/// Both DataTables are passed by reference, and the returned array is whatever the host
		/// builds. An empty or null result is not replaced here.
		/// </summary>
		public virtual ISPANMarginInfo[] calcSPANMargin(string a_client_acc_id, decimal a_cacc_factor, string a_scale_code, DataTable a_pos_table, DataTable a_order_table)
		{
			return this.host.calcSPANMargin(a_client_acc_id, a_cacc_factor, a_scale_code, a_pos_table, a_order_table);
		}

		public virtual string processSystemCommand(string command_type, string command_key)
		{
			return this.host.processSystemCommand(command_type, command_key);
		}

		public virtual FiniInfo getFiniProfile()
		{
			return this.host.getFiniProfile();
		}

		public virtual void sendIPOToFini(string ipo_id)
		{
			this.host.sendIPOToFini(ipo_id);
		}

		public virtual void sendIPOAppToFini(IPOOrderInputInfo info)
		{
			this.host.sendIPOAppToFini(info);
		}

		public virtual void invalidateFiniIPO(string ipo_id)
		{
			this.host.invalidateFiniIPO(ipo_id);
		}

		/// <summary>
		/// This overload and the byte[] one below differ in return type. The caller's argument list
		/// alone picks which host overload runs: this one returns string[], and the other returns a
		/// single string.
		/// </summary>
		public virtual string[] updateFiniIPOMaster()
		{
			return this.host.updateFiniIPOMaster();
		}

		public virtual string updateFiniIPOMaster(byte[] fini_file)
		{
			return this.host.updateFiniIPOMaster(fini_file);
		}

		public virtual void updateFiniIPOResult(string ipo_id)
		{
			this.host.updateFiniIPOResult(ipo_id);
		}



		public virtual void updateInvestPlanProductClosingPrice(string product_id, decimal closing_price, System.DateTime trade_date, bool update_action_price)
		{
			this.host.updateInvestPlanProductClosingPrice(product_id, closing_price, trade_date, update_action_price);
		}

		public virtual void postInvestPlanActions(System.DateTime date)
		{
			this.host.postInvestPlanActions(date);
		}

		/// <summary>
		/// The dictionary returned is the same instance the host returned. The bridge neither
		/// copies it nor checks its keys or byte arrays.
		/// </summary>
		public virtual Dictionary<string, byte[]> generateProductDoc(System.Data.DataTable product_txn)
		{
			return this.host.generateProductDoc(product_txn);
		}


		public virtual List<DownloadFileInfo> getClientStatementList(string client_acc_id)
		{
			return this.host.getClientStatementList(client_acc_id);
		}

		public virtual List<DownloadFileInfo> getClientDocList(string client_acc_id)
		{
			return this.host.getClientDocList(client_acc_id);

		}

		public virtual Hashtable getCaccTradingEngineData(string a_cacc_id, string[] a_datas)
		{
			return this.host.getCaccTradingEngineData(a_cacc_id, a_datas);
		}

		/// <summary>
		/// placeOrder and placeOrderAndReturnOrder are independent forwards. The second is not
		/// built on the first here, so each relies on its own host implementation.
		/// </summary>
		public virtual OrderReturnInfo placeOrder(OrderInputInfo a_order)
		{
			return this.host.placeOrder(a_order);
		}

		public virtual DSOrders placeOrderAndReturnOrder(OrderInputInfo a_input)
		{
			return this.host.placeOrderAndReturnOrder(a_input);
		}

		public virtual OrderReturnInfo updateOrder(OrderUpdateInfo a_order)
		{
			return this.host.updateOrder(a_order);
		}

		public virtual OrderReturnInfo cancelOrder(OrderCancelInfo a_order)
		{
			return this.host.cancelOrder(a_order);
		}

		public virtual void cancelOrderGroup(string a_group_order_no, string a_cacc_id, string a_ip)
		{
			this.host.cancelOrderGroup(a_group_order_no, a_cacc_id, a_ip);
		}

		public virtual void approveOrder(OrderApprovalInfo a_info)
		{
			this.host.approveOrder(a_info);
		}

		public virtual void rejectOrder(OrderApprovalInfo a_info)
		{
			this.host.rejectOrder(a_info);
		}

		public virtual void acknowledgeOrder(string a_order_id)
		{
			this.host.acknowledgeOrder(a_order_id);
		}

		public virtual void unacknowledgeOrder(string a_order_id)
		{
			this.host.unacknowledgeOrder(a_order_id);
		}

		/// <summary>
		/// The three-argument form is not routed through the four-argument one with a default. Each
		/// goes to its own host overload, so the shorter call leaves the a_cancel_new_only
		/// behaviour to the host.
		/// </summary>
		public virtual void dayEndCancelOrders(string a_routing_id, DateTime a_end_time, bool a_include_pex_eo)
		{
			this.host.dayEndCancelOrders(a_routing_id, a_end_time, a_include_pex_eo);
		}

		public virtual void dayEndCancelOrders(string a_routing_id, System.DateTime a_end_time, bool a_include_pex_eo, bool a_cancel_new_only)
		{
			this.host.dayEndCancelOrders(a_routing_id, a_end_time, a_include_pex_eo, a_cancel_new_only);
		}

		public virtual void dayEndCancelOrdersByExchange(string a_exchange, System.DateTime a_end_time, bool a_include_pex_eo)
		{
			this.host.dayEndCancelOrdersByExchange(a_exchange, a_end_time, a_include_pex_eo);
		}

		public virtual void tradingBreakCancelOrders(string a_routing_id, System.DateTime a_end_time, bool a_include_pex_eo, string a_trading_break)
		{
			this.host.tradingBreakCancelOrders(a_routing_id, a_end_time, a_include_pex_eo, a_trading_break);
		}

		/// <summary>
		/// The extra a_cancel_new_only sits before a_trading_break, and that order is kept when
		/// forwarding. As with dayEndCancelOrders, the shorter overload calls its own host
		/// counterpart.
		/// </summary>
		public virtual void tradingBreakCancelOrders(string a_routing_id, System.DateTime a_end_time, bool a_include_pex_eo, bool a_cancel_new_only, string a_trading_break)
		{
			this.host.tradingBreakCancelOrders(a_routing_id, a_end_time, a_include_pex_eo, a_cancel_new_only, a_trading_break);
		}

		/// <summary>
		/// ccy, amount and to_ccy keep their order. The bridge does no conversion itself, so the
		/// decimal returned is exactly the host's.
		/// </summary>
		public virtual decimal getFXAmount(string ccy, decimal amount, string to_ccy)
		{
			return this.host.getFXAmount(ccy, amount, to_ccy);
		}

		/// <summary>
		/// Returns the host's array unchanged, even though the input is a single record.
		/// </summary>
		public virtual CaccCashMoveInfo[] insertCaccCash(CaccCashMoveInfo a_info)
		{
			return this.host.insertCaccCash(a_info);
		}

		public virtual CaccCashMoveInfo[] insertCaccCashByBatch(CaccCashMoveInfo[] a_infos)
		{
			return this.host.insertCaccCashByBatch(a_infos);
		}

		public virtual void recalcFXRate(string[] cash_io_ids)
		{
			this.host.recalcFXRate(cash_io_ids);
		}

		/// <summary>
		/// The caller's Transaction is handed on as given. The bridge begins, commits and rolls
		/// back nothing, so whoever supplied a_other_tran keeps control of it.
		/// </summary>
		public virtual void approveCaccCash(string a_id, Transaction a_other_tran)
		{
			this.host.approveCaccCash(a_id, a_other_tran);
		}

		/// <summary>
		/// a_allowed_status is passed on unchecked, so what a null or empty array means is decided
		/// by the host.
		/// </summary>
		public virtual void approveCaccCash(string a_id, Transaction a_other_tran, string[] a_allowed_status)
		{
			this.host.approveCaccCash(a_id, a_other_tran, a_allowed_status);
		}

		public virtual void rejectCaccCash(string a_id, Transaction a_other_tran, string a_reject_reason)
		{
			this.host.rejectCaccCash(a_id, a_other_tran, a_reject_reason);
		}

		public virtual void rejectCaccCash(string a_id, Transaction a_other_tran, string[] a_allowed_status, string a_reject_reason)
		{
			this.host.rejectCaccCash(a_id, a_other_tran, a_allowed_status, a_reject_reason);
		}

		public virtual void rejectExternalCaccCashByFile(string a_file_name, Transaction a_other_tran, string a_reject_reason)
		{
			this.host.rejectExternalCaccCashByFile(a_file_name, a_other_tran, a_reject_reason);
		}

		public virtual void insertCaccProduct(CaccProductMoveInfo a_info)
		{
			this.host.insertCaccProduct(a_info);
		}

		/// <summary>
		/// The whole array goes to the host in one call. The bridge neither splits it nor skips
		/// null entries, so even an empty array reaches the host.
		/// </summary>
		public virtual void insertCaccProductByBatch(CaccProductMoveInfo[] a_infos)
		{
			this.host.insertCaccProductByBatch(a_infos);
		}

		public virtual void approveCaccProduct(string a_id, Transaction a_other_tran)
		{
			this.host.approveCaccProduct(a_id, a_other_tran);
		}

		public virtual void approveCaccProduct(string a_id, Transaction a_other_tran, string[] a_allowed_status)
		{
			this.host.approveCaccProduct(a_id, a_other_tran, a_allowed_status);
		}

		public virtual void rejectCaccProduct(string a_id, Transaction a_other_tran, string a_reject_reason)
		{
			this.host.rejectCaccProduct(a_id, a_other_tran, a_reject_reason);
		}

		public virtual void rejectCaccProduct(string a_id, Transaction a_other_tran, string[] a_allowed_status, string a_reject_reason)
		{
			this.host.rejectCaccProduct(a_id, a_other_tran, a_allowed_status, a_reject_reason);
		}

		public virtual void insertTradeAllocation(obmeno.order.CaccTradeAllocInfo a_info)
		{
			this.host.insertTradeAllocation(a_info);
		}

		/// <summary>
		/// Takes an array while the insert and update calls take one record. The array is forwarded
		/// whole, with no per-item loop here.
		/// </summary>
		public virtual void cancelTradeAllocation(obmeno.order.CaccTradeAllocInfo[] a_info)
		{
			this.host.cancelTradeAllocation(a_info);
		}

		public virtual void updateTradeAllocation(obmeno.order.CaccTradeAllocInfo a_info)
		{
			this.host.updateTradeAllocation(a_info);
		}

		public virtual void approveTradeAllocation(string a_alloc_id, string a_remark)
		{
			this.host.approveTradeAllocation(a_alloc_id, a_remark);
		}

		public virtual void rejectTradeAllocation(string a_alloc_id, string a_remark)
		{
			this.host.rejectTradeAllocation(a_alloc_id, a_remark);
		}

		public virtual void acknowledgeTradeAllocation(string a_alloc_id)
		{
			this.host.acknowledgeTradeAllocation(a_alloc_id);
		}

		public virtual void unacknowledgeTradeAllocation(string a_alloc_id)
		{
			this.host.unacknowledgeTradeAllocation(a_alloc_id);
		}

		public virtual void sendMarginCall(DataTable a_table)
		{
			this.host.sendMarginCall(a_table);
		}

		/// <summary>
		/// The IList is forwarded as the same reference, so any changes the host makes to it are
		/// visible to the caller.
		/// </summary>
		public virtual void releaseIPOHold(string a_ipo_id, IList a_release_list)
		{
			this.host.releaseIPOHold(a_ipo_id, a_release_list);
		}

		public virtual void sendIPOApp(IPOOrderInputInfo a_ipo_info)
		{
			this.host.sendIPOApp(a_ipo_info);
		}

		public virtual DataTable acknowledgeIPOApp(IPOOrderInputInfo a_ipo_info)
		{
			return this.host.acknowledgeIPOApp(a_ipo_info);
		}

		/// <summary>
		/// There is no caching, so two calls with the same exchange and date each reach the host.
		/// </summary>
		public virtual bool isHoliday(string a_exchange, DateTime a_date)
		{
			return this.host.isHoliday(a_exchange, a_date);
		}

		public virtual MaxWithdrawAmounts getMaxWithdrawAmounts(string client_acc_id, string ccy)
		{
			return this.host.getMaxWithdrawAmounts(client_acc_id, ccy);
		}

		/// <summary>
		/// The request object carries all inputs and is passed by reference. The MaxBuySell result
		/// is returned without adjustment.
		/// </summary>
		public virtual MaxBuySell getMaxBuySell(MaxBuySellRequest req)
		{
			return this.host.getMaxBuySell(req);
		}

		public virtual decimal getMaxBuyQty(string a_cacc_id, string a_channel, string a_exchange, string a_product_code, decimal a_price, decimal a_amt)
		{
			return this.host.getMaxBuyQty(a_cacc_id, a_channel, a_exchange, a_product_code, a_price, a_amt);
		}

		public virtual decimal getMaxSellQty(string a_cacc_id, string a_exchange, string a_product_code)
		{
			return this.host.getMaxSellQty(a_cacc_id, a_exchange, a_product_code);
		}

		public virtual decimal getPurchasePwr(string a_cacc_id, string a_channel, string a_exchange, string a_product_code, decimal a_price)
		{
			return this.host.getPurchasePwr(a_cacc_id, a_channel, a_exchange, a_product_code, a_price);
		}

		public virtual PriceWarning checkPriceSpread(string a_channel, string a_bs, string a_exchange, string a_product_code, decimal a_price)
		{
			return this.host.checkPriceSpread(a_channel, a_bs, a_exchange, a_product_code, a_price);
		}

		/// <summary>
		/// This overload carries a_decimal_denom, a_pscode, a_sub_type and a_mktprice in place of
		/// a_product_code. It reaches the host overload with the same signature purely through
		/// argument types.
		/// </summary>
		public virtual PriceWarning checkPriceSpread(string a_channel, string a_bs, string a_exchange, decimal a_decimal_denom, string a_pscode, string a_sub_type, decimal a_price, PriceFeedData a_mktprice)
		{
			return this.host.checkPriceSpread(a_channel, a_bs, a_exchange, a_decimal_denom, a_pscode, a_sub_type, a_price, a_mktprice);
		}

		public virtual int getPriceSpreadCount(decimal a_decimal_denom, string a_ps_code, decimal a_price1, decimal a_price2)
		{
			return this.host.getPriceSpreadCount(a_decimal_denom, a_ps_code, a_price1, a_price2);
		}

		public virtual DSOrders getOrderById(string a_order_id)
		{
			return this.host.getOrderById(a_order_id);
		}

		public virtual DSOrders getOrderByNo(string a_order_no)
		{
			return this.host.getOrderByNo(a_order_no);
		}

		public virtual System.Data.DataTable getOrderJournalOrders(OrderJournalFilter a_filter)
		{
			return this.host.getOrderJournalOrders(a_filter);
		}

		/// <summary>
		/// a_num_of_day is forwarded as is, so zero or negative values reach the host unchecked.
		/// </summary>
		public virtual System.Data.DataTable getOrderJournalOrdersHistory(OrderJournalFilter a_filter, int a_num_of_day)
		{
			return this.host.getOrderJournalOrdersHistory(a_filter, a_num_of_day);
		}

		public virtual DSOrders getApprovalJournalOrders(OrderApprovalJournalFilter a_filter)
		{
			return this.host.getApprovalJournalOrders(a_filter);
		}

		public virtual System.Data.DataTable getTradeJournalTrades(TradeJournalFilter a_filter)
		{
			return this.host.getTradeJournalTrades(a_filter);
		}

		public virtual System.Data.DataTable getOrderExecutions(string a_order_id)
		{
			return this.host.getOrderExecutions(a_order_id);
		}

		public virtual System.Data.DataTable getOrderExecutionsDetail(string a_order_id)
		{
			return this.host.getOrderExecutionsDetail(a_order_id);
		}

		public virtual System.Data.DataTable getOrderAmendments(string a_order_id)
		{
			return this.host.getOrderAmendments(a_order_id);
		}

		public virtual System.Data.DataTable getUserManagedAE(string a_user)
		{
			return this.host.getUserManagedAE(a_user);
		}

		public virtual System.Data.DataTable getUserManagedCacc(string a_user)
		{
			return this.host.getUserManagedCacc(a_user);
		}

		public virtual System.Data.DataTable getMarginCallCacc(string a_user)
		{
			return this.host.getMarginCallCacc(a_user);
		}

		public virtual System.Data.DataTable getMarginCallCacc_Ccy(string a_user)
		{
			return this.host.getMarginCallCacc_Ccy(a_user);
		}

		public virtual System.Data.DataTable getMarginCallCaccNegBal(string a_user)
		{
			return this.host.getMarginCallCaccNegBal(a_user);
		}

		public virtual System.Data.DataTable getShortsellMarginCallCacc(string a_user)
		{
			return this.host.getShortsellMarginCallCacc(a_user);
		}

		public virtual System.Data.DataTable getAssManageJournal(string a_user)
		{
			return this.host.getAssManageJournal(a_user);
		}

		public virtual System.Data.DataTable getPortfolioAll(string a_cacc_id)
		{
			return this.host.getPortfolioAll(a_cacc_id);
		}

		public virtual System.Data.DataTable getPortfolioEquity(string a_cacc_id)
		{
			return this.host.getPortfolioEquity(a_cacc_id);
		}

		public virtual System.Data.DataTable getPortfolioFutureOption(string a_cacc_id)
		{
			return this.host.getPortfolioFutureOption(a_cacc_id);
		}

		public virtual System.Data.DataTable getCashPosition(string a_cacc_id)
		{
			return this.host.getCashPosition(a_cacc_id);
		}

		public virtual System.Data.DataTable getCaccTrades(string a_cacc_id)
		{
			return this.host.getCaccTrades(a_cacc_id);
		}

		public virtual System.Data.DataTable getCaccExecutedTradesDetail(string a_cacc_id)
		{
			return this.host.getCaccExecutedTradesDetail(a_cacc_id);
		}

		public virtual System.Data.DataTable getCaccTradesPosition(string a_cacc_id)
		{
			return this.host.getCaccTradesPosition(a_cacc_id);
		}

		public virtual System.Data.DataSet getCaccOtherInfo(string a_cacc_id)
		{
			return this.host.getCaccOtherInfo(a_cacc_id);
		}

		public virtual System.Data.DataTable getCaccOrders(string a_cacc_id)
		{
			return this.host.getCaccOrders(a_cacc_id);
		}

		public virtual System.Data.DataTable getCaccOutstandOrders(string a_cacc_id)
		{
			return this.host.getCaccOutstandOrders(a_cacc_id);
		}

		/// <summary>
		/// The DataRow overload and the field-based one below are separate forwards. Neither
		/// extracts fields or converts between the two forms here.
		/// </summary>
		public virtual System.Data.DataTable getCaccPortfolioOSOrders(System.Data.DataRow a_current_order)
		{
			return this.host.getCaccPortfolioOSOrders(a_current_order);
		}

		public virtual System.Data.DataTable getCaccPortfolioOSOrders(string a_site_id, string a_cacc_id, int a_order_qty, string a_product_id)
		{
			return this.host.getCaccPortfolioOSOrders(a_site_id, a_cacc_id, a_order_qty, a_product_id);
		}

		/// <summary>
		/// The dictionary of exceptions is the host's result returned as is. Failures listed in it
		/// do not make this method throw.
		/// </summary>
		public virtual Dictionary<string, Exception> cancelAllCaccOrders(OrderCancelAllInfo info)
		{
			return this.host.cancelAllCaccOrders(info);
		}

		/// <summary>
		/// Each of the four overloads adds one more filter: first a_cacc_id, then a_exchange,
		/// a_product_code and a_bs. For example, closeAllCaccPos(id, exch) calls only the host's
		/// two-argument overload, not a longer one with nulls filled in.
		/// </summary>
		public virtual Dictionary<string, Exception> closeAllCaccPos(string a_cacc_id)
		{
			return this.host.closeAllCaccPos(a_cacc_id);
		}

		public virtual Dictionary<string, Exception> closeAllCaccPos(string a_cacc_id, string a_exchange)
		{
			return this.host.closeAllCaccPos(a_cacc_id, a_exchange);
		}

		public virtual Dictionary<string, Exception> closeAllCaccPos(string a_cacc_id, string a_exchange, string a_product_code)
		{
			return this.host.closeAllCaccPos(a_cacc_id, a_exchange, a_product_code);
		}

		public virtual Dictionary<string, Exception> closeAllCaccPos(string a_cacc_id, string a_exchange, string a_product_code, string a_bs)
		{
			return this.host.closeAllCaccPos(a_cacc_id, a_exchange, a_product_code, a_bs);
		}

		/// <summary>
		/// Lookups by id and by number are separate host calls. As with getOrderById and
		/// getOrderByNo, the bridge does not translate one key into the other.
		/// </summary>
		public virtual DSOrders getExternalOrderById(string a_order_id)
		{
			return this.host.getExternalOrderById(a_order_id);
		}

		public virtual DSOrders getExternalOrderByNo(string a_order_no)
		{
			return this.host.getExternalOrderByNo(a_order_no);
		}

		#endregion
	}
}
