/*
 * Implements IBankHoldService by calling the same method on a host object given at construction,
 * with the same arguments, and returning the host's result. It is the direct counterpart of
 * BankHoldServiceProxyImpl: no session is attached, nothing is serialized and no timing is logged.
 */
namespace lib.proxy {
public class BankHoldServiceBridgeImpl : obmeno.interfaces.bankhold.IBankHoldService, lib.service.IService {

	private obmeno.interfaces.bankhold.IBankHoldService host;

	public BankHoldServiceBridgeImpl(object a_host) {
		// The cast throws InvalidCastException for a host that does not implement
		// IBankHoldService; a null host only fails at the first call.
		this.host = (obmeno.interfaces.bankhold.IBankHoldService)a_host;
	}

	private void debugOut(object a_msg, params object[] a_param) {
		lib.util.Library.debugOut(this, a_msg, a_param);
	}

	public void connectServerService() {}

	public virtual obmeno.interfaces.bankhold.HoldFundResponse holdFund(obmeno.interfaces.bankhold.HoldFundRequest a_req) {
		return host.holdFund(a_req);
	}

	public virtual obmeno.interfaces.bankhold.ReleaseFundResponse releaseFund(obmeno.interfaces.bankhold.ReleaseFundRequest a_req) {
		return host.releaseFund(a_req);
	}

	public virtual obmeno.interfaces.bankhold.BankAccountEnquiryResponse queryBalance(obmeno.interfaces.bankhold.BankAccountEnquiryRequest a_req) {
		return host.queryBalance(a_req);
	}

	public virtual void releaseOrderHoldFund(string a_order_id) {
		host.releaseOrderHoldFund(a_order_id);
	}

	public virtual void releaseAllOsFunds(string a_ccy) {
		host.releaseAllOsFunds(a_ccy);
	}

	/// <summary>
	/// Each overload forwards to the matching host overload, so the one-argument form gets no
	/// default a_auto_mode value from this class.
	/// </summary>
	public virtual void holdAllDebitClientAccHolds(string a_ccy, bool a_auto_mode) {
		host.holdAllDebitClientAccHolds(a_ccy, a_auto_mode);
	}
	public virtual void holdAllDebitClientAccHolds(string a_ccy) {
		host.holdAllDebitClientAccHolds(a_ccy);
	}

	public virtual void holdAllDayEndClientAccHolds(string a_ccy) {
		host.holdAllDayEndClientAccHolds(a_ccy);
	}

	public virtual void holdOutstandingWAGTD(string a_ccy, bool a_auto_mode) {
		host.holdOutstandingWAGTD(a_ccy, a_auto_mode);
	}
	public virtual void holdOutstandingWAGTD(string a_ccy) {
		host.holdOutstandingWAGTD(a_ccy);
	}

} // end of class BankHoldServiceBridgeImpl

} // end of namespace lib.proxy
