namespace caltaVan.UI.DebugTools
{
    partial class DataServerAdminForm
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
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Order Details", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DataServer", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("User");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("IP");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ConnectTime");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("L1 Sym");
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("L2 Sym");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Opt Sym");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Used Buffers");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Max Buffers");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("BuffPool Used");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaxBuffPool");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("KBRecv");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("KBSent");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Location");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Status");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Note");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SenderSubID");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Description");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("SectionName");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn20 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OrderConnection");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LastUpdated");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DataServer");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("User");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("IP");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("ConnectTime");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("L1 Sym");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn6 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("L2 Sym");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn7 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Opt Sym");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn8 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Used Buffers");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn9 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Max Buffers");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn10 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("BuffPool Used");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn11 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("MaxBuffPool");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn12 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("KBRecv");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn13 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("KBSent");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn14 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Location");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn15 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Status");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn16 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Note");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn17 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("SenderSubID");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn18 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Description");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn19 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("SectionName");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn20 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("OrderConnection");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn21 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("LastUpdated");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Order Details", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DataServer");
            Infragistics.Win.ConditionValueAppearance conditionValueAppearance1 = new Infragistics.Win.ConditionValueAppearance(new Infragistics.Win.ICondition[0], new Infragistics.Win.Appearance[0]);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn23 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Clients Connected");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn24 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Clients Available");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn25 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Symbols");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn26 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Order");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn27 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("OrderStatus");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn28 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("News");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn29 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("NewsStatus");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn30 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Time DataServer");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn31 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Time NxCore");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn32 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Time LoadBalancer");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn33 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Feed Delay");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn34 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Feed Delay [s]");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn35 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Status");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn36 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LastUpdated");
            Infragistics.Win.UltraWinGrid.SummarySettings summarySettings1 = new Infragistics.Win.UltraWinGrid.SummarySettings("", Infragistics.Win.UltraWinGrid.SummaryType.Count, null, "DataServer", 0, true, "Order Details", 0, Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn, "DataServer", 0, true);
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.SummarySettings summarySettings2 = new Infragistics.Win.UltraWinGrid.SummarySettings("", Infragistics.Win.UltraWinGrid.SummaryType.Sum, null, "Clients Connected", 1, true, "Order Details", 0, Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn, "Clients Connected", 1, true);
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.SummarySettings summarySettings3 = new Infragistics.Win.UltraWinGrid.SummarySettings("", Infragistics.Win.UltraWinGrid.SummaryType.Sum, null, "Clients Available", 2, true, "Order Details", 0, Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn, "Clients Available", 2, true);
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn22 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("DataServer");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn23 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Clients Connected");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn24 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Clients Available");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn25 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Symbols");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn26 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Order");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn27 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("OrderStatus");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn28 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("News");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn29 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("NewsStatus");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn30 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Time DataServer");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn31 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Time NxCore");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn32 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Time LoadBalancer");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn33 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Feed Delay");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn34 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Feed Delay [s]");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn35 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Status");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn36 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("LastUpdated");
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugvUsersList = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.udsConnectedUsers = new Infragistics.Win.UltraWinDataSource.UltraDataSource();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugvBuildMajor = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ugvBuilds = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tabChart = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl4 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.ultraTabControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.btnDisconnectUser = new Infragistics.Win.Misc.UltraButton();
            this.LBtxtParams = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnRedirectUserTo = new Infragistics.Win.Misc.UltraButton();
            this.btnDisconnectAllUsersFromServer = new Infragistics.Win.Misc.UltraButton();
            this.LBbtnRedirectAll = new Infragistics.Win.Misc.UltraButton();
            this.ultraSplitter1 = new Infragistics.Win.Misc.UltraSplitter();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.ugvDataServer = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.udsDataServers = new Infragistics.Win.UltraWinDataSource.UltraDataSource();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.LBbtnShowConnectedusers = new Infragistics.Win.Misc.UltraButton();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.checkBoxEnableLocalServerCMD = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.txtLocalServerOutput = new System.Windows.Forms.RichTextBox();
            this.txtLocalServerComands = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.Client_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.ultraTabControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.LBbtnDisconnectAll = new Infragistics.Win.Misc.UltraButton();
            this.LBLbtnRedirect = new Infragistics.Win.Misc.UltraButton();
            this.BaseForm_Fill_Panel.SuspendLayout();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvUsersList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udsConnectedUsers)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvBuildMajor)).BeginInit();
            this.ultraTabPageControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvBuilds)).BeginInit();
            this.ultraTabPageControl4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl2)).BeginInit();
            this.ultraTabControl2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LBtxtParams)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvDataServer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udsDataServers)).BeginInit();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.ultraTabPageControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxEnableLocalServerCMD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalServerComands)).BeginInit();
            this.Client_Fill_Panel.ClientArea.SuspendLayout();
            this.Client_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel
            // 
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(1127, 555);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ugvUsersList);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(1113, 188);
            // 
            // ugvUsersList
            // 
            this.ugvUsersList.DataSource = this.udsConnectedUsers;
            ultraGridColumn1.Header.Editor = null;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.Editor = null;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.Editor = null;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.Editor = null;
            ultraGridColumn4.Header.VisiblePosition = 3;
            appearance1.TextHAlignAsString = "Right";
            ultraGridColumn5.CellAppearance = appearance1;
            ultraGridColumn5.Header.Editor = null;
            ultraGridColumn5.Header.VisiblePosition = 5;
            ultraGridColumn5.Width = 57;
            appearance2.TextHAlignAsString = "Right";
            ultraGridColumn6.CellAppearance = appearance2;
            ultraGridColumn6.Header.Editor = null;
            ultraGridColumn6.Header.VisiblePosition = 6;
            ultraGridColumn6.Width = 71;
            appearance3.TextHAlignAsString = "Right";
            ultraGridColumn7.CellAppearance = appearance3;
            ultraGridColumn7.Header.Editor = null;
            ultraGridColumn7.Header.VisiblePosition = 7;
            appearance4.TextHAlignAsString = "Right";
            ultraGridColumn8.CellAppearance = appearance4;
            ultraGridColumn8.Header.Editor = null;
            ultraGridColumn8.Header.VisiblePosition = 8;
            appearance5.TextHAlignAsString = "Right";
            ultraGridColumn9.CellAppearance = appearance5;
            ultraGridColumn9.Header.Editor = null;
            ultraGridColumn9.Header.VisiblePosition = 9;
            appearance6.TextHAlignAsString = "Right";
            ultraGridColumn10.CellAppearance = appearance6;
            ultraGridColumn10.Header.Editor = null;
            ultraGridColumn10.Header.VisiblePosition = 10;
            appearance7.TextHAlignAsString = "Right";
            ultraGridColumn11.CellAppearance = appearance7;
            ultraGridColumn11.Header.Editor = null;
            ultraGridColumn11.Header.VisiblePosition = 11;
            ultraGridColumn12.Header.Editor = null;
            ultraGridColumn12.Header.VisiblePosition = 12;
            ultraGridColumn13.Header.Editor = null;
            ultraGridColumn13.Header.VisiblePosition = 13;
            ultraGridColumn14.Header.Editor = null;
            ultraGridColumn14.Header.VisiblePosition = 14;
            ultraGridColumn15.Header.Editor = null;
            ultraGridColumn15.Header.VisiblePosition = 15;
            ultraGridColumn16.Header.Editor = null;
            ultraGridColumn16.Header.VisiblePosition = 16;
            ultraGridColumn17.Header.Editor = null;
            ultraGridColumn17.Header.VisiblePosition = 4;
            ultraGridColumn18.Header.Editor = null;
            ultraGridColumn18.Header.VisiblePosition = 17;
            ultraGridColumn19.Header.Editor = null;
            ultraGridColumn19.Header.VisiblePosition = 18;
            ultraGridColumn20.Header.Editor = null;
            ultraGridColumn20.Header.VisiblePosition = 19;
            ultraGridColumn21.Header.Editor = null;
            ultraGridColumn21.Header.VisiblePosition = 20;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18,
            ultraGridColumn19,
            ultraGridColumn20,
            ultraGridColumn21});
            this.ugvUsersList.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ugvUsersList.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.ugvUsersList.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugvUsersList.DisplayLayout.GroupByBox.Hidden = true;
            this.ugvUsersList.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvUsersList.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvUsersList.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ugvUsersList.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.ugvUsersList.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.CopyWithHeaders;
            this.ugvUsersList.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugvUsersList.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvUsersList.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvUsersList.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugvUsersList.DisplayLayout.Override.CellPadding = 0;
            this.ugvUsersList.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ugvUsersList.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.ugvUsersList.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvUsersList.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ugvUsersList.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugvUsersList.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.RootRowsFootersOnly;
            this.ugvUsersList.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ugvUsersList.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugvUsersList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugvUsersList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ugvUsersList.Location = new System.Drawing.Point(0, 0);
            this.ugvUsersList.Name = "ugvUsersList";
            this.ugvUsersList.Size = new System.Drawing.Size(1113, 188);
            this.ugvUsersList.SyncWithCurrencyManager = false;
            this.ugvUsersList.TabIndex = 3;
            this.ugvUsersList.Text = "ultraGrid4";
            this.ugvUsersList.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // udsConnectedUsers
            // 
            ultraDataColumn5.DataType = typeof(int);
            ultraDataColumn6.DataType = typeof(int);
            ultraDataColumn7.DataType = typeof(int);
            ultraDataColumn8.DataType = typeof(int);
            ultraDataColumn9.DataType = typeof(int);
            ultraDataColumn10.DataType = typeof(int);
            ultraDataColumn11.DataType = typeof(int);
            ultraDataColumn12.DataType = typeof(int);
            ultraDataColumn13.DataType = typeof(int);
            ultraDataColumn21.DataType = typeof(System.DateTime);
            ultraDataColumn21.DefaultValue = new System.DateTime(((long)(0)));
            this.udsConnectedUsers.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5,
            ultraDataColumn6,
            ultraDataColumn7,
            ultraDataColumn8,
            ultraDataColumn9,
            ultraDataColumn10,
            ultraDataColumn11,
            ultraDataColumn12,
            ultraDataColumn13,
            ultraDataColumn14,
            ultraDataColumn15,
            ultraDataColumn16,
            ultraDataColumn17,
            ultraDataColumn18,
            ultraDataColumn19,
            ultraDataColumn20,
            ultraDataColumn21});
            this.udsConnectedUsers.Band.Key = "Order Details";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.ugvBuildMajor);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(1113, 188);
            // 
            // ugvBuildMajor
            // 
            appearance8.BackColor = System.Drawing.SystemColors.Window;
            appearance8.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ugvBuildMajor.DisplayLayout.Appearance = appearance8;
            this.ugvBuildMajor.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvBuildMajor.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugvBuildMajor.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvBuildMajor.DisplayLayout.GroupByBox.Hidden = true;
            this.ugvBuildMajor.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvBuildMajor.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvBuildMajor.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ugvBuildMajor.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.ugvBuildMajor.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.CopyWithHeaders;
            this.ugvBuildMajor.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugvBuildMajor.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance9.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugvBuildMajor.DisplayLayout.Override.CellAppearance = appearance9;
            this.ugvBuildMajor.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.ugvBuildMajor.DisplayLayout.Override.CellPadding = 0;
            appearance10.TextHAlignAsString = "Left";
            this.ugvBuildMajor.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.ugvBuildMajor.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugvBuildMajor.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvBuildMajor.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ugvBuildMajor.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugvBuildMajor.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugvBuildMajor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugvBuildMajor.Location = new System.Drawing.Point(0, 0);
            this.ugvBuildMajor.Name = "ugvBuildMajor";
            this.ugvBuildMajor.Size = new System.Drawing.Size(1113, 188);
            this.ugvBuildMajor.TabIndex = 0;
            this.ugvBuildMajor.Text = "ultraGrid1";
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.ugvBuilds);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(1113, 188);
            // 
            // ugvBuilds
            // 
            this.ugvBuilds.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvBuilds.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugvBuilds.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvBuilds.DisplayLayout.GroupByBox.Hidden = true;
            this.ugvBuilds.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvBuilds.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvBuilds.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ugvBuilds.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.ugvBuilds.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.CopyWithHeaders;
            this.ugvBuilds.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ugvBuilds.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance11.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugvBuilds.DisplayLayout.Override.CellAppearance = appearance11;
            this.ugvBuilds.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.ugvBuilds.DisplayLayout.Override.CellPadding = 0;
            appearance12.TextHAlignAsString = "Left";
            this.ugvBuilds.DisplayLayout.Override.HeaderAppearance = appearance12;
            this.ugvBuilds.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ugvBuilds.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvBuilds.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ugvBuilds.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugvBuilds.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ugvBuilds.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugvBuilds.Location = new System.Drawing.Point(0, 0);
            this.ugvBuilds.Name = "ugvBuilds";
            this.ugvBuilds.Size = new System.Drawing.Size(1113, 188);
            this.ugvBuilds.TabIndex = 1;
            this.ugvBuilds.Text = "ultraGrid1";
            // 
            // tabChart
            // 
            this.tabChart.Location = new System.Drawing.Point(-10000, -10000);
            this.tabChart.Name = "tabChart";
            this.tabChart.Size = new System.Drawing.Size(1113, 188);
            // 
            // ultraTabPageControl4
            // 
            this.ultraTabPageControl4.Controls.Add(this.groupBox4);
            this.ultraTabPageControl4.Controls.Add(this.groupBox5);
            this.ultraTabPageControl4.Controls.Add(this.ultraSplitter1);
            this.ultraTabPageControl4.Controls.Add(this.groupBox3);
            this.ultraTabPageControl4.Controls.Add(this.ultraPanel1);
            this.ultraTabPageControl4.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl4.Name = "ultraTabPageControl4";
            this.ultraTabPageControl4.Size = new System.Drawing.Size(1123, 529);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.ultraTabControl2);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox4.Location = new System.Drawing.Point(0, 253);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(1123, 233);
            this.groupBox4.TabIndex = 7;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Users";
            // 
            // ultraTabControl2
            // 
            this.ultraTabControl2.Controls.Add(this.ultraTabSharedControlsPage2);
            this.ultraTabControl2.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl2.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl2.Controls.Add(this.ultraTabPageControl5);
            this.ultraTabControl2.Controls.Add(this.tabChart);
            this.ultraTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl2.Location = new System.Drawing.Point(3, 16);
            this.ultraTabControl2.Name = "ultraTabControl2";
            this.ultraTabControl2.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.ultraTabControl2.Size = new System.Drawing.Size(1117, 214);
            this.ultraTabControl2.TabIndex = 3;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "All Users";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "By Build Major";
            ultraTab3.TabPage = this.ultraTabPageControl5;
            ultraTab3.Text = "By Build Number";
            ultraTab4.TabPage = this.tabChart;
            ultraTab4.Text = "Graph";
            this.ultraTabControl2.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4});
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(1113, 188);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.btnDisconnectUser);
            this.groupBox5.Controls.Add(this.LBtxtParams);
            this.groupBox5.Controls.Add(this.btnRedirectUserTo);
            this.groupBox5.Controls.Add(this.btnDisconnectAllUsersFromServer);
            this.groupBox5.Controls.Add(this.LBbtnRedirectAll);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox5.Location = new System.Drawing.Point(0, 486);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(1123, 43);
            this.groupBox5.TabIndex = 11;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Advaced Commands";
            // 
            // btnDisconnectUser
            // 
            this.btnDisconnectUser.Location = new System.Drawing.Point(887, 14);
            this.btnDisconnectUser.Name = "btnDisconnectUser";
            this.btnDisconnectUser.Size = new System.Drawing.Size(221, 23);
            this.btnDisconnectUser.TabIndex = 9;
            this.btnDisconnectUser.Text = "Disconnect selected user";
            this.btnDisconnectUser.Click += new System.EventHandler(this.btnDisconnectUser_Click);
            // 
            // LBtxtParams
            // 
            this.LBtxtParams.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.LBtxtParams.Location = new System.Drawing.Point(250, 16);
            this.LBtxtParams.Name = "LBtxtParams";
            this.LBtxtParams.Size = new System.Drawing.Size(254, 19);
            this.LBtxtParams.TabIndex = 10;
            // 
            // btnRedirectUserTo
            // 
            this.btnRedirectUserTo.Location = new System.Drawing.Point(6, 14);
            this.btnRedirectUserTo.Name = "btnRedirectUserTo";
            this.btnRedirectUserTo.Size = new System.Drawing.Size(123, 23);
            this.btnRedirectUserTo.TabIndex = 9;
            this.btnRedirectUserTo.Text = "Redirect user";
            this.btnRedirectUserTo.Click += new System.EventHandler(this.btnRedirectUserTo_Click);
            // 
            // btnDisconnectAllUsersFromServer
            // 
            this.btnDisconnectAllUsersFromServer.Enabled = false;
            this.btnDisconnectAllUsersFromServer.Location = new System.Drawing.Point(624, 14);
            this.btnDisconnectAllUsersFromServer.Name = "btnDisconnectAllUsersFromServer";
            this.btnDisconnectAllUsersFromServer.Size = new System.Drawing.Size(247, 23);
            this.btnDisconnectAllUsersFromServer.TabIndex = 9;
            this.btnDisconnectAllUsersFromServer.Text = "Disconnect All Users from [None]";
            this.btnDisconnectAllUsersFromServer.Click += new System.EventHandler(this.btnDisconnectAllUsersFromServer_Click);
            // 
            // LBbtnRedirectAll
            // 
            this.LBbtnRedirectAll.Location = new System.Drawing.Point(135, 14);
            this.LBbtnRedirectAll.Name = "LBbtnRedirectAll";
            this.LBbtnRedirectAll.Size = new System.Drawing.Size(109, 23);
            this.LBbtnRedirectAll.TabIndex = 9;
            this.LBbtnRedirectAll.Text = "Redirect All user";
            this.LBbtnRedirectAll.Click += new System.EventHandler(this.LBbtnRedirectAll_Click);
            // 
            // ultraSplitter1
            // 
            this.ultraSplitter1.BackColor = System.Drawing.SystemColors.Control;
            this.ultraSplitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraSplitter1.Location = new System.Drawing.Point(0, 247);
            this.ultraSplitter1.Name = "ultraSplitter1";
            this.ultraSplitter1.RestoreExtent = 211;
            this.ultraSplitter1.Size = new System.Drawing.Size(1123, 6);
            this.ultraSplitter1.TabIndex = 14;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.ugvDataServer);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox3.Location = new System.Drawing.Point(0, 36);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(1123, 211);
            this.groupBox3.TabIndex = 7;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "DataServers";
            // 
            // ugvDataServer
            // 
            this.ugvDataServer.DataSource = this.udsDataServers;
            ultraGridColumn22.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn22.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            ultraGridColumn22.Header.Editor = null;
            ultraGridColumn22.Header.Fixed = true;
            ultraGridColumn22.Header.VisiblePosition = 0;
            ultraGridColumn22.ValueBasedAppearance = conditionValueAppearance1;
            ultraGridColumn22.Width = 95;
            appearance13.TextHAlignAsString = "Right";
            ultraGridColumn23.CellAppearance = appearance13;
            ultraGridColumn23.Header.Editor = null;
            ultraGridColumn23.Header.Fixed = true;
            ultraGridColumn23.Header.FixOnRight = Infragistics.Win.DefaultableBoolean.False;
            ultraGridColumn23.Header.VisiblePosition = 1;
            ultraGridColumn23.Width = 102;
            appearance14.TextHAlignAsString = "Right";
            ultraGridColumn24.CellAppearance = appearance14;
            ultraGridColumn24.Format = "";
            ultraGridColumn24.Header.Editor = null;
            ultraGridColumn24.Header.VisiblePosition = 2;
            appearance15.TextHAlignAsString = "Right";
            ultraGridColumn25.CellAppearance = appearance15;
            ultraGridColumn25.Header.Editor = null;
            ultraGridColumn25.Header.Fixed = true;
            ultraGridColumn25.Header.FixOnRight = Infragistics.Win.DefaultableBoolean.False;
            ultraGridColumn25.Header.VisiblePosition = 9;
            ultraGridColumn25.Width = 66;
            ultraGridColumn26.Header.Editor = null;
            ultraGridColumn26.Header.VisiblePosition = 10;
            ultraGridColumn26.Width = 74;
            ultraGridColumn27.Header.Editor = null;
            ultraGridColumn27.Header.VisiblePosition = 11;
            ultraGridColumn27.Width = 76;
            appearance16.TextHAlignAsString = "Right";
            ultraGridColumn28.CellAppearance = appearance16;
            ultraGridColumn28.Format = "0.000";
            ultraGridColumn28.Header.Editor = null;
            ultraGridColumn28.Header.VisiblePosition = 12;
            ultraGridColumn28.Width = 74;
            ultraGridColumn29.Header.Editor = null;
            ultraGridColumn29.Header.VisiblePosition = 13;
            ultraGridColumn29.Width = 85;
            ultraGridColumn30.Header.Editor = null;
            ultraGridColumn30.Header.VisiblePosition = 6;
            ultraGridColumn31.Header.Editor = null;
            ultraGridColumn31.Header.VisiblePosition = 7;
            ultraGridColumn32.Header.Editor = null;
            ultraGridColumn32.Header.VisiblePosition = 8;
            ultraGridColumn33.Header.Editor = null;
            ultraGridColumn33.Header.VisiblePosition = 5;
            ultraGridColumn34.Header.Editor = null;
            ultraGridColumn34.Header.VisiblePosition = 4;
            ultraGridColumn35.Header.Editor = null;
            ultraGridColumn35.Header.VisiblePosition = 3;
            ultraGridColumn36.Header.Editor = null;
            ultraGridColumn36.Header.VisiblePosition = 14;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn22,
            ultraGridColumn23,
            ultraGridColumn24,
            ultraGridColumn25,
            ultraGridColumn26,
            ultraGridColumn27,
            ultraGridColumn28,
            ultraGridColumn29,
            ultraGridColumn30,
            ultraGridColumn31,
            ultraGridColumn32,
            ultraGridColumn33,
            ultraGridColumn34,
            ultraGridColumn35,
            ultraGridColumn36});
            appearance17.TextHAlignAsString = "Right";
            summarySettings1.Appearance = appearance17;
            summarySettings1.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.BottomFixed;
            appearance18.TextHAlignAsString = "Right";
            summarySettings2.Appearance = appearance18;
            summarySettings2.DisplayFormat = "{0}";
            summarySettings2.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.BottomFixed;
            appearance19.TextHAlignAsString = "Right";
            summarySettings3.Appearance = appearance19;
            summarySettings3.DisplayFormat = "{0}";
            summarySettings3.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.BottomFixed;
            ultraGridBand2.Summaries.AddRange(new Infragistics.Win.UltraWinGrid.SummarySettings[] {
            summarySettings1,
            summarySettings2,
            summarySettings3});
            this.ugvDataServer.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.ugvDataServer.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.ugvDataServer.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugvDataServer.DisplayLayout.GroupByBox.Hidden = true;
            this.ugvDataServer.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvDataServer.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvDataServer.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ugvDataServer.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.ugvDataServer.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ugvDataServer.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvDataServer.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvDataServer.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ugvDataServer.DisplayLayout.Override.CellPadding = 0;
            this.ugvDataServer.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
            this.ugvDataServer.DisplayLayout.Override.GroupBySummaryDisplayStyle = Infragistics.Win.UltraWinGrid.GroupBySummaryDisplayStyle.SummaryCellsAlwaysBelowDescription;
            this.ugvDataServer.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.Select;
            this.ugvDataServer.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvDataServer.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ugvDataServer.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugvDataServer.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ugvDataServer.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugvDataServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugvDataServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ugvDataServer.Location = new System.Drawing.Point(3, 16);
            this.ugvDataServer.Name = "ugvDataServer";
            this.ugvDataServer.Size = new System.Drawing.Size(1117, 192);
            this.ugvDataServer.SyncWithCurrencyManager = false;
            this.ugvDataServer.TabIndex = 2;
            this.ugvDataServer.Text = "ultraGrid4";
            this.ugvDataServer.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ugvDataServer.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugvDataServer_InitializeLayout);
            this.ugvDataServer.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ugvDataServer_InitializeRow);
            this.ugvDataServer.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.ugvDataServer_AfterSelectChange);
            this.ugvDataServer.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.ugvDataServer_DoubleClickRow);
            // 
            // udsDataServers
            // 
            ultraDataColumn23.DataType = typeof(int);
            ultraDataColumn24.DataType = typeof(int);
            ultraDataColumn25.DataType = typeof(int);
            ultraDataColumn36.DataType = typeof(System.DateTime);
            ultraDataColumn36.DefaultValue = new System.DateTime(((long)(0)));
            this.udsDataServers.Band.Columns.AddRange(new object[] {
            ultraDataColumn22,
            ultraDataColumn23,
            ultraDataColumn24,
            ultraDataColumn25,
            ultraDataColumn26,
            ultraDataColumn27,
            ultraDataColumn28,
            ultraDataColumn29,
            ultraDataColumn30,
            ultraDataColumn31,
            ultraDataColumn32,
            ultraDataColumn33,
            ultraDataColumn34,
            ultraDataColumn35,
            ultraDataColumn36});
            this.udsDataServers.Band.Key = "Order Details";
            this.udsDataServers.CellDataRequested += new Infragistics.Win.UltraWinDataSource.CellDataRequestedEventHandler(this.udsDataServers_CellDataRequested);
            // 
            // ultraPanel1
            // 
            // 
            // ultraPanel1.ClientArea
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.LBbtnShowConnectedusers);
            this.ultraPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ultraPanel1.Location = new System.Drawing.Point(0, 0);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(1123, 36);
            this.ultraPanel1.TabIndex = 13;
            // 
            // LBbtnShowConnectedusers
            // 
            this.LBbtnShowConnectedusers.Location = new System.Drawing.Point(5, 7);
            this.LBbtnShowConnectedusers.Name = "LBbtnShowConnectedusers";
            this.LBbtnShowConnectedusers.Size = new System.Drawing.Size(150, 23);
            this.LBbtnShowConnectedusers.TabIndex = 9;
            this.LBbtnShowConnectedusers.Text = "Show Connected Users";
            this.LBbtnShowConnectedusers.Click += new System.EventHandler(this.LBbtnShowConnectedusers_Click);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Controls.Add(this.checkBoxEnableLocalServerCMD);
            this.ultraTabPageControl3.Controls.Add(this.txtLocalServerOutput);
            this.ultraTabPageControl3.Controls.Add(this.txtLocalServerComands);
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(1123, 529);
            // 
            // checkBoxEnableLocalServerCMD
            // 
            this.checkBoxEnableLocalServerCMD.Location = new System.Drawing.Point(7, 3);
            this.checkBoxEnableLocalServerCMD.Name = "checkBoxEnableLocalServerCMD";
            this.checkBoxEnableLocalServerCMD.Size = new System.Drawing.Size(120, 20);
            this.checkBoxEnableLocalServerCMD.TabIndex = 21;
            this.checkBoxEnableLocalServerCMD.Text = "Enable";
            // 
            // txtLocalServerOutput
            // 
            this.txtLocalServerOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocalServerOutput.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtLocalServerOutput.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLocalServerOutput.Location = new System.Drawing.Point(7, 54);
            this.txtLocalServerOutput.Name = "txtLocalServerOutput";
            this.txtLocalServerOutput.Size = new System.Drawing.Size(1119, 481);
            this.txtLocalServerOutput.TabIndex = 3;
            this.txtLocalServerOutput.Text = "";
            // 
            // txtLocalServerComands
            // 
            this.txtLocalServerComands.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLocalServerComands.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.txtLocalServerComands.Location = new System.Drawing.Point(6, 29);
            this.txtLocalServerComands.Name = "txtLocalServerComands";
            this.txtLocalServerComands.Size = new System.Drawing.Size(1120, 19);
            this.txtLocalServerComands.TabIndex = 2;
            this.txtLocalServerComands.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtLocalServerComands_KeyUp);
            // 
            // Client_Fill_Panel
            // 
            // 
            // Client_Fill_Panel.ClientArea
            // 
            this.Client_Fill_Panel.ClientArea.Controls.Add(this.ultraTabControl1);
            this.Client_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.Client_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Client_Fill_Panel.Location = new System.Drawing.Point(8, 32);
            this.Client_Fill_Panel.Name = "Client_Fill_Panel";
            this.Client_Fill_Panel.Size = new System.Drawing.Size(1127, 555);
            this.Client_Fill_Panel.TabIndex = 5;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl4);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(1127, 555);
            this.ultraTabControl1.TabIndex = 23;
            ultraTab5.TabPage = this.ultraTabPageControl4;
            ultraTab5.Text = "LB";
            ultraTab6.TabPage = this.ultraTabPageControl3;
            ultraTab6.Text = "CMD";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab5,
            ultraTab6});
            this.ultraTabControl1.VisibleChanged += new System.EventHandler(this.ultraTabControl1_VisibleChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(1123, 529);
            // 
            // LBbtnDisconnectAll
            // 
            this.LBbtnDisconnectAll.Location = new System.Drawing.Point(348, 3);
            this.LBbtnDisconnectAll.Name = "LBbtnDisconnectAll";
            this.LBbtnDisconnectAll.Size = new System.Drawing.Size(150, 23);
            this.LBbtnDisconnectAll.TabIndex = 9;
            this.LBbtnDisconnectAll.Text = "Disconnect All Users";
            this.LBbtnDisconnectAll.Click += new System.EventHandler(this.LBbtnShowConnectedusers_Click);
            // 
            // LBLbtnRedirect
            // 
            this.LBLbtnRedirect.Location = new System.Drawing.Point(701, 7);
            this.LBLbtnRedirect.Name = "LBLbtnRedirect";
            this.LBLbtnRedirect.Size = new System.Drawing.Size(150, 23);
            this.LBLbtnRedirect.TabIndex = 9;
            this.LBLbtnRedirect.Text = "Move Users To Server";
            // 
            // DataServerAdminForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1143, 595);
            this.Controls.Add(this.Client_Fill_Panel);
            this.MinimizeBox = false;
            this.Name = "DataServerAdminForm";
            this.Text = "Data Server Monitor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataServerMonitorForm_FormClosing);
            this.Load += new System.EventHandler(this.DataServerMonitorForm_Load);
            this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
            this.Controls.SetChildIndex(this.Client_Fill_Panel, 0);
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvUsersList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udsConnectedUsers)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvBuildMajor)).EndInit();
            this.ultraTabPageControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvBuilds)).EndInit();
            this.ultraTabPageControl4.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl2)).EndInit();
            this.ultraTabControl2.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LBtxtParams)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvDataServer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udsDataServers)).EndInit();
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            this.ultraTabPageControl3.ResumeLayout(false);
            this.ultraTabPageControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkBoxEnableLocalServerCMD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLocalServerComands)).EndInit();
            this.Client_Fill_Panel.ClientArea.ResumeLayout(false);
            this.Client_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Infragistics.Win.Misc.UltraPanel Client_Fill_Panel;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource udsDataServers;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource udsConnectedUsers;
        private Infragistics.Win.Misc.UltraButton LBbtnDisconnectAll;
        private Infragistics.Win.Misc.UltraButton LBLbtnRedirect;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkBoxEnableLocalServerCMD;
        private System.Windows.Forms.RichTextBox txtLocalServerOutput;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtLocalServerComands;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl4;
        private Infragistics.Win.Misc.UltraButton btnDisconnectUser;
        private System.Windows.Forms.GroupBox groupBox5;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor LBtxtParams;
        private Infragistics.Win.Misc.UltraButton btnRedirectUserTo;
        private Infragistics.Win.Misc.UltraButton LBbtnRedirectAll;
        private Infragistics.Win.Misc.UltraButton btnDisconnectAllUsersFromServer;
        private Infragistics.Win.Misc.UltraButton LBbtnShowConnectedusers;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox3;
        public Infragistics.Win.UltraWinGrid.UltraGrid ugvDataServer;
        private Infragistics.Win.Misc.UltraPanel ultraPanel1;
        private Infragistics.Win.Misc.UltraSplitter ultraSplitter1;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl ultraTabControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        public Infragistics.Win.UltraWinGrid.UltraGrid ugvUsersList;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugvBuildMajor;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl5;
        private Infragistics.Win.UltraWinGrid.UltraGrid ugvBuilds;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tabChart;
    }
}
