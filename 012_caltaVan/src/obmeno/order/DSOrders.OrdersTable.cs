/*
 * Builds a typed order data set holding two tables. One is an orders table with typed columns, row
 * events and typed row accessors; the other is an untyped executed_trades table whose four columns
 * the DSOrders constructor sets up. A caller creates the set, reaches the tables through the
 * orders and executed_trades properties, and reads fields through ordersRow properties, which
 * fetch the value through the table's column accessors and cast it. Reading a property that holds
 * DBNull throws, so test with an Is...Null method or IsNull first.
 */
namespace obmeno.order {

    /// <summary>
    /// The rest of the typed order set whose column set, row events and first row properties
    /// stand in DSOrders.Designer.cs: the set's orders table, the table's columns, constructor,
    /// row lookup and events, and the row properties the callers read.
    /// </summary>
    public partial class DSOrders {

        /// <summary>
        /// Created once in the constructor and returned by the orders property; the set holds it in
        /// its Tables collection.
        /// </summary>
        private ordersDataTable tableorders;

        /// <summary>
        /// A plain DataTable, so its columns are reached by name, as in row["qty"], and values read
        /// from it need casting.
        /// </summary>
        private global::System.Data.DataTable tableexecuted_trades;

        /// <summary>
        /// Builds both tables at once, so a new set is ready for rows with no further setup.
        /// </summary>
        public DSOrders() {
            // Set before any table is added; DataSetName is the name the set carries, for example
            // as the root element when written as XML.
            this.DataSetName = "DSOrders";
            this.tableorders = new ordersDataTable();
            // Adding orders first gives it index 0 in Tables and executed_trades index 1. A second
            // table with either name would make Tables.Add throw DuplicateNameException.
            base.Tables.Add(this.tableorders);
            // The trades an execution action carries: id, price, quantity and charge of each.
            this.tableexecuted_trades = new global::System.Data.DataTable("executed_trades");
            // No primary key or uniqueness is set on trade_id, so two rows may carry the same id.
            this.tableexecuted_trades.Columns.Add("trade_id", typeof(string));
            // The decimal columns convert a value to decimal on assignment, and a value that can't
            // be converted throws ArgumentException when the row is set.
            this.tableexecuted_trades.Columns.Add("price", typeof(decimal));
            this.tableexecuted_trades.Columns.Add("qty", typeof(decimal));
            this.tableexecuted_trades.Columns.Add("charge", typeof(decimal));
            base.Tables.Add(this.tableexecuted_trades);
        }

        /// <summary>
        /// Returns the table made in the constructor each time, not a copy, so rows added through
        /// it belong to this set.
        /// </summary>
        public global::System.Data.DataTable executed_trades {
            get {
                return this.tableexecuted_trades;
            }
        }

        /// <summary>
        /// Typed counterpart of executed_trades: its rows come back as ordersRow through the
        /// table's indexer.
        /// </summary>
        public ordersDataTable orders {
            get {
                return this.tableorders;
            }
        }

        /// <summary>
        /// The shared signature of the four row events declared on ordersDataTable.
        /// </summary>
        public delegate void ordersRowChangeEventHandler(object sender, ordersRowChangeEvent e);

        public partial class ordersDataTable {

            /// <summary>
            /// Fifteen of these fields have public Column accessors below; the rest are reached
            /// through the Columns collection. If a field read by a row property were null, the row
            /// indexer would throw ArgumentNullException, so these must be set before rows are
            /// read.
            /// </summary>
            private global::System.Data.DataColumn columnorder_id;
            private global::System.Data.DataColumn columnorder_no;
            private global::System.Data.DataColumn columnbs_flag;
            private global::System.Data.DataColumn columnprice;
            private global::System.Data.DataColumn columnqty;
            private global::System.Data.DataColumn columnoutstand_qty;
            private global::System.Data.DataColumn columnoutstand_charge;
            private global::System.Data.DataColumn columncancel_qty;
            private global::System.Data.DataColumn columnreject_qty;
            private global::System.Data.DataColumn columnexec_qty;
            private global::System.Data.DataColumn columnexec_amt;
            private global::System.Data.DataColumn columnexec_charge;
            private global::System.Data.DataColumn columnclient_acc_id;
            private global::System.Data.DataColumn columnproduct_id;
            private global::System.Data.DataColumn columnorder_status;
            private global::System.Data.DataColumn columnorder_sub_status;
            private global::System.Data.DataColumn columnacknowledged;
            private global::System.Data.DataColumn columnacknowledge_time;
            private global::System.Data.DataColumn columnorder_type;
            private global::System.Data.DataColumn columninput_channel;
            private global::System.Data.DataColumn columnreject_reason;
            private global::System.Data.DataColumn columnnominal_at_input;
            private global::System.Data.DataColumn columncreate_user;
            private global::System.Data.DataColumn columndealer_user;
            private global::System.Data.DataColumn columnapprove_user;
            private global::System.Data.DataColumn columnupdated_user;
            private global::System.Data.DataColumn columncreate_time;
            private global::System.Data.DataColumn columnupdated_time;
            private global::System.Data.DataColumn columnexch_order_no;
            private global::System.Data.DataColumn columnexch_order_info;
            private global::System.Data.DataColumn columnexch_order_time;
            private global::System.Data.DataColumn columnexch_broker_code;
            private global::System.Data.DataColumn columnexch_device;
            private global::System.Data.DataColumn columnlot_type;
            private global::System.Data.DataColumn columnorder_class;
            private global::System.Data.DataColumn columncr_amend_id;
            private global::System.Data.DataColumn columnamend_count;
            private global::System.Data.DataColumn columngroup_order_no;
            private global::System.Data.DataColumn columnhold_release_condition;
            private global::System.Data.DataColumn columnreference;
            private global::System.Data.DataColumn columnreference1;
            private global::System.Data.DataColumn columnorder_remark;
            private global::System.Data.DataColumn columnfix_order_remark;
            private global::System.Data.DataColumn columnapprove_reason;
            private global::System.Data.DataColumn columnexposures;
            private global::System.Data.DataColumn columnunknown_flag;
            private global::System.Data.DataColumn columnorder_validity;
            private global::System.Data.DataColumn columnorder_expiry_date;
            private global::System.Data.DataColumn columnprog_trade;
            private global::System.Data.DataColumn columnlast_order_action_code;
            private global::System.Data.DataColumn columnlast_cr_user;
            private global::System.Data.DataColumn columnmulti_trade;
            private global::System.Data.DataColumn columncacc_order_id;
            private global::System.Data.DataColumn columnoutstand_price;
            private global::System.Data.DataColumn columnauto_notify;
            private global::System.Data.DataColumn columnrouting_id;
            private global::System.Data.DataColumn columnlast_history_id;
            private global::System.Data.DataColumn columnsett_ccy;
            private global::System.Data.DataColumn columnorder_channel;
            private global::System.Data.DataColumn columnsys_type;
            private global::System.Data.DataColumn columnae_code;
            private global::System.Data.DataColumn columnclient_acc_code;
            private global::System.Data.DataColumn columnclient_acc_name;
            private global::System.Data.DataColumn columnproduct_code;
            private global::System.Data.DataColumn columnproduct_name;
            private global::System.Data.DataColumn columnps_code;
            private global::System.Data.DataColumn columnprice_factor;
            private global::System.Data.DataColumn columnexchange_code;
            private global::System.Data.DataColumn columnccy;
            private global::System.Data.DataColumn columnrate;
            private global::System.Data.DataColumn columnloan_percent;
            private global::System.Data.DataColumn columnmarket_order_factor;
            private global::System.Data.DataColumn columnproduct_type;
            private global::System.Data.DataColumn columnproduct_sub_type;
            private global::System.Data.DataColumn columnproduct_group;
            private global::System.Data.DataColumn columngroup_other_names;
            private global::System.Data.DataColumn columncontract_size;
            private global::System.Data.DataColumn columncontract_month;
            private global::System.Data.DataColumn columnexch_product_code;
            private global::System.Data.DataColumn columnexch_info_1;
            private global::System.Data.DataColumn columnexch_info_2;
            private global::System.Data.DataColumn columncr_action_code;
            private global::System.Data.DataColumn columncr_amend_status;
            private global::System.Data.DataColumn columncr_price;
            private global::System.Data.DataColumn columncr_qty;
            private global::System.Data.DataColumn columncr_outstand_qty;
            private global::System.Data.DataColumn columncr_hold_release_condition;
            private global::System.Data.DataColumn columnoutstand_buy;
            private global::System.Data.DataColumn columnhidden;
            private global::System.Data.DataColumn columnloan_counter_limit;
            private global::System.Data.DataColumn columnprev_exec_amt;
            private global::System.Data.DataColumn columnprev_exec_qty;
            private global::System.Data.DataColumn columnlast_exec_time;
            private global::System.Data.DataColumn columnallocated_status;
            private global::System.Data.DataColumn columnpending_cr_channel;
            private global::System.Data.DataColumn columnconfirm_cr_channel;
            private global::System.Data.DataColumn columnt1_session;
            private global::System.Data.DataColumn columngeneric_good_till_order;
            private global::System.Data.DataColumn columngeneric_conditional_order;
            private global::System.Data.DataColumn columnexec_count;
            private global::System.Data.DataColumn columnnumerator;
            private global::System.Data.DataColumn columnis_internal_odd_lot;
            private global::System.Data.DataColumn columndenominator;
            private global::System.Data.DataColumn columnlast_acknowledge_user;
            private global::System.Data.DataColumn columnrouting_cacc_id;
            private global::System.Data.DataColumn columnapi_order_remark;
            private global::System.Data.DataColumn columnsgx_shortsell;
            private global::System.Data.DataColumn columnsgx_forcekey;
            private global::System.Data.DataColumn columnsgx_amalgamation;
            private global::System.Data.DataColumn columndecimal_denom;
            private global::System.Data.DataColumn columnauto_price;
            private global::System.Data.DataColumn columnrisk_price;

            /// <summary>
            /// Each handler receives an ordersRowChangeEvent carrying the affected ordersRow and
            /// the DataRowAction.
            /// </summary>
            public event ordersRowChangeEventHandler ordersRowChanging;
            public event ordersRowChangeEventHandler ordersRowChanged;
            public event ordersRowChangeEventHandler ordersRowDeleting;
            public event ordersRowChangeEventHandler ordersRowDeleted;

            public ordersDataTable() {
                // "orders" is the name under which the DSOrders constructor adds this table to the
                // set's Tables.
                this.TableName = "orders";
                // BeginInit and EndInit bracket InitClass, so the table treats column setup as one
                // initialization and finishes deferred work, such as expression columns and
                // constraints, only at EndInit.
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            /// <summary>
            /// Clone and Copy make their new table through this, so a copy is again an
            /// ordersDataTable and runs the same constructor, columns included.
            /// </summary>
            protected override global::System.Data.DataTable CreateInstance() {
                return new ordersDataTable();
            }

            /// <summary>
            /// Counts every row in Rows, including rows marked deleted until changes are accepted;
            /// an empty table gives 0.
            /// </summary>
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            /// <summary>
            /// The cast assumes every row is an ordersRow; an index outside 0 to Count-1 throws
            /// from Rows.
            /// </summary>
            public ordersRow this[int index] {
                get {
                    return ((ordersRow)(this.Rows[index]));
                }
            }

            /// <summary>
            /// Rows.Add throws ArgumentException if the row is already in a table or was made by
            /// another table, so pass a row created by this table.
            /// </summary>
            public void AddordersRow(ordersRow row) {
                this.Rows.Add(row);
            }

            /// <summary>
            /// Each accessor returns its column field as is; the row properties below pass these
            /// columns to the row indexer.
            /// </summary>
            public global::System.Data.DataColumn order_idColumn => this.columnorder_id;
            public global::System.Data.DataColumn order_noColumn => this.columnorder_no;
            public global::System.Data.DataColumn bs_flagColumn => this.columnbs_flag;
            public global::System.Data.DataColumn priceColumn => this.columnprice;
            public global::System.Data.DataColumn qtyColumn => this.columnqty;
            public global::System.Data.DataColumn outstand_qtyColumn => this.columnoutstand_qty;
            public global::System.Data.DataColumn outstand_chargeColumn => this.columnoutstand_charge;
            public global::System.Data.DataColumn dealer_userColumn => this.columndealer_user;
            public global::System.Data.DataColumn product_idColumn => this.columnproduct_id;
            public global::System.Data.DataColumn order_statusColumn => this.columnorder_status;
            public global::System.Data.DataColumn input_channelColumn => this.columninput_channel;
            public global::System.Data.DataColumn exchange_codeColumn => this.columnexchange_code;
            public global::System.Data.DataColumn create_userColumn => this.columncreate_user;
            public global::System.Data.DataColumn client_acc_idColumn => this.columnclient_acc_id;
            public global::System.Data.DataColumn ae_codeColumn => this.columnae_code;
        }

        public partial class ordersRow {

            public string dealer_user {
                get {
                    try {
                        // A DBNull value fails the string cast with InvalidCastException, which is
                        // rethrown as StrongTypingException with the original exception as inner.
                        // For example, reading dealer_user on a new row where it was never set
                        // throws.
                        return ((string)(this[this.tableorders.dealer_userColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'dealer_user\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    // The value goes straight to the row indexer, which converts it to the column
                    // type and raises the table's column change events.
                    this[this.tableorders.dealer_userColumn] = value;
                }
            }

            /// <summary>
            /// Test this before reading dealer_user: true means the getter would throw.
            /// </summary>
            public bool Isdealer_userNull() {
                return this.IsNull(this.tableorders.dealer_userColumn);
            }

            public string ae_code {
                get {
                    try {
                        // Same rule as dealer_user: DBNull throws StrongTypingException. To test
                        // first, call IsNull with ae_codeColumn.
                        return ((string)(this[this.tableorders.ae_codeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ae_code\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.ae_codeColumn] = value;
                }
            }

            public string client_acc_id {
                get {
                    try {
                        // A row whose client_acc_id is DBNull throws here;
                        // IsNull(client_acc_idColumn) tells beforehand.
                        return ((string)(this[this.tableorders.client_acc_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'client_acc_id\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.client_acc_idColumn] = value;
                }
            }

            public string create_user {
                get {
                    try {
                        // create_user follows the same cast: any non-string value, DBNull
                        // included, ends in StrongTypingException.
                        return ((string)(this[this.tableorders.create_userColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'create_user\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.create_userColumn] = value;
                }
            }

            public string exchange_code {
                get {
                    try {
                        // exchange_code is read through exchange_codeColumn; a DBNull value throws
                        // rather than returning null.
                        return ((string)(this[this.tableorders.exchange_codeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'exchange_code\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.exchange_codeColumn] = value;
                }
            }

            public string input_channel {
                get {
                    try {
                        // input_channel throws StrongTypingException on DBNull; IsNull with
                        // input_channelColumn is the check.
                        return ((string)(this[this.tableorders.input_channelColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'input_channel\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.input_channelColumn] = value;
                }
            }

            public string order_status {
                get {
                    try {
                        // order_status comes back as a string, never null: DBNull throws instead.
                        return ((string)(this[this.tableorders.order_statusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'order_status\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.order_statusColumn] = value;
                }
            }

            public string product_id {
                get {
                    try {
                        // product_id throws on DBNull like the others; the setter below stores
                        // whatever value it receives.
                        return ((string)(this[this.tableorders.product_idColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'product_id\' in table \'orders\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableorders.product_idColumn] = value;
                }
            }
        }

        /// <summary>
        /// Immutable event data: the row and the action are set once in the constructor and exposed
        /// read-only through Row and Action.
        /// </summary>
        public class ordersRowChangeEvent : global::System.EventArgs {

            private readonly ordersRow eventRow;
            private readonly global::System.Data.DataRowAction eventAction;

            public ordersRowChangeEvent(ordersRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                // The DataRowAction, such as Add, Change or Delete, is passed in by whoever raises
                // the event.
                this.eventAction = action;
            }

            public ordersRow Row => this.eventRow;

            public global::System.Data.DataRowAction Action => this.eventAction;
        }
    }
}
