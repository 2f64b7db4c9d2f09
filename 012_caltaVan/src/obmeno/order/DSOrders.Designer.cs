#pragma warning disable 1591

namespace obmeno.order {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DSOrders : global::System.Data.DataSet {
        
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class ordersDataTable : global::System.Data.TypedTableBase<ordersRow> {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            private void InitClass() {
                this.columnorder_id = new global::System.Data.DataColumn("order_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_id);
                this.columnorder_no = new global::System.Data.DataColumn("order_no", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_no);
                this.columnbs_flag = new global::System.Data.DataColumn("bs_flag", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnbs_flag);
                this.columnprice = new global::System.Data.DataColumn("price", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprice);
                this.columnqty = new global::System.Data.DataColumn("qty", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnqty);
                this.columnoutstand_qty = new global::System.Data.DataColumn("outstand_qty", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnoutstand_qty);
                this.columnoutstand_charge = new global::System.Data.DataColumn("outstand_charge", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnoutstand_charge);
                this.columncancel_qty = new global::System.Data.DataColumn("cancel_qty", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncancel_qty);
                this.columnreject_qty = new global::System.Data.DataColumn("reject_qty", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnreject_qty);
                this.columnexec_qty = new global::System.Data.DataColumn("exec_qty", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexec_qty);
                this.columnexec_amt = new global::System.Data.DataColumn("exec_amt", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexec_amt);
                this.columnexec_charge = new global::System.Data.DataColumn("exec_charge", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexec_charge);
                this.columnclient_acc_id = new global::System.Data.DataColumn("client_acc_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnclient_acc_id);
                this.columnproduct_id = new global::System.Data.DataColumn("product_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnproduct_id);
                this.columnorder_status = new global::System.Data.DataColumn("order_status", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_status);
                this.columnorder_sub_status = new global::System.Data.DataColumn("order_sub_status", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_sub_status);
                this.columnacknowledged = new global::System.Data.DataColumn("acknowledged", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnacknowledged);
                this.columnacknowledge_time = new global::System.Data.DataColumn("acknowledge_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnacknowledge_time);
                this.columnorder_type = new global::System.Data.DataColumn("order_type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_type);
                this.columninput_channel = new global::System.Data.DataColumn("input_channel", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columninput_channel);
                this.columnreject_reason = new global::System.Data.DataColumn("reject_reason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnreject_reason);
                this.columnnominal_at_input = new global::System.Data.DataColumn("nominal_at_input", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnnominal_at_input);
                this.columncreate_user = new global::System.Data.DataColumn("create_user", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncreate_user);
                this.columndealer_user = new global::System.Data.DataColumn("dealer_user", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndealer_user);
                this.columnapprove_user = new global::System.Data.DataColumn("approve_user", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnapprove_user);
                this.columnupdated_user = new global::System.Data.DataColumn("updated_user", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnupdated_user);
                this.columncreate_time = new global::System.Data.DataColumn("create_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncreate_time);
                this.columnupdated_time = new global::System.Data.DataColumn("updated_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnupdated_time);
                this.columnexch_order_no = new global::System.Data.DataColumn("exch_order_no", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexch_order_no);
                this.columnexch_order_info = new global::System.Data.DataColumn("exch_order_info", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexch_order_info);
                this.columnexch_order_time = new global::System.Data.DataColumn("exch_order_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexch_order_time);
                this.columnexch_broker_code = new global::System.Data.DataColumn("exch_broker_code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexch_broker_code);
                this.columnexch_device = new global::System.Data.DataColumn("exch_device", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexch_device);
                this.columnlot_type = new global::System.Data.DataColumn("lot_type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlot_type);
                this.columnorder_class = new global::System.Data.DataColumn("order_class", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_class);
                this.columncr_amend_id = new global::System.Data.DataColumn("cr_amend_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncr_amend_id);
                this.columnamend_count = new global::System.Data.DataColumn("amend_count", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnamend_count);
                this.columngroup_order_no = new global::System.Data.DataColumn("group_order_no", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columngroup_order_no);
                this.columnhold_release_condition = new global::System.Data.DataColumn("hold_release_condition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhold_release_condition);
                this.columnreference = new global::System.Data.DataColumn("reference", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnreference);
                this.columnreference1 = new global::System.Data.DataColumn("reference1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnreference1);
                this.columnorder_remark = new global::System.Data.DataColumn("order_remark", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_remark);
                this.columnfix_order_remark = new global::System.Data.DataColumn("fix_order_remark", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnfix_order_remark);
                this.columnapprove_reason = new global::System.Data.DataColumn("approve_reason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnapprove_reason);
                this.columnexposures = new global::System.Data.DataColumn("exposures", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexposures);
                this.columnunknown_flag = new global::System.Data.DataColumn("unknown_flag", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnunknown_flag);
                this.columnorder_validity = new global::System.Data.DataColumn("order_validity", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_validity);
                this.columnorder_expiry_date = new global::System.Data.DataColumn("order_expiry_date", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_expiry_date);
                this.columnprog_trade = new global::System.Data.DataColumn("prog_trade", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprog_trade);
                this.columnlast_order_action_code = new global::System.Data.DataColumn("last_order_action_code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlast_order_action_code);
                this.columnlast_cr_user = new global::System.Data.DataColumn("last_cr_user", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlast_cr_user);
                this.columnmulti_trade = new global::System.Data.DataColumn("multi_trade", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmulti_trade);
                this.columncacc_order_id = new global::System.Data.DataColumn("cacc_order_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncacc_order_id);
                this.columnoutstand_price = new global::System.Data.DataColumn("outstand_price", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnoutstand_price);
                this.columnauto_notify = new global::System.Data.DataColumn("auto_notify", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnauto_notify);
                this.columnrouting_id = new global::System.Data.DataColumn("routing_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrouting_id);
                this.columnlast_history_id = new global::System.Data.DataColumn("last_history_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlast_history_id);
                this.columnsett_ccy = new global::System.Data.DataColumn("sett_ccy", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsett_ccy);
                this.columnorder_channel = new global::System.Data.DataColumn("order_channel", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnorder_channel);
                this.columnsys_type = new global::System.Data.DataColumn("sys_type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsys_type);
                this.columnae_code = new global::System.Data.DataColumn("ae_code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnae_code);
                this.columnclient_acc_code = new global::System.Data.DataColumn("client_acc_code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnclient_acc_code);
                this.columnclient_acc_name = new global::System.Data.DataColumn("client_acc_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnclient_acc_name);
                this.columnproduct_code = new global::System.Data.DataColumn("product_code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnproduct_code);
                this.columnproduct_name = new global::System.Data.DataColumn("product_name", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnproduct_name);
                this.columnps_code = new global::System.Data.DataColumn("ps_code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnps_code);
                this.columnprice_factor = new global::System.Data.DataColumn("price_factor", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprice_factor);
                this.columnexchange_code = new global::System.Data.DataColumn("exchange_code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexchange_code);
                this.columnccy = new global::System.Data.DataColumn("ccy", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnccy);
                this.columnrate = new global::System.Data.DataColumn("rate", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrate);
                this.columnloan_percent = new global::System.Data.DataColumn("loan_percent", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnloan_percent);
                this.columnmarket_order_factor = new global::System.Data.DataColumn("market_order_factor", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnmarket_order_factor);
                this.columnproduct_type = new global::System.Data.DataColumn("product_type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnproduct_type);
                this.columnproduct_sub_type = new global::System.Data.DataColumn("product_sub_type", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnproduct_sub_type);
                this.columnproduct_group = new global::System.Data.DataColumn("product_group", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnproduct_group);
                this.columngroup_other_names = new global::System.Data.DataColumn("group_other_names", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columngroup_other_names);
                this.columncontract_size = new global::System.Data.DataColumn("contract_size", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncontract_size);
                this.columncontract_month = new global::System.Data.DataColumn("contract_month", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncontract_month);
                this.columnexch_product_code = new global::System.Data.DataColumn("exch_product_code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexch_product_code);
                this.columnexch_info_1 = new global::System.Data.DataColumn("exch_info_1", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexch_info_1);
                this.columnexch_info_2 = new global::System.Data.DataColumn("exch_info_2", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexch_info_2);
                this.columncr_action_code = new global::System.Data.DataColumn("cr_action_code", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncr_action_code);
                this.columncr_amend_status = new global::System.Data.DataColumn("cr_amend_status", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncr_amend_status);
                this.columncr_price = new global::System.Data.DataColumn("cr_price", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncr_price);
                this.columncr_qty = new global::System.Data.DataColumn("cr_qty", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncr_qty);
                this.columncr_outstand_qty = new global::System.Data.DataColumn("cr_outstand_qty", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncr_outstand_qty);
                this.columncr_hold_release_condition = new global::System.Data.DataColumn("cr_hold_release_condition", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columncr_hold_release_condition);
                this.columnoutstand_buy = new global::System.Data.DataColumn("outstand_buy", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnoutstand_buy);
                this.columnhidden = new global::System.Data.DataColumn("hidden", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnhidden);
                this.columnloan_counter_limit = new global::System.Data.DataColumn("loan_counter_limit", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnloan_counter_limit);
                this.columnprev_exec_amt = new global::System.Data.DataColumn("prev_exec_amt", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprev_exec_amt);
                this.columnprev_exec_qty = new global::System.Data.DataColumn("prev_exec_qty", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnprev_exec_qty);
                this.columnlast_exec_time = new global::System.Data.DataColumn("last_exec_time", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlast_exec_time);
                this.columnallocated_status = new global::System.Data.DataColumn("allocated_status", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnallocated_status);
                this.columnpending_cr_channel = new global::System.Data.DataColumn("pending_cr_channel", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnpending_cr_channel);
                this.columnconfirm_cr_channel = new global::System.Data.DataColumn("confirm_cr_channel", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnconfirm_cr_channel);
                this.columnt1_session = new global::System.Data.DataColumn("t1_session", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnt1_session);
                this.columngeneric_good_till_order = new global::System.Data.DataColumn("generic_good_till_order", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columngeneric_good_till_order);
                this.columngeneric_conditional_order = new global::System.Data.DataColumn("generic_conditional_order", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columngeneric_conditional_order);
                this.columnexec_count = new global::System.Data.DataColumn("exec_count", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnexec_count);
                this.columnnumerator = new global::System.Data.DataColumn("numerator", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnnumerator);
                this.columnis_internal_odd_lot = new global::System.Data.DataColumn("is_internal_odd_lot", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnis_internal_odd_lot);
                this.columndenominator = new global::System.Data.DataColumn("denominator", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndenominator);
                this.columnlast_acknowledge_user = new global::System.Data.DataColumn("last_acknowledge_user", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnlast_acknowledge_user);
                this.columnrouting_cacc_id = new global::System.Data.DataColumn("routing_cacc_id", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrouting_cacc_id);
                this.columnapi_order_remark = new global::System.Data.DataColumn("api_order_remark", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnapi_order_remark);
                this.columnsgx_shortsell = new global::System.Data.DataColumn("sgx_shortsell", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsgx_shortsell);
                this.columnsgx_forcekey = new global::System.Data.DataColumn("sgx_forcekey", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsgx_forcekey);
                this.columnsgx_amalgamation = new global::System.Data.DataColumn("sgx_amalgamation", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnsgx_amalgamation);
                this.columndecimal_denom = new global::System.Data.DataColumn("decimal_denom", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columndecimal_denom);
                this.columnauto_price = new global::System.Data.DataColumn("auto_price", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnauto_price);
                this.columnrisk_price = new global::System.Data.DataColumn("risk_price", typeof(decimal), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnrisk_price);
                this.columnhidden.DefaultValue = "N";
                this.columnis_internal_odd_lot.DefaultValue = "N";
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public ordersRow NewordersRow() {
                return ((ordersRow)(this.NewRow()));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ordersRow(builder);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override global::System.Type GetRowType() {
                return typeof(ordersRow);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.ordersRowChanged != null)) {
                    this.ordersRowChanged(this, new ordersRowChangeEvent(((ordersRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.ordersRowChanging != null)) {
                    this.ordersRowChanging(this, new ordersRowChangeEvent(((ordersRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.ordersRowDeleted != null)) {
                    this.ordersRowDeleted(this, new ordersRowChangeEvent(((ordersRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.ordersRowDeleting != null)) {
                    this.ordersRowDeleting(this, new ordersRowChangeEvent(((ordersRow)(e.Row)), e.Action));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public void RemoveordersRow(ordersRow row) {
                this.Rows.Remove(row);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                DSOrders ds = new DSOrders();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "ordersDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            global::System.Xml.Schema.XmlSchema current = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            current.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class ordersRow : global::System.Data.DataRow {
            
            private ordersDataTable tableorders;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            internal ordersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableorders = ((ordersDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string order_id {
                get {
                    try {
                        return ((string)(this[this.tableorders.order_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'order_id\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.order_idColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string order_no {
                get {
                    try {
                        return ((string)(this[this.tableorders.order_noColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'order_no\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.order_noColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public string bs_flag {
                get {
                    try {
                        return ((string)(this[this.tableorders.bs_flagColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'bs_flag\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.bs_flagColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public decimal price {
                get {
                    try {
                        return ((decimal)(this[this.tableorders.priceColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'price\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.priceColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public decimal qty {
                get {
                    try {
                        return ((decimal)(this[this.tableorders.qtyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'qty\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.qtyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public decimal outstand_qty {
                get {
                    try {
                        return ((decimal)(this[this.tableorders.outstand_qtyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'outstand_qty\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.outstand_qtyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "17.0.0.0")]
            public decimal outstand_charge {
                get {
                    try {
                        return ((decimal)(this[this.tableorders.outstand_chargeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'outstand_charge\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.outstand_chargeColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
