namespace caltaVan.UI.ShortLocate
{
    partial class HelpBubbleSteps
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpBubbleSteps));
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab8 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab9 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab10 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab11 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab12 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelWatchList = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelPendingLocateOrders = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelInventoryTab = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelHistoryTab = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelEasyToBorrowTab = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelAddSymbol = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelWatchListRow = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelPendingRowActionBuy = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl9 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelInventoryRowAvailability = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelInventoryRowAction = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl11 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelPendingRowActionSell = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.ultraTabPageControl12 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.panelInventoryRowCredited = new HelpBubbleEngineHelpers.HelpBubblePanel();
            this.tabControlHelpSteps = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ultraTabPageControl1.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            this.ultraTabPageControl4.SuspendLayout();
            this.ultraTabPageControl5.SuspendLayout();
            this.ultraTabPageControl6.SuspendLayout();
            this.ultraTabPageControl7.SuspendLayout();
            this.ultraTabPageControl8.SuspendLayout();
            this.ultraTabPageControl9.SuspendLayout();
            this.ultraTabPageControl10.SuspendLayout();
            this.ultraTabPageControl11.SuspendLayout();
            this.ultraTabPageControl12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlHelpSteps)).BeginInit();
            this.tabControlHelpSteps.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.panelWatchList);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(767, 497);
            // 
            // panelWatchList
            // 
            this.panelWatchList.Body = "<span style=\"font-family:Microsoft Sans Serif;\">The Watch List dynamically tracks the price and availability of short locates.</span>";
            this.panelWatchList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWatchList.Footer = "Live price updates are coming soon...\r\n";
            this.panelWatchList.Header = "Watch List";
            this.panelWatchList.Location = new System.Drawing.Point(0, 0);
            this.panelWatchList.Name = "panelWatchList";
            this.panelWatchList.Size = new System.Drawing.Size(252, 109);
            this.panelWatchList.TabIndex = 6;
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.panelPendingLocateOrders);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(767, 497);
            // 
            // panelPendingLocateOrders
            // 
            this.panelPendingLocateOrders.Body = "<span style=\"font-family:Microsoft Sans Serif;\">The pending locate orders grid provides details about each of your short locate orders.&edsp;</span>";
            this.panelPendingLocateOrders.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPendingLocateOrders.Footer = "";
            this.panelPendingLocateOrders.Header = "Pending Locate Orders";
            this.panelPendingLocateOrders.Location = new System.Drawing.Point(0, 0);
            this.panelPendingLocateOrders.Name = "panelPendingLocateOrders";
            this.panelPendingLocateOrders.Size = new System.Drawing.Size(329, 92);
            this.panelPendingLocateOrders.TabIndex = 6;
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.panelInventoryTab);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(767, 497);
            // 
            // panelInventoryTab
            // 
            this.panelInventoryTab.Body = "<span style=\"font-family:Microsoft Sans Serif;\">This tab shows all locates executed today, along with statistics on availability.</span>";
            this.panelInventoryTab.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelInventoryTab.Footer = "";
            this.panelInventoryTab.Header = "Inventory";
            this.panelInventoryTab.Location = new System.Drawing.Point(0, 0);
            this.panelInventoryTab.Name = "panelInventoryTab";
            this.panelInventoryTab.Size = new System.Drawing.Size(252, 67);
            this.panelInventoryTab.TabIndex = 6;
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.panelHistoryTab);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(767, 497);
            // 
            // panelHistoryTab
            // 
            this.panelHistoryTab.Body = "<span style=\"font-family:Microsoft Sans Serif;\">This tab presents a log of each daily short-locate action, such as Quoting, Rejected, Expired, PendingNew, etc.</span>";
            this.panelHistoryTab.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelHistoryTab.Footer = "";
            this.panelHistoryTab.Header = "History";
            this.panelHistoryTab.Location = new System.Drawing.Point(0, 0);
            this.panelHistoryTab.Name = "panelHistoryTab";
            this.panelHistoryTab.Size = new System.Drawing.Size(252, 82);
            this.panelHistoryTab.TabIndex = 6;
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.panelEasyToBorrowTab);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(767, 497);
            // 
            // panelEasyToBorrowTab
            // 
            this.panelEasyToBorrowTab.Body = "<span style=\"font-family:Microsoft Sans Serif;\">This tab lets you search the easy-to-borrow list, which contains stocks that can be shorted without locating.</span>";
            this.panelEasyToBorrowTab.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelEasyToBorrowTab.Footer = "Note: Sometimes a stock can become hard-to-borrow intraday.";
            this.panelEasyToBorrowTab.Header = "Easy To Borrow";
            this.panelEasyToBorrowTab.Location = new System.Drawing.Point(0, 0);
            this.panelEasyToBorrowTab.Name = "panelEasyToBorrowTab";
            this.panelEasyToBorrowTab.Size = new System.Drawing.Size(332, 107);
            this.panelEasyToBorrowTab.TabIndex = 6;
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.panelAddSymbol);
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(767, 497);
            // 
            // panelAddSymbol
            // 
            this.panelAddSymbol.Body = resources.GetString("panelAddSymbol.Body");
            this.panelAddSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelAddSymbol.Footer = "Note: If you do not want to perform a locate now, simply advance to the next help step. ";
            this.panelAddSymbol.Header = "Custom Watch List";
            this.panelAddSymbol.Location = new System.Drawing.Point(0, 0);
            this.panelAddSymbol.Name = "panelAddSymbol";
            this.panelAddSymbol.Size = new System.Drawing.Size(331, 217);
            this.panelAddSymbol.TabIndex = 13;
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.panelWatchListRow);
            this.ultraTabPageControl7.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl7.Size = new System.Drawing.Size(767, 497);
            // 
            // panelWatchListRow
            // 
            this.panelWatchListRow.Body = resources.GetString("panelWatchListRow.Body");
            this.panelWatchListRow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWatchListRow.Footer = "If you do not want to enter shares now, simply advance to the next help step. ";
            this.panelWatchListRow.Header = "Watch List";
            this.panelWatchListRow.Location = new System.Drawing.Point(0, 0);
            this.panelWatchListRow.Name = "panelWatchListRow";
            this.panelWatchListRow.Size = new System.Drawing.Size(406, 288);
            this.panelWatchListRow.TabIndex = 7;
            // 
            // ultraTabPageControl8
            // 
            this.ultraTabPageControl8.Controls.Add(this.panelPendingRowActionBuy);
            this.ultraTabPageControl8.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            this.ultraTabPageControl8.Size = new System.Drawing.Size(767, 497);
            // 
            // panelPendingRowActionBuy
            // 
            this.panelPendingRowActionBuy.Body = resources.GetString("panelPendingRowActionBuy.Body");
            this.panelPendingRowActionBuy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPendingRowActionBuy.Footer = "";
            this.panelPendingRowActionBuy.Header = "Pending Locates";
            this.panelPendingRowActionBuy.Location = new System.Drawing.Point(0, 0);
            this.panelPendingRowActionBuy.Name = "panelPendingRowActionBuy";
            this.panelPendingRowActionBuy.Size = new System.Drawing.Size(370, 154);
            this.panelPendingRowActionBuy.TabIndex = 11;
            // 
            // ultraTabPageControl9
            // 
            this.ultraTabPageControl9.Controls.Add(this.panelInventoryRowAvailability);
            this.ultraTabPageControl9.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl9.Name = "ultraTabPageControl9";
            this.ultraTabPageControl9.Size = new System.Drawing.Size(767, 497);
            // 
            // panelInventoryRowAvailability
            // 
            this.panelInventoryRowAvailability.Body = resources.GetString("panelInventoryRowAvailability.Body");
            this.panelInventoryRowAvailability.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelInventoryRowAvailability.Footer = "";
            this.panelInventoryRowAvailability.Header = "Available and Unavailable Inventory";
            this.panelInventoryRowAvailability.Location = new System.Drawing.Point(0, 0);
            this.panelInventoryRowAvailability.Name = "panelInventoryRowAvailability";
            this.panelInventoryRowAvailability.Size = new System.Drawing.Size(280, 122);
            this.panelInventoryRowAvailability.TabIndex = 4;
            // 
            // ultraTabPageControl10
            // 
            this.ultraTabPageControl10.Controls.Add(this.panelInventoryRowAction);
            this.ultraTabPageControl10.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl10.Name = "ultraTabPageControl10";
            this.ultraTabPageControl10.Size = new System.Drawing.Size(767, 497);
            // 
            // panelInventoryRowAction
            // 
            this.panelInventoryRowAction.Body = resources.GetString("panelInventoryRowAction.Body");
            this.panelInventoryRowAction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelInventoryRowAction.Footer = "";
            this.panelInventoryRowAction.Header = "Offer Short Locates for Credit";
            this.panelInventoryRowAction.Location = new System.Drawing.Point(0, 0);
            this.panelInventoryRowAction.Name = "panelInventoryRowAction";
            this.panelInventoryRowAction.Size = new System.Drawing.Size(354, 125);
            this.panelInventoryRowAction.TabIndex = 4;
            // 
            // ultraTabPageControl11
            // 
            this.ultraTabPageControl11.Controls.Add(this.panelPendingRowActionSell);
            this.ultraTabPageControl11.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl11.Name = "ultraTabPageControl11";
            this.ultraTabPageControl11.Size = new System.Drawing.Size(767, 497);
            // 
            // panelPendingRowActionSell
            // 
            this.panelPendingRowActionSell.Body = resources.GetString("panelPendingRowActionSell.Body");
            this.panelPendingRowActionSell.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPendingRowActionSell.Footer = "";
            this.panelPendingRowActionSell.Header = "Pending Short Locate Credits";
            this.panelPendingRowActionSell.Location = new System.Drawing.Point(0, 0);
            this.panelPendingRowActionSell.Name = "panelPendingRowActionSell";
            this.panelPendingRowActionSell.Size = new System.Drawing.Size(236, 160);
            this.panelPendingRowActionSell.TabIndex = 0;
            // 
            // ultraTabPageControl12
            // 
            this.ultraTabPageControl12.Controls.Add(this.panelInventoryRowCredited);
            this.ultraTabPageControl12.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl12.Name = "ultraTabPageControl12";
            this.ultraTabPageControl12.Size = new System.Drawing.Size(767, 497);
            // 
            // panelInventoryRowCredited
            // 
            this.panelInventoryRowCredited.Body = resources.GetString("panelInventoryRowCredited.Body");
            this.panelInventoryRowCredited.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelInventoryRowCredited.Footer = "";
            this.panelInventoryRowCredited.Header = "Credited Status";
            this.panelInventoryRowCredited.Location = new System.Drawing.Point(0, 0);
            this.panelInventoryRowCredited.Name = "panelInventoryRowCredited";
            this.panelInventoryRowCredited.Size = new System.Drawing.Size(236, 101);
            this.panelInventoryRowCredited.TabIndex = 0;
            // 
            // tabControlHelpSteps
            // 
            this.tabControlHelpSteps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlHelpSteps.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl1);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl2);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl3);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl4);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl5);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl6);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl7);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl8);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl9);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl10);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl11);
            this.tabControlHelpSteps.Controls.Add(this.ultraTabPageControl12);
            this.tabControlHelpSteps.Location = new System.Drawing.Point(21, 18);
            this.tabControlHelpSteps.Name = "tabControlHelpSteps";
            this.tabControlHelpSteps.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabControlHelpSteps.Size = new System.Drawing.Size(767, 497);
            this.tabControlHelpSteps.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Wizard;
            this.tabControlHelpSteps.TabIndex = 318;
            ultraTab1.Key = "panelWatchList";
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "HelpStep1";
            ultraTab2.Key = "panelPendingLocateOrders";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "tab1";
            ultraTab3.Key = "panelInventoryTab";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "tab2";
            ultraTab4.Key = "panelHistoryTab";
            ultraTab4.TabPage = this.ultraTabPageControl4;
            ultraTab4.Text = "tab3";
            ultraTab5.Key = "panelEasyToBorrowTab";
            ultraTab5.TabPage = this.ultraTabPageControl5;
            ultraTab5.Text = "tab4";
            ultraTab6.Key = "panelAddSymbol";
            ultraTab6.TabPage = this.ultraTabPageControl6;
            ultraTab6.Text = "tab5";
            ultraTab7.Key = "panelWatchListRow";
            ultraTab7.TabPage = this.ultraTabPageControl7;
            ultraTab7.Text = "tab6";
            ultraTab8.Key = "panelPendingRowActionBuy";
            ultraTab8.TabPage = this.ultraTabPageControl8;
            ultraTab8.Text = "tab7";
            ultraTab9.Key = "panelInventoryRowAvailability";
            ultraTab9.TabPage = this.ultraTabPageControl9;
            ultraTab9.Text = "tab8";
            ultraTab10.Key = "panelInventoryRowAction";
            ultraTab10.TabPage = this.ultraTabPageControl10;
            ultraTab10.Text = "tab9";
            ultraTab11.Key = "panelPendingRowActionSell";
            ultraTab11.TabPage = this.ultraTabPageControl11;
            ultraTab11.Text = "tab10";
            ultraTab12.Key = "panelInventoryRowCredited";
            ultraTab12.TabPage = this.ultraTabPageControl12;
            ultraTab12.Text = "tab11";
            this.tabControlHelpSteps.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6,
            ultraTab7,
            ultraTab8,
            ultraTab9,
            ultraTab10,
            ultraTab11,
            ultraTab12});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(767, 497);
            // 
            // HelpBubbleSteps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlHelpSteps);
            this.Name = "HelpBubbleSteps";
            this.Size = new System.Drawing.Size(813, 529);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl4.ResumeLayout(false);
            this.ultraTabPageControl5.ResumeLayout(false);
            this.ultraTabPageControl6.ResumeLayout(false);
            this.ultraTabPageControl7.ResumeLayout(false);
            this.ultraTabPageControl8.ResumeLayout(false);
            this.ultraTabPageControl9.ResumeLayout(false);
            this.ultraTabPageControl10.ResumeLayout(false);
            this.ultraTabPageControl11.ResumeLayout(false);
            this.ultraTabPageControl12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlHelpSteps)).EndInit();
            this.tabControlHelpSteps.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Infragistics.Win.UltraWinTabControl.UltraTabControl tabControlHelpSteps;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelWatchList;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelPendingLocateOrders;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl6;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl7;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl8;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl9;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl10;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl11;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl12;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelInventoryTab;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelHistoryTab;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelEasyToBorrowTab;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelAddSymbol;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelWatchListRow;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelPendingRowActionBuy;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelInventoryRowAvailability;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelInventoryRowAction;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelPendingRowActionSell;
        private HelpBubbleEngineHelpers.HelpBubblePanel panelInventoryRowCredited;
    }
}
