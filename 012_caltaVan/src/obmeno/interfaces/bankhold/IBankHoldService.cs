/*
 * Declares the bank hold contract: request/response calls that hold, release and enquire about a
 * balance, plus bulk calls that work per currency or per order id.
 */
namespace obmeno.interfaces.bankhold
{
    /// <summary>The bank hold service: holds and releases client funds at the bank and queries balances.</summary>
    public interface IBankHoldService
    {
        obmeno.interfaces.bankhold.HoldFundResponse holdFund(obmeno.interfaces.bankhold.HoldFundRequest a_req);

        obmeno.interfaces.bankhold.ReleaseFundResponse releaseFund(obmeno.interfaces.bankhold.ReleaseFundRequest a_req);

        obmeno.interfaces.bankhold.BankAccountEnquiryResponse queryBalance(obmeno.interfaces.bankhold.BankAccountEnquiryRequest a_req);

        void releaseOrderHoldFund(string a_order_id);

        void releaseAllOsFunds(string a_ccy);

        /// <summary>
        /// Overloaded with and without a_auto_mode, as is holdOutstandingWAGTD; the shorter form
        /// takes only the currency.
        /// </summary>
        void holdAllDebitClientAccHolds(string a_ccy, bool a_auto_mode);

        void holdAllDebitClientAccHolds(string a_ccy);

        void holdAllDayEndClientAccHolds(string a_ccy);

        void holdOutstandingWAGTD(string a_ccy, bool a_auto_mode);

        void holdOutstandingWAGTD(string a_ccy);
    }
}
