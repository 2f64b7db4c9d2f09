/*
 * Defines serializable messages for holding and releasing funds on a client account and for
 * enquiring about a bank account. A caller fills a HoldFundRequest or ReleaseFundRequest. The Bank
 * subclasses are built from that request by passing its fields to a base constructor, and they add
 * bank-side fields such as the user and bank reference. Each response pairs an id with the bank's
 * own response object, whose error_msg and remark fields carry the bank's reply. Constructor
 * overloads chain into one another, so defaults such as append_seq and the API-call flags depend
 * on which overload is used.
 */
using System;
using obmeno.order;
using System.Data;

namespace obmeno.interfaces.bankhold
{
    [Serializable]
    public class HoldFundRequest
    {        
        public string client_acc_id;
        public string ccy;
        public string remark;
        /// <summary>
        /// Stays true unless the overload that takes a hold id is called with false, since no other
        /// overload sets it.
        /// </summary>
        public bool hold_APICall = true;
        public string hold_id;
        public decimal hold_amt;
        public decimal order_amt;
        public DSOrders order;
        public bool append_seq = false;

		/// <summary>
		/// Only the overloads that take a DateTime set this to true; otherwise transaction_date
		/// keeps default(DateTime).
		/// </summary>
		public bool override_transaction_date = false;
		public DateTime transaction_date;

		/// <summary>
		/// Base overload that leaves hold_id and order null and order_amt zero; the order overloads
		/// chain here and then set order and order_amt.
		/// </summary>
		public HoldFundRequest(string a_client_acc_id, string a_ccy, decimal a_hold_amt, string a_remark, bool a_append_seq)
        {
            client_acc_id = a_client_acc_id;
            ccy = a_ccy;
            hold_amt = a_hold_amt;
            remark = a_remark;
            append_seq = a_append_seq;
        }

		public HoldFundRequest(string a_client_acc_id, string a_ccy, decimal a_hold_amt, string a_remark, bool a_append_seq, DateTime a_transaction_date)
		{
			client_acc_id = a_client_acc_id;
			ccy = a_ccy;
			hold_amt = a_hold_amt;
			remark = a_remark;
			append_seq = a_append_seq;

			override_transaction_date = true;
			transaction_date = a_transaction_date;
		}

		/// <summary>
		/// The only overload that accepts a hold_id and an API-call flag; it never sets append_seq,
		/// so that stays false, and order stays null.
		/// </summary>
		public HoldFundRequest(string a_hold_id, string a_client_acc_id, string a_ccy, decimal a_hold_amt, string a_remark, bool a_hold_APICall, DateTime a_transaction_date)
		{
			hold_id = a_hold_id;
			client_acc_id = a_client_acc_id;
			ccy = a_ccy;
			hold_amt = a_hold_amt;
			remark = a_remark;
			hold_APICall = a_hold_APICall;

			override_transaction_date = true;
			transaction_date = a_transaction_date;
		}

		public HoldFundRequest(string a_client_acc_id, string a_ccy, decimal a_hold_amt, string a_remark, DSOrders a_order, decimal a_order_amt, bool a_append_seq)
            :this(a_client_acc_id, a_ccy, a_hold_amt, a_remark, a_append_seq)
        {
            this.order = a_order;
            order_amt = a_order_amt;
        }

		public HoldFundRequest(string a_client_acc_id, string a_ccy, decimal a_hold_amt, string a_remark, DSOrders a_order, decimal a_order_amt, bool a_append_seq, DateTime a_transaction_date)
			: this(a_client_acc_id, a_ccy, a_hold_amt, a_remark, a_append_seq, a_transaction_date)
		{
			this.order = a_order;
			order_amt = a_order_amt;
		}

		/// <summary>
		/// Chains to the base overload with append_seq true, so short calls get append_seq set by
		/// default.
		/// </summary>
		public HoldFundRequest(string a_client_acc_id, string a_ccy, decimal a_hold_amt, string a_remark)
            :this(a_client_acc_id, a_ccy, a_hold_amt, a_remark, true)
        {
        }

        /// <summary>
        /// Goes through the order overload with append_seq true, which in turn calls the base
        /// overload before setting order and order_amt.
        /// </summary>
        public HoldFundRequest(string a_client_acc_id, string a_ccy, decimal a_hold_amt, string a_remark, DSOrders a_order, decimal a_order_amt)
            : this(a_client_acc_id, a_ccy, a_hold_amt, a_remark, a_order, a_order_amt, true)
        {

        }
    }

    [Serializable]
    public class BankHoldFundRequest : HoldFundRequest
    {
        public string hold_fund_user;
        public string hold_id;

        /// <summary>
        /// Copies account, currency, amounts, remark, order and append_seq from the given request;
        /// hold_APICall takes its initializer value true and override_transaction_date stays false,
        /// whatever the source request held.
        /// </summary>
        public BankHoldFundRequest(HoldFundRequest a_req) :
            base(a_req.client_acc_id, a_req.ccy, a_req.hold_amt, a_req.remark, a_req.order, a_req.order_amt, a_req.append_seq)
        {

        }

		/// <summary>
		/// Copies the same fields, but through the dated overload, so override_transaction_date
		/// becomes true with the given date.
		/// </summary>
		public BankHoldFundRequest(HoldFundRequest a_req, DateTime a_transaction_date) :
			base(a_req.client_acc_id, a_req.ccy, a_req.hold_amt, a_req.remark, a_req.order, a_req.order_amt, a_req.append_seq, a_transaction_date)
		{

		}
	}

    [Serializable]
    public class HoldFundResponse
    {
        public string hold_id;
        public BankHoldFundResponse bankResponse;
        public HoldFundResponse(string a_hold_id, BankHoldFundResponse a_bank_resp)
        {
            hold_id = a_hold_id;
            bankResponse = a_bank_resp;
        }
    }

    [Serializable]
    public class BankHoldFundResponse
    {
        public string bank_hold_ref;
        public string bank_remark;
        public string error_msg;
        public decimal hold_amt;
    }

    [Serializable]
    public class ReleaseFundRequest
    {
        
        public string hold_id;
        public string remark;
        public bool release_all;
        public bool release_APICall;
        public decimal release_amt;
        public bool release_NoHandler;

        /// <summary>
        /// Sets release_APICall true and leaves release_NoHandler false; the five-argument overload
        /// lets the caller choose the API-call flag.
        /// </summary>
        public ReleaseFundRequest(string a_hold_id, decimal a_release_amt, string a_remark, bool a_release_all)
        {
            hold_id = a_hold_id;
            remark = a_remark;
            release_amt = a_release_amt;
            release_all = a_release_all;
            release_APICall = true;
        }

        public ReleaseFundRequest(string a_hold_id, decimal a_release_amt, string a_remark, bool a_release_all, bool a_release_APICall)
        {
            hold_id = a_hold_id;
            remark = a_remark;
            release_amt = a_release_amt;
            release_all = a_release_all;
            release_APICall = a_release_APICall;
        }

        /// <summary>
        /// The only overload that sets release_NoHandler.
        /// </summary>
        public ReleaseFundRequest(string a_hold_id, decimal a_release_amt, string a_remark, bool a_release_all, bool a_release_APICall, bool a_release_NoHandler)
        {
            hold_id = a_hold_id;
            remark = a_remark;
            release_amt = a_release_amt;
            release_all = a_release_all;
            release_APICall = a_release_APICall;
            release_NoHandler = a_release_NoHandler;
        }
    }

    [Serializable]
    public class BankReleaseFundRequest : ReleaseFundRequest
    {
        public string client_acc_id;
        public string ccy;
        public string release_fund_user;
        public string bank_hold_ref;

        public DSOrders order;
        public decimal order_amt;

        /// <summary>
        /// Copies hold id, amount, remark and the release_all and release_APICall flags;
        /// release_NoHandler stays false, and client_acc_id, ccy, the user, bank_hold_ref and order
        /// fields are left null or zero for the caller to set.
        /// </summary>
        public BankReleaseFundRequest(ReleaseFundRequest a_req):
            base(a_req.hold_id, a_req.release_amt, a_req.remark, a_req.release_all, a_req.release_APICall)
        {

        }
    }

    [Serializable]
    public class ReleaseFundResponse
    {
        public string release_id;
        public BankReleaseFundResponse bankResponse;

        /// <summary>
        /// Stores both values as given, with no check on either.
        /// </summary>
        public ReleaseFundResponse(string a_release_id, BankReleaseFundResponse a_bank_resp)
        {
            release_id = a_release_id;
            bankResponse = a_bank_resp;
        }
    }

    [Serializable]
    public class BankReleaseFundResponse
    {
        public decimal release_amt;
        public string bank_release_ref;
        public string bank_remark;
        public string error_msg;
    }

    /// <summary>
    /// Each public property reads and writes one private field; query_ccy is kept apart from ccy
    /// and is filled only by the constructor or its setter.
    /// </summary>
    [Serializable]
    public class BankAccountEnquiryRequest
    {
        private string l_client_acc_id;
        private string l_ccy;

        public string client_acc_id
        {
            get { return l_client_acc_id; }
            set { l_client_acc_id = value; }
        }

        public string ccy
        {
            get { return l_ccy; }
            set { l_ccy = value; }
        }

        private string l_enquiry_user;

        public string enquiry_user
        {
            get { return l_enquiry_user; }
            set { l_enquiry_user = value; }
        }
        
        public string query_ccy
        {
            get { return l_query_ccy; }
            set { l_query_ccy = value; }
        }

        private string l_query_ccy;
        
        public BankAccountEnquiryRequest(string a_client_acc_id, string a_ccy, string a_query_ccy, string a_enquiry_user)
        {
            l_client_acc_id = a_client_acc_id;
            l_ccy = a_ccy;
            l_query_ccy = a_query_ccy;
            l_enquiry_user = a_enquiry_user;
        }

        
    }

    [Serializable]
    public class BankAccountEnquiryResponse
    {
        private string l_client_acc_id;
        private string l_ccy;

        public string client_acc_id
        {
            get { return l_client_acc_id; }
            set { l_client_acc_id = value;}
        }

        public string ccy
        {
            get { return l_ccy; }
            set { l_ccy = value; }
        }

        private DataTable l_result;

        public DataTable result
        {
            get { return l_result; }
            set { l_result = value; }
        }

        private DataTable l_note;

        public DataTable note
        {
            get { return l_note; }
            set { l_note = value; }
        }


        /// <summary>
        /// Leaves every field null, for callers that fill the properties afterwards.
        /// </summary>
        public BankAccountEnquiryResponse()
        {
        }

        public BankAccountEnquiryResponse(string a_client_acc_id, string a_ccy, DataTable a_result)
        {
            l_result = a_result;
            l_client_acc_id = a_client_acc_id;
            l_ccy = a_ccy;
        }

        /// <summary>
        /// Adds a second table, note, next to the result table; the three-argument overload leaves
        /// note null.
        /// </summary>
        public BankAccountEnquiryResponse(string a_client_acc_id, string a_ccy, DataTable a_result, DataTable a_note)
        {
            l_result = a_result;
            l_client_acc_id = a_client_acc_id;
            l_ccy = a_ccy;
            l_note = a_note;
        }

    }
}
