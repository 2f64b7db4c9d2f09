using System;
using System.Data;
using System.Collections;
using lib.util;
using obmeno.order;
using obmeno.pricefeed;
using obmeno.streaming;
using obmeno.data;
using lib.data;

namespace obmeno.order {
	/// <summary>
	/// Server-side contract for order entry, approvals, cash and securities movements, allocations,
	/// IPO applications and account queries.
	/// </summary>
	public interface ITradingEngine {

		/// <summary>
		/// Returns a Hashtable keyed by the requested data names; callers must cast the values
		/// themselves.
		/// </summary>
		Hashtable getCaccTradingEngineData(string a_cacc_id, string[] a_datas);

		// - #1. 주문을 입력한다.
		OrderReturnInfo placeOrder(OrderInputInfo a_order);

		// #2. 주문을 입력한다.
		DSOrders placeOrderAndReturnOrder(OrderInputInfo a_input);

		// - #3. 주문의 내용을 수정한다.
		OrderReturnInfo updateOrder(OrderUpdateInfo a_order);

		// - #4. 주문을 취소한다.
		OrderReturnInfo cancelOrder(OrderCancelInfo a_order);

		// - 그룹 주문을 취소한다.
		void cancelOrderGroup(string a_group_order_no, string a_cacc_id, string a_ip);

		// - #5. 주문 승인
		void approveOrder(OrderApprovalInfo a_info);
		
		// - #6. 주문 거부
		void rejectOrder(OrderApprovalInfo a_info);
		
		// - #7. 주문번호 승인 처리
		void acknowledgeOrder(string a_order_id);
		
		// - #8. 주문번호 승인 취소 처리
		void unacknowledgeOrder(string a_order_id);

		// - #9. Day end Cancel Order for a trading line
		void dayEndCancelOrders(string a_routing_id, DateTime a_end_time, bool a_include_pex_eo);

		// - #9. Day end Cancel Order for a trading line
		void dayEndCancelOrders(string a_routing_id, DateTime a_end_time, bool a_include_pex_eo, bool a_cancel_new_only);
		
		/// <summary>
		/// Same day-end cancellation as dayEndCancelOrders, but selected by exchange instead of by
		/// routing id.
		/// </summary>
		void dayEndCancelOrdersByExchange(string a_exchange, DateTime a_end_time, bool a_include_pex_eo);
		
		/// <summary>
		/// Overloads mirror dayEndCancelOrders, with an extra trading-break identifier; the second
		/// also has the cancel-new-only flag.
		/// </summary>
		void tradingBreakCancelOrders(string a_routing_id, DateTime a_end_time, bool a_include_pex_eo, string a_trading_break);
		void tradingBreakCancelOrders(string a_routing_id, DateTime a_end_time, bool a_include_pex_eo, bool a_cancel_new_only, string a_trading_break);

		// - #15. 거래통화의 기증통화 금액 
		decimal getFXAmount(string ccy, decimal amount, string to_ccy);
	
		// - #16. 현금 입출금 입력.
		CaccCashMoveInfo[] insertCaccCash(CaccCashMoveInfo a_info);

		// - #17. 현금 입출금 입력 (Batch).
		CaccCashMoveInfo[] insertCaccCashByBatch(CaccCashMoveInfo[] a_infos);
		
		// - #18. 현금 입출금 환율 재계산
		void recalcFXRate(string[] cash_io_ids);
		
		// - #19. 현금 입출금 승인.
		void approveCaccCash(string a_id, Transaction a_other_tran);
		
		// - #20. 현금 입출금 승인.
		void approveCaccCash(string a_id, Transaction a_other_tran, string[] a_allowed_status);

		// - #21. 현금 입출금 거절.
		void rejectCaccCash(string a_id, Transaction a_other_tran, string a_reject_reason);
		
		// - #22. 현금 입출금 거절.
		void rejectCaccCash(string a_id, Transaction a_other_tran, string[] a_allowed_status, string a_reject_reason);
		
		// - #24 파일트랜스퍼로 결제업체쪽 거절 들어면 거절(시스템 : 0)
		void rejectExternalCaccCashByFile(string a_file_name, Transaction a_other_tran, string a_reject_reason);

		// - #25. 유가/무가증권 이동 입력.
		void insertCaccProduct(CaccProductMoveInfo a_info);
		
		// - #26. 유가/무가증권 이동 입력 (Batch)
		void insertCaccProductByBatch(CaccProductMoveInfo[] a_infos);

		// - #27. 유가/무가증권 이동 승인.
		void approveCaccProduct(string a_id, Transaction a_other_tran);
		
		// - #28. 유가/무가증권 이동 승인.
		void approveCaccProduct(string a_id, Transaction a_other_tran, string[] a_allowed_status);

		// - #29. 유가/무가증권 이동 거절.
		void rejectCaccProduct(string a_id, Transaction a_other_tran, string a_reject_reason);
		
		// - #30. 유가/무가증권 이동 거절.
		void rejectCaccProduct(string a_id, Transaction a_other_tran, string[]a_allowed_status, string a_reject_reason);

		/// <summary>
		/// Trade allocation lifecycle: insert, update or cancel, then approve or reject, then
		/// acknowledge or unacknowledge. Cancel is the only one that takes an array, so several
		/// allocations can be cancelled in one call.
		/// </summary>
		void insertTradeAllocation(CaccTradeAllocInfo a_info);
		void cancelTradeAllocation(CaccTradeAllocInfo[] a_info);
		void updateTradeAllocation(CaccTradeAllocInfo a_info);
		void approveTradeAllocation(string a_alloc_id, string a_remark);
		void rejectTradeAllocation(string a_alloc_id, string a_remark);
		void acknowledgeTradeAllocation(string a_alloc_id);
		void unacknowledgeTradeAllocation(string a_alloc_id);

		// - #38. Margin Call발송
		void sendMarginCall(DataTable a_table);
		
		/// <summary>
		/// IPO operations; the release list type is untyped IList, so element type is fixed by the
		/// implementation.
		/// </summary>
		void releaseIPOHold(string a_ipo_id, IList a_release_list);
		void sendIPOApp(IPOOrderInputInfo a_ipo_info);
		DataTable acknowledgeIPOApp(IPOOrderInputInfo a_ipo_info);

		// - #46. 주식시장의 Holiday 여부
		bool isHoliday(string a_exchange, DateTime a_date);

		// - #47. 계좌의 출금 가능액
		MaxWithdrawAmounts getMaxWithdrawAmounts(string client_acc_id, string ccy);

		/// <summary>
		/// Request/response form of the max buy and sell query, alongside the separate per-side
		/// quantity methods below.
		/// </summary>
		MaxBuySell getMaxBuySell(MaxBuySellRequest req);
		
		// - #63. 증권 매수 가능 수량 조회
		decimal getMaxBuyQty(string a_cacc_id, string a_channel, string a_exchange, string a_product_code, decimal a_price, decimal a_amt);

		// - #64. 증권 매도 가능 수량 조회
		decimal getMaxSellQty(string a_cacc_id, string a_exchange, string a_product_code);

		// - #68. 구매력(가상계좌 성격의 수치)
		decimal getPurchasePwr(string a_cacc_id, string a_channel, string a_exchange, string a_product_code, decimal a_price);
		
		// - #69. 가격 초과 점검.
		PriceWarning checkPriceSpread(string a_channel, string a_bs, string a_exchange, string a_product_code, decimal a_price);
		
		// - #70. 가격 초과 점검.
		PriceWarning checkPriceSpread(string a_channel, string a_bs, string a_exchange, decimal a_decimal_denom, string a_pscode, string a_sub_type, decimal a_price, PriceFeedData a_mktprice);

		// - #73. 가격 단계 계산
		int getPriceSpreadCount(decimal a_decimal_denom, string a_ps_code, decimal a_price1, decimal a_price2);

		// - #91. 주문 ID로 주문정보를 가져온다.
		DSOrders getOrderById(string a_order_id);

		// - #92. 주문번호로 주문정보를 가져온다.
		DSOrders getOrderByNo(string a_order_no);

		// - #93. 주문 Journal -
		DataTable getOrderJournalOrders(OrderJournalFilter a_filter);

		// 1주일 이전 주문조회
		DataTable getOrderJournalOrdersHistory(OrderJournalFilter a_filter, int a_num_of_day);

		// - #94. 주문 승인 Journal
		DSOrders getApprovalJournalOrders(OrderApprovalJournalFilter a_filter);
		
		// - #95. 체결Journal -
		DataTable getTradeJournalTrades(TradeJournalFilter a_filter);

		// - #96. 주문의 체결들을 가져온다.
		DataTable getOrderExecutions(string a_order_id);
		
		// 체결 상세조회
		DataTable getOrderExecutionsDetail(string a_order_id);
		
		/// <summary>
		/// Read-only queries returning raw DataTables; column layout is defined by the
		/// implementation, not by this contract.
		/// </summary>
		DataTable getOrderAmendments(string a_order_id);
		
		DataTable getUserManagedAE(string a_user);
		
		DataTable getUserManagedCacc(string a_user);

		DataTable getMarginCallCacc(string a_user);

		DataTable getMarginCallCacc_Ccy(string a_user);

		DataTable getMarginCallCaccNegBal(string a_user);

		DataTable getShortsellMarginCallCacc(string a_user);

		DataTable getAssManageJournal(string a_user);

		/// <summary>
		/// Per-account portfolio and cash views, all keyed by client account id.
		/// </summary>
		DataTable getPortfolioAll(string a_cacc_id);
		DataTable getPortfolioEquity(string a_cacc_id);
		DataTable getPortfolioFutureOption(string a_cacc_id);
		DataTable getCashPosition(string a_cacc_id);
		DataTable getCaccTrades(string a_cacc_id);
		DataTable getCaccExecutedTradesDetail(string a_cacc_id);
		DataTable getCaccTradesPosition(string a_cacc_id);

		/// <summary>
		/// Returns a DataSet because several related tables come back together.
		/// </summary>
		DataSet getCaccOtherInfo(string a_cacc_id);

		// - #98. 계좌 주문들을 가져온다.
		DataTable getCaccOrders(string a_cacc_id);

		// - #100. 계좌의 주문 가능 주문들을 가져온다.
		DataTable getCaccOutstandOrders(string a_cacc_id);

		// - #102. 입력한 주문을 고려할 때 계좌의 주문 가능 주문들을 가져온다.
		DataTable getCaccPortfolioOSOrders(DataRow a_current_order);

		// - #103. 계좌의 주문 가능 주문들을 가져온다.
		DataTable getCaccPortfolioOSOrders(string a_site_id, string a_cacc_id, int a_order_qty, string a_product_id);

		// - #104. 모든 주문을 취소
		System.Collections.Generic.Dictionary<string, Exception> cancelAllCaccOrders(OrderCancelAllInfo info);

		// - #105. 모든 포지션을 청산
		System.Collections.Generic.Dictionary<string, Exception> closeAllCaccPos(string a_cacc_id);
		
		/// <summary>
		/// Overloads narrow the close-out scope step by step: account, then exchange, then product
		/// code, then buy/sell side. Each returns a per-key exception map rather than throwing on
		/// the first failure.
		/// </summary>
		System.Collections.Generic.Dictionary<string, Exception> closeAllCaccPos(string a_cacc_id, string a_exchange);
		
		System.Collections.Generic.Dictionary<string, Exception> closeAllCaccPos(string a_cacc_id, string a_exchange, string a_product_code);
		
		System.Collections.Generic.Dictionary<string, Exception> closeAllCaccPos(string a_cacc_id, string a_exchange, string a_product_code, string a_bs);

		/// <summary>
		/// External order lookups and cancellation; cancellation returns a decimal rather than
		/// OrderReturnInfo.
		/// </summary>
		DSOrders getExternalOrderById(string a_order_id);
		DSOrders getExternalOrderByNo(string a_order_no);

		decimal cancelExternalOrder(OrderCancelInfo a_order);


		// - #109. 현금 입출금 일괄 입력에 대해, 입력 양식에 대한 점검을 수행한다.
		DataTable validateCaccCashUpload(DataTable a_upload_table);
		
		// - #110. 현금 입출금 일괄 입력 (반환값:배치 번호).
		string uploadCaccCash(DataTable a_upload_table, bool a_noApprovalRequired);

		// - #111. 유가증권 입출금 일괄 입력에 대해, 입력 양식에 대한 점검을 수행한다.
		DataTable validateCaccProductUpload(DataTable a_upload_table);
		
		// - #112. 유가증권 입출금 일괄 입력 (반환값:배치 번호).
		string uploadCaccProduct(DataTable a_upload_table, bool a_noApprovalRequired);

		// - #113. 일괄 주문 업로드.
		void uploadBatchOrders(DataTable a_table);
		/// <summary>
		/// Sends batch orders still pending for the given trade date.
		/// </summary>
		void sendPendingBatchOrders(DateTime trade_date);

		/// <summary>
		/// Maps uploaded batch orders and returns a string result.
		/// </summary>
		string inputBatchOrdersMapping(DataTable a_table);
		
		// - #118. 계좌의 거래 수량.
		DataTable getTradeVolmue(string a_cacc_id, string a_product_code, string a_create_user);

		// - #123. 주문을 수정한다.
		void updateOrderRef(OrderUpdateInfo a_info);

		/// <summary>
		/// Returns a string result; the registered email and SMS are passed in alongside the
		/// account code.
		/// </summary>
		string resetClientAccPassword(string a_site, string a_lang, string a_client_acc_code, bool a_web_user, string a_loc, string a_registered_email, string a_registered_sms);
		
		/// <summary>
		/// Rebuilds trade positions for one exchange on the given date.
		/// </summary>
		void regenerateTradePos(DateTime a_date, string a_exchange);

		/// <summary>
		/// Returns an array, so one call can yield several margin results; the account factor and
		/// scale code adjust the calculation.
		/// </summary>
		ISPANMarginInfo[] calcSPANMargin(string a_client_acc_id, decimal a_cacc_factor, string a_scale_code, DataTable a_pos_table, DataTable a_order_table);

		/// <summary>
		/// Generic command entry point; the meaning of the key depends on the command type.
		/// </summary>
		string processSystemCommand(string command_type, string command_key);

		/// <summary>
		/// Fini members form one group: profile, IPO send and invalidate, master refresh and result
		/// update.
		/// </summary>
		FiniInfo getFiniProfile();

		void sendIPOToFini(string ipo_id);
		void sendIPOAppToFini(IPOOrderInputInfo info);
		void invalidateFiniIPO(string ipo_id);
		string[] updateFiniIPOMaster();
		/// <summary>
		/// Overload that refreshes the master from file bytes the caller supplies, returning one
		/// string instead of an array.
		/// </summary>
		string updateFiniIPOMaster(byte[] fini_file);
		void updateFiniIPOResult(string ipo_id);

		/// <summary>
		/// The flag also controls whether action prices are updated together with the closing
		/// price.
		/// </summary>
		void updateInvestPlanProductClosingPrice(string product_id, decimal closing_price, DateTime trade_date, bool update_action_price);

		void postInvestPlanActions(DateTime date);

		/// <summary>
		/// Result maps a string key to generated document bytes.
		/// </summary>
		System.Collections.Generic.Dictionary<string, byte[]> generateProductDoc(DataTable product_txn);

		/// <summary>
		/// Both return file descriptors for download, not file content.
		/// </summary>
		System.Collections.Generic.List<DownloadFileInfo> getClientStatementList(string client_acc_id);
		System.Collections.Generic.List<DownloadFileInfo> getClientDocList(string client_acc_id);
	}
}
