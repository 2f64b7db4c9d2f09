/*
 * Searches for market symbols by company name, symbol or exchange and shows the matches in a grid.
 * A search sends one uppercase request through the shared quotes protocol and starts a timer.
 * Results arrive through a protocol event, which only queues copies. The timer drains that queue
 * and turns each result into a grid row. Load must run first, since it builds the table, hooks up
 * the event and sets the timer interval.
 */
namespace caltaVan.SymbolSearch
{
    using BaseUtils;
    using BaseUtils.Algorithms;
    using MktDataProtocol;
    using caltaVan.Forms;
    using QuotesProtocol = MktDataProtocol.LegacyQuotesProtocol.QuotesProtocol;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinGrid;

    public class SymbolSearchForm : BaseForm
    {
        /// <summary>
        /// Hand-off point between the protocol event, which only enqueues, and the timer tick,
        /// which dequeues and touches the table.
        /// </summary>
        private readonly EssorConcurrentQueue<object> MessageQueue = new EssorConcurrentQueue<object>(nameof(SymbolSearchForm), 500);
        private string RequestString;
        /// <summary>
        /// Running row number for the current search, reset to 0 on each new search so the first
        /// row gets ID 1.
        /// </summary>
        private long index = 0;
        /// <summary>
        /// Started by the first search and ticking every 100 ms after that, so a queued result
        /// reaches the grid about a tenth of a second after it arrives.
        /// </summary>
        private Timer SyncTimer = new Timer();
        private IContainer components;
        private UltraGroupBox ugboxEnterSymbol;
        private UltraTextEditor txtDescription;
        private UltraButton uBtnCancel;
        private UltraButton uBtnSearch1;
        private UltraGrid ultgSearchResult;
        private UltraLabel lblCompany;
        private UltraDataSource uldsSearchResult;
        private DataTable dtSearchResult = new DataTable();
        private UltraTextEditor txtExchange;
        private UltraTextEditor txtSymbol;
        private UltraLabel ultraLabel2;
        private UltraLabel ultraLabel1;

        public SymbolSearchForm()
        {
            this.InitializeComponent();
        }

        private void SymbolSearchForm_Load(object sender, EventArgs e)
        {
            this.dtSearchResult.Columns.Add("ID", typeof(int));
            this.dtSearchResult.Columns.Add("Symbol", typeof(string));
            this.dtSearchResult.Columns.Add("Company", typeof(string));
            this.dtSearchResult.Columns.Add("Exchange", typeof(string));
            // Rebinds the grid to this table, replacing the designer's binding to
            // uldsSearchResult, so the grid shows the rows added here.
            this.ultgSearchResult.DataSource = this.dtSearchResult;
            DataManager.DataManager.QuotesProtocol.OnProtocolOldSymbolSearchResultsMessage += new QuotesProtocol.Delegate_ProtocolOldSymbolSearchResultsMessage(this.messages_evtSYMBOLSEARCH);
            this.SyncTimer.Tick += new EventHandler(this.SyncTimer_Tick);
            this.SyncTimer.Interval = 100;
        }

        private void SyncTimer_Tick(object sender, EventArgs e)
        {
            if (this.MessageQueue.Count > 0)
            {
                // Resets message before each TryDequeue and stops once the queue is empty;
                // anything that is not a SymbolSearchResults is dropped.
                for (object message = null; this.MessageQueue.TryDequeue(ref message); message = null)
                {
                    if (message is SymbolSearchResults results)
                    {
                        this.OnSymbolSearchResults(results);
                    }
                }
            }
        }

        private void OnSymbolSearchResults(SymbolSearchResults symbolSearchResults)
        {
            // Results with an empty symbol add no row and use up no ID.
            if (symbolSearchResults.symbol.AsString != "")
            {
                this.uldsSearchResult.Rows.Add();
                this.index += (long) 1;
                DataRow row = this.dtSearchResult.NewRow();
                row["ID"] = this.index;
                row["Symbol"] = symbolSearchResults.symbol.AsString;
                row["Company"] = symbolSearchResults.description.AsString;
                row["Exchange"] = symbolSearchResults.exchange.AsString;
                this.dtSearchResult.Rows.Add(row);
            }
        }

        private void messages_evtSYMBOLSEARCH(SymbolSearchResults symbolSearchResults)
        {
            // The queue holds its own copy made by Clone, not the object the event passed in.
            this.MessageQueue.Enqueue(((IOReady) symbolSearchResults).Clone<SymbolSearchResults>());
        }

        private void uBtnSearch1_Click(object sender, EventArgs e)
        {
            // If all three fields are empty nothing is sent, and the previous results stay on
            // screen.
            if (!string.IsNullOrEmpty(this.txtDescription.Text) || !string.IsNullOrEmpty(this.txtSymbol.Text) || !string.IsNullOrEmpty(this.txtExchange.Text))
            {
                // Clearing before the request keeps rows from an earlier search out of the new
                // list.
                this.dtSearchResult.Clear();
                this.index = 0L;
                DataManager.DataManager.QuotesProtocol.Request_SymbolSearch(this.txtDescription.Text.ToUpper(), this.txtSymbol.Text.ToUpper(), this.txtExchange.Text.ToUpper());
                this.SyncTimer.Start();
            }
        }

        private void uBtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void utedSymbol_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Enter in any of the three text boxes goes through the button, so it gets the
                // same empty-field check.
                this.uBtnSearch1.PerformClick();
            }
        }

        private void SymbolSearchForm_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void ugboxEnterSymbol_Click(object sender, EventArgs e)
        {
        }

        private void SymbolSearchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When the user closes it, closing is cancelled and the form only hidden, so the instance, its event
            // subscription and its results stay alive for the next time it is shown.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                base.Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: labels, three inputs, buttons and a grid whose four columns match the
        /// table built in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            UltraGridBand band = new UltraGridBand("Band 0", -1);
            UltraGridColumn column = new UltraGridColumn("ID");
            UltraGridColumn column2 = new UltraGridColumn("Symbol");
            UltraGridColumn column3 = new UltraGridColumn("Company");
            UltraGridColumn column4 = new UltraGridColumn("Exchange");
            UltraDataColumn column5 = new UltraDataColumn("ID");
            UltraDataColumn column6 = new UltraDataColumn("Symbol");
            UltraDataColumn column7 = new UltraDataColumn("Company");
            UltraDataColumn column8 = new UltraDataColumn("Exchange");
            this.ugboxEnterSymbol = new UltraGroupBox();
            this.txtExchange = new UltraTextEditor();
            this.txtSymbol = new UltraTextEditor();
            this.ultraLabel2 = new UltraLabel();
            this.ultraLabel1 = new UltraLabel();
            this.lblCompany = new UltraLabel();
            this.txtDescription = new UltraTextEditor();
            this.uBtnSearch1 = new UltraButton();
            this.uBtnCancel = new UltraButton();
            this.ultgSearchResult = new UltraGrid();
            this.uldsSearchResult = new UltraDataSource(this.components);
            base.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            base.BaseForm_Fill_Panel.SuspendLayout();
            this.ugboxEnterSymbol.BeginInit();
            this.ugboxEnterSymbol.SuspendLayout();
            this.txtExchange.BeginInit();
            this.txtSymbol.BeginInit();
            this.txtDescription.BeginInit();
            this.ultgSearchResult.BeginInit();
            this.uldsSearchResult.BeginInit();
            base.SuspendLayout();
            base.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ugboxEnterSymbol);
            base.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ultgSearchResult);
            base.BaseForm_Fill_Panel.Size = new System.Drawing.Size(0x1bf, 480);
            this.ugboxEnterSymbol.Controls.Add(this.txtExchange);
            this.ugboxEnterSymbol.Controls.Add(this.txtSymbol);
            this.ugboxEnterSymbol.Controls.Add(this.ultraLabel2);
            this.ugboxEnterSymbol.Controls.Add(this.ultraLabel1);
            this.ugboxEnterSymbol.Controls.Add(this.lblCompany);
            this.ugboxEnterSymbol.Controls.Add(this.txtDescription);
            this.ugboxEnterSymbol.Controls.Add(this.uBtnSearch1);
            this.ugboxEnterSymbol.Controls.Add(this.uBtnCancel);
            this.ugboxEnterSymbol.Location = new System.Drawing.Point(12, 8);
            this.ugboxEnterSymbol.Name = "ugboxEnterSymbol";
            this.ugboxEnterSymbol.Size = new System.Drawing.Size(0x1a1, 0x85);
            this.ugboxEnterSymbol.TabIndex = 0;
            this.ugboxEnterSymbol.UseAppStyling = false;
            this.ugboxEnterSymbol.Click += new EventHandler(this.ugboxEnterSymbol_Click);
            this.txtExchange.Location = new System.Drawing.Point(0x87, 0x44);
            this.txtExchange.Name = "txtExchange";
            this.txtExchange.Size = new System.Drawing.Size(0x109, 0x15);
            this.txtExchange.TabIndex = 4;
            this.txtExchange.UseAppStyling = false;
            this.txtExchange.KeyUp += new KeyEventHandler(this.utedSymbol_KeyUp);
            this.txtSymbol.Location = new System.Drawing.Point(0x87, 0x2a);
            this.txtSymbol.Name = "txtSymbol";
            this.txtSymbol.Size = new System.Drawing.Size(0x109, 0x15);
            this.txtSymbol.TabIndex = 3;
            this.txtSymbol.UseAppStyling = false;
            this.txtSymbol.KeyUp += new KeyEventHandler(this.utedSymbol_KeyUp);
            this.ultraLabel2.Location = new System.Drawing.Point(6, 0x41);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(0x7b, 0x11);
            this.ultraLabel2.TabIndex = 0;
            this.ultraLabel2.Text = "Exchange";
            this.ultraLabel1.Location = new System.Drawing.Point(6, 0x2a);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(0x7b, 0x11);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Symbol";
            this.lblCompany.Location = new System.Drawing.Point(6, 0x13);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(0x7b, 0x11);
            this.lblCompany.TabIndex = 0;
            this.lblCompany.Text = "Enter Company Name";
            this.txtDescription.Location = new System.Drawing.Point(0x87, 15);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(0x109, 0x15);
            this.txtDescription.TabIndex = 2;
            this.txtDescription.UseAppStyling = false;
            this.txtDescription.KeyUp += new KeyEventHandler(this.utedSymbol_KeyUp);
            this.uBtnSearch1.Location = new System.Drawing.Point(0x87, 0x5f);
            this.uBtnSearch1.Name = "uBtnSearch1";
            this.uBtnSearch1.Size = new System.Drawing.Size(0x84, 0x17);
            this.uBtnSearch1.TabIndex = 5;
            this.uBtnSearch1.Text = "Search >>";
            this.uBtnSearch1.UseAppStyling = false;
            this.uBtnSearch1.Click += new EventHandler(this.uBtnSearch1_Click);
            this.uBtnCancel.Location = new System.Drawing.Point(0x111, 0x5f);
            this.uBtnCancel.Name = "uBtnCancel";
            this.uBtnCancel.Size = new System.Drawing.Size(0x7f, 0x17);
            this.uBtnCancel.TabIndex = 6;
            this.uBtnCancel.Text = "Cancel";
            this.uBtnCancel.UseAppStyling = false;
            this.uBtnCancel.Click += new EventHandler(this.uBtnCancel_Click);
            this.ultgSearchResult.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ultgSearchResult.DataSource = this.uldsSearchResult;
            column.Header.Editor = null;
            column.Header.VisiblePosition = 0;
            column2.Header.Editor = null;
            column2.Header.VisiblePosition = 1;
            column3.Header.Editor = null;
            column3.Header.VisiblePosition = 2;
            column3.Width = 0x90;
            column4.Header.Editor = null;
            column4.Header.VisiblePosition = 3;
            band.Columns.AddRange(new object[] { column, column2, column3, column4 });
            this.ultgSearchResult.DisplayLayout.BandsSerializer.Add(band);
            this.ultgSearchResult.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            this.ultgSearchResult.DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.RowIndex;
            this.ultgSearchResult.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            this.ultgSearchResult.Location = new System.Drawing.Point(0, 0x93);
            this.ultgSearchResult.Name = "ultgSearchResult";
            this.ultgSearchResult.Size = new System.Drawing.Size(0x1bf, 0x14d);
            this.ultgSearchResult.TabIndex = 7;
            column5.AllowDBNull = DefaultableBoolean.True;
            column5.DataType = typeof(long);
            this.uldsSearchResult.Band.Columns.AddRange(new object[] { column5, column6, column7, column8 });
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(0x1cf, 0x208);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            base.MinimizeBox = false;
            base.Name = "SymbolSearchForm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Symbol Search";
            base.FormClosing += new FormClosingEventHandler(this.SymbolSearchForm_FormClosing);
            base.Load += new EventHandler(this.SymbolSearchForm_Load);
            this.VisibleChanged += new EventHandler(this.SymbolSearchForm_VisibleChanged);
            base.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            base.BaseForm_Fill_Panel.ResumeLayout(false);
            this.ugboxEnterSymbol.EndInit();
            this.ugboxEnterSymbol.ResumeLayout(false);
            this.ugboxEnterSymbol.PerformLayout();
            this.txtExchange.EndInit();
            this.txtSymbol.EndInit();
            this.txtDescription.EndInit();
            this.ultgSearchResult.EndInit();
            this.uldsSearchResult.EndInit();
            base.ResumeLayout(false);
        }

        public void LoadResourceData()
        {
        }
    }
}
