/*
 * Drives a portfolio window from streamed trading messages. The evt handlers only enqueue a clone
 * of each quote, order, account, symbol or current-price message onto _messageQueue.
 * QuotesTimer_Tick later drains that queue inside one grid-update batch and sends each message, by
 * its runtime type, to an OnGetItem handler. Those handlers update the open-orders data source,
 * the position, history and trade-aggregator controls, and the account and P&L figures kept on
 * DataManager. After draining, the tick recalculates P&L, redraws the summary labels and can start
 * a market liquidation. SetOpenOrders and the other Set methods load the same grids in bulk from
 * manager entity lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using BaseUtils;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using MktDataProtocol;
using caltaVan.Forms;
using caltaVan.UI.Sounds;
using RalvoLio.Models.OldFixXml;
using Account = RalvoLio.DataClient.Types.Account;
using enumTIF = RalvoLio.DataClient.Types.enumTIF;
using caltaVan.Entities;
using caltaVan.UI.Portfolio;
using RalvoLio.BaseClasses;
using RalvoLio.Controls.Alert;
using RalvoLio.Controls.Services;
using RalvoLio.Controls.Services.Interfaces;
using RalvoLio.Models;
using RalvoLio.Models.OldFixXml.Enums;
using RalvoLio.Controls;
using enumOrdSide = RalvoLio.DataClient.Types.enumOrdSide;
using enumOrdStatus = RalvoLio.DataClient.Types.enumOrdStatus;
using enumOrdType = RalvoLio.DataClient.Types.enumOrdType;
using enumSecurityType = RalvoLio.DataClient.Types.enumSecurityType;
using Infragistics.Win.UltraWinMaskedEdit;
using caltaVan.Classes;
using caltaVan.Controls.Controls.UltraButtonEmbeddableUi;
using caltaVan.Controls.UltraButtonEmbeddableUi;
using caltaVan.Desktops;
using caltaVan.Models;
using caltaVan.Portfolio;
using caltaVan.Tiers;
using caltaVan.TradeReplay.IB;
using caltaVan.TradeReplay.IB.Machines;
using caltaVan.TradingViewControl;
using caltaVan.UI;
using caltaVan.UI.PanelAndTile;
using caltaVan.UI.PanelAndTile.TileManager;
using caltaVan.UI.Services;
using caltaVan.Windows;
using caltaVan.Windows.Desktop;
using RalvoLio.Costco.ConfigurationPanel;
using RalvoLio.DataClient.Annotations;
using RalvoLio.DataClient.InitService;
using RalvoLio.Infragistics;
using RalvoLio.Logging;
using Trader.Common.Infrastructure.ScalpingDisplay;
using Trader.Common.Portfolio;
using Trader.Common.SendResume;
using Trader.Common.ServiceComponentModel;
using Trader.Properties;
using TraderUI;
using Order = MktDataProtocol.Order;
using POS = MktDataProtocol.Position;
using FILLS = MktDataProtocol.OrderDetails1;
using CURRENT = MktDataProtocol.Current;
using ACCT = MktDataProtocol.AccountInfo;
using LIMITS = MktDataProtocol.Limits;
using QUOTE = MktDataProtocol.Quote;
using TRADE = MktDataProtocol.Trade;
using RalvoLio.DataClient.Types;
using uint16 = MktDataProtocol.uint16;
using Header = MktDataProtocol.Header;
using HaltClosingPriceHistory = MktDataProtocol.HaltClosingPriceHistory;
using HaltInfo = MktDataProtocol.HaltInfo;
using SYMBOL = MktDataProtocol.Symbol;    
    
namespace caltaVan.Portfolio
{
    using Forms;
    public partial class PortfolioForm : caltaVan.Forms.PreCreatedLayoutForm
    {


        /// <summary>
        /// Every order first updates the history grid, the open-orders row and the trade
        /// aggregator, and then the traded-shares label. The sound logic below runs only after all
        /// of that and only when Timing is 36. Any exception it throws is logged and swallowed, so
        /// a sound failure cannot undo the grid updates.
        /// </summary>
        private void Order_OnGetItem(Order order)
        {
            ordersHistoryUserControl.SetOrdersFrom_NIT_Order(order);
            this.SetOpenOrderFrom_RS_Order(order);
            tradeAggregatorUserControl.SetOrdersFrom_NIT_Order(order);
            UpdateTradedSharesLabel();
            try
            {
                // Status '2' plays Fill and '1' plays PartialFill. Status '8' records the order's
                // userOrdId in _rejectedOrders before playing Reject. Any other status, or any
                // other Timing, plays nothing.
                if (36 == order.Timing && '2' == order.status)
                {
                    DataManager.PlaySound(SoundEvent.Fill);
                }
                else if (36 == order.Timing && '1' == order.status)
                {
                    DataManager.PlaySound(SoundEvent.PartialFill);
                }
                else if (36 == order.Timing && '8' == order.status)
                {
                    _rejectedOrders.Add(order.userOrdId.ToString());
                    DataManager.PlaySound(SoundEvent.Reject);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        private void messages_evtORDER(Order order)
        {
            // Only the clone goes on the queue; the order is processed later by QuotesTimer_Tick,
            // not inside this event.
            _messageQueue.Enqueue(order.Clone<Order>());
        }


        /// <summary>
        /// Copies DataManager's buying-power fields into the account labels and colours each one by
        /// sign. Available cash is bpMargin divided by bpMuliplier through SafeDiv; for example, a
        /// margin of 40000 with a multiplier of 4 shows 10000.
        /// </summary>
        public void UpdateBuyingPowerUIFields()
        {
            MainForm.SetBuyingPowerLabel();
            UpdateLabelBasedOnNumber(lblAcctBuyingPower, DataManager.bpMargin);
            UpdateLabelBasedOnNumber(lblAcctSODEquity, DataManager.EquitySOD);
            UpdateLabelBasedOnNumber(lblAcctSODEquity, DataManager.EquitySOD);
            UpdateLabelBasedOnNumber(lblAcctAvailableCash, DataManager.bpMargin.SafeDiv(DataManager.bpMuliplier));
            lblAcctStatus.Text = DataManager.accStatus;
        }

        /// <summary>
        /// Only AccountUpdate and AccountStart messages change state here. AckMsgIds messages are
        /// routed to RefreshAccounts by the tick instead, and every other type is ignored.
        /// </summary>
        private void Account_OnGetItem(ACCT accountInfo)
        {
            if (accountInfo.MsgType == MsgType.AccountUpdate ||
                accountInfo.MsgType == MsgType.AccountStart)
            {
                DataManager.bpMargin = accountInfo.bpMargin;
                DataManager.bpMuliplier = accountInfo.bpMultiplier;
                DataManager.EquitySOD = accountInfo.bpEquity;
                DataManager.accStatus = ((char) accountInfo.trdStat).ToString();
                DataManager.OvernightBp = accountInfo.bpOvernight;
                // AccountStart resets Equity to 0 and seeds TotalAvailableOvernightBP from
                // bpOvernight, while an update takes Equity from bpEquity.
                // UpdateProfitAndLostLabels overwrites both values again on every tick.
                if (accountInfo.MsgType == MsgType.AccountStart)
                {
                    DataManager.Equity = 0;
                    DataManager.TotalAvailableOvernightBP = accountInfo.bpOvernight;
                }
                else
                {
                    DataManager.Equity = accountInfo.bpEquity;
                }

                UpdateBuyingPowerUIFields();
            }
        }

        /// <summary>
        /// Rebuilds the account combo from the subscription list and makes sure DataManager.Account
        /// names an account in that list. SetAccount is called only when the current account had to
        /// be replaced.
        /// </summary>
        private void RefreshAccounts()
        {
            bool found = false;
            ucAccounts.BeginUpdate();
            try
            {
                // Both selection handlers are detached while the items are cleared and re-added,
                // so the rebuild does not fire selection events. The finally block reattaches them
                // even if an exception is thrown.
                ucAccounts.SelectionChanged -= ucAccounts_SelectionChanged;
                ucAccounts.SelectionChangeCommitted -= ucAccounts_SelectionChangeCommitted;

                // Back-office users get every account; all others get only the linked accounts.
                var accounts = DataManager.IsBackOffice
                    ? DataManager.Subscriptions.AllAccounts
                    : DataManager.Subscriptions.AllAccountsLinked;
                // With no current account, the first listed one is taken, or an empty string when
                // the list is empty.
                if (string.IsNullOrWhiteSpace(DataManager.Account))
                {
                    DataManager.Account = accounts.Count > 0 ? accounts[0].AccountId : string.Empty;
                }

                ucAccounts.Items.Clear();
                for (int i = 0; i < accounts.Count; i++)
                {
                    ucAccounts.Items.Add(accounts[i].AccountId);
                    found |= accounts[i].AccountId == DataManager.Account;
                }

                // Example: the list holds A and B while the current account is C. The current
                // account becomes A and SetAccount("A") runs. With an empty list the account
                // becomes empty and the combo is disabled.
                if (!found)
                {
                    if (ucAccounts.Items.Count > 0)
                    {
                        DataManager.Account = ucAccounts.Items[0].DisplayText;
                    }
                    else
                    {
                        DataManager.Account = string.Empty;
                    }

                    SetAccount(DataManager.Account);
                    ucAccounts.Enabled = !string.IsNullOrEmpty(DataManager.Account);
                }
            }
            finally
            {
                ucAccounts.EndUpdate();
                ucAccounts.SelectionChanged += ucAccounts_SelectionChanged;
                ucAccounts.SelectionChangeCommitted += ucAccounts_SelectionChangeCommitted;
            }

            // Runs after the update block has closed, so the combo shows the masked form of
            // whatever account was settled on above.
            ucAccounts.Text = DataManager.AccountMasked;
        }

        private void messages_evtACCOUNT(ACCT accountInfo)
        {
            _messageQueue.Enqueue(accountInfo.Clone<ACCT>());
        }

        private void messages_evtEntitledAccounts(EntitledAccounts accounts)
        {
            _messageQueue.Enqueue(accounts.Clone<EntitledAccounts>());
        }

        /// <summary>
        /// A quote reaches the open-positions grid only after Symbol_OnGetItem has registered its
        /// SymCode in _allPortfolioSymbols through AddToSymbols. Quotes for any other symbol are
        /// dropped.
        /// </summary>
        private void Quote_A_OnGetItem(QUOTE quote)
        {
            if (_allPortfolioSymbols.ContainsKey(quote.SymCode))
            {
                openPositionsUserControl.UpdateQuote(quote);
            }
        }



        private void messages_evtQUOTE_A(QUOTE quote)
        {
            _messageQueue.Enqueue(quote.Clone<QUOTE>());
        }


        private void PortfolioForm_Load(object sender, EventArgs e)
        {
            // Subscribing here makes later changes to the global options re-render the masked
            // account text.
            ApplicationUtils.GlobalOptionsUpdated += OnGlobalOptionsUpdated;
        }

        private void OnGlobalOptionsUpdated(object sender, EventArgs e)
        {
            ucAccounts.Text = DataManager.AccountMasked;
        }


        #region some interface methods, unused for now

        private void OrderComHandler_evtNewMultiLegOrder(object sender, NewMultiLegOrder o)
        {
        }

        #endregion

        private void ugvOpenPositions_AfterRowInsert(object sender, RowEventArgs e)
        {
        }

        /// <summary>
        /// Resets the grids and DataManager's position and buying-power state. An exception is
        /// logged and swallowed, but it also skips every reset that comes after the failing step.
        /// </summary>
        public void ClearGrids()
        {
            try
            {
                udsOpenOrders.Rows.Clear();

                openPositionsUserControl.Clear();
                closedPositionsUserControl.Clear();
                tradeAggregatorUserControl.Clear();
                ordersHistoryUserControl.Clear();
                DataManager.TradedShares = 0;
                lblTopTradedShares.Text = "0";
                DataManager.bpMargin = 0;
                // The multiplier goes back to 1, not 0, so the 1d / bpMuliplier threshold in
                // UpdateProfitAndLostLabels stays finite.
                DataManager.bpMuliplier = 1;
                DataManager.ClearPositions();
                lock (_prevCloseLoggingLock)
                {
                    _previousClose.Clear();
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Inserts or updates one open-orders row per entity, matched by UserOrderID. New rows go
        /// in at index 0, so the most recent orders appear at the top. Nothing happens when the
        /// list, its entity array or the current account is empty.
        /// </summary>
        public void SetOpenOrders(ManagerOrderEntityList list)
        {
            if (list != null && list.managerOrderEntity != null)
            {
                if (!string.IsNullOrEmpty(DataManager.Account))
                {
                    foreach (var item in list.managerOrderEntity)
                    {
                        UltraDataRow r = getOrderPortofolioRowByUserOrderID(item.UserOrderID);
                        if (r == null)
                        {
                            udsOpenOrders.Rows.Insert(0);
                            r = udsOpenOrders.Rows[0];
                        }

                        r[ColumnKey_Cancel] = "Cancel >>";
                        r[ColumnKey_Action] = item.Side;
                        r[ColumnKey_OrderNo] = item.OrderNumber;
                        r[ColumnKey_ClOrdID] = item.ClientOrderID;
                        r[ColumnKey_Symbol] = item.Symbol;
                        r[ColumnKey_StopPrice] = item.StopPrice;
                        // The limit price is written only when the type string equals the Limit,
                        // StopLimit or SplitVWAP enum name. For any other type the column keeps
                        // its previous value.
                        if (item.Type == OrderTypeEnum.Limit.ToString() ||
                            item.Type == OrderTypeEnum.StopLimit.ToString() ||
                            item.Type == OrderTypeEnum.SplitVWAP.ToString())
                        {
                            r[ColumnKey_LMTPrice] = item.Price;
                        }

                        // If a step inside this block throws, the exception is logged with the Tif
                        // and Type values and the rest of the block is skipped. The Status column
                        // below is still written after that.
                        try
                        {
                            if (item.Type != null)
                            {
                                r[ColumnKey_Type] = PortfolioUtil.GetOrderTypeNameByID((OrderTypeEnum) item.Type[0]);
                            }

                            if (!string.Equals(item.Type, OrderTypeEnum.Market.ToString(),
                                StringComparison.OrdinalIgnoreCase))
                                // only for non market orders.
                            {
                                r[ColumnKey_ApproxMKTPrice] = item.AvgPrice;
                            }

                            r[ColumnKey_Shares] = item.Qty;
                            r[ColumnKey_Pending] = item.LvsQty;
                            // Executed is ordered quantity minus leaves minus canceled; for
                            // example, 100 ordered with 30 leaves and 20 canceled shows 50.
                            r[ColumnKey_Executed] = item.Qty - item.LvsQty - item.CXL;
                            r[ColumnKey_AvgPrice] = item.AvgPrice;
                            r[ColumnKey_LastTime] = DateTime.Now;
                            r[ColumnKey_Route] = item.Route;
                            r[ColumnKey_AcctType] = item.AccountType.ToString();
                            r[ColumnKey_StartTime] = item.CreatedDate;
                            r[ColumnKey_Account] = item.Account;
                            r[ColumnKey_User] = item.Trader;
                            r[ColumnKey_RootSymbol] = item.RootSymbol;
                            r[ColumnKey_TradedSymbol] = item.TradedSymbol;
                            r[ColumnKey_SecurityType] = item.SecurityType;
                            r[ColumnKey_PutCall] = item.PutCall;
                            r[ColumnKey_StrikePrice] = item.StrikePrice;
                            r[ColumnKey_OptExpDate] = item.OptExpDate;
                            r[ColumnKey_OrdPegDiff] = item.OrdPegDiff;
                            // A missing RangeOrder is stored as false and a null pair id as an
                            // empty string, so neither column holds null.
                            r[ColumnKey_RangeOrder] = item.RangeOrder.HasValue ? item.RangeOrder : false;
                            r[ColumnKey_RangePairClOrdID] = item.RangePairClOrdID != null
                                ? item.RangePairClOrdID
                                : String.Empty;
                            r[ColumnKey_UserOrderID] = item.UserOrderID;
                            if (!string.IsNullOrEmpty(item.Tif))
                            {
                                r[ColumnKey_Expiration] =
                                    DataManager.TIF.DisplayByTif((enumTIF) item.Tif[0]);
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.LogException("moe.Tif=" + item.Tif + ", moe.Type=" + item.Type);
                        }

                        // The first character of Status is mapped to a display string. That string
                        // is what the removal test below compares against.
                        r[ColumnKey_Status] = PortfolioUtil.GetOrderStatusByEnumOrdStatus(item.Status[0]);

                        // immediately removing filled/canceled/rejected orders because many fast writers had a clutter ui that didn't get updated in time

                        if ((((r[ColumnKey_Pending]).ToString() == "0" &&
                              (r[ColumnKey_Status]).ToString() == "Filled") ||
                             (r[ColumnKey_Status]).ToString() == "Canceled" ||
                             (r[ColumnKey_Status]).ToString() == "Rejected"))
                        {
                            udsOpenOrders.Rows.Remove(r);
                        }
                    }

                    // The traded-shares label is refreshed once after the whole list, not once per
                    // order.
                    UpdateTradedSharesLabel();
                }
            }
        }

        /// <summary>
        /// The streaming counterpart of SetOpenOrders: it upserts one row, keyed by userOrdId, from
        /// a protocol Order. Orders with no user order id string or with a blank account are
        /// ignored.
        /// </summary>
        public void SetOpenOrderFrom_RS_Order(Order moe)
        {
            if (moe.userOrdId.AsString != null && !string.IsNullOrWhiteSpace(moe.account.AsString))
            {
                UltraDataRow r = getOrderPortofolioRowByUserOrderID(moe.userOrdId.AsString);
                if (r == null)
                {
                    udsOpenOrders.Rows.Insert(0);
                    r = udsOpenOrders.Rows[0];
                }

                r[ColumnKey_Cancel] = "Cancel >>";
                r[ColumnKey_Action] =
                    Enum.GetName(typeof(enumOrdSide), moe.side);
                r[ColumnKey_ClOrdID] = moe.cliOrdId.AsString;
                r[ColumnKey_Symbol] = moe.symbol.AsString;
                r[ColumnKey_StopPrice] = moe.priceStop;
                // GetHashCode on an enum returns its underlying value, so these tests compare the
                // numeric order type with the Limit, StopLimit and VWAP values.
                if (enumOrdType.Limit.GetHashCode() == moe.type ||
                    enumOrdType.StopLimit.GetHashCode() == moe.type ||
                    enumOrdType.VWAP.GetHashCode() == moe.type)
                {
                    r[ColumnKey_LMTPrice] = moe.priceLMT;
                }

                r[ColumnKey_Type] = Enum.GetName(typeof(enumOrdType), moe.type);
                if (!string.Equals(moe.type.ToString(), OrderTypeEnum.Market.ToString(),
                    StringComparison.OrdinalIgnoreCase)) // only for non market orders.
                {
                    r[ColumnKey_ApproxMKTPrice] = moe.priceAvg;
                }

                r[ColumnKey_Shares] = moe.quantity;
                r[ColumnKey_Pending] = moe.lvsQty;
                // Executed is quantity minus leaves minus canceled, the same formula that
                // SetOpenOrders uses.
                r[ColumnKey_Executed] = moe.quantity - moe.lvsQty - moe.canceled;
                r[ColumnKey_AvgPrice] = moe.priceAvg;
                r[ColumnKey_LastTime] = DateTime.Now;
                r[ColumnKey_Route] = moe.route.AsString;
                r[ColumnKey_Account] = moe.account.AsString;
                r[ColumnKey_SecurityType] =
                    Enum.GetName(typeof(enumSecurityType), moe.securityType);
                r[ColumnKey_AcctType] =
                    Enum.GetName(typeof(enumAccountType), (enumAccountType) moe.accountType);
                r[ColumnKey_PutCall] =
                    moe.putCall;
                r[ColumnKey_StrikePrice] = moe.priceStrike;
                r[ColumnKey_UserOrderID] = moe.userOrdId.AsString;
                r[ColumnKey_Expiration] = DataManager.TIF.DisplayByTif((enumTIF) moe.tif);
                r[ColumnKey_Status] = Enum.GetName(typeof(enumOrdStatus), moe.status);
                // The option expiry column is written only when dtOptExp is positive. Its epoch
                // value is converted to a date and formatted with FormatOptionExpiration.
                if (moe.dtOptExp > 0)
                {
                    r[ColumnKey_OptExpDate] = moe.dtOptExp.ToDateTimeFromEpoch()
                        .ToString(GlobalOptions.FormatOptionExpiration);
                }

                // immediately removing filled/canceled/rejected orders because many fast writers had a clutter ui that didn't get updated in time
                if (enumOrdStatus.Filled.GetHashCode() == moe.status ||
                    enumOrdStatus.Canceled.GetHashCode() == moe.status ||
                    enumOrdStatus.Rejected.GetHashCode() == moe.status)
                {
                    udsOpenOrders.Rows.Remove(r);
                }
            }
        }

        /// <summary>
        /// The top traded-shares label is mirrored into the account-tab label. Its colour is
        /// neutral at 0 and positive otherwise; it never shows the negative colour.
        /// </summary>
        private void UpdateTradedSharesLabel()
        {
            lblTopTradedShares.Text = DataManager.TradedShares.ToString(GlobalOptions.GetNumberFormatString(0));
            lblTopTradedShares.Appearance.ForeColor = DataManager.TradedShares == 0
                ? caltaVan.Forms.BaseForm.NeutralColor
                : caltaVan.Forms.BaseForm.PositiveColor;
            lblAcctTradedShares.Text = lblTopTradedShares.Text;
            lblAcctTradedShares.Appearance.ForeColor = lblTopTradedShares.Appearance.ForeColor;
        }

        public void SetOpenPositions(ManagerPositionEntityList list)
        {
            openPositionsUserControl.SetOpenPositions(list);
        }

        public void SetClosedPositions(ManagerPositionEntityList list)
        {
            closedPositionsUserControl.SetClosedPositions(list);
        }

        public void SetOrdersHistory(ManagerOrderEntityList list)
        {
            ordersHistoryUserControl.SetOrdersHistory(list);
        }

        /// <summary>
        /// Both trade-aggregator loaders refresh the traded-shares label after the aggregator has
        /// processed its list.
        /// </summary>
        public void SetTradeAgregtor_FromOrder(ManagerOrderEntityList list)
        {
            tradeAggregatorUserControl.BackOffice_Order(list);
            UpdateTradedSharesLabel();
        }

        public void SetTradeAgregtor_FromOrderUpdates(ManagerOrderEntityList list)
        {
            tradeAggregatorUserControl.BackOffice_OrderUpdate(list);
            UpdateTradedSharesLabel();
        }

        /// <summary>
        /// Adds up the unexecuted shares, shares minus executed, of open-order rows whose Symbol
        /// equals tradedSymbol exactly, case-sensitively. Only rows whose Action is "SHORT" or
        /// SellShortAsString, in any case, count. For example, a 500-share short with 200 executed
        /// adds 300. Values that do not parse count as 0 through ToInt(0).
        /// </summary>
        public int FindOpenShortOrdersQty(string tradedSymbol)
        {
            int shares = 0;
            foreach (UltraDataRow row in udsOpenOrders.Rows)
            {
                if (row[ColumnKey_Symbol].ToString().Equals(tradedSymbol))
                {
                    string s = row[ColumnKey_Action].ToString();
                    if (s.Equals("SHORT", StringComparison.OrdinalIgnoreCase) ||
                        SellShortAsString.Equals(s, StringComparison.OrdinalIgnoreCase))
                    {
                        shares += (row[ColumnKey_Shares].ToString().ToInt(0) -
                                   row[ColumnKey_Executed].ToString().ToInt(0));
                    }
                }
            }

            return shares;
        }

        public double AvgPositionPrice(string tradedSymbol)
        {
            return openPositionsUserControl.AvgPositionPrice(tradedSymbol);
        }

        public double GetExposure(string tradedSymbol)
        {
            return openPositionsUserControl.Exposure(tradedSymbol);
        }

        /// <summary>
        /// Stamps LastPositionChange with UTC time. The tick calls this whenever it has processed a
        /// fill or position message.
        /// </summary>
        public void SetPositionsChanged()
        {
            LastPositionChange = DateTime.UtcNow;
        }

        /// <summary>
        /// Drains the message queue once per tick and then refreshes P&amp;L and the labels. The
        /// four timing counters measure the whole tick, the queue drain, the P&amp;L recalculation
        /// and the label updates.
        /// </summary>
        private void QuotesTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                Timing.Start();
                QueueTiming.Start();
                object message;
                bool positionsChanged = false;
                // Every grid and binding source that the handlers write to is put into update mode
                // before the drain, so a burst of messages redraws once. The inner finally always
                // ends these updates, even when a handler throws.
                closedPositionsUserControl.MainGrid.BeginUpdate();
                openPositionsUserControl.MainGrid.BeginUpdate();
                ordersHistoryUserControl.MainGrid.BeginUpdate();
                ordersHistoryUserControl.udsOrdersHistory.SuspendBindingNotifications();
                ugvOpenOrders.BeginUpdate();

                try
                {
                    // The loop sends each message to its handler by runtime type, and a message of
                    // any unlisted type is dequeued and dropped. An exception stops the drain for
                    // this tick. Messages that were not yet dequeued stay queued for the next
                    // tick.
                    while (this._messageQueue.TryDequeue(out message))
                    {
                        if (message is QUOTE)
                        {
                            QUOTE quote = message as QUOTE;
                            if (quote != null)
                                Quote_A_OnGetItem(quote);
                            continue;
                        }

                        if (message is TRADE)
                        {
                            TRADE g = message as TRADE;
                            if (g != null)
                                Trade_OnGetItem(g);
                            continue;
                        }

                        if (message is Order)
                        {
                            Order moe = message as Order;
                            if (moe != null)
                                Order_OnGetItem(moe);
                            continue;
                        }

                        // Fills and position messages set positionsChanged. Once the drain ends,
                        // that flag makes the tick stamp LastPositionChange.
                        if (message is FILLS)
                        {
                            positionsChanged = true;
                            FILLS msg = message as FILLS;
                            if (msg != null)
                                OrderDetails1_OnGetItem(msg);
                            continue;
                        }

                        if (message is POS)
                        {
                            positionsChanged = true;
                            POS pos = message as POS;
                            if (pos != null)
                            {
                                // The position goes into the grid first and is then recorded in
                                // DataManager's position store.
                                Position_OnGetItem(pos);
                                DataManager.AddUpdatePosition(pos);
                            }

                            continue;
                        }

                        if (message is ACCT)
                        {
                            ACCT accInfo = message as ACCT;

                            // Account acknowledgements rebuild the account list only when Timing
                            // is 32, and other acknowledgements are ignored. Any
                            // non-acknowledgement account message goes to Account_OnGetItem.
                            if (accInfo != null)
                                if (accInfo.MsgType == MsgType.AckMsgIds)
                                {
                                    if (accInfo.Timing == 32)
                                        RefreshAccounts();
                                }
                                else
                                {
                                    Account_OnGetItem(accInfo);
                                }

                            continue;
                        }

                        if (message is EntitledAccounts)
                        {
                            if (((EntitledAccounts) message).Timing == 32)
                            {
                                RefreshAccounts();
                            }

                            continue;
                        }

                        if (message is LIMITS)
                        {
                            LIMITS lim = message as LIMITS;
                            if (lim != null)
                                Limits_OnGetItem(lim);
                            continue;
                        }

                        if (message is CURRENT)
                        {
                            CURRENT up = message as CURRENT;
                            if (up != null)
                                Current_OnGetItem(up);
                            continue;
                        }

                        if (message is SYMBOL)
                        {
                            SYMBOL sym = message as SYMBOL;
                            if (sym != null)
                                Symbol_OnGetItem(sym);
                            continue;
                        }
                    }
                }
                catch (Exception ex)
                {
                    BaseUtils.Logging.LogException(ex);
                }
                finally
                {
                    closedPositionsUserControl.MainGrid.EndUpdate();
                    openPositionsUserControl.MainGrid.EndUpdate();
                    ordersHistoryUserControl.udsOrdersHistory.ResumeBindingNotifications();
                    ordersHistoryUserControl.MainGrid.EndUpdate();
                    ugvOpenOrders.EndUpdate();
                    QueueTiming.Stop();
                }

                PnlCalcTiming.Start();

                if (positionsChanged)
                {
                    SetPositionsChanged();
                }

                // Both position controls recalculate P&L before UpdateProfitAndLostLabels reads
                // their totals. Reversing this order would put figures from before the drain on
                // the labels.
                openPositionsUserControl.CalculateProfitAndLost();
                closedPositionsUserControl.CalculateProfitAndLost();
                PnlCalcTiming.Stop();
                LabelTiming.Start();
                this.Text = LastTextMessage;
                UpdateTradedSharesLabel();
                UpdateProfitAndLostLabels();
                // When _notWaitingOnCancelAllForLiquidate is false and OrdersStillLive finds no
                // matching open-order rows, every position is sold at market, using the Hotkey
                // order method.
                if (!_notWaitingOnCancelAllForLiquidate && OrdersStillLive() == 0)
                {
                    SellAllPositionsAtMarketValue(OrderMethod.Hotkey);
                }
            }
            finally
            {
                // All four counters are stopped here, so none is left running when an exception
                // leaves the tick early. Their elapsed values are logged at most once every five
                // minutes.
                Timing.Stop();
                LabelTiming.Stop();
                PnlCalcTiming.Stop();
                QueueTiming.Stop();
                if ((DateTime.UtcNow - LastTimingOutput).TotalMinutes > 5)
                {
                    BaseUtils.Logging.Log("PortfolioForm.QuotesTimer_Tick", " Total: " + Timing.Elapsed + " Queue: " +
                                                                  QueueTiming.Elapsed + " PNL: " +
                                                                  PnlCalcTiming.Elapsed + " Label: " +
                                                                  LabelTiming.Elapsed);
                    LastTimingOutput = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Counts open-order rows. With no _symbolForLiquidateAll set it counts every row;
        /// otherwise it counts only rows whose Symbol equals that symbol exactly.
        /// </summary>
        private int OrdersStillLive()
        {
            if (string.IsNullOrEmpty(_symbolForLiquidateAll))
            {
                return udsOpenOrders.Rows.Count;
            }

            int count = 0;
            foreach (UltraDataRow row in udsOpenOrders.Rows)
            {
                var stecK = row[ColumnKey_Symbol].ToString();
                if (_symbolForLiquidateAll.Equals(stecK))
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Writes the formatted value plus an optional suffix to the label. The colour is neutral
        /// when the value equals negativeThreshold. Otherwise it is positive when the value is
        /// above the threshold, or below it when invertColors is set, and negative in the remaining
        /// case.
        /// </summary>
        private void UpdateLabelBasedOnNumber(UltraLabel label, double value, double negativeThreshold = 0,
            string textRight = null, bool invertColors = false)
        {
            label.Text = DataManager.FormatDisplayNumber(value) + textRight;
            if (value == negativeThreshold)
            {
                label.Appearance.ForeColor = caltaVan.Forms.BaseForm.NeutralColor;
            }
            else
            {
                label.Appearance.ForeColor = (invertColors ? (value < negativeThreshold) : (value > negativeThreshold))
                    ? caltaVan.Forms.BaseForm.PositiveColor
                    : caltaVan.Forms.BaseForm.NegativeColor;
            }
        }

        /// <summary>
        /// Builds DataManager's realized, unrealized, day and total P&amp;L from the two position
        /// controls and then colours every account and top-bar label. The equity labels use Equity
        /// as it stood before this call, because Equity is recomputed only near the end.
        /// </summary>
        public void UpdateProfitAndLostLabels()
        {
            DataManager.TotalRealized = openPositionsUserControl.TotalRealized + closedPositionsUserControl.TotalRealized;
            DataManager.TotalUnRealized = openPositionsUserControl.TotalUnRealized;
            DataManager.TotalDayUnRealized = openPositionsUserControl.TotalDayUnRealized;
            DataManager.TotalDayRealized =
                closedPositionsUserControl.TotalDayRealized + openPositionsUserControl.TotalDayRealized;
            DataManager.TotalExposure = openPositionsUserControl.TotalExposure;
            DataManager.TotalPL = DataManager.TotalRealized + DataManager.TotalUnRealized;
            DataManager.TotalDayPL = DataManager.TotalDayRealized + DataManager.TotalDayUnRealized;
            // Overnight buying power is bpOvernight minus day exposure minus any day loss times
            // the multiplier capped at 2. For example, 100000 minus 20000 minus 1000 × min(4, 2)
            // gives 78000. A positive day P&L subtracts nothing.
            DataManager.TotalAvailableOvernightBP = DataManager.OvernightBp - openPositionsUserControl.TotalDayExposure -
                                                    Math.Abs(Math.Min(DataManager.TotalDayPL, 0) *
                                                             Math.Min(DataManager.bpMuliplier, 2));
            // This value is 100 divided by the multiplier, for example 25 at 4x. It is the
            // threshold that colours the equity ratio: positive above it and negative below it.
            var equityBpForMagicNumber = 1d / DataManager.bpMuliplier * 100;
            UpdateLabelBasedOnNumber(lblTopEquity, DataManager.Equity);
            UpdateLabelBasedOnNumber(lblAcctEquityAcct, DataManager.Equity);
            // With Equity at or below 0 the ratio is 0, and with no exposure it is 100. Otherwise
            // it is equity over exposure as a percentage, clamped to 0–100; for example, 25000
            // over 80000 gives 31.25.
            var ratio = DataManager.Equity <= 0
                ? 0
                : DataManager.TotalExposure == 0
                    ? 100
                    : Math.Max(0.0,
                        Math.Min(100.0, (DataManager.Equity.SafeDiv(DataManager.TotalExposure) * 100)));

            UpdateLabelBasedOnNumber(lblAcctEquityRatio, ratio, equityBpForMagicNumber, "%");
            UpdateLabelBasedOnNumber(lblTopEquityRatio, ratio, equityBpForMagicNumber, "%");
            UpdateLabelBasedOnNumber(lblAcctLeverage, (DataManager.bpMuliplier), textRight: "x");
            // Used leverage is exposure over equity, or the full multiplier when equity is
            // negative. Its colours are inverted against 90% of the multiplier, so staying below
            // 3.6x at 4x shows positive.
            UpdateLabelBasedOnNumber(lblAcctUsedLeverage,
                DataManager.Equity < 0
                    ? DataManager.bpMuliplier
                    : DataManager.TotalExposure.SafeDiv(DataManager.Equity),
                DataManager.bpMuliplier * .90, textRight: "x", invertColors: true);
            // Equity becomes start-of-day equity plus day P&L. Only the next call's equity labels
            // and ratios use this value.
            DataManager.Equity = DataManager.EquitySOD + DataManager.TotalDayPL;
            UpdateLabelBasedOnNumber(lblTopDayRealized, DataManager.TotalDayRealized);
            UpdateLabelBasedOnNumber(lblTopDayUnrealized, DataManager.TotalDayUnRealized);
            UpdateLabelBasedOnNumber(lblTopDayTotal, DataManager.TotalDayPL);
            UpdateLabelBasedOnNumber(lblAcctDayRealized, DataManager.TotalDayRealized);
            UpdateLabelBasedOnNumber(lblAcctDayUnrealized, DataManager.TotalDayUnRealized);
            UpdateLabelBasedOnNumber(lblAcctDayTotal, DataManager.TotalDayPL);
            UpdateLabelBasedOnNumber(lblAcctTotalRealized, DataManager.TotalRealized);
            UpdateLabelBasedOnNumber(lblAcctTotalUnrealized, DataManager.TotalUnRealized);
            UpdateLabelBasedOnNumber(lblAcctTotal, DataManager.TotalPL);
            UpdateLabelBasedOnNumber(lblAcctExposure, DataManager.TotalExposure);
        }

        private void NewsFeedMsg_evtSYMBOL(SYMBOL symbol)
        {
            _messageQueue.Enqueue(symbol.Clone<SYMBOL>());
        }

        /// <summary>
        /// The symbol "SYSMSG" clears every symbol map and all grids, then returns. Messages with
        /// SymCode 0 are ignored. A symbol already in _allPositions is always registered and pushed
        /// to both grids.
        /// </summary>
        private void Symbol_OnGetItem(SYMBOL symbol)
        {
            if (symbol.symbol.AsString == "SYSMSG")
            {
                _allPositions.Clear();
                _allPortfolioSymbols.Clear();
                _allPortfolioSymbolsByCode.Clear();
                this.ClearGrids();
                return;
            }

            if (symbol.SymCode != 0)
            {
                bool found;
                if (_allPositions.ContainsKey(symbol.symbol.AsString))
                {
                    AddToSymbols(symbol.SymCode, symbol.symbol.AsString);
                    openPositionsUserControl.UpdateSYMBOL_OpenPositions(symbol);
                    UpdateSYMBOL_ClosedPositions(symbol);
                }
                else
                {
                    // The closed-positions update is evaluated before "|| found", so it runs even
                    // when the open grid already matched. An unknown symbol is registered only if
                    // some row in either grid matched it.
                    found = openPositionsUserControl.UpdateSYMBOL_OpenPositions(symbol);
                    found = UpdateSYMBOL_ClosedPositions(symbol) || found;
                    if (found && !_allPortfolioSymbols.ContainsKey(symbol.SymCode))
                    {
                        AddToSymbols(symbol.SymCode, symbol.symbol.AsString);
                    }
                }
            }
        }

        /// <summary>
        /// Fills in the SymCode and the full name on closed-position rows for this symbol and
        /// reports whether any row matched.
        /// </summary>
        private bool UpdateSYMBOL_ClosedPositions(SYMBOL current)
        {
            bool found = false;
            if (current.SymCode != 0)
            {
                for (int i = 0; i < closedPositionsUserControl.ugvClosedPositions.Rows.Count; i++)
                {
                    // A row matches in one of two ways. Its upper-cased Symbol equals the message
                    // symbol while its TradedSymbol is reference-equal to string.Empty. Or it has
                    // a non-empty TradedSymbol whose upper-cased form equals the symbol. Only the
                    // row value is upper-cased, so the incoming symbol must already be upper case
                    // to match.
                    if ((!string.IsNullOrEmpty((string) closedPositionsUserControl.udsClosedPositions.Rows[i][ColumnKey_Symbol]) &&
                         ((string) closedPositionsUserControl.udsClosedPositions.Rows[i][ColumnKey_Symbol]).ToUpper()
                         .Equals(
                             current.symbol.AsString)
                         && closedPositionsUserControl.udsClosedPositions.Rows[i][ColumnKey_TradedSymbol] ==
                            (object) string.Empty)
                        ||
                        ((closedPositionsUserControl.udsClosedPositions.Rows[i][ColumnKey_TradedSymbol] !=
                          (object) string.Empty)
                         && !string.IsNullOrEmpty((string) closedPositionsUserControl.udsClosedPositions.Rows[i][
                             ColumnKey_TradedSymbol])
                         && ((string) closedPositionsUserControl.udsClosedPositions.Rows[i][
                                 ColumnKey_TradedSymbol]).ToUpper()
                             .Equals(current.symbol.AsString)))
                    {
                        // An existing SymCode is kept; only an empty, DBNull, cell is filled. The
                        // full name below is overwritten on every match.
                        if (closedPositionsUserControl.udsClosedPositions.Rows[i][ColumnKey_SymCode] ==
                            DBNull.Value)
                        {
                            closedPositionsUserControl.udsClosedPositions.Rows[i][ColumnKey_SymCode] =
                                current.SymCode;
                        }

                        closedPositionsUserControl.udsClosedPositions.Rows[i][ColumnKey_FullName] =
                            current.description.AsString;

                        found = true;
                    }
                }
            }

            return found;
        }

        private void NewsFeedMsg_evtCURRENT(CURRENT current)
        {
            _messageQueue.Enqueue(current.Clone<CURRENT>());
        }
    }
}
