#nullable disable
namespace caltaVan.UI.OrdersPositions
{
    public partial class PortfolioForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance143 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.utpOpenPositions = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ucOpenPositions = new caltaVan.UI.OrdersPositions.NewUserControls.NewOpenPositionsUserControl();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ucPairedOpenPositions = new caltaVan.UI.OrdersPositions.NewUserControls.NewOpenPositionsUserControl();
            this.utpClosedPositions = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ucClosedPositions = new caltaVan.UI.OrdersPositions.NewUserControls.NewClosedPositionsUserControl();
            this.utpTradeAggregator = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ucTradeAggregator = new caltaVan.UI.OrdersPositions.NewUserControls.NewTradeAggregatorUserControl();
            this.utpOrderHistory = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ucOrderHistory = new caltaVan.UI.OrdersPositions.NewUserControls.NewOrderHistoryUserControl();
            this.utpAccountDetails = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblMarginDeficit = new Infragistics.Win.Misc.UltraLabel();
            this.lblTotalMarginRequirement = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleMarginDeficit = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleTotalMarginReq = new Infragistics.Win.Misc.UltraLabel();
            this.ugbAccountDetails = new Infragistics.Win.Misc.UltraGroupBox();
            this._totalLocateCostsDisplay = new Infragistics.Win.Misc.UltraLabel();
            this._totalLocateCostsHeader = new Infragistics.Win.Misc.UltraLabel();
            this._totalCommissionsDisplay = new Infragistics.Win.Misc.UltraLabel();
            this._totalCommissionsHeader = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctCashBP = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctCashBP = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctUsedLeverage = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctUsedLeverage = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctLeverage = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctLeverage = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctOptionsCashUsed = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctOptionsCashUsed = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctEquityExposure = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctEquityExposure = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctSODAccountValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctTradedShares = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctEquityRatio = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctAccountValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctSODAccountValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctBuyingPower = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctSharesTraded = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctEquityRatio = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctAccountValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctBuyingPower = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctTotalRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctTotalUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctTotalRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctTotalUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctDayTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctDayRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblAcctDayUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctDayTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctDayRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTitleAcctDayUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.cmsOpenOrders = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.printTableContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideOrdersPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideTabsPanelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showOpenOrdersmenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripPortfolio = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.hideOrdersPanelToolStripMenuItemP = new System.Windows.Forms.ToolStripMenuItem();
            this.hideTabsPanelToolStripMenuItemP = new System.Windows.Forms.ToolStripMenuItem();
            this.showOpenPositionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showOpenPairedPositionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closedPositionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orderHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tradeAggregatorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.preferencesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelTop = new Infragistics.Win.Misc.UltraPanel();
            this._marginDeficitHeaderPanel = new Infragistics.Win.Misc.UltraPanel();
            this._marginDeficitTopLevelValue = new Infragistics.Win.Misc.UltraLabel();
            this._marginDeficitTopLevelHeader = new Infragistics.Win.Misc.UltraLabel();
            this._totalMarginReqHeaderPanel = new Infragistics.Win.Misc.UltraPanel();
            this._totalMarginReqTopLevelValue = new Infragistics.Win.Misc.UltraLabel();
            this._totalMarginReqTopLevelHeader = new Infragistics.Win.Misc.UltraLabel();
            this._totalFeesHeaderPanel = new Infragistics.Win.Misc.UltraPanel();
            this._totalLocateCostsTopLevelHeaderValue = new Infragistics.Win.Misc.UltraLabel();
            this._totalLocateCostsTopLevelHeader = new Infragistics.Win.Misc.UltraLabel();
            this._totalCommissionHeaderPanel = new Infragistics.Win.Misc.UltraPanel();
            this._totalCommissionHeaderValue = new Infragistics.Win.Misc.UltraLabel();
            this._totalCommissionTopLevelHeader = new Infragistics.Win.Misc.UltraLabel();
            this.panelOptionsCashUsed = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopOptionsCashUsed = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleOptionsCashUsed = new Infragistics.Win.Misc.UltraLabel();
            this.panelTotalExposure = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopEquityExposure = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleEquityExposure = new Infragistics.Win.Misc.UltraLabel();
            this.panelBuyingPower = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopBuyingPower = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleBuyingPower = new Infragistics.Win.Misc.UltraLabel();
            this.panelEquityRatio = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopEquityRatio = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleEquityRatio = new Infragistics.Win.Misc.UltraLabel();
            this.panelEquity = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopAccountValue = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleAccountValue = new Infragistics.Win.Misc.UltraLabel();
            this.panelSharesTraded = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopTradedShares = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleTradedShares = new Infragistics.Win.Misc.UltraLabel();
            this.panelDayTotal = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopDayTotal = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleDayTotal = new Infragistics.Win.Misc.UltraLabel();
            this.panelDayRealized = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopDayRealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleDayRealized = new Infragistics.Win.Misc.UltraLabel();
            this.panelDayUnrealized = new Infragistics.Win.Misc.UltraPanel();
            this.lblTopDayUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.lblTopTitleDayUnrealized = new Infragistics.Win.Misc.UltraLabel();
            this.panelAccounts = new Infragistics.Win.Misc.UltraPanel();
            this.ucAccounts = new caltaVan.ControlsOverride.RalvoLioUltraComboEditor();
            this.splitContainerGrids = new System.Windows.Forms.SplitContainer();
            this.ucOpenOrders = new caltaVan.UI.OrdersPositions.NewUserControls.NewOpenOrdersUserControl();
            this.ugvOpenOrders = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.utcAccountTabs = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.utcAccountTabsSharedControls = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.ugeePortofolio = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.utpOpenPositions.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            this.utpClosedPositions.SuspendLayout();
            this.utpTradeAggregator.SuspendLayout();
            this.utpOrderHistory.SuspendLayout();
            this.utpAccountDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugbAccountDetails)).BeginInit();
            this.ugbAccountDetails.SuspendLayout();
            this.cmsOpenOrders.SuspendLayout();
            this.contextMenuStripPortfolio.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelTop.ClientArea.SuspendLayout();
            this.panelTop.SuspendLayout();
            this._marginDeficitHeaderPanel.ClientArea.SuspendLayout();
            this._marginDeficitHeaderPanel.SuspendLayout();
            this._totalMarginReqHeaderPanel.ClientArea.SuspendLayout();
            this._totalMarginReqHeaderPanel.SuspendLayout();
            this._totalFeesHeaderPanel.ClientArea.SuspendLayout();
            this._totalFeesHeaderPanel.SuspendLayout();
            this._totalCommissionHeaderPanel.ClientArea.SuspendLayout();
            this._totalCommissionHeaderPanel.SuspendLayout();
            this.panelOptionsCashUsed.ClientArea.SuspendLayout();
            this.panelOptionsCashUsed.SuspendLayout();
            this.panelTotalExposure.ClientArea.SuspendLayout();
            this.panelTotalExposure.SuspendLayout();
            this.panelBuyingPower.ClientArea.SuspendLayout();
            this.panelBuyingPower.SuspendLayout();
            this.panelEquityRatio.ClientArea.SuspendLayout();
            this.panelEquityRatio.SuspendLayout();
            this.panelEquity.ClientArea.SuspendLayout();
            this.panelEquity.SuspendLayout();
            this.panelSharesTraded.ClientArea.SuspendLayout();
            this.panelSharesTraded.SuspendLayout();
            this.panelDayTotal.ClientArea.SuspendLayout();
            this.panelDayTotal.SuspendLayout();
            this.panelDayRealized.ClientArea.SuspendLayout();
            this.panelDayRealized.SuspendLayout();
            this.panelDayUnrealized.ClientArea.SuspendLayout();
            this.panelDayUnrealized.SuspendLayout();
            this.panelAccounts.ClientArea.SuspendLayout();
            this.panelAccounts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucAccounts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerGrids)).BeginInit();
            this.splitContainerGrids.Panel1.SuspendLayout();
            this.splitContainerGrids.Panel2.SuspendLayout();
            this.splitContainerGrids.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvOpenOrders)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.utcAccountTabs)).BeginInit();
            this.utcAccountTabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFontHolder
            // 
            this.lblFontHolder.Size = new System.Drawing.Size(126, 13);
            // 
            // BaseForm_Fill_Panel
            // 
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.splitContainer);
            this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(6, 34, 6, 34);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(1379, 1098);
            // 
            // ultraToolbarsManager
            // 
            this.ultraToolbarsManager.MenuSettings.ForceSerialization = true;
            this.ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            this.ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            // 
            // utpOpenPositions
            // 
            this.utpOpenPositions.Controls.Add(this.ucOpenPositions);
            this.utpOpenPositions.Location = new System.Drawing.Point(-10000, -10000);
            this.utpOpenPositions.Name = "utpOpenPositions";
            this.utpOpenPositions.Size = new System.Drawing.Size(1375, 828);
            this.utpOpenPositions.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ucOpenPositions
            // 
            this.ucOpenPositions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucOpenPositions.FilterSymbol = null;
            this.ucOpenPositions.IsPaired = false;
            this.ucOpenPositions.Location = new System.Drawing.Point(0, 0);
            this.ucOpenPositions.Margin = new System.Windows.Forms.Padding(4);
            this.ucOpenPositions.Name = "ucOpenPositions";
            this.ucOpenPositions.ShowAggregatedPositions = false;
            this.ucOpenPositions.Size = new System.Drawing.Size(1375, 828);
            this.ucOpenPositions.TabIndex = 306;
            this.ucOpenPositions.Click += new System.EventHandler(this.BringToFront_Click);
            this.ucOpenPositions.MouseClick += new System.Windows.Forms.MouseEventHandler(this.openPositionsUserControl_MouseClick);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ucPairedOpenPositions);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(1359, 796);
            // 
            // ucPairedOpenPositions
            // 
            this.ucPairedOpenPositions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPairedOpenPositions.FilterSymbol = null;
            this.ucPairedOpenPositions.IsPaired = true;
            this.ucPairedOpenPositions.Location = new System.Drawing.Point(0, 0);
            this.ucPairedOpenPositions.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.ucPairedOpenPositions.Name = "ucPairedOpenPositions";
            this.ucPairedOpenPositions.ShowAggregatedPositions = false;
            this.ucPairedOpenPositions.Size = new System.Drawing.Size(1359, 796);
            this.ucPairedOpenPositions.TabIndex = 0;
            // 
            // utpClosedPositions
            // 
            this.utpClosedPositions.Controls.Add(this.ucClosedPositions);
            this.utpClosedPositions.Location = new System.Drawing.Point(-10000, -10000);
            this.utpClosedPositions.Name = "utpClosedPositions";
            this.utpClosedPositions.Size = new System.Drawing.Size(1359, 796);
            this.utpClosedPositions.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ucClosedPositions
            // 
            this.ucClosedPositions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucClosedPositions.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.ucClosedPositions.IsPaired = false;
            this.ucClosedPositions.Location = new System.Drawing.Point(0, 0);
            this.ucClosedPositions.Name = "ucClosedPositions";
            this.ucClosedPositions.ShowAggregatedPositions = false;
            this.ucClosedPositions.Size = new System.Drawing.Size(1359, 796);
            this.ucClosedPositions.TabIndex = 0;
            // 
            // utpTradeAggregator
            // 
            this.utpTradeAggregator.Controls.Add(this.ucTradeAggregator);
            this.utpTradeAggregator.Location = new System.Drawing.Point(-10000, -10000);
            this.utpTradeAggregator.Name = "utpTradeAggregator";
            this.utpTradeAggregator.Size = new System.Drawing.Size(1359, 796);
            this.utpTradeAggregator.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ucTradeAggregator
            // 
            this.ucTradeAggregator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTradeAggregator.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.ucTradeAggregator.Location = new System.Drawing.Point(0, 0);
            this.ucTradeAggregator.Name = "ucTradeAggregator";
            this.ucTradeAggregator.Size = new System.Drawing.Size(1359, 796);
            this.ucTradeAggregator.TabIndex = 0;
            // 
            // utpOrderHistory
            // 
            this.utpOrderHistory.Controls.Add(this.ucOrderHistory);
            this.utpOrderHistory.Location = new System.Drawing.Point(-10000, -10000);
            this.utpOrderHistory.Name = "utpOrderHistory";
            this.utpOrderHistory.Size = new System.Drawing.Size(1359, 796);
            this.utpOrderHistory.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ucOrderHistory
            // 
            this.ucOrderHistory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucOrderHistory.CurrentControl = null;
            this.ucOrderHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucOrderHistory.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.ucOrderHistory.Location = new System.Drawing.Point(0, 0);
            this.ucOrderHistory.Name = "ucOrderHistory";
            this.ucOrderHistory.Size = new System.Drawing.Size(1359, 796);
            this.ucOrderHistory.TabIndex = 0;
            // 
            // utpAccountDetails
            // 
            this.utpAccountDetails.Controls.Add(this.ugbAccountDetails);
            this.utpAccountDetails.Location = new System.Drawing.Point(2, 2);
            this.utpAccountDetails.Name = "utpAccountDetails";
            this.utpAccountDetails.Size = new System.Drawing.Size(1375, 828);
            this.utpAccountDetails.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // ugbAccountDetails
            // 
            this.ugbAccountDetails.Controls.Add(this.lblMarginDeficit);
            this.ugbAccountDetails.Controls.Add(this.lblTotalMarginRequirement);
            this.ugbAccountDetails.Controls.Add(this.lblTitleMarginDeficit);
            this.ugbAccountDetails.Controls.Add(this.lblTitleTotalMarginReq);
            this.ugbAccountDetails.Controls.Add(this._totalLocateCostsDisplay);
            this.ugbAccountDetails.Controls.Add(this._totalLocateCostsHeader);
            this.ugbAccountDetails.Controls.Add(this._totalCommissionsDisplay);
            this.ugbAccountDetails.Controls.Add(this._totalCommissionsHeader);
            this.ugbAccountDetails.Controls.Add(this.lblAcctCashBP);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctCashBP);
            this.ugbAccountDetails.Controls.Add(this.lblAcctUsedLeverage);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctUsedLeverage);
            this.ugbAccountDetails.Controls.Add(this.lblAcctLeverage);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctLeverage);
            this.ugbAccountDetails.Controls.Add(this.lblAcctOptionsCashUsed);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctOptionsCashUsed);
            this.ugbAccountDetails.Controls.Add(this.lblAcctEquityExposure);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctEquityExposure);
            this.ugbAccountDetails.Controls.Add(this.lblAcctSODAccountValue);
            this.ugbAccountDetails.Controls.Add(this.lblAcctTradedShares);
            this.ugbAccountDetails.Controls.Add(this.lblAcctEquityRatio);
            this.ugbAccountDetails.Controls.Add(this.lblAcctAccountValue);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctSODAccountValue);
            this.ugbAccountDetails.Controls.Add(this.lblAcctBuyingPower);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctSharesTraded);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctEquityRatio);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctAccountValue);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctBuyingPower);
            this.ugbAccountDetails.Controls.Add(this.lblAcctTotal);
            this.ugbAccountDetails.Controls.Add(this.lblAcctTotalRealized);
            this.ugbAccountDetails.Controls.Add(this.lblAcctTotalUnrealized);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctTotal);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctTotalRealized);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctTotalUnrealized);
            this.ugbAccountDetails.Controls.Add(this.lblAcctDayTotal);
            this.ugbAccountDetails.Controls.Add(this.lblAcctDayRealized);
            this.ugbAccountDetails.Controls.Add(this.lblAcctDayUnrealized);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctDayTotal);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctDayRealized);
            this.ugbAccountDetails.Controls.Add(this.lblTitleAcctDayUnrealized);
            this.ugbAccountDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugbAccountDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ugbAccountDetails.Location = new System.Drawing.Point(0, 0);
            this.ugbAccountDetails.Name = "ugbAccountDetails";
            this.ugbAccountDetails.Size = new System.Drawing.Size(1375, 828);
            this.ugbAccountDetails.TabIndex = 1;
            this.ugbAccountDetails.Text = "Account Details";
            // 
            // lblMarginDeficit
            // 
            appearance23.FontData.BoldAsString = "True";
            this.lblMarginDeficit.Appearance = appearance23;
            this.lblMarginDeficit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMarginDeficit.Location = new System.Drawing.Point(121, 168);
            this.lblMarginDeficit.Margin = new System.Windows.Forms.Padding(0);
            this.lblMarginDeficit.Name = "lblMarginDeficit";
            this.lblMarginDeficit.Size = new System.Drawing.Size(86, 18);
            this.lblMarginDeficit.TabIndex = 102;
            this.lblMarginDeficit.Text = "0";
            this.lblMarginDeficit.UseAppStyling = false;
            this.lblMarginDeficit.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblMarginDeficit.Visible = true;
            // 
            // lblTotalMarginRequirement
            // 
            this.lblTotalMarginRequirement.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTotalMarginRequirement.Location = new System.Drawing.Point(15, 168);
            this.lblTotalMarginRequirement.Margin = new System.Windows.Forms.Padding(0);
            this.lblTotalMarginRequirement.Name = "lblTotalMarginRequirement";
            this.lblTotalMarginRequirement.Size = new System.Drawing.Size(104, 18);
            this.lblTotalMarginRequirement.TabIndex = 103;
            this.lblTotalMarginRequirement.Text = "0";
            this.lblTotalMarginRequirement.UseAppStyling = false;
            this.lblTotalMarginRequirement.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblTotalMarginRequirement.Visible = true;
            // 
            // lblTitleMarginDeficit
            // 
            this.lblTitleMarginDeficit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleMarginDeficit.Location = new System.Drawing.Point(121, 151);
            this.lblTitleMarginDeficit.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleMarginDeficit.Name = "lblTitleMarginDeficit";
            this.lblTitleMarginDeficit.Size = new System.Drawing.Size(104, 18);
            this.lblTitleMarginDeficit.TabIndex = 100;
            this.lblTitleMarginDeficit.Text = "Maintenance Deficit";
            // 
            // lblTitleTotalMarginReq
            // 
            this.lblTitleTotalMarginReq.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleTotalMarginReq.Location = new System.Drawing.Point(15, 151);
            this.lblTitleTotalMarginReq.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleTotalMarginReq.Name = "lblTitleTotalMarginReq";
            this.lblTitleTotalMarginReq.Size = new System.Drawing.Size(94, 18);
            this.lblTitleTotalMarginReq.TabIndex = 101;
            this.lblTitleTotalMarginReq.Text = "Maintenance Req";
            // 
            // _totalLocateCostsDisplay
            // 
            this._totalLocateCostsDisplay.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._totalLocateCostsDisplay.Location = new System.Drawing.Point(576, 168);
            this._totalLocateCostsDisplay.Margin = new System.Windows.Forms.Padding(0);
            this._totalLocateCostsDisplay.Name = "_totalLocateCostsDisplay";
            this._totalLocateCostsDisplay.Size = new System.Drawing.Size(104, 17);
            this._totalLocateCostsDisplay.TabIndex = 99;
            this._totalLocateCostsDisplay.Text = "0";
            this._totalLocateCostsDisplay.UseAppStyling = false;
            this._totalLocateCostsDisplay.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _totalLocateCostsHeader
            // 
            this._totalLocateCostsHeader.AutoSize = true;
            this._totalLocateCostsHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._totalLocateCostsHeader.Location = new System.Drawing.Point(576, 151);
            this._totalLocateCostsHeader.Margin = new System.Windows.Forms.Padding(0);
            this._totalLocateCostsHeader.Name = "_totalLocateCostsHeader";
            this._totalLocateCostsHeader.Size = new System.Drawing.Size(93, 14);
            this._totalLocateCostsHeader.TabIndex = 98;
            this._totalLocateCostsHeader.Text = "Est. Locate Costs";
            // 
            // _totalCommissionsDisplay
            // 
            this._totalCommissionsDisplay.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._totalCommissionsDisplay.Location = new System.Drawing.Point(576, 132);
            this._totalCommissionsDisplay.Margin = new System.Windows.Forms.Padding(0);
            this._totalCommissionsDisplay.Name = "_totalCommissionsDisplay";
            this._totalCommissionsDisplay.Size = new System.Drawing.Size(86, 17);
            this._totalCommissionsDisplay.TabIndex = 97;
            this._totalCommissionsDisplay.Text = "0";
            this._totalCommissionsDisplay.UseAppStyling = false;
            this._totalCommissionsDisplay.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _totalCommissionsHeader
            // 
            this._totalCommissionsHeader.AutoSize = true;
            this._totalCommissionsHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._totalCommissionsHeader.Location = new System.Drawing.Point(576, 115);
            this._totalCommissionsHeader.Margin = new System.Windows.Forms.Padding(0);
            this._totalCommissionsHeader.Name = "_totalCommissionsHeader";
            this._totalCommissionsHeader.Size = new System.Drawing.Size(145, 14);
            this._totalCommissionsHeader.TabIndex = 96;
            this._totalCommissionsHeader.Text = "Est. Commissions and Fees";
            // 
            // lblAcctCashBP
            // 
            this.lblAcctCashBP.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctCashBP.Location = new System.Drawing.Point(576, 93);
            this.lblAcctCashBP.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctCashBP.Name = "lblAcctCashBP";
            this.lblAcctCashBP.Size = new System.Drawing.Size(90, 18);
            this.lblAcctCashBP.TabIndex = 95;
            this.lblAcctCashBP.Text = "0";
            this.lblAcctCashBP.UseAppStyling = false;
            this.lblAcctCashBP.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctCashBP
            // 
            this.lblTitleAcctCashBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctCashBP.Location = new System.Drawing.Point(576, 75);
            this.lblTitleAcctCashBP.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctCashBP.Name = "lblTitleAcctCashBP";
            this.lblTitleAcctCashBP.Size = new System.Drawing.Size(117, 18);
            this.lblTitleAcctCashBP.TabIndex = 94;
            this.lblTitleAcctCashBP.Text = "Cash BP";
            // 
            // lblAcctUsedLeverage
            // 
            appearance1.FontData.BoldAsString = "True";
            this.lblAcctUsedLeverage.Appearance = appearance1;
            this.lblAcctUsedLeverage.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctUsedLeverage.Location = new System.Drawing.Point(451, 132);
            this.lblAcctUsedLeverage.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctUsedLeverage.Name = "lblAcctUsedLeverage";
            this.lblAcctUsedLeverage.Size = new System.Drawing.Size(70, 18);
            this.lblAcctUsedLeverage.TabIndex = 93;
            this.lblAcctUsedLeverage.Text = "0";
            this.lblAcctUsedLeverage.UseAppStyling = false;
            this.lblAcctUsedLeverage.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctUsedLeverage
            // 
            this.lblTitleAcctUsedLeverage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctUsedLeverage.Location = new System.Drawing.Point(451, 115);
            this.lblTitleAcctUsedLeverage.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctUsedLeverage.Name = "lblTitleAcctUsedLeverage";
            this.lblTitleAcctUsedLeverage.Size = new System.Drawing.Size(100, 18);
            this.lblTitleAcctUsedLeverage.TabIndex = 92;
            this.lblTitleAcctUsedLeverage.Text = "Used Leverage";
            // 
            // lblAcctLeverage
            // 
            appearance37.FontData.BoldAsString = "True";
            this.lblAcctLeverage.Appearance = appearance37;
            this.lblAcctLeverage.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctLeverage.Location = new System.Drawing.Point(451, 93);
            this.lblAcctLeverage.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctLeverage.Name = "lblAcctLeverage";
            this.lblAcctLeverage.Size = new System.Drawing.Size(70, 18);
            this.lblAcctLeverage.TabIndex = 91;
            this.lblAcctLeverage.Text = "0";
            this.lblAcctLeverage.UseAppStyling = false;
            this.lblAcctLeverage.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctLeverage
            // 
            this.lblTitleAcctLeverage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctLeverage.Location = new System.Drawing.Point(451, 75);
            this.lblTitleAcctLeverage.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctLeverage.Name = "lblTitleAcctLeverage";
            this.lblTitleAcctLeverage.Size = new System.Drawing.Size(100, 18);
            this.lblTitleAcctLeverage.TabIndex = 90;
            this.lblTitleAcctLeverage.Text = "Allowed Leverage";
            // 
            // lblAcctOptionsCashUsed
            // 
            appearance2.FontData.BoldAsString = "True";
            this.lblAcctOptionsCashUsed.Appearance = appearance2;
            this.lblAcctOptionsCashUsed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctOptionsCashUsed.Location = new System.Drawing.Point(576, 42);
            this.lblAcctOptionsCashUsed.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctOptionsCashUsed.Name = "lblAcctOptionsCashUsed";
            this.lblAcctOptionsCashUsed.Size = new System.Drawing.Size(90, 18);
            this.lblAcctOptionsCashUsed.TabIndex = 89;
            this.lblAcctOptionsCashUsed.Text = "0";
            this.lblAcctOptionsCashUsed.UseAppStyling = false;
            this.lblAcctOptionsCashUsed.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctOptionsCashUsed
            // 
            this.lblTitleAcctOptionsCashUsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctOptionsCashUsed.Location = new System.Drawing.Point(576, 24);
            this.lblTitleAcctOptionsCashUsed.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctOptionsCashUsed.Name = "lblTitleAcctOptionsCashUsed";
            this.lblTitleAcctOptionsCashUsed.Size = new System.Drawing.Size(110, 18);
            this.lblTitleAcctOptionsCashUsed.TabIndex = 88;
            this.lblTitleAcctOptionsCashUsed.Text = "Options Cash Used";
            // 
            // lblAcctEquityExposure
            // 
            appearance4.FontData.BoldAsString = "True";
            this.lblAcctEquityExposure.Appearance = appearance4;
            this.lblAcctEquityExposure.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctEquityExposure.Location = new System.Drawing.Point(451, 42);
            this.lblAcctEquityExposure.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctEquityExposure.Name = "lblAcctEquityExposure";
            this.lblAcctEquityExposure.Size = new System.Drawing.Size(110, 18);
            this.lblAcctEquityExposure.TabIndex = 87;
            this.lblAcctEquityExposure.Text = "0";
            this.lblAcctEquityExposure.UseAppStyling = false;
            this.lblAcctEquityExposure.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctEquityExposure
            // 
            this.lblTitleAcctEquityExposure.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctEquityExposure.Location = new System.Drawing.Point(451, 24);
            this.lblTitleAcctEquityExposure.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctEquityExposure.Name = "lblTitleAcctEquityExposure";
            this.lblTitleAcctEquityExposure.Size = new System.Drawing.Size(110, 18);
            this.lblTitleAcctEquityExposure.TabIndex = 86;
            this.lblTitleAcctEquityExposure.Text = "Equity Exposure";
            // 
            // lblAcctSODAccountValue
            // 
            appearance5.FontData.BoldAsString = "True";
            this.lblAcctSODAccountValue.Appearance = appearance5;
            this.lblAcctSODAccountValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctSODAccountValue.Location = new System.Drawing.Point(352, 42);
            this.lblAcctSODAccountValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctSODAccountValue.Name = "lblAcctSODAccountValue";
            this.lblAcctSODAccountValue.Size = new System.Drawing.Size(86, 18);
            this.lblAcctSODAccountValue.TabIndex = 81;
            this.lblAcctSODAccountValue.Text = "0";
            this.lblAcctSODAccountValue.UseAppStyling = false;
            this.lblAcctSODAccountValue.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctTradedShares
            // 
            appearance6.FontData.BoldAsString = "True";
            this.lblAcctTradedShares.Appearance = appearance6;
            this.lblAcctTradedShares.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctTradedShares.Location = new System.Drawing.Point(240, 42);
            this.lblAcctTradedShares.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctTradedShares.Name = "lblAcctTradedShares";
            this.lblAcctTradedShares.Size = new System.Drawing.Size(94, 18);
            this.lblAcctTradedShares.TabIndex = 82;
            this.lblAcctTradedShares.Text = "0";
            this.lblAcctTradedShares.UseAppStyling = false;
            this.lblAcctTradedShares.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctEquityRatio
            // 
            appearance7.FontData.BoldAsString = "True";
            this.lblAcctEquityRatio.Appearance = appearance7;
            this.lblAcctEquityRatio.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctEquityRatio.Location = new System.Drawing.Point(352, 93);
            this.lblAcctEquityRatio.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctEquityRatio.Name = "lblAcctEquityRatio";
            this.lblAcctEquityRatio.Size = new System.Drawing.Size(70, 18);
            this.lblAcctEquityRatio.TabIndex = 83;
            this.lblAcctEquityRatio.Text = "0";
            this.lblAcctEquityRatio.UseAppStyling = false;
            this.lblAcctEquityRatio.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctAccountValue
            // 
            appearance12.FontData.BoldAsString = "True";
            this.lblAcctAccountValue.Appearance = appearance12;
            this.lblAcctAccountValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctAccountValue.Location = new System.Drawing.Point(121, 42);
            this.lblAcctAccountValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctAccountValue.Name = "lblAcctAccountValue";
            this.lblAcctAccountValue.Size = new System.Drawing.Size(86, 18);
            this.lblAcctAccountValue.TabIndex = 84;
            this.lblAcctAccountValue.Text = "0";
            this.lblAcctAccountValue.UseAppStyling = false;
            this.lblAcctAccountValue.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctSODAccountValue
            // 
            this.lblTitleAcctSODAccountValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctSODAccountValue.Location = new System.Drawing.Point(352, 24);
            this.lblTitleAcctSODAccountValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctSODAccountValue.Name = "lblTitleAcctSODAccountValue";
            this.lblTitleAcctSODAccountValue.Size = new System.Drawing.Size(86, 18);
            this.lblTitleAcctSODAccountValue.TabIndex = 76;
            this.lblTitleAcctSODAccountValue.Text = "SOD Acct Value";
            // 
            // lblAcctBuyingPower
            // 
            this.lblAcctBuyingPower.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctBuyingPower.Location = new System.Drawing.Point(15, 42);
            this.lblAcctBuyingPower.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctBuyingPower.Name = "lblAcctBuyingPower";
            this.lblAcctBuyingPower.Size = new System.Drawing.Size(90, 18);
            this.lblAcctBuyingPower.TabIndex = 85;
            this.lblAcctBuyingPower.Text = "0";
            this.lblAcctBuyingPower.UseAppStyling = false;
            this.lblAcctBuyingPower.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctSharesTraded
            // 
            this.lblTitleAcctSharesTraded.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctSharesTraded.Location = new System.Drawing.Point(240, 24);
            this.lblTitleAcctSharesTraded.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctSharesTraded.Name = "lblTitleAcctSharesTraded";
            this.lblTitleAcctSharesTraded.Size = new System.Drawing.Size(86, 18);
            this.lblTitleAcctSharesTraded.TabIndex = 77;
            this.lblTitleAcctSharesTraded.Text = "Shrs Traded";
            // 
            // lblTitleAcctEquityRatio
            // 
            this.lblTitleAcctEquityRatio.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctEquityRatio.Location = new System.Drawing.Point(352, 75);
            this.lblTitleAcctEquityRatio.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctEquityRatio.Name = "lblTitleAcctEquityRatio";
            this.lblTitleAcctEquityRatio.Size = new System.Drawing.Size(70, 18);
            this.lblTitleAcctEquityRatio.TabIndex = 78;
            this.lblTitleAcctEquityRatio.Text = "Equity Ratio";
            // 
            // lblTitleAcctAccountValue
            // 
            this.lblTitleAcctAccountValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctAccountValue.Location = new System.Drawing.Point(121, 24);
            this.lblTitleAcctAccountValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctAccountValue.Name = "lblTitleAcctAccountValue";
            this.lblTitleAcctAccountValue.Size = new System.Drawing.Size(104, 18);
            this.lblTitleAcctAccountValue.TabIndex = 79;
            this.lblTitleAcctAccountValue.Text = "Account Value";
            // 
            // lblTitleAcctBuyingPower
            // 
            this.lblTitleAcctBuyingPower.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctBuyingPower.Location = new System.Drawing.Point(15, 24);
            this.lblTitleAcctBuyingPower.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctBuyingPower.Name = "lblTitleAcctBuyingPower";
            this.lblTitleAcctBuyingPower.Size = new System.Drawing.Size(94, 18);
            this.lblTitleAcctBuyingPower.TabIndex = 80;
            this.lblTitleAcctBuyingPower.Text = "Buying Power";
            // 
            // lblAcctTotal
            // 
            appearance39.FontData.BoldAsString = "True";
            this.lblAcctTotal.Appearance = appearance39;
            this.lblAcctTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctTotal.Location = new System.Drawing.Point(240, 132);
            this.lblAcctTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctTotal.Name = "lblAcctTotal";
            this.lblAcctTotal.Size = new System.Drawing.Size(86, 18);
            this.lblAcctTotal.TabIndex = 73;
            this.lblAcctTotal.Text = "0";
            this.lblAcctTotal.UseAppStyling = false;
            this.lblAcctTotal.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblAcctTotal.Visible = false;
            // 
            // lblAcctTotalRealized
            // 
            this.lblAcctTotalRealized.Appearance = appearance23;
            this.lblAcctTotalRealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctTotalRealized.Location = new System.Drawing.Point(121, 132);
            this.lblAcctTotalRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctTotalRealized.Name = "lblAcctTotalRealized";
            this.lblAcctTotalRealized.Size = new System.Drawing.Size(86, 18);
            this.lblAcctTotalRealized.TabIndex = 74;
            this.lblAcctTotalRealized.Text = "0";
            this.lblAcctTotalRealized.UseAppStyling = false;
            this.lblAcctTotalRealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblAcctTotalRealized.Visible = false;
            // 
            // lblAcctTotalUnrealized
            // 
            this.lblAcctTotalUnrealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctTotalUnrealized.Location = new System.Drawing.Point(15, 132);
            this.lblAcctTotalUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctTotalUnrealized.Name = "lblAcctTotalUnrealized";
            this.lblAcctTotalUnrealized.Size = new System.Drawing.Size(86, 18);
            this.lblAcctTotalUnrealized.TabIndex = 75;
            this.lblAcctTotalUnrealized.Text = "0";
            this.lblAcctTotalUnrealized.UseAppStyling = false;
            this.lblAcctTotalUnrealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblAcctTotalUnrealized.Visible = false;
            // 
            // lblTitleAcctTotal
            // 
            this.lblTitleAcctTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctTotal.Location = new System.Drawing.Point(240, 115);
            this.lblTitleAcctTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctTotal.Name = "lblTitleAcctTotal";
            this.lblTitleAcctTotal.Size = new System.Drawing.Size(86, 18);
            this.lblTitleAcctTotal.TabIndex = 68;
            this.lblTitleAcctTotal.Text = "Total";
            this.lblTitleAcctTotal.Visible = false;
            // 
            // lblTitleAcctTotalRealized
            // 
            this.lblTitleAcctTotalRealized.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctTotalRealized.Location = new System.Drawing.Point(121, 115);
            this.lblTitleAcctTotalRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctTotalRealized.Name = "lblTitleAcctTotalRealized";
            this.lblTitleAcctTotalRealized.Size = new System.Drawing.Size(104, 18);
            this.lblTitleAcctTotalRealized.TabIndex = 69;
            this.lblTitleAcctTotalRealized.Text = "Total Realized";
            this.lblTitleAcctTotalRealized.Visible = false;
            // 
            // lblTitleAcctTotalUnrealized
            // 
            this.lblTitleAcctTotalUnrealized.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctTotalUnrealized.Location = new System.Drawing.Point(15, 115);
            this.lblTitleAcctTotalUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctTotalUnrealized.Name = "lblTitleAcctTotalUnrealized";
            this.lblTitleAcctTotalUnrealized.Size = new System.Drawing.Size(94, 18);
            this.lblTitleAcctTotalUnrealized.TabIndex = 70;
            this.lblTitleAcctTotalUnrealized.Text = "Total Unrealized";
            this.lblTitleAcctTotalUnrealized.Visible = false;
            // 
            // lblAcctDayTotal
            // 
            appearance46.FontData.BoldAsString = "True";
            this.lblAcctDayTotal.Appearance = appearance46;
            this.lblAcctDayTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctDayTotal.Location = new System.Drawing.Point(240, 93);
            this.lblAcctDayTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctDayTotal.Name = "lblAcctDayTotal";
            this.lblAcctDayTotal.Size = new System.Drawing.Size(86, 18);
            this.lblAcctDayTotal.TabIndex = 63;
            this.lblAcctDayTotal.Text = "0";
            this.lblAcctDayTotal.UseAppStyling = false;
            this.lblAcctDayTotal.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctDayRealized
            // 
            appearance49.FontData.BoldAsString = "True";
            this.lblAcctDayRealized.Appearance = appearance49;
            this.lblAcctDayRealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctDayRealized.Location = new System.Drawing.Point(121, 93);
            this.lblAcctDayRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctDayRealized.Name = "lblAcctDayRealized";
            this.lblAcctDayRealized.Size = new System.Drawing.Size(86, 18);
            this.lblAcctDayRealized.TabIndex = 64;
            this.lblAcctDayRealized.Text = "0";
            this.lblAcctDayRealized.UseAppStyling = false;
            this.lblAcctDayRealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblAcctDayUnrealized
            // 
            this.lblAcctDayUnrealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAcctDayUnrealized.Location = new System.Drawing.Point(15, 93);
            this.lblAcctDayUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblAcctDayUnrealized.Name = "lblAcctDayUnrealized";
            this.lblAcctDayUnrealized.Size = new System.Drawing.Size(86, 18);
            this.lblAcctDayUnrealized.TabIndex = 65;
            this.lblAcctDayUnrealized.Text = "0";
            this.lblAcctDayUnrealized.UseAppStyling = false;
            this.lblAcctDayUnrealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTitleAcctDayTotal
            // 
            this.lblTitleAcctDayTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctDayTotal.Location = new System.Drawing.Point(240, 75);
            this.lblTitleAcctDayTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctDayTotal.Name = "lblTitleAcctDayTotal";
            this.lblTitleAcctDayTotal.Size = new System.Drawing.Size(86, 18);
            this.lblTitleAcctDayTotal.TabIndex = 58;
            this.lblTitleAcctDayTotal.Text = "Day Total";
            // 
            // lblTitleAcctDayRealized
            // 
            this.lblTitleAcctDayRealized.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctDayRealized.Location = new System.Drawing.Point(121, 75);
            this.lblTitleAcctDayRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctDayRealized.Name = "lblTitleAcctDayRealized";
            this.lblTitleAcctDayRealized.Size = new System.Drawing.Size(104, 18);
            this.lblTitleAcctDayRealized.TabIndex = 59;
            this.lblTitleAcctDayRealized.Text = "Day Realized";
            // 
            // lblTitleAcctDayUnrealized
            // 
            this.lblTitleAcctDayUnrealized.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitleAcctDayUnrealized.Location = new System.Drawing.Point(15, 75);
            this.lblTitleAcctDayUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTitleAcctDayUnrealized.Name = "lblTitleAcctDayUnrealized";
            this.lblTitleAcctDayUnrealized.Size = new System.Drawing.Size(94, 18);
            this.lblTitleAcctDayUnrealized.TabIndex = 60;
            this.lblTitleAcctDayUnrealized.Text = "Day Unrealized";
            // 
            // cmsOpenOrders
            // 
            this.cmsOpenOrders.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator12,
            this.printTableContentsToolStripMenuItem,
            this.toolStripSeparator2,
            this.toolStripMenuItem1,
            this.preferencesToolStripMenuItem,
            this.hideOrdersPanelToolStripMenuItem,
            this.hideTabsPanelToolStripMenuItem});
            this.cmsOpenOrders.Name = "cmsUpperOrder";
            this.cmsOpenOrders.Size = new System.Drawing.Size(176, 126);
            this.cmsOpenOrders.Opening += new System.ComponentModel.CancelEventHandler(this.cmsPortofolio_Opening);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(172, 6);
            this.toolStripSeparator12.Visible = false;
            // 
            // printTableContentsToolStripMenuItem
            // 
            this.printTableContentsToolStripMenuItem.Name = "printTableContentsToolStripMenuItem";
            this.printTableContentsToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.printTableContentsToolStripMenuItem.Text = "Print Table Content";
            this.printTableContentsToolStripMenuItem.Click += new System.EventHandler(this.printTableContentsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(172, 6);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(175, 22);
            this.toolStripMenuItem1.Text = "Colors and Fonts";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.colorsToolStripMenuItem_Click);
            // 
            // preferencesToolStripMenuItem
            // 
            this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
            this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.preferencesToolStripMenuItem.Text = "Preferences";
            this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
            // 
            // hideOrdersPanelToolStripMenuItem
            // 
            this.hideOrdersPanelToolStripMenuItem.Name = "hideOrdersPanelToolStripMenuItem";
            this.hideOrdersPanelToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.hideOrdersPanelToolStripMenuItem.Text = "Hide Orders Panel";
            this.hideOrdersPanelToolStripMenuItem.Click += new System.EventHandler(this.hideOrdersPanelToolStripMenuItem_Click);
            // 
            // hideTabsPanelToolStripMenuItem
            // 
            this.hideTabsPanelToolStripMenuItem.Name = "hideTabsPanelToolStripMenuItem";
            this.hideTabsPanelToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.hideTabsPanelToolStripMenuItem.Text = "Hide Tabs Panel";
            this.hideTabsPanelToolStripMenuItem.Click += new System.EventHandler(this.hideTabsPanelToolStripMenuItem_Click);
            // 
            // showOpenOrdersmenuItem
            // 
            this.showOpenOrdersmenuItem.Image = global::caltaVan.Properties.Resources.Open_Orders;
            this.showOpenOrdersmenuItem.Name = "showOpenOrdersmenuItem";
            this.showOpenOrdersmenuItem.Size = new System.Drawing.Size(330, 22);
            this.showOpenOrdersmenuItem.Text = "Show Open Orders In Separate Window";
            this.showOpenOrdersmenuItem.Click += new System.EventHandler(this.showOpenOrdersmenuItem_Click);
            // 
            // contextMenuStripPortfolio
            // 
            this.contextMenuStripPortfolio.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.hideOrdersPanelToolStripMenuItemP,
            this.hideTabsPanelToolStripMenuItemP,
            this.showOpenOrdersmenuItem,
            this.showOpenPositionsMenuItem,
            this.showOpenPairedPositionsMenuItem,
            this.closedPositionsMenuItem,
            this.orderHistoryMenuItem,
            this.tradeAggregatorMenuItem,
            this.toolStripSeparator1,
            this.preferencesToolStripMenuItem1});
            this.contextMenuStripPortfolio.Name = "contextMenuStripPortfolio";
            this.contextMenuStripPortfolio.Size = new System.Drawing.Size(331, 208);
            this.contextMenuStripPortfolio.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripPortfolio_Opening);
            // 
            // hideOrdersPanelToolStripMenuItemP
            // 
            this.hideOrdersPanelToolStripMenuItemP.Name = "hideOrdersPanelToolStripMenuItemP";
            this.hideOrdersPanelToolStripMenuItemP.Size = new System.Drawing.Size(330, 22);
            this.hideOrdersPanelToolStripMenuItemP.Text = "Hide Orders Panel";
            this.hideOrdersPanelToolStripMenuItemP.Click += new System.EventHandler(this.hideOrdersPanelToolStripMenuItem_Click);
            // 
            // hideTabsPanelToolStripMenuItemP
            // 
            this.hideTabsPanelToolStripMenuItemP.Name = "hideTabsPanelToolStripMenuItemP";
            this.hideTabsPanelToolStripMenuItemP.Size = new System.Drawing.Size(330, 22);
            this.hideTabsPanelToolStripMenuItemP.Text = "Hide Tabs Panel";
            this.hideTabsPanelToolStripMenuItemP.Click += new System.EventHandler(this.hideTabsPanelToolStripMenuItem_Click);
            // 
            // showOpenPositionsMenuItem
            // 
            this.showOpenPositionsMenuItem.Image = global::caltaVan.Properties.Resources.Open_Positions;
            this.showOpenPositionsMenuItem.Name = "showOpenPositionsMenuItem";
            this.showOpenPositionsMenuItem.Size = new System.Drawing.Size(330, 22);
            this.showOpenPositionsMenuItem.Text = "Show Open Positions In Separate Window";
            this.showOpenPositionsMenuItem.Click += new System.EventHandler(this.showOpenPositionsMenuItem_Click);
            // 
            // showOpenPairedPositionsMenuItem
            // 
            this.showOpenPairedPositionsMenuItem.Image = global::caltaVan.Properties.Resources.Open_Paired_Positions;
            this.showOpenPairedPositionsMenuItem.Name = "showOpenPairedPositionsMenuItem";
            this.showOpenPairedPositionsMenuItem.Size = new System.Drawing.Size(330, 22);
            this.showOpenPairedPositionsMenuItem.Text = "Show Open Paired Positions In Separate Window";
            this.showOpenPairedPositionsMenuItem.Click += new System.EventHandler(this.showOpenPairedPositionsMenuItem_Click);
            // 
            // closedPositionsMenuItem
            // 
            this.closedPositionsMenuItem.Image = global::caltaVan.Properties.Resources.Closed_Positions;
            this.closedPositionsMenuItem.Name = "closedPositionsMenuItem";
            this.closedPositionsMenuItem.Size = new System.Drawing.Size(330, 22);
            this.closedPositionsMenuItem.Text = "Show Closed Positions In Separate Window";
            this.closedPositionsMenuItem.Click += new System.EventHandler(this.closedPositionsMenuItem_Click);
            // 
            // orderHistoryMenuItem
            // 
            this.orderHistoryMenuItem.Image = global::caltaVan.Properties.Resources.Order_History;
            this.orderHistoryMenuItem.Name = "orderHistoryMenuItem";
            this.orderHistoryMenuItem.Size = new System.Drawing.Size(330, 22);
            this.orderHistoryMenuItem.Text = "Show Order History In Separate Window";
            this.orderHistoryMenuItem.Click += new System.EventHandler(this.orderHistoryMenuItem_Click);
            // 
            // tradeAggregatorMenuItem
            // 
            this.tradeAggregatorMenuItem.Image = global::caltaVan.Properties.Resources.Trade_Aggregator;
            this.tradeAggregatorMenuItem.Name = "tradeAggregatorMenuItem";
            this.tradeAggregatorMenuItem.Size = new System.Drawing.Size(330, 22);
            this.tradeAggregatorMenuItem.Text = "Show Trade Aggregator In Separate Window";
            this.tradeAggregatorMenuItem.Click += new System.EventHandler(this.tradeAggregatorMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(327, 6);
            // 
            // preferencesToolStripMenuItem1
            // 
            this.preferencesToolStripMenuItem1.Name = "preferencesToolStripMenuItem1";
            this.preferencesToolStripMenuItem1.Size = new System.Drawing.Size(330, 22);
            this.preferencesToolStripMenuItem1.Text = "Preferences";
            this.preferencesToolStripMenuItem1.Click += new System.EventHandler(this.preferencesToolStripMenuItem1_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.IsSplitterFixed = true;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panelTop);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.splitContainerGrids);
            this.splitContainer.Size = new System.Drawing.Size(1395, 1137);
            this.splitContainer.SplitterDistance = 41;
            this.splitContainer.SplitterWidth = 3;
            this.splitContainer.TabIndex = 306;
            // 
            // panelTop
            // 
            this.panelTop.AutoSize = true;
            this.panelTop.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // 
            // panelTop.ClientArea
            // 
            this.panelTop.ClientArea.Controls.Add(this._marginDeficitHeaderPanel);
            this.panelTop.ClientArea.Controls.Add(this._totalMarginReqHeaderPanel);
            this.panelTop.ClientArea.Controls.Add(this._totalFeesHeaderPanel);
            this.panelTop.ClientArea.Controls.Add(this._totalCommissionHeaderPanel);
            this.panelTop.ClientArea.Controls.Add(this.panelOptionsCashUsed);
            this.panelTop.ClientArea.Controls.Add(this.panelTotalExposure);
            this.panelTop.ClientArea.Controls.Add(this.panelBuyingPower);
            this.panelTop.ClientArea.Controls.Add(this.panelEquityRatio);
            this.panelTop.ClientArea.Controls.Add(this.panelEquity);
            this.panelTop.ClientArea.Controls.Add(this.panelSharesTraded);
            this.panelTop.ClientArea.Controls.Add(this.panelDayTotal);
            this.panelTop.ClientArea.Controls.Add(this.panelDayRealized);
            this.panelTop.ClientArea.Controls.Add(this.panelDayUnrealized);
            this.panelTop.ClientArea.Controls.Add(this.panelAccounts);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1379, 41);
            this.panelTop.TabIndex = 10;
            // 
            // _marginDeficitHeaderPanel
            // 
            // 
            // _marginDeficitHeaderPanel.ClientArea
            // 
            this._marginDeficitHeaderPanel.ClientArea.Controls.Add(this._marginDeficitTopLevelValue);
            this._marginDeficitHeaderPanel.ClientArea.Controls.Add(this._marginDeficitTopLevelHeader);
            this._marginDeficitHeaderPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this._marginDeficitHeaderPanel.Location = new System.Drawing.Point(1453, 0);
            this._marginDeficitHeaderPanel.Name = "_marginDeficitHeaderPanel";
            this._marginDeficitHeaderPanel.Size = new System.Drawing.Size(116, 41);
            this._marginDeficitHeaderPanel.TabIndex = 29;
            // 
            // _marginDeficitTopLevelValue
            // 
            appearance19.FontData.BoldAsString = "True";
            this._marginDeficitTopLevelValue.Appearance = appearance19;
            this._marginDeficitTopLevelValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._marginDeficitTopLevelValue.Location = new System.Drawing.Point(0, 20);
            this._marginDeficitTopLevelValue.Margin = new System.Windows.Forms.Padding(0);
            this._marginDeficitTopLevelValue.Name = "_marginDeficitTopLevelValue";
            this._marginDeficitTopLevelValue.Size = new System.Drawing.Size(96, 18);
            this._marginDeficitTopLevelValue.TabIndex = 6;
            this._marginDeficitTopLevelValue.Text = "0";
            this._marginDeficitTopLevelValue.UseAppStyling = false;
            this._marginDeficitTopLevelValue.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _marginDeficitTopLevelHeader
            // 
            this._marginDeficitTopLevelHeader.Location = new System.Drawing.Point(0, 3);
            this._marginDeficitTopLevelHeader.Margin = new System.Windows.Forms.Padding(0);
            this._marginDeficitTopLevelHeader.Name = "_marginDeficitTopLevelHeader";
            this._marginDeficitTopLevelHeader.Size = new System.Drawing.Size(114, 18);
            this._marginDeficitTopLevelHeader.TabIndex = 5;
            this._marginDeficitTopLevelHeader.Text = "Maintenance Deficit";
            // 
            // _totalMarginReqHeaderPanel
            // 
            // 
            // _totalMarginReqHeaderPanel.ClientArea
            // 
            this._totalMarginReqHeaderPanel.ClientArea.Controls.Add(this._totalMarginReqTopLevelValue);
            this._totalMarginReqHeaderPanel.ClientArea.Controls.Add(this._totalMarginReqTopLevelHeader);
            this._totalMarginReqHeaderPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this._totalMarginReqHeaderPanel.Location = new System.Drawing.Point(1337, 0);
            this._totalMarginReqHeaderPanel.Name = "_totalMarginReqHeaderPanel";
            this._totalMarginReqHeaderPanel.Size = new System.Drawing.Size(116, 41);
            this._totalMarginReqHeaderPanel.TabIndex = 28;
            // 
            // _totalMarginReqTopLevelValue
            // 
            this._totalMarginReqTopLevelValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._totalMarginReqTopLevelValue.Location = new System.Drawing.Point(0, 20);
            this._totalMarginReqTopLevelValue.Margin = new System.Windows.Forms.Padding(0);
            this._totalMarginReqTopLevelValue.Name = "_totalMarginReqTopLevelValue";
            this._totalMarginReqTopLevelValue.Size = new System.Drawing.Size(96, 18);
            this._totalMarginReqTopLevelValue.TabIndex = 6;
            this._totalMarginReqTopLevelValue.Text = "0";
            this._totalMarginReqTopLevelValue.UseAppStyling = false;
            this._totalMarginReqTopLevelValue.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _totalMarginReqTopLevelHeader
            // 
            this._totalMarginReqTopLevelHeader.Location = new System.Drawing.Point(0, 3);
            this._totalMarginReqTopLevelHeader.Margin = new System.Windows.Forms.Padding(0);
            this._totalMarginReqTopLevelHeader.Name = "_totalMarginReqTopLevelHeader";
            this._totalMarginReqTopLevelHeader.Size = new System.Drawing.Size(114, 18);
            this._totalMarginReqTopLevelHeader.TabIndex = 5;
            this._totalMarginReqTopLevelHeader.Text = "Maintenance Req";
            // 
            // _totalFeesHeaderPanel
            // 
            // 
            // _totalFeesHeaderPanel.ClientArea
            // 
            this._totalFeesHeaderPanel.ClientArea.Controls.Add(this._totalLocateCostsTopLevelHeaderValue);
            this._totalFeesHeaderPanel.ClientArea.Controls.Add(this._totalLocateCostsTopLevelHeader);
            this._totalFeesHeaderPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this._totalFeesHeaderPanel.Location = new System.Drawing.Point(1221, 0);
            this._totalFeesHeaderPanel.Name = "_totalFeesHeaderPanel";
            this._totalFeesHeaderPanel.Size = new System.Drawing.Size(116, 41);
            this._totalFeesHeaderPanel.TabIndex = 27;
            // 
            // _totalLocateCostsTopLevelHeaderValue
            // 
            appearance19.FontData.BoldAsString = "True";
            this._totalLocateCostsTopLevelHeaderValue.Appearance = appearance19;
            this._totalLocateCostsTopLevelHeaderValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._totalLocateCostsTopLevelHeaderValue.Location = new System.Drawing.Point(0, 20);
            this._totalLocateCostsTopLevelHeaderValue.Margin = new System.Windows.Forms.Padding(0);
            this._totalLocateCostsTopLevelHeaderValue.Name = "_totalLocateCostsTopLevelHeaderValue";
            this._totalLocateCostsTopLevelHeaderValue.Size = new System.Drawing.Size(96, 18);
            this._totalLocateCostsTopLevelHeaderValue.TabIndex = 6;
            this._totalLocateCostsTopLevelHeaderValue.Text = "0";
            this._totalLocateCostsTopLevelHeaderValue.UseAppStyling = false;
            this._totalLocateCostsTopLevelHeaderValue.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _totalLocateCostsTopLevelHeader
            // 
            this._totalLocateCostsTopLevelHeader.Location = new System.Drawing.Point(0, 3);
            this._totalLocateCostsTopLevelHeader.Margin = new System.Windows.Forms.Padding(0);
            this._totalLocateCostsTopLevelHeader.Name = "_totalLocateCostsTopLevelHeader";
            this._totalLocateCostsTopLevelHeader.Size = new System.Drawing.Size(114, 18);
            this._totalLocateCostsTopLevelHeader.TabIndex = 5;
            this._totalLocateCostsTopLevelHeader.Text = "Est. Locate Costs";
            // 
            // _totalCommissionHeaderPanel
            // 
            // 
            // _totalCommissionHeaderPanel.ClientArea
            // 
            this._totalCommissionHeaderPanel.ClientArea.Controls.Add(this._totalCommissionHeaderValue);
            this._totalCommissionHeaderPanel.ClientArea.Controls.Add(this._totalCommissionTopLevelHeader);
            this._totalCommissionHeaderPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this._totalCommissionHeaderPanel.Location = new System.Drawing.Point(1085, 0);
            this._totalCommissionHeaderPanel.Name = "_totalCommissionHeaderPanel";
            this._totalCommissionHeaderPanel.Size = new System.Drawing.Size(136, 41);
            this._totalCommissionHeaderPanel.TabIndex = 26;
            // 
            // _totalCommissionHeaderValue
            // 
            appearance34.FontData.BoldAsString = "True";
            this._totalCommissionHeaderValue.Appearance = appearance34;
            this._totalCommissionHeaderValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._totalCommissionHeaderValue.Location = new System.Drawing.Point(0, 20);
            this._totalCommissionHeaderValue.Margin = new System.Windows.Forms.Padding(0);
            this._totalCommissionHeaderValue.Name = "_totalCommissionHeaderValue";
            this._totalCommissionHeaderValue.Size = new System.Drawing.Size(96, 18);
            this._totalCommissionHeaderValue.TabIndex = 6;
            this._totalCommissionHeaderValue.Text = "0";
            this._totalCommissionHeaderValue.UseAppStyling = false;
            this._totalCommissionHeaderValue.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // _totalCommissionTopLevelHeader
            // 
            this._totalCommissionTopLevelHeader.AutoSize = true;
            this._totalCommissionTopLevelHeader.Location = new System.Drawing.Point(0, 3);
            this._totalCommissionTopLevelHeader.Margin = new System.Windows.Forms.Padding(0);
            this._totalCommissionTopLevelHeader.Name = "_totalCommissionTopLevelHeader";
            this._totalCommissionTopLevelHeader.Size = new System.Drawing.Size(133, 16);
            this._totalCommissionTopLevelHeader.TabIndex = 5;
            this._totalCommissionTopLevelHeader.Text = "Est. Commissions and Fees";
            // 
            // panelOptionsCashUsed
            // 
            // 
            // panelOptionsCashUsed.ClientArea
            // 
            this.panelOptionsCashUsed.ClientArea.Controls.Add(this.lblTopOptionsCashUsed);
            this.panelOptionsCashUsed.ClientArea.Controls.Add(this.lblTopTitleOptionsCashUsed);
            this.panelOptionsCashUsed.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelOptionsCashUsed.Location = new System.Drawing.Point(969, 0);
            this.panelOptionsCashUsed.Name = "panelOptionsCashUsed";
            this.panelOptionsCashUsed.Size = new System.Drawing.Size(116, 41);
            this.panelOptionsCashUsed.TabIndex = 25;
            // 
            // lblTopOptionsCashUsed
            // 
            appearance143.FontData.BoldAsString = "True";
            this.lblTopOptionsCashUsed.Appearance = appearance143;
            this.lblTopOptionsCashUsed.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopOptionsCashUsed.Location = new System.Drawing.Point(0, 20);
            this.lblTopOptionsCashUsed.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopOptionsCashUsed.Name = "lblTopOptionsCashUsed";
            this.lblTopOptionsCashUsed.Size = new System.Drawing.Size(96, 18);
            this.lblTopOptionsCashUsed.TabIndex = 6;
            this.lblTopOptionsCashUsed.Text = "0";
            this.lblTopOptionsCashUsed.UseAppStyling = false;
            this.lblTopOptionsCashUsed.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleOptionsCashUsed
            // 
            this.lblTopTitleOptionsCashUsed.Location = new System.Drawing.Point(0, 3);
            this.lblTopTitleOptionsCashUsed.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleOptionsCashUsed.Name = "lblTopTitleOptionsCashUsed";
            this.lblTopTitleOptionsCashUsed.Size = new System.Drawing.Size(104, 18);
            this.lblTopTitleOptionsCashUsed.TabIndex = 5;
            this.lblTopTitleOptionsCashUsed.Text = "Options Cash Used";
            // 
            // panelTotalExposure
            // 
            // 
            // panelTotalExposure.ClientArea
            // 
            this.panelTotalExposure.ClientArea.Controls.Add(this.lblTopEquityExposure);
            this.panelTotalExposure.ClientArea.Controls.Add(this.lblTopTitleEquityExposure);
            this.panelTotalExposure.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTotalExposure.Location = new System.Drawing.Point(853, 0);
            this.panelTotalExposure.Name = "panelTotalExposure";
            this.panelTotalExposure.Size = new System.Drawing.Size(116, 41);
            this.panelTotalExposure.TabIndex = 24;
            // 
            // lblTopEquityExposure
            // 
            appearance32.FontData.BoldAsString = "True";
            this.lblTopEquityExposure.Appearance = appearance32;
            this.lblTopEquityExposure.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopEquityExposure.Location = new System.Drawing.Point(0, 20);
            this.lblTopEquityExposure.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopEquityExposure.Name = "lblTopEquityExposure";
            this.lblTopEquityExposure.Size = new System.Drawing.Size(96, 18);
            this.lblTopEquityExposure.TabIndex = 6;
            this.lblTopEquityExposure.Text = "0";
            this.lblTopEquityExposure.UseAppStyling = false;
            this.lblTopEquityExposure.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleEquityExposure
            // 
            this.lblTopTitleEquityExposure.Location = new System.Drawing.Point(0, 3);
            this.lblTopTitleEquityExposure.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleEquityExposure.Name = "lblTopTitleEquityExposure";
            this.lblTopTitleEquityExposure.Size = new System.Drawing.Size(83, 18);
            this.lblTopTitleEquityExposure.TabIndex = 5;
            this.lblTopTitleEquityExposure.Text = "Equity Exposure";
            // 
            // panelBuyingPower
            // 
            // 
            // panelBuyingPower.ClientArea
            // 
            this.panelBuyingPower.ClientArea.Controls.Add(this.lblTopBuyingPower);
            this.panelBuyingPower.ClientArea.Controls.Add(this.lblTopTitleBuyingPower);
            this.panelBuyingPower.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelBuyingPower.Location = new System.Drawing.Point(737, 0);
            this.panelBuyingPower.Name = "panelBuyingPower";
            this.panelBuyingPower.Size = new System.Drawing.Size(116, 41);
            this.panelBuyingPower.TabIndex = 23;
            // 
            // lblTopBuyingPower
            // 
            appearance33.FontData.BoldAsString = "True";
            this.lblTopBuyingPower.Appearance = appearance33;
            this.lblTopBuyingPower.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopBuyingPower.Location = new System.Drawing.Point(0, 20);
            this.lblTopBuyingPower.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopBuyingPower.Name = "lblTopBuyingPower";
            this.lblTopBuyingPower.Size = new System.Drawing.Size(96, 18);
            this.lblTopBuyingPower.TabIndex = 6;
            this.lblTopBuyingPower.Text = "0";
            this.lblTopBuyingPower.UseAppStyling = false;
            this.lblTopBuyingPower.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleBuyingPower
            // 
            this.lblTopTitleBuyingPower.Location = new System.Drawing.Point(0, 3);
            this.lblTopTitleBuyingPower.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleBuyingPower.Name = "lblTopTitleBuyingPower";
            this.lblTopTitleBuyingPower.Size = new System.Drawing.Size(83, 18);
            this.lblTopTitleBuyingPower.TabIndex = 5;
            this.lblTopTitleBuyingPower.Text = "Buying Power";
            // 
            // panelEquityRatio
            // 
            // 
            // panelEquityRatio.ClientArea
            // 
            this.panelEquityRatio.ClientArea.Controls.Add(this.lblTopEquityRatio);
            this.panelEquityRatio.ClientArea.Controls.Add(this.lblTopTitleEquityRatio);
            this.panelEquityRatio.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelEquityRatio.Location = new System.Drawing.Point(641, 0);
            this.panelEquityRatio.Name = "panelEquityRatio";
            this.panelEquityRatio.Size = new System.Drawing.Size(96, 41);
            this.panelEquityRatio.TabIndex = 15;
            // 
            // lblTopEquityRatio
            // 
            appearance36.FontData.BoldAsString = "True";
            this.lblTopEquityRatio.Appearance = appearance36;
            this.lblTopEquityRatio.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopEquityRatio.Location = new System.Drawing.Point(0, 20);
            this.lblTopEquityRatio.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopEquityRatio.Name = "lblTopEquityRatio";
            this.lblTopEquityRatio.Size = new System.Drawing.Size(70, 18);
            this.lblTopEquityRatio.TabIndex = 6;
            this.lblTopEquityRatio.Text = "0";
            this.lblTopEquityRatio.UseAppStyling = false;
            this.lblTopEquityRatio.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleEquityRatio
            // 
            this.lblTopTitleEquityRatio.Location = new System.Drawing.Point(0, 3);
            this.lblTopTitleEquityRatio.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleEquityRatio.Name = "lblTopTitleEquityRatio";
            this.lblTopTitleEquityRatio.Size = new System.Drawing.Size(70, 18);
            this.lblTopTitleEquityRatio.TabIndex = 5;
            this.lblTopTitleEquityRatio.Text = "Equity Ratio";
            // 
            // panelEquity
            // 
            // 
            // panelEquity.ClientArea
            // 
            this.panelEquity.ClientArea.Controls.Add(this.lblTopAccountValue);
            this.panelEquity.ClientArea.Controls.Add(this.lblTopTitleAccountValue);
            this.panelEquity.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelEquity.Location = new System.Drawing.Point(525, 0);
            this.panelEquity.Name = "panelEquity";
            this.panelEquity.Size = new System.Drawing.Size(116, 41);
            this.panelEquity.TabIndex = 17;
            // 
            // lblTopAccountValue
            // 
            appearance41.FontData.BoldAsString = "True";
            this.lblTopAccountValue.Appearance = appearance41;
            this.lblTopAccountValue.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopAccountValue.Location = new System.Drawing.Point(0, 20);
            this.lblTopAccountValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopAccountValue.Name = "lblTopAccountValue";
            this.lblTopAccountValue.Size = new System.Drawing.Size(96, 18);
            this.lblTopAccountValue.TabIndex = 3;
            this.lblTopAccountValue.Text = "0";
            this.lblTopAccountValue.UseAppStyling = false;
            this.lblTopAccountValue.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleAccountValue
            // 
            this.lblTopTitleAccountValue.Location = new System.Drawing.Point(0, 3);
            this.lblTopTitleAccountValue.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleAccountValue.Name = "lblTopTitleAccountValue";
            this.lblTopTitleAccountValue.Size = new System.Drawing.Size(96, 18);
            this.lblTopTitleAccountValue.TabIndex = 2;
            this.lblTopTitleAccountValue.Text = "Account Value";
            // 
            // panelSharesTraded
            // 
            // 
            // panelSharesTraded.ClientArea
            // 
            this.panelSharesTraded.ClientArea.Controls.Add(this.lblTopTradedShares);
            this.panelSharesTraded.ClientArea.Controls.Add(this.lblTopTitleTradedShares);
            this.panelSharesTraded.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelSharesTraded.Location = new System.Drawing.Point(429, 0);
            this.panelSharesTraded.Name = "panelSharesTraded";
            this.panelSharesTraded.Size = new System.Drawing.Size(96, 41);
            this.panelSharesTraded.TabIndex = 18;
            // 
            // lblTopTradedShares
            // 
            appearance43.FontData.BoldAsString = "True";
            this.lblTopTradedShares.Appearance = appearance43;
            this.lblTopTradedShares.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopTradedShares.Location = new System.Drawing.Point(0, 20);
            this.lblTopTradedShares.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTradedShares.Name = "lblTopTradedShares";
            this.lblTopTradedShares.Size = new System.Drawing.Size(94, 18);
            this.lblTopTradedShares.TabIndex = 3;
            this.lblTopTradedShares.Text = "0";
            this.lblTopTradedShares.UseAppStyling = false;
            this.lblTopTradedShares.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleTradedShares
            // 
            this.lblTopTitleTradedShares.Location = new System.Drawing.Point(0, 3);
            this.lblTopTitleTradedShares.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleTradedShares.Name = "lblTopTitleTradedShares";
            this.lblTopTitleTradedShares.Size = new System.Drawing.Size(82, 18);
            this.lblTopTitleTradedShares.TabIndex = 2;
            this.lblTopTitleTradedShares.Text = "Shrs Traded";
            // 
            // panelDayTotal
            // 
            // 
            // panelDayTotal.ClientArea
            // 
            this.panelDayTotal.ClientArea.Controls.Add(this.lblTopDayTotal);
            this.panelDayTotal.ClientArea.Controls.Add(this.lblTopTitleDayTotal);
            this.panelDayTotal.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelDayTotal.Location = new System.Drawing.Point(333, 0);
            this.panelDayTotal.Name = "panelDayTotal";
            this.panelDayTotal.Size = new System.Drawing.Size(96, 41);
            this.panelDayTotal.TabIndex = 19;
            // 
            // lblTopDayTotal
            // 
            appearance52.FontData.BoldAsString = "True";
            this.lblTopDayTotal.Appearance = appearance52;
            this.lblTopDayTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopDayTotal.Location = new System.Drawing.Point(0, 20);
            this.lblTopDayTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopDayTotal.Name = "lblTopDayTotal";
            this.lblTopDayTotal.Size = new System.Drawing.Size(86, 18);
            this.lblTopDayTotal.TabIndex = 3;
            this.lblTopDayTotal.Text = "0";
            this.lblTopDayTotal.UseAppStyling = false;
            this.lblTopDayTotal.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleDayTotal
            // 
            this.lblTopTitleDayTotal.AutoSize = true;
            this.lblTopTitleDayTotal.Location = new System.Drawing.Point(0, 3);
            this.lblTopTitleDayTotal.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleDayTotal.Name = "lblTopTitleDayTotal";
            this.lblTopTitleDayTotal.Size = new System.Drawing.Size(50, 16);
            this.lblTopTitleDayTotal.TabIndex = 2;
            this.lblTopTitleDayTotal.Text = "Day Total";
            // 
            // panelDayRealized
            // 
            // 
            // panelDayRealized.ClientArea
            // 
            this.panelDayRealized.ClientArea.Controls.Add(this.lblTopDayRealized);
            this.panelDayRealized.ClientArea.Controls.Add(this.lblTopTitleDayRealized);
            this.panelDayRealized.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelDayRealized.Location = new System.Drawing.Point(237, 0);
            this.panelDayRealized.Name = "panelDayRealized";
            this.panelDayRealized.Size = new System.Drawing.Size(96, 41);
            this.panelDayRealized.TabIndex = 20;
            // 
            // lblTopDayRealized
            // 
            appearance22.FontData.BoldAsString = "True";
            this.lblTopDayRealized.Appearance = appearance22;
            this.lblTopDayRealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopDayRealized.Location = new System.Drawing.Point(0, 20);
            this.lblTopDayRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopDayRealized.Name = "lblTopDayRealized";
            this.lblTopDayRealized.Size = new System.Drawing.Size(86, 18);
            this.lblTopDayRealized.TabIndex = 3;
            this.lblTopDayRealized.Text = "0";
            this.lblTopDayRealized.UseAppStyling = false;
            this.lblTopDayRealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleDayRealized
            // 
            this.lblTopTitleDayRealized.Location = new System.Drawing.Point(0, 3);
            this.lblTopTitleDayRealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleDayRealized.Name = "lblTopTitleDayRealized";
            this.lblTopTitleDayRealized.Size = new System.Drawing.Size(86, 18);
            this.lblTopTitleDayRealized.TabIndex = 2;
            this.lblTopTitleDayRealized.Text = "Day Realized";
            // 
            // panelDayUnrealized
            // 
            // 
            // panelDayUnrealized.ClientArea
            // 
            this.panelDayUnrealized.ClientArea.Controls.Add(this.lblTopDayUnrealized);
            this.panelDayUnrealized.ClientArea.Controls.Add(this.lblTopTitleDayUnrealized);
            this.panelDayUnrealized.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelDayUnrealized.Location = new System.Drawing.Point(141, 0);
            this.panelDayUnrealized.Name = "panelDayUnrealized";
            this.panelDayUnrealized.Size = new System.Drawing.Size(96, 41);
            this.panelDayUnrealized.TabIndex = 21;
            // 
            // lblTopDayUnrealized
            // 
            this.lblTopDayUnrealized.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTopDayUnrealized.Location = new System.Drawing.Point(0, 20);
            this.lblTopDayUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopDayUnrealized.Name = "lblTopDayUnrealized";
            this.lblTopDayUnrealized.Size = new System.Drawing.Size(86, 18);
            this.lblTopDayUnrealized.TabIndex = 3;
            this.lblTopDayUnrealized.Text = "0";
            this.lblTopDayUnrealized.UseAppStyling = false;
            this.lblTopDayUnrealized.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblTopTitleDayUnrealized
            // 
            this.lblTopTitleDayUnrealized.AutoSize = true;
            this.lblTopTitleDayUnrealized.Location = new System.Drawing.Point(0, 3);
            this.lblTopTitleDayUnrealized.Margin = new System.Windows.Forms.Padding(0);
            this.lblTopTitleDayUnrealized.Name = "lblTopTitleDayUnrealized";
            this.lblTopTitleDayUnrealized.Size = new System.Drawing.Size(77, 16);
            this.lblTopTitleDayUnrealized.TabIndex = 2;
            this.lblTopTitleDayUnrealized.Text = "Day Unrealized";
            // 
            // panelAccounts
            // 
            // 
            // panelAccounts.ClientArea
            // 
            this.panelAccounts.ClientArea.Controls.Add(this.ucAccounts);
            this.panelAccounts.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelAccounts.Location = new System.Drawing.Point(0, 0);
            this.panelAccounts.Name = "panelAccounts";
            this.panelAccounts.Size = new System.Drawing.Size(141, 41);
            this.panelAccounts.TabIndex = 22;
            // 
            // ucAccounts
            // 
            this.ucAccounts.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.ucAccounts.AutoSuggestFilterMode = Infragistics.Win.AutoSuggestFilterMode.Contains;
            this.ucAccounts.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.ucAccounts.Location = new System.Drawing.Point(3, 9);
            this.ucAccounts.Name = "ucAccounts";
            this.ucAccounts.Size = new System.Drawing.Size(128, 23);
            this.ucAccounts.TabIndex = 317;
            // 
            // splitContainerGrids
            // 
            this.splitContainerGrids.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerGrids.Location = new System.Drawing.Point(0, 0);
            this.splitContainerGrids.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainerGrids.Name = "splitContainerGrids";
            this.splitContainerGrids.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerGrids.Panel1
            // 
            this.splitContainerGrids.Panel1.Controls.Add(this.ucOpenOrders);
            this.splitContainerGrids.Panel1.Controls.Add(this.ugvOpenOrders);
            this.splitContainerGrids.Panel1.Click += new System.EventHandler(this.BringToFront_Click);
            // 
            // splitContainerGrids.Panel2
            // 
            this.splitContainerGrids.Panel2.Controls.Add(this.utcAccountTabs);
            this.splitContainerGrids.Size = new System.Drawing.Size(1379, 1054);
            this.splitContainerGrids.SplitterDistance = 197;
            this.splitContainerGrids.SplitterWidth = 3;
            this.splitContainerGrids.TabIndex = 307;
            // 
            // ucOpenOrders
            // 
            this.ucOpenOrders.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucOpenOrders.ContextMenuStrip = this.cmsOpenOrders;
            this.ucOpenOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucOpenOrders.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.ucOpenOrders.Location = new System.Drawing.Point(0, 0);
            this.ucOpenOrders.Name = "ucOpenOrders";
            this.ucOpenOrders.Size = new System.Drawing.Size(1395, 197);
            this.ucOpenOrders.TabIndex = 2;
            // 
            // ugvOpenOrders
            // 
            this.ugvOpenOrders.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvOpenOrders.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugvOpenOrders.DisplayLayout.GroupByBox.Hidden = true;
            this.ugvOpenOrders.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvOpenOrders.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvOpenOrders.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvOpenOrders.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance56.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugvOpenOrders.DisplayLayout.Override.CellAppearance = appearance56;
            this.ugvOpenOrders.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugvOpenOrders.DisplayLayout.Override.CellPadding = 0;
            appearance58.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            this.ugvOpenOrders.DisplayLayout.Override.GroupByRowAppearance = appearance58;
            this.ugvOpenOrders.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.ugvOpenOrders.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvOpenOrders.DisplayLayout.Override.TipStyleScroll = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
            this.ugvOpenOrders.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ugvOpenOrders.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugvOpenOrders.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugvOpenOrders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugvOpenOrders.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ugvOpenOrders.Location = new System.Drawing.Point(0, 0);
            this.ugvOpenOrders.Name = "ugvOpenOrders";
            this.ugvOpenOrders.Size = new System.Drawing.Size(1379, 197);
            this.ugvOpenOrders.TabIndex = 1;
            this.ugvOpenOrders.Text = "ultraGrid5";
            this.ugvOpenOrders.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // utcAccountTabs
            // 
            this.utcAccountTabs.AccessibleRole = System.Windows.Forms.AccessibleRole.PageTabList;
            this.utcAccountTabs.Controls.Add(this.utcAccountTabsSharedControls);
            this.utcAccountTabs.Controls.Add(this.utpOpenPositions);
            this.utcAccountTabs.Controls.Add(this.utpClosedPositions);
            this.utcAccountTabs.Controls.Add(this.utpTradeAggregator);
            this.utcAccountTabs.Controls.Add(this.utpOrderHistory);
            this.utcAccountTabs.Controls.Add(this.utpAccountDetails);
            this.utcAccountTabs.Controls.Add(this.ultraTabPageControl1);
            this.utcAccountTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.utcAccountTabs.Location = new System.Drawing.Point(0, 0);
            this.utcAccountTabs.Name = "utcAccountTabs";
            this.utcAccountTabs.SharedControlsPage = this.utcAccountTabsSharedControls;
            this.utcAccountTabs.Size = new System.Drawing.Size(1379, 854);
            this.utcAccountTabs.TabIndex = 0;
            this.utcAccountTabs.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.BottomLeft;
            ultraTab1.TabPage = this.utpOpenPositions;
            ultraTab1.Text = "Open Positions";
            ultraTab2.TabPage = this.ultraTabPageControl1;
            ultraTab2.Text = "Paired Open Positions";
            ultraTab3.TabPage = this.utpClosedPositions;
            ultraTab3.Text = "Closed Positions";
            ultraTab4.TabPage = this.utpTradeAggregator;
            ultraTab4.Text = "Trade Aggregator";
            ultraTab5.TabPage = this.utpOrderHistory;
            ultraTab5.Text = "Order History";
            ultraTab6.TabPage = this.utpAccountDetails;
            ultraTab6.Text = "Account Details";
            this.utcAccountTabs.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4,
            ultraTab5,
            ultraTab6});
            this.utcAccountTabs.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.utcAccountTabs.Click += new System.EventHandler(this.BringToFront_Click);
            this.utcAccountTabs.KeyDown += new System.Windows.Forms.KeyEventHandler(this.utcAccountTabs_KeyDown);
            this.utcAccountTabs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.openPositionsUserControl_MouseClick);
            // 
            // utcAccountTabsSharedControls
            // 
            this.utcAccountTabsSharedControls.Location = new System.Drawing.Point(-10000, -10000);
            this.utcAccountTabsSharedControls.Name = "utcAccountTabsSharedControls";
            this.utcAccountTabsSharedControls.Size = new System.Drawing.Size(1375, 828);
            // 
            // toolTips
            // 
            this.toolTips.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.toolTips.IsBalloon = true;
            // 
            // PortfolioForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1395, 1138);
            this.ContextMenuStrip = this.contextMenuStripPortfolio;
            this.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 21, 4, 21);
            this.Name = "PortfolioForm";
            this.Text = "Portfolio";
            this.WindowLocation = new System.Drawing.Point(22, 0);
            this.WindowSize = new System.Drawing.Size(1395, 1138);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NewPortfolioForm_FormClosed);
            this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.utpOpenPositions.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            this.utpClosedPositions.ResumeLayout(false);
            this.utpTradeAggregator.ResumeLayout(false);
            this.utpOrderHistory.ResumeLayout(false);
            this.utpAccountDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugbAccountDetails)).EndInit();
            this.ugbAccountDetails.ResumeLayout(false);
            this.ugbAccountDetails.PerformLayout();
            this.cmsOpenOrders.ResumeLayout(false);
            this.contextMenuStripPortfolio.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelTop.ClientArea.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this._marginDeficitHeaderPanel.ClientArea.ResumeLayout(false);
            this._marginDeficitHeaderPanel.ResumeLayout(false);
            this._totalMarginReqHeaderPanel.ClientArea.ResumeLayout(false);
            this._totalMarginReqHeaderPanel.ResumeLayout(false);
            this._totalFeesHeaderPanel.ClientArea.ResumeLayout(false);
            this._totalFeesHeaderPanel.ResumeLayout(false);
            this._totalCommissionHeaderPanel.ClientArea.ResumeLayout(false);
            this._totalCommissionHeaderPanel.ClientArea.PerformLayout();
            this._totalCommissionHeaderPanel.ResumeLayout(false);
            this.panelOptionsCashUsed.ClientArea.ResumeLayout(false);
            this.panelOptionsCashUsed.ResumeLayout(false);
            this.panelTotalExposure.ClientArea.ResumeLayout(false);
            this.panelTotalExposure.ResumeLayout(false);
            this.panelBuyingPower.ClientArea.ResumeLayout(false);
            this.panelBuyingPower.ResumeLayout(false);
            this.panelEquityRatio.ClientArea.ResumeLayout(false);
            this.panelEquityRatio.ResumeLayout(false);
            this.panelEquity.ClientArea.ResumeLayout(false);
            this.panelEquity.ResumeLayout(false);
            this.panelSharesTraded.ClientArea.ResumeLayout(false);
            this.panelSharesTraded.ResumeLayout(false);
            this.panelDayTotal.ClientArea.ResumeLayout(false);
            this.panelDayTotal.ClientArea.PerformLayout();
            this.panelDayTotal.ResumeLayout(false);
            this.panelDayRealized.ClientArea.ResumeLayout(false);
            this.panelDayRealized.ResumeLayout(false);
            this.panelDayUnrealized.ClientArea.ResumeLayout(false);
            this.panelDayUnrealized.ClientArea.PerformLayout();
            this.panelDayUnrealized.ResumeLayout(false);
            this.panelAccounts.ClientArea.ResumeLayout(false);
            this.panelAccounts.ClientArea.PerformLayout();
            this.panelAccounts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ucAccounts)).EndInit();
            this.splitContainerGrids.Panel1.ResumeLayout(false);
            this.splitContainerGrids.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerGrids)).EndInit();
            this.splitContainerGrids.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvOpenOrders)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.utcAccountTabs)).EndInit();
            this.utcAccountTabs.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
