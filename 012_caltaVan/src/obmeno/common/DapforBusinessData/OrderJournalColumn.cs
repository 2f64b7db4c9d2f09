/*
 * Gathers the field-id strings for order journal columns in one place, so other code can name a
 * column by constant instead of a literal. The class holds no state: it has only constants and an
 * empty constructor. Most values are the lower-case underscore form of the constant name after the
 * Field prefix. Changing a value changes the key that columns and data are matched on, so both
 * sides must change together.
 */
using Dapfor.Net.Data;
using Dapfor.Net.Formats;
using obmeno.common.DapforBusinessData.Formats;

namespace obmeno.common.DapforBusinessData
{
    public class OrderJournalColumn
    {

        /// <summary>
        /// Three order-status fields, one of them an icon column; the readable status text has its
        /// own id, order_status_name, further down.
        /// </summary>
        public const string FieldOrder_status_icon = "order_status_icon";
        public const string FieldOrder_status = "order_status";
        public const string FieldOrder_sub_status = "order_sub_status";
        /// <summary>
        /// The cr_-prefixed ids here pair with cr_price and cr_qty further down; all four are
        /// distinct keys.
        /// </summary>
        public const string FieldCr_action_code = "cr_action_code";
        public const string FieldCr_amend_status = "cr_amend_status";
        /// <summary>
        /// order_no, order_id, cacc_order_id and exch_order_no are four separate keys and must not
        /// be swapped for one another.
        /// </summary>
        public const string FieldOrder_no = "order_no";
        public const string FieldClient_acc_code = "client_acc_code";
        public const string FieldBs_flag = "bs_flag";
        public const string FieldProduct_code = "product_code";
        /// <summary>
        /// Core order values; net_amount and charge are kept apart from amt.
        /// </summary>
        public const string FieldPrice = "price";
        public const string FieldQty = "qty";
        public const string FieldAmt = "amt";
        public const string FieldNetAmount = "net_amount";
        public const string FieldCharge = "charge";
        /// <summary>
        /// Buy and sell quantity get their own columns alongside the single qty field.
        /// </summary>
        public const string FieldBuy_qty = "buy_qty";
        public const string FieldSell_qty = "sell_qty";
        /// <summary>
        /// Execution results, with the quantity still outstanding and the quantity rejected beside
        /// them.
        /// </summary>
        public const string FieldExec_amt = "exec_amt";
        public const string FieldExec_avg_price = "exec_avg_price";
        public const string FieldExec_qty = "exec_qty";
        public const string FieldOutstand_qty = "outstand_qty";
        public const string FieldReject_qty = "reject_qty";
        /// <summary>
        /// Creation and update are each recorded as a user-and-time pair.
        /// </summary>
        public const string FieldCreate_user = "create_user";
        public const string FieldCreate_time = "create_time";
        public const string FieldOrder_type = "order_type";
        public const string FieldInput_channel = "input_channel";
        public const string FieldUpdated_user = "updated_user";
        public const string FieldUpdated_time = "updated_time";
        public const string FieldAcknowledge_time = "acknowledge_time";
        public const string FieldOrder_expiry_date = "order_expiry_date";
        public const string FieldDealer_user = "dealer_user";
        public const string FieldAe_code = "ae_code";
        public const string FieldAcknowledged = "acknowledged";
        /// <summary>
        /// Exchange-side values, mostly prefixed exch_.
        /// </summary>
        public const string FieldExchange_code = "exchange_code";
        public const string FieldRouting_id = "routing_id";
        public const string FieldExch_order_time = "exch_order_time";
        public const string FieldExch_broker_code = "exch_broker_code";
        public const string FieldExch_order_no = "exch_order_no";
        public const string FieldExch_device = "exch_device";
        public const string FieldExch_order_info = "exch_order_info";
        public const string FieldCr_price = "cr_price";
        public const string FieldCr_qty = "cr_qty";
        /// <summary>
        /// Name columns that sit beside the code columns for product, client account and order
        /// status.
        /// </summary>
        public const string FieldProduct_name = "product_name";
        public const string FieldClient_acc_name = "client_acc_name";
        public const string FieldOrder_status_name = "order_status_name";
        public const string FieldHold_release_condition = "hold_release_condition";
        public const string FieldReference = "reference";
        public const string FieldReference1 = "reference1";
        public const string FieldApprove_reason = "approve_reason";
        public const string FieldRow_no = "row_no";
        public const string FieldApprove_user = "approve_user";
        public const string FieldLast_cr_user = "last_cr_user";
        public const string FieldAuto_notify = "auto_notify";
        public const string FieldOrder_id = "order_id";
        public const string FieldOrder_validity = "order_validity";
        public const string FieldCacc_order_id = "cacc_order_id";
        public const string FieldAction_settle = "action_settle";
        /// <summary>
        /// Price levels held on the order, each under its own key, including a second trigger
        /// price.
        /// </summary>
        public const string FieldTrigger_price = "trigger_price";
        public const string FieldTrigger_price2 = "trigger_price2";
        public const string FieldTarget_price = "target_price";
        public const string FieldStop_price = "stop_price";
        public const string FieldTrailing_stop_price = "trailing_stop_price";
        public const string FieldNext_trail_stop_price = "next_trail_stop_price";
        /// <summary>
        /// ccy and sett_ccy are two separate currency fields.
        /// </summary>
        public const string FieldCcy = "ccy";
        public const string FieldSett_ccy = "sett_ccy";
        public const string FieldGeneric_conditional_order = "generic_conditional_order";
        public const string FieldUnknownFlag = "unknown_flag";
        public const string FieldProduct_group = "product_group";
        public const string FieldProg_trade = "prog_trade";
        public const string FieldLast_order_action_code = "last_order_action_code";
        public const string FieldCondition_code = "condition_code";
        /// <summary>
        /// Charges split into outstanding and executed, in the same way as the outstanding and
        /// executed quantities above.
        /// </summary>
        public const string FieldOutstand_charge = "outstand_charge";
        public const string FieldExec_charge = "exec_charge";
        public const string FieldT1_session = "t1_session";
        public const string FieldContractMonth = "contract_month";
        public const string FieldHidden = "hidden";
        public const string FieldLast_exec_time = "last_exec_time";
        public const string FieldAllocated_status = "allocated_status";
        public const string FieldIs_Internal_Odd_Lot = "is_internal_odd_lot";
        /// <summary>
        /// The key stored in this constant is last_acknowledge_user; anything matching by text must
        /// use that value, which is spelled differently from the constant name.
        /// </summary>
        public const string FieldLastAcknewledgeUser = "last_acknowledge_user";
        public const string FieldRouting_cacc_id = "routing_cacc_id";

        /// <summary>
        /// The empty constructor does nothing, so an instance carries no data; use the constants
        /// directly.
        /// </summary>
        public OrderJournalColumn()
        {
        }
    }
}
