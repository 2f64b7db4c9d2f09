/*
 * Handles the portfolio window's user events and writes its layout to preferences.
 * PopulateAccountsList fills the account combo, moving itself onto the UI thread if needed.
 * Choosing a different account in that combo clears the grids and asks the quotes protocol to
 * switch accounts. Letter and digit keys pressed elsewhere on the form are sent into the account
 * combo so the user can start typing an account. Saving preferences first lets each child user
 * control write its own entries, then adds the form's panel flags, selected tab and open-orders
 * column layout. Dispose detaches the global-options handler.
 */
using System;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Data;
using System.Management;
using System.Timers;
using System.Windows.Forms;

using BaseUtils;
using FixProtocol;
using MktDataProtocol;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTabControl;
using caltaVan.ControlsOverride;
using caltaVan.Forms;
using caltaVan.Grids;
using caltaVan.Interfaces;
using caltaVan.MainApp;
using caltaVan.Preferences.Common;
using caltaVan.Preferences.PossibleValues;
using caltaVan.Preferences.PreferencesTypes;
using caltaVan.SettingsUtilityTools;
using caltaVan.SettingsUtilityTools.Collection;
using caltaVan.SymbolControl;
using CybeVio;
using caltaVan.AlertMessages;
using AlertSettings = caltaVan.SettingsUtilityTools.Collection.AlertSettings;

using Extensions;
using RalvoLio.DataClient;
using RalvoLio.DataClient.Subscriptions;
using static caltaVan.Portfolio.PortfolioFormDisplaySettings;
using System.Runtime.CompilerServices;
using RalvoLio.Controls;
using RalvoLio.Models;
using RalvoLio.Models.Collections;

namespace caltaVan.Portfolio
{
	public partial class PortfolioForm : PreCreatedLayoutForm
	{
        #region "!--- Form Base Class ---!"

        /// <summary>
        /// The four child-control calls sit outside the try, so their exceptions reach the caller.
        /// Only failures inside the try are logged and turned into a false return. Each control
        /// gets the settings by ref and may replace the object that later lines write into.
        /// </summary>
        protected override bool DoSavePreferencesSettings(caltaVan.SettingsUtilityTools.Implementation.Settings settings)
        {
            ordersHistoryUserControl.InternalSavePreferencesSettings(ref settings);
            openPositionsUserControl.InternalSavePreferencesSettings(ref settings);
            closedPositionsUserControl.InternalSavePreferencesSettings(ref settings);
            tradeAggregatorUserControl.InternalSavePreferencesSettings(ref settings);

            try
            {
                settings.PreferencesSettings.AddOrUpdate(PortfolioPreferencesEnum.DayUnrealized.ToString(), DayUnrealizedVisible);
                settings.PreferencesSettings.AddOrUpdate(PortfolioPreferencesEnum.DayRealized.ToString(), DayRealizedVisible);
                settings.PreferencesSettings.AddOrUpdate(PortfolioPreferencesEnum.DayTotal.ToString(), DayTotalVisible);
                settings.PreferencesSettings.AddOrUpdate(PortfolioPreferencesEnum.SharesTraded.ToString(), SharesTradedVisible);
                settings.PreferencesSettings.AddOrUpdate(PortfolioPreferencesEnum.Equity.ToString(), EquityVisible);
                settings.PreferencesSettings.AddOrUpdate(PortfolioPreferencesEnum.EquityRatio.ToString(), EquityRatioVisible);

                // Stores tab index 0 when the tab control or its selection is null.
                settings.PreferencesSettings.AddOrUpdate(PortfolioPreferencesEnum.OpenTab.ToString(), ultraTabControl1?.SelectedTab?.Index ?? 0);

                //Orders Grid columns properties
                var columnsVisibility = new CustomHashtable();
                // All five tables are keyed by header caption, not column key, so renaming a
                // caption changes the stored key.
                var columnsWidth = new CustomHashtable();
                var columnsOrder = new CustomHashtable();
                var columnsFormat = new CustomHashtable();
                var columnsAlignment = new CustomHashtable();
                for (var i = 0; i < ugvOpenOrders.DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    var grdColumn = ugvOpenOrders.DisplayLayout.Bands[0].Columns[i];
                    var columnKey = grdColumn.Header.Caption;
                    columnsVisibility.Add(columnKey, !grdColumn.Hidden);
                    columnsWidth.Add(columnKey, grdColumn.Width);
                    columnsOrder.Add(columnKey, grdColumn.Header.VisiblePosition);
                    // FormatInfo is cast to NumberFormatInfo; a provider of any other type throws
                    // here, is caught below and makes the save return false.
                    columnsFormat.Add(columnKey, new ColumnFormat((System.Globalization.NumberFormatInfo)grdColumn.FormatInfo, grdColumn.Format));
                    columnsAlignment.Add(columnKey, grdColumn.CellAppearance.TextHAlign.ToString());
                }

                settings.PreferencesSettings.AddOrUpdate(OrdersPositionPreferencesEnum.ColumnsVisibility.ToString(), columnsVisibility);
                settings.PreferencesSettings.AddOrUpdate(OrdersPositionPreferencesEnum.ColumnsWidth.ToString(), columnsWidth);
                settings.PreferencesSettings.AddOrUpdate(OrdersPositionPreferencesEnum.ColumnsOrder.ToString(), columnsOrder);
                settings.PreferencesSettings.AddOrUpdate(OrdersPositionPreferencesEnum.ColumnsFormat.ToString(), columnsFormat);
                settings.PreferencesSettings.AddOrUpdate(OrdersPositionPreferencesEnum.ColumnsAlignment.ToString(), columnsAlignment);
            }
            catch (Exception ex)
            {
                ExceptionLogging.LogException(ex);
                return false;
            }
            return true;
        }

        public override string GetWindowName() { return "Portfolio"; }

        #endregion

        private void ugvPortofolio_Click(object sender, EventArgs e)
        {
            this.BringToFront_Click(sender, e);
        }
        private void BringToFront_Click(object sender, EventArgs e)
        {
            this.BringToFront();
        }
        private void openPositionsUserControl_MouseClick(object sender, MouseEventArgs e)
        {
            this.BringToFront();
        }
        private void ultraTabControl1_MouseClick(object sender, MouseEventArgs e)
        {
            this.BringToFront();
        }

        /// <summary>
        /// The guard stops a selection event raised during disposal from clearing grids or sending
        /// a request.
        /// </summary>
        private void ucAccounts_SelectionChanged(object sender, EventArgs e)
        {
            if(Disposing)
            {
                return;
            }
            // With no selected item the current account is used, so the comparison below fails and
            // nothing happens. Trimming means " ABC " selected while "ABC" is current sends no
            // request.
            var newAccount = (ucAccounts.SelectedItem?.DisplayText ?? DataManager.Account).Trim();
            if (newAccount != DataManager.Account)
            {
                // The grids are cleared before the account changes, so rows from the old account
                // are not shown beside data for the new one.
                ClearGrids();
                DataManager.Account = newAccount;
                DataManager.QuotesProtocol.Request_ChangeAccount(DataManager.Account);
            }
        }
        private void ucAccounts_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // After a commit the combo shows the masked form of the account rather than the raw
            // text.
            ucAccounts.Text = DataManager.AccountMasked;
        }

        public void PopulateAccountsList(OldFixXml.AccountList accountList)
        {
            if (DataManager.IsClosing)
            {
                return;
            }
            // Invoke blocks until the UI thread has run the same method with the same list, then
            // this call returns.
            if (ucAccounts.InvokeRequired)
            {
                var accountListCallback = new PopulateAccountsListStatusCallBack(PopulateAccountsList);
                ucAccounts.Invoke(accountListCallback, new object[] { accountList });
                return;
            }

            // Both handlers are detached while the data source and text are rebuilt, so loading
            // the list cannot clear grids or send an account-change request; they are attached
            // again at the end.
            ucAccounts.SelectionChanged -= ucAccounts_SelectionChanged;
            ucAccounts.SelectionChangeCommitted -= ucAccounts_SelectionChangeCommitted;

            // A single column holds the AccountInformation objects themselves; the default view
            // sorts them ascending.
            var dt = new DataTable();
            dt.Columns.Add("Accounts", typeof(OldFixXml.AccountInformation));
            for (var i = 0; i < accountList.accountInformation.Length; i++)
            {
                dt.Rows.Add(accountList.accountInformation[i]);
            }
            dt.DefaultView.Sort = "Accounts ASC";

            ucAccounts.ValueMember = "Accounts";
            ucAccounts.DataSource = dt;

            // The current account is matched by display text. If it is found, SetAccount reselects
            // it. Otherwise the first item's text is shown, but because the handlers are detached,
            // DataManager.Account keeps its old value.
            if (ucAccounts.Items.Count > 0)
            {
                var accountInList = false;
                foreach (var itm in ucAccounts.Items)
                {
                    if (itm.DisplayText.Equals(DataManager.Account))
                    {
                        accountInList = true;
                        SetAccount(DataManager.Account);
                        break;
                    }
                }

                if (!accountInList)
                {
                    ucAccounts.Text = ucAccounts.Items[0].DisplayText;
                }
            }

            // The combo is enabled once a list has been loaded.
            ucAccounts.Enabled = true;
            ucAccounts.SelectionChanged += ucAccounts_SelectionChanged;
            ucAccounts.SelectionChangeCommitted += ucAccounts_SelectionChangeCommitted;

        }

        private void ulblMultiplier_Click(object sender, EventArgs e)
        {

        }

        private void ultraLabel2_Click_1(object sender, EventArgs e)
        {

        }

        private void PortfolioForm_VisibleChanged(object sender, EventArgs e)
        {
        }

        #region Order Cancel Handlers

        public void HandleOrderCancelReject(string clOrdId, char ordStatus, string message)
        {
            // An unknown client order id leaves everything unchanged and shows no message.
            var row = getOrderPortofolioRowByUserOrderID(clOrdId);
            if (row != null)
            {
                row[ColumnKey_Status] = "Rejected";
                DataManager.MainForm.SetCustomSystemMessage(
                    "Order Cancel Reject received!\r\nStatus: " + ordStatus + "\r\nText:" + message);
            }
        }

        #endregion

        private void PortfolioForm_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyValue 16 is the Shift key. Shift is ignored, and so are keys typed while the
            // account combo already has focus.
            if (e.KeyValue == 16) //SHIFT KEY
                return;
            if (ucAccounts.Focused)
                return;

            if (!e.Control && !e.Alt && IsValidSymbolCommandKey(e))
            {
                string firstChar = null;
                if  (e.KeyCode.IsLetter())
                {
                    // The arithmetic gives back KeyValue itself, so the result is the key's name,
                    // for example "B".
                    firstChar = ((Keys)((int)Keys.A + (e.KeyValue - (int)Keys.A))).ToString();
                }

                //Determine which key made this event
                if (e.KeyValue >= (int) Keys.NumPad0 && e.KeyValue <= (int) Keys.NumPad9)
                {
                    firstChar = (e.KeyValue - 0x60).ToString();
                }
                else if (e.KeyValue >= (int) Keys.D0 && e.KeyValue <= (int) Keys.D9)
                {
                    // D0 is 0x30, so D5 (0x35) gives "5".
                    firstChar = (e.KeyValue - 0x30).ToString();
                }

                if (!string.IsNullOrEmpty(firstChar))
                {
                    ucAccounts.Focus();
                    ucAccounts.Text = firstChar;
                    // The caret is placed after the inserted character so that further typing
                    // appends to it.
                    ucAccounts.SelectionStart = 2;
                }
            }
        }

        private void PortfolioForm_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void PortfolioForm_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void PortfolioForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
        }

        private void ucAccounts_Enter(object sender, EventArgs e)
        {
            // Selecting everything on entry lets the first keystroke replace the shown account.
            ucAccounts.SelectAll();
        }

        private void ucAccounts_Leave(object sender, EventArgs e)
        {
            // Text that matches no item is thrown away, and the combo goes back to the current
            // account.
            if (!ucAccounts.IsItemInList())
            {
                SetAccount(DataManager.Account);
            }
        }

        /// <summary>
        /// Runs when the application-wide options change; the subscription is removed in Dispose.
        /// </summary>
        protected override void OnGlobalOptionsUpdated()
        {
            UpdateTradedSharesLabel();
            UpdateBuyingPowerUIFields();
            UpdateProfitAndLostLabels();
        }

        /// <summary>
        /// Logs every change of the PrevClose value of a symbol, so the place where it gets updated can be identified.
        /// </summary>
        /// <param name="l1Data"></param>
        private void CheckLogPrevClose(Level1Data l1Data)
        {
            if (l1Data == null)
            {
                return;
            }
            // The lock makes the read, compare and write on _previousClose one step.
            lock(_prevCloseLoggingLock)
            {
                // Instatiate as 0 consistent with default value
                double currentPrevClose = 0;
                // A symbol not seen before counts as 0. A first update with PrevClose 0 is neither
                // logged nor stored, while a first value of 12.5 is logged against "Old PrevClose:
                // 0".
                if (_previousClose.ContainsKey(l1Data.SymbolCode))
                {
                    currentPrevClose = _previousClose[l1Data.SymbolCode];
                }
                if (l1Data.PrevClose != currentPrevClose)
                {
                    BaseUtils.Logging.Log("CheckLogPrevClose", "PrevClose Update",
                        $"Symbol: {l1Data.Symbol} Symbol Code: {l1Data.SymbolCode} New PrevClose: {l1Data.PrevClose} Old PrevClose: {currentPrevClose}",
                        true);
                    _previousClose[l1Data.SymbolCode] = l1Data.PrevClose;
                }
            }
        }

        private void preferencesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            OpenPreferences();
        }

        private void SetTopDataVisibility()
        {
            // Applies the same six flags that DoSavePreferencesSettings writes to preferences.
            panelEquityRatio.Visible = EquityRatioVisible;
            panelEquity.Visible = EquityVisible; 
            panelSharesTraded.Visible = SharesTradedVisible;
            panelDayTotal.Visible = DayTotalVisible; 
            panelDayRealized.Visible = DayRealizedVisible;
            panelDayUnrealized.Visible = DayUnrealizedVisible;
        }

        private void contextMenuStripPortfolio_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The form that owns the clicked control gets focus before the menu shows.
            var parentForm = contextMenuStripPortfolio.SourceControl.FindForm();
            if (parentForm != null)
            {
                parentForm.Focus();
            }
            // The check marks are re-read from the panels' collapsed state each time the menu
            // opens, so they match the current layout.
            hideOrdersPanelToolStripMenuItemP.Checked = IsPanel1Collapsed();
            hideTabsPanelToolStripMenuItemP.Checked = IsPanel2Collapsed();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                // Detaching from the application-wide event stops it from calling into this form
                // after disposal.
                ApplicationUtils.GlobalOptionsUpdated -= OnGlobalOptionsUpdated;
            }
            base.Dispose(disposing);
        }
    }
}
