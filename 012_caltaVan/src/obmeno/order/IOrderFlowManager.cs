using obmeno.order;

namespace obmeno.order {
	/// <summary>
	/// The find methods search for an order, while the get methods read from the order cache; the
	/// existing comments keep that distinction, so new members should follow it.
	/// </summary>
	public interface IOrderFlowManager {

		// - #1. 기본적인 주문 액션을 수행한다 (오류시 오류 메시지를 던진다).
		void performOrderAction(OrderAction a_action);
		
		// - #2. 일괄주문에 대한 기본적인 액션을 수행한다 (오류시 오류 메시지를 Message box로 알리며 false 반환).
		bool performBatchOrderActionAndReturnResult(OrderAction a_action);
		
		// - #3. 기본적인 주문 액션을 수행한 뒤 결과로 주문정보를 반환한다.
		DSOrders performOrderActionAndReturnOrder(OrderAction a_action);
		
		// - #4. 기본적인 주문 액션을 수행한 뒤 결과를 반환한다.
		OrderActionPerformedResult performOrderActionAndReturnResult(OrderAction a_action);
		
		// - #5. 주문 번호로 해당 주문을 검색한다.
		DSOrders findOrderByExchangeNo(string a_order_no);

		// - #6. 주문 번호 및 기타 필드 값이 해당 값과 일치하는 주문 정보를 검색한다.
		DSOrders findOrderByExchangeNoAndOtherFieldValue(string a_order_no, string[] a_fields, string[] a_value);

		// - #7. 주문 번호 및 기타 필드 값이 해당 값과 일치하는 주문 정보를 n일 내에서 검색한다.
		DSOrders findOrderByExchangeNoAndOtherFieldValue(string a_order_no, string[] a_fields, string[] a_value, int a_num_of_days);

		// - #8. 시스템 발행 주문번호로 해당 주문을 검색한다.
		DSOrders findOrderByNo(string a_order_no);
		
		// - #9. 주문 ID로 해당 주문을 검색한다.
		DSOrders findOrderById(string a_order_id);
		
		// - #10. 참조번호로 해당 주문을 검색한다.
		DSOrders findOrderByReference(string a_ref);
		
		// - #11. Amend ID 로 해당 주문을 검색한다. Amend ID가 곧 주문의 ID이면 해당 주문의 정보를 반환한다.
		DSOrders findOrderByOrderAndAmendId(string a_id);
		
		// - #12. 주문의 Amend ID로 해당 주문을 검색한다.
		DSOrders findOrderByAmendId(string a_id);
		
		// - #13. 주문번호로 해당 주문 캐쉬에서 가져온다.
		DSOrders getOrderByExchangeNo(string a_order_no);

		// - #14. 시스템 발획 주문번호로 해당 주문 캐쉬에서 가져온다.
		DSOrders getOrderByNo(string a_order_no);
		
		// - #15. 주문 ID로 해당 주문 캐쉬에서 가져온다.
		DSOrders getOrderById(string a_order_id);

		// - #16. 참조번호로 해당 주문 캐쉬에서 가져온다.
		DSOrders getOrderByReference(string a_ref);

		// #17.사용자 주문 번호로 해당 주문을 검색한다.
		DSOrders getUserOrderByNo(string a_order_no);

		// #18.사용자 주문 ID로 해당 주문을 검색한다.
		DSOrders getUserOrderById(string a_order_id);
		
		// - #19. 주문 ID로 해당 주문 캐쉬에서 제거한다.
		void removeOrderCacheByOrderId(string a_order_id);
		
		// - #20. 주문 ID로 해당 주문 캐쉬에서 제거한다.
		void removeOrderCacheByOrderIds(string[] a_order_ids);

		// - #22. Trading line cache를 제거한다.
		void removeTradingLineCache();
	}
}
