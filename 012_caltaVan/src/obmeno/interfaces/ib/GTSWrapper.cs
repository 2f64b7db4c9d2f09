/*
 * Turns callbacks from the IB API client (the EWrapper and AnyWrapper interfaces) into this
 * system's order, product-master and price-tick messages. Order status, executions and order-level
 * errors become OrderAction objects, contract details become a ParameterRow, and price and size
 * ticks become IBTick objects. Each of these is queued on a SequenceThreadPool, and processMsg
 * later hands it to the matching IBMsgProcessor method. Nothing is queued while processor is null,
 * so it must be assigned before callbacks arrive or their data is lost. Connection-level error
 * codes raise the state events instead, and most other callbacks only write to the debug log. The
 * class also hands out order and tick ids, and nextValidId reseeds the order counter.
 */
using System;
using System.ComponentModel;

namespace obmeno.interfaces.ib {
    public class GTSWrapper : Component, lib.EWrapper, lib.AnyWrapper {
        /// <summary>
        /// The event that is invoked whenever the server connection is terminated.
        /// </summary>
        public event global::lib.events.StateEventHandler ConnectionClosed;
        /// <summary>
        /// The event that is invoked whenever the IB market data connection is lost.
        /// </summary>
        public event global::lib.events.StateEventHandler IB_MarketDataConnectionClosed;
        /// <summary>
        /// The event that is invoked whenever the IB "Connectivity between IB and the TWS has been lost" connection is terminated.
        /// </summary>
        public event global::lib.events.StateEventHandler IB_TWS_ConnectionClosed;
        /// <summary>
        /// The event that is invoked whenever the connectivity between IB and the TWS has been restored.
        /// </summary>
        public event global::lib.events.StateEventHandler IB_TWS_ConnectionRestored;
        /// <summary>
        /// Next order id to hand out. It starts at 1, each nextValidId callback overwrites it, and
        /// each read of nextOrderId advances it by one.
        /// </summary>
        private int _nextOrderId = 1;
        /// <summary>
        /// Next ticker id. It starts at 1 and only moves forward through nextTickId; no code here
        /// resets it.
        /// </summary>
        private int _nextTickId = 1;

        /// <summary>
        /// Receiver of every dispatched message. While it is null, callbacks still build their
        /// objects but drop them instead of queueing them.
        /// </summary>
        public IBMsgProcessor processor;
        /// <summary>
        /// Every converted message reaches processMsg through this pool rather than being handled
        /// directly inside the IB callback.
        /// </summary>
        private global::lib.util.SequenceThreadPool pool;
        /// <summary>
        /// Delegate to processMsg, created once in init and reused for every queued item.
        /// </summary>
        private System.Threading.WaitCallback funcProcessMsg;

        #region Component Designer generated code 
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Registers with the given container, then builds the pool and the dispatch delegate in
        /// the same order as the parameterless constructor.
        /// </summary>
        public GTSWrapper(System.ComponentModel.IContainer container) {
            container.Add(this);
            InitializeComponent();
            init();
        }

        public GTSWrapper() {
            InitializeComponent();
            init();
        }

        /// <summary>
        /// Must run in both constructors; without it funcProcessMsg is still null when the first
        /// message is queued.
        /// </summary>
        private void init() {
            funcProcessMsg = new System.Threading.WaitCallback(processMsg);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            pool = new global::lib.util.SequenceThreadPool(components);
            pool.maxThread = 1;
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            debugOut("dispose GTSWrapper");
            // Disposes the components container that the pool was created with.
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises ConnectionClosed with empty state arguments. error also calls it after
        /// IB_TWS_ConnectionClosed when code 1100 arrives with id -1.
        /// </summary>
        public void connectionClosed() {
            debugOut("connection closed");
            if (ConnectionClosed != null)
                ConnectionClosed.Invoke(this, new global::lib.events.StateEventArgs());
        }

        /// <summary>
        /// Exceptions from the client go to the library error handler with this wrapper as the
        /// source, not to the debug log.
        /// </summary>
        public void error(Exception e) {
            global::lib.util.Library.errHandle(this, e);
        }

        public void error(String str) {
            debugOut("msg : " + str);
        }

        /// <summary>
        /// Routes each error by id and code. With id -1, codes 1100, 1102 and 2103 raise a
        /// connection event that carries errorMsg. A positive id with a code from 100 to 375,
        /// except 101, 102, 202 and 354, becomes a rejection of that order. Every other combination
        /// is only logged.
        /// </summary>
        public void error(int id, int errorCode, String errorMsg) {
            debugOut("msg : id=" + id + ",code=" + errorCode + ",msg=" + errorMsg);

            if (id == -1 && errorCode == 1100) {
                debugOut("force to disconnect IB");
                try {
                    if (IB_TWS_ConnectionClosed != null) {
                        IB_TWS_ConnectionClosed(this, new global::lib.events.StateEventArgs(errorMsg));
                    }
                    // After the specific event, the general ConnectionClosed is raised as well. If
                    // the first handler throws, errHandle receives the exception and
                    // connectionClosed is skipped.
                    connectionClosed();
                } catch (Exception exp) {
                    global::lib.util.Library.errHandle(this, exp);
                }
            } else if (id == -1 && errorCode == 1102) {
                try {
                    if (IB_TWS_ConnectionRestored != null) {
                        IB_TWS_ConnectionRestored(this, new global::lib.events.StateEventArgs(errorMsg));
                    }
                } catch (Exception exp) {
                    global::lib.util.Library.errHandle(this, exp);
                }
            } else if (id == -1 && errorCode == 2103) {
                try {
                    if (IB_MarketDataConnectionClosed != null) {
                        IB_MarketDataConnectionClosed(this, new global::lib.events.StateEventArgs(errorMsg));
                    }
                } catch (Exception exp) {
                    global::lib.util.Library.errHandle(this, exp);
                }
            } else if (id > 0 && errorCode >= 100 && errorCode <= 375 && errorCode != 101
                && errorCode != 102 && errorCode != 202 && errorCode != 354) {
                // the order is rejected from IB due to errors
                order.OrderAction oa = new order.OrderAction();
                // The new OrderAction is expected to hold one order row, which is filled in place.
                // For example, id 7, code 201 and message "X" give exch_order_no "7" and
                // reject_reason "(201) X".
                order.DSOrders.ordersRow r = oa.actionOrder.orders[0];

                oa.actionCode = order.OrderActionCode.ExchangeStatus;
                r.order_status = obmeno.order.OrderStatus.Rejected;
                r.exch_order_no = id.ToString();
                r.reject_reason = "(" + errorCode.ToString() + ") " + errorMsg;

                // While processor is null the rejection is dropped rather than queued.
                if (processor != null) {
                    pool.QueueUserWorkItem(funcProcessMsg, oa);
                }
            }
        }

        /// <summary>
        /// Maps an IB contract to a product-master row keyed "IB:" plus the local symbol.
        /// exchange_code is fixed to IB, status to "A" and lot_size to 1.
        /// </summary>
        public void contractDetails(lib.ContractDetails contractDetails) {
            string str = lib.EWrapperMsgGenerator.contractDetails(contractDetails);
            debugOut("contractDetails:" + str);

            global::lib.data.ParameterRow pr = new global::lib.data.ParameterRow();
            pr.addParameter("product_id", "IB:" + contractDetails.m_summary.m_localSymbol);
            pr.addParameter("exchange_code", "IB");
            pr.addParameter("product_code", contractDetails.m_summary.m_localSymbol);
            pr.addNullParameter("exch_product_code");
            // The expiry is parsed as yyyyMMdd and reused in the display name. The name shows
            // year-month and symbol, then " - FUTURES" only when secType is "FUT", then the
            // exchange in parentheses.
            DateTime expiryDate = global::lib.util.Library.toDateTime(contractDetails.m_summary.m_expiry, "yyyyMMdd");
            pr.addParameter("expiry_date", expiryDate);
            pr.addParameter("name", expiryDate.ToString("yyyy-MM") + " " + contractDetails.m_summary.m_symbol
                + ((contractDetails.m_summary.m_secType == "FUT") ? " - FUTURES" : String.Empty)
                + " (" + contractDetails.m_summary.m_exchange + ")");
            // exch_info_1 joins exchange and symbol with a hyphen, and exch_info_2 carries the
            // price magnifier as text.
            pr.addParameter("exch_info_1", contractDetails.m_summary.m_exchange
                + "-" + contractDetails.m_summary.m_symbol);
            pr.addParameter("exch_info_2", contractDetails.m_priceMagnifier.ToString());
            pr.addParameter("market_id", contractDetails.m_summary.m_exchange);
            pr.addParameter("ccy", contractDetails.m_summary.m_currency);
            pr.addParameter("contract_size", global::lib.util.Library.toDecimal(contractDetails.m_multiplier));
            // double.ToString writes very small tick sizes in exponent form. These checks rewrite
            // only 1E-06 and 1E-05 as plain decimals; any other value, such as 1E-07, keeps what
            // ToString produced.
            string tickSizeStr = contractDetails.m_minTick.ToString();
            if (tickSizeStr == "1E-06")
                tickSizeStr = "0.000001";
            if (tickSizeStr == "1E-05")
                tickSizeStr = "0.00001";
            pr.addParameter("ps_code", tickSizeStr);
            pr.addParameter("status", "A");
            pr.addParameter("lot_size", 1m);

            if (processor != null) {
                pool.QueueUserWorkItem(funcProcessMsg, pr);
            }
        }

        /// <summary>
        /// Bond contract details are only logged, and no product row is built.
        /// </summary>
        public void bondContractDetails(lib.ContractDetails contractDetails) {
            string str = lib.EWrapperMsgGenerator.contractDetails(contractDetails);
            debugOut("bondContractDetails:" + str);
        }

        /// <summary>
        /// This callback and the ones below it up to tickOptionComputation only format their
        /// arguments for the debug log and pass nothing to processor.
        /// </summary>
        public void historicalData(int reqId, String date, double open, double high, double low, double close, int volume, int count, double WAP, bool hasGaps) {
            String str = lib.EWrapperMsgGenerator.historicalData(reqId, date, open, high, low, close, volume, count, WAP, hasGaps);
            debugOut("historicalData:" + str);
        }

        public void managedAccounts(String accountsList) {
            String str = lib.EWrapperMsgGenerator.managedAccounts(accountsList);
            debugOut("managedAccounts:" + str);
        }

        public void receiveFA(int faDataType, String xml) {
            debugOut("receiveFA:" + faDataType + xml);
        }

        public void scannerData(int reqId, int rank, lib.ContractDetails contractDetails, String distance, String benchmark, String projection, String legsStr) {
            String str = lib.EWrapperMsgGenerator.scannerData(reqId, rank, contractDetails, distance, benchmark, projection, legsStr);
            debugOut("scannerData:" + str);
        }

        public void scannerParameters(String xml) {
            debugOut("scannerParameters:" + xml);
        }

        public void tickEFP(int tickerId, int tickType, double basisPoints, String formattedBasisPoints, double totalDividends, int holdDays, String futureExpiry, double dividendImpact, double dividendsToExpiry) {
            String str = lib.EWrapperMsgGenerator.tickEFP(tickerId, tickType, basisPoints, formattedBasisPoints, 0, holdDays, futureExpiry, dividendImpact, dividendsToExpiry);
            debugOut("tickEFP:" + str);
        }

        public void tickGeneric(int tickerId, int tickType, double value) {
            String str = lib.EWrapperMsgGenerator.tickGeneric(tickerId, tickType, value);
            debugOut("tickGeneric:" + str);
        }

        public void tickOptionComputation(int tickerId, int field, double impliedVol, double delta, double modelPrice, double pvDividend) {
            string str = lib.EWrapperMsgGenerator.tickOptionComputation(tickerId, field, impliedVol, delta, modelPrice, pvDividend);
            debugOut("tickOptionComputation:" + str);
        }

        /// <summary>
        /// Translates an IB tick field number into the feed's PQField. Fields 4 and 9 both map to
        /// nominal. Any unlisted number, for example 5, yields none, which tickPrice and tickSize
        /// treat as a tick to discard.
        /// </summary>
        private obmeno.pricefeed.PQField convertIBTickField(int field) {
            string ftype = lib.TickType.getField(field);

            switch (field) {
                case 0:
                    return obmeno.pricefeed.PQField.bid_vol;
                case 1:
                    return obmeno.pricefeed.PQField.bid;
                case 2:
                    return obmeno.pricefeed.PQField.ask;
                case 3:
                    return obmeno.pricefeed.PQField.ask_vol;
                case 4:
                    return obmeno.pricefeed.PQField.nominal;
                case 6:
                    return obmeno.pricefeed.PQField.day_high;
                case 7:
                    return obmeno.pricefeed.PQField.day_low;
                case 8:
                    return obmeno.pricefeed.PQField.day_volume;
                case 9:
                    return obmeno.pricefeed.PQField.nominal;
                case 14:
                    return obmeno.pricefeed.PQField.day_open;
                default:
                    return obmeno.pricefeed.PQField.none;
            }
        }

        /// <summary>
        /// Prices and sizes share one field mapping and both travel as strings in IBTick.
        /// price.ToString uses the current culture, so the decimal separator follows the machine's
        /// settings.
        /// </summary>
        public void tickPrice(int tickerId, int field, double price, int canAutoExecute) {
            obmeno.pricefeed.PQField pf = convertIBTickField(field);
            if (pf != obmeno.pricefeed.PQField.none) {
                IBTick t = new IBTick(tickerId, pf, price.ToString());

                if (processor != null) {
                    pool.QueueUserWorkItem(funcProcessMsg, t);
                }
            }
        }

        /// <summary>
        /// Same path as tickPrice, with the integer size as the value.
        /// </summary>
        public void tickSize(int tickerId, int field, int size) {
            obmeno.pricefeed.PQField pf = convertIBTickField(field);
            if (pf != obmeno.pricefeed.PQField.none) {
                IBTick t = new IBTick(tickerId, pf, size.ToString());

                if (processor != null) {
                    pool.QueueUserWorkItem(funcProcessMsg, t);
                }
            }
        }

        /// <summary>
        /// String ticks and the account, depth, news and portfolio callbacks below are only logged.
        /// </summary>
        public void tickString(int tickerId, int tickType, String value) {
            String str = lib.EWrapperMsgGenerator.tickString(tickerId, tickType, value);
            debugOut("tickString:" + str);
        }

        public void updateAccountTime(String timeStamp) {
            debugOut("updateAccountTime");
        }

        public void updateAccountValue(String key, String value, String currency, String accountName) {
            debugOut("updateAccountValue");
        }

        public void updateMktDepth(int tickerId, int position, int operation, int side, double price, int size) {
            debugOut("updateMktDepth");
        }

        public void updateMktDepthL2(int tickerId, int position, String marketMaker, int operation, int side, double price, int size) {
            debugOut("updateMktDepthL2");
        }

        public void updateNewsBulletin(int msgId, int msgType, String message, String origExchange) {
            String str = lib.EWrapperMsgGenerator.updateNewsBulletin(msgId, msgType, message, origExchange);
            debugOut("updateNewsBulletin:" + str);
        }

        public void updatePortfolio(lib.Contract contract, int position, double marketPrice, double marketValue, double averageCost, double unrealizedPNL, double realizedPNL, String accountName) {
            debugOut("updatePortfolio");
        }

        /// <summary>
        /// IB reports the first usable order id here. It replaces the local counter, so later
        /// nextOrderId reads continue from orderId whatever ids were handed out before.
        /// </summary>
        public void nextValidId(int orderId) {
            String str = lib.EWrapperMsgGenerator.nextValidId(orderId);
            debugOut("nextValidId:" + str);
            _nextOrderId = orderId;
        }

        /// <summary>
        /// Runs once for each queued item and dispatches by runtime type to processOrderAction,
        /// processProductMaster or processIBTick; any other object is ignored. processor is checked
        /// again because it may have been cleared after the item was queued.
        /// </summary>
        private void processMsg(Object state) {
            if (processor != null) {
                if (state is order.OrderAction) {
                    order.OrderAction oa = (order.OrderAction)state;
                    processor.processOrderAction(oa);
                } else if (state is global::lib.data.ParameterRow) {
                    global::lib.data.ParameterRow pr = (global::lib.data.ParameterRow)state;
                    processor.processProductMaster(pr);
                } else if (state is IBTick) {
                    IBTick tick = (IBTick)state;
                    processor.processIBTick(tick);
                }
            }
        }

        /// <summary>
        /// Returns the pending order id without consuming it.
        /// </summary>
        public int nextValidOrderId {
            get { return _nextOrderId; }
        }

        /// <summary>
        /// Returns the current id and then advances the counter, so after nextValidId(5)
        /// consecutive reads give 5, 6, 7.
        /// </summary>
        public int nextOrderId {
            get { return _nextOrderId++; }
        }

        /// <summary>
        /// Returns the current id and then advances the counter, like nextOrderId; the first read
        /// returns 1.
        /// </summary>
        public int nextTickId {
            get { return _nextTickId++; }
        }

        /// <summary>
        /// Forwards to the library logger with this wrapper as the source.
        /// </summary>
        private void debugOut(Object a_msg, params Object[] a_param) {
            global::lib.util.Library.debugOut(this, a_msg, a_param);
        }

        /// <summary>
        /// Builds an Exec action. Its order row carries the IB order id, and its single
        /// executed_trades row holds the price, quantity and exec id.
        /// </summary>
        public void execDetails(int orderId, lib.Contract contract, lib.Execution execution) {
            string str = lib.EWrapperMsgGenerator.execDetails(orderId, contract, execution);
            debugOut("execDetails:" + str);

            order.OrderAction oa = new obmeno.order.OrderAction();
            order.DSOrders.ordersRow r = oa.actionOrder.orders[0];
            oa.actionCode = order.OrderActionCode.Exec;
            r.exch_order_no = orderId.ToString();

            order.DSOrders.executed_tradesRow rExe = oa.actionOrder.executed_trades.Newexecuted_tradesRow();
            rExe.price = Convert.ToDecimal(execution.m_price);
            rExe.qty = execution.m_shares;
            rExe.exch_trade_ref = execution.m_execId;
            // trade_id joins the first eight characters of m_time, the side and the exec id with
            // colons. If m_time is shorter than eight characters, Substring throws.
            rExe.trade_id = execution.m_time.Substring(0, 8) + ":" + execution.m_side + ":" + execution.m_execId;
            oa.actionOrder.executed_trades.Addexecuted_tradesRow(rExe);

            // Marks the filled rows as unchanged before the action is handed on.
            oa.actionOrder.AcceptChanges();

            if (processor != null) {
                pool.QueueUserWorkItem(funcProcessMsg, oa);
            }
        }

        /// <summary>
        /// Open-order reports are logged and otherwise ignored.
        /// </summary>
        public void openOrder(int orderId, lib.Contract contract, lib.Order order) {
            string str = lib.EWrapperMsgGenerator.openOrder(orderId, contract, order);
            debugOut("openOrder:" + str);
            debugOut("ignore openOrder:" + str);
        }

        /// <summary>
        /// Only the statuses PreSubmitted, Submitted and Cancelled produce an action. Any other
        /// status string, such as Filled, is only logged.
        /// </summary>
        public void orderStatus(int orderId, String status, int filled, int remaining, double avgFillPrice, int permId, int parentId, double lastFillPrice, int clientId) {
            string str = lib.EWrapperMsgGenerator.orderStatus(orderId, status, filled, remaining, avgFillPrice, permId, parentId, lastFillPrice, clientId);
            debugOut("orderStatus:" + str);

            order.OrderAction oa = new obmeno.order.OrderAction();
            order.DSOrders.ordersRow r = oa.actionOrder.orders[0];
            r.exch_order_no = orderId.ToString();

            // Both PreSubmitted and Submitted are reported as Queued, with outstand_qty taken from
            // remaining.
            if (status == "PreSubmitted" || status == "Submitted") {
                oa.actionCode = order.OrderActionCode.ExchangeStatus;
                r.outstand_qty = remaining;
                r.order_status = order.OrderStatus.Queued;

                if (processor != null) {
                    pool.QueueUserWorkItem(funcProcessMsg, oa);
                }
            } else if (status == "Cancelled") {
                // A cancel carries only the exchange order number; status and quantity keep
                // whatever the new row held.
                oa.actionCode = order.OrderActionCode.ExchangeCancel;

                if (processor != null) {
                    pool.QueueUserWorkItem(funcProcessMsg, oa);
                }
            }
        }
    }

    /// <summary>
    /// A price or size update passed from tickPrice or tickSize to processIBTick, with the value
    /// already converted to text.
    /// </summary>
    public class IBTick {
        public Int32 tickId;
        public obmeno.pricefeed.PQField field;
        public String fieldValue;

        public IBTick(Int32 a_tick_id, obmeno.pricefeed.PQField a_field, String a_value) {
            tickId = a_tick_id;
            field = a_field;
            fieldValue = a_value;
        }
    }
}
