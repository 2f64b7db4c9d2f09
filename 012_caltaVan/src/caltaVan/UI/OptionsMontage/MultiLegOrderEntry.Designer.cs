namespace caltaVan.UI.OptionsMontage
{
    /// <summary>
    /// Component used to edit and send multi-leg option orders
    /// </summary>
    public partial class MultiLegOrderEntry : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Initializes the UI elements for this control
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("ComplexOptionOrderDetails", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("LegIndex", 0);
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance74 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance83 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance94 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance95 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance96 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance97 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance98 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance99 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance100 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance101 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance102 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance103 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance104 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance105 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance106 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance107 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance108 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.SpinEditorButton ultraTool2 = new Infragistics.Win.UltraWinEditors.SpinEditorButton("SpinButton");
            Infragistics.Win.Appearance appearance109 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance110 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance111 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.SpinEditorButton ultraTool3 = new Infragistics.Win.UltraWinEditors.SpinEditorButton("SpinButton");
            Infragistics.Win.Appearance appearance112 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance113 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance114 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance115 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance116 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance117 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance118 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance119 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance120 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance121 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance122 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance123 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance124 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance125 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance126 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance127 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance128 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance129 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance130 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance131 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance132 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance133 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance134 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance135 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance136 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance137 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance138 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance139 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance140 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance141 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance142 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance143 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance144 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance145 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance146 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance147 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance148 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance149 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance150 = new Infragistics.Win.Appearance();
            this.ugbOrderTicket = new Infragistics.Win.Misc.UltraGroupBox();
            this.ugvOptionLegs = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.panelStrategy = new Infragistics.Win.Misc.UltraPanel();
            this.StrikeWidth = new Infragistics.Win.UltraWinEditors.UltraTrackBar();
            this.ulblStrikeWidth = new Infragistics.Win.Misc.UltraLabel();
            this.ulblDetectedStrategy = new Infragistics.Win.Misc.UltraLabel();
            this.buySellUserControl = new BuySellUserControl();
            this.ucbStrategy = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.lblStrategy = new Infragistics.Win.Misc.UltraLabel();
            this.panelOrderDetails = new Infragistics.Win.Misc.UltraPanel();
            this.panelOrderTicket = new Infragistics.Win.Misc.UltraPanel();
            this._priceTrackLink = new System.Windows.Forms.LinkLabel();
            this._limitOrMarketLabel = new Infragistics.Win.Misc.UltraLabel();
            this._stopPriceHeader = new Infragistics.Win.Misc.UltraLabel();
            this._stopPriceEditor = new caltaVan.UserControls.TZPriceControl();
            this.ulblValidationMessage = new Infragistics.Win.Misc.UltraLabel();
            this._summaryPanel = new System.Windows.Forms.Panel();
            this.creditDebitUserControl = new CreditDebitUserControl();
            this.ubtnSendOrder = new Infragistics.Win.Misc.UltraButton();
            this._priceEditor = new caltaVan.UserControls.TZPriceControl();
            this.ugbOptionsBuyingPower = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.lblOvernightMaintenance = new Infragistics.Win.Misc.UltraLabel();
            this.lblInitial = new Infragistics.Win.Misc.UltraLabel();
            this.lblRoute = new Infragistics.Win.Misc.UltraLabel();
            this.ucbRoute = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.lblOrderType = new Infragistics.Win.Misc.UltraLabel();
            this.lblTimeInForce = new Infragistics.Win.Misc.UltraLabel();
            this.ucbOrderType = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.ucbTimeInForce = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.TimerUpdates = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ugbOrderTicket)).BeginInit();
            this.ugbOrderTicket.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugvOptionLegs)).BeginInit();
            this.panelStrategy.ClientArea.SuspendLayout();
            this.panelStrategy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StrikeWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucbStrategy)).BeginInit();
            this.panelOrderDetails.ClientArea.SuspendLayout();
            this.panelOrderDetails.SuspendLayout();
            this.panelOrderTicket.ClientArea.SuspendLayout();
            this.panelOrderTicket.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._stopPriceEditor)).BeginInit();
            this._summaryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._priceEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbOptionsBuyingPower)).BeginInit();
            this.ugbOptionsBuyingPower.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ucbRoute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucbOrderType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucbTimeInForce)).BeginInit();
            this.SuspendLayout();
            // 
            // ugbOrderTicket
            // 
            this.ugbOrderTicket.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Header;
            this.ugbOrderTicket.Controls.Add(this.ugvOptionLegs);
            this.ugbOrderTicket.Controls.Add(this.panelStrategy);
            this.ugbOrderTicket.Controls.Add(this.panelOrderDetails);
            this.ugbOrderTicket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugbOrderTicket.Location = new System.Drawing.Point(0, 0);
            this.ugbOrderTicket.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ugbOrderTicket.Name = "ugbOrderTicket";
            this.ugbOrderTicket.Size = new System.Drawing.Size(1036, 294);
            this.ugbOrderTicket.TabIndex = 0;
            this.ugbOrderTicket.Text = "Order: (Unknown or Unsupported Combination)";
            // 
            // ugvOptionLegs
            // 
            this.ugvOptionLegs.AllowDrop = true;
            ultraGridBand1.AddButtonCaption = "Leg1";
            ultraGridColumn1.DataType = typeof(int);
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1});
            this.ugvOptionLegs.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ugvOptionLegs.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ugvOptionLegs.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvOptionLegs.DisplayLayout.MaxColScrollRegions = 1;
            this.ugvOptionLegs.DisplayLayout.MaxRowScrollRegions = 1;
            this.ugvOptionLegs.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ugvOptionLegs.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.ugvOptionLegs.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ugvOptionLegs.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.ugvOptionLegs.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ugvOptionLegs.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance65.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ugvOptionLegs.DisplayLayout.Override.CellAppearance = appearance65;
            this.ugvOptionLegs.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.CellSelect;
            this.ugvOptionLegs.DisplayLayout.Override.CellPadding = 0;
            this.ugvOptionLegs.DisplayLayout.Override.GroupBySummaryDisplayStyle = Infragistics.Win.UltraWinGrid.GroupBySummaryDisplayStyle.SummaryCellsAlwaysBelowDescription;
            appearance74.TextHAlignAsString = "Left";
            this.ugvOptionLegs.DisplayLayout.Override.HeaderAppearance = appearance74;
            this.ugvOptionLegs.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.ugvOptionLegs.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ugvOptionLegs.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugvOptionLegs.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ugvOptionLegs.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.BottomFixed;
            this.ugvOptionLegs.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.None;
            this.ugvOptionLegs.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.ugvOptionLegs.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ugvOptionLegs.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ugvOptionLegs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ugvOptionLegs.Location = new System.Drawing.Point(1, 71);
            this.ugvOptionLegs.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.ugvOptionLegs.Name = "ugvOptionLegs";
            this.ugvOptionLegs.Size = new System.Drawing.Size(1034, 133);
            this.ugvOptionLegs.SyncWithCurrencyManager = false;
            this.ugvOptionLegs.TabIndex = 0;
            this.ugvOptionLegs.UseAppStyling = false;
            this.ugvOptionLegs.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ugvOptionLegs.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugvOptionLegs_InitializeLayout);
            this.ugvOptionLegs.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ugvOptionLegs_InitializeRow);
            this.ugvOptionLegs.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.OnOptionLegsCellChange);
            this.ugvOptionLegs.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.ugvOptionLegs_BeforeCellActivate);
            this.ugvOptionLegs.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.ugvOptionLegs_BeforeCellUpdate);
            this.ugvOptionLegs.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.OnOptionLegsCellDataError);
            this.ugvOptionLegs.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.ugvOptionLegs_ClickCell_1);
            this.ugvOptionLegs.Click += new System.EventHandler(this.OnOptionsLegClicked);
            this.ugvOptionLegs.DragDrop += new System.Windows.Forms.DragEventHandler(this.ugvOptionLegs_DragDrop);
            this.ugvOptionLegs.DragEnter += new System.Windows.Forms.DragEventHandler(this.ugvOptionLegs_DragEnter);
            this.ugvOptionLegs.DragOver += new System.Windows.Forms.DragEventHandler(this.ugvOptionLegs_DragOver);
            // 
            // panelStrategy
            // 
            // 
            // panelStrategy.ClientArea
            // 
            this.panelStrategy.ClientArea.Controls.Add(this.StrikeWidth);
            this.panelStrategy.ClientArea.Controls.Add(this.ulblStrikeWidth);
            this.panelStrategy.ClientArea.Controls.Add(this.ulblDetectedStrategy);
            this.panelStrategy.ClientArea.Controls.Add(this.buySellUserControl);
            this.panelStrategy.ClientArea.Controls.Add(this.ucbStrategy);
            this.panelStrategy.ClientArea.Controls.Add(this.lblStrategy);
            this.panelStrategy.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelStrategy.Location = new System.Drawing.Point(1, 20);
            this.panelStrategy.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelStrategy.Name = "panelStrategy";
            this.panelStrategy.Size = new System.Drawing.Size(1034, 51);
            this.panelStrategy.TabIndex = 312;
            // 
            // StrikeWidth
            // 
            this.StrikeWidth.LargeChange = 25;
            this.StrikeWidth.Location = new System.Drawing.Point(504, 6);
            this.StrikeWidth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.StrikeWidth.MaxValue = 3;
            this.StrikeWidth.MidpointSettings.Value = 2;
            this.StrikeWidth.MinValue = 1;
            this.StrikeWidth.Name = "StrikeWidth";
            this.StrikeWidth.Padding = new System.Drawing.Size(0, 0);
            this.StrikeWidth.Size = new System.Drawing.Size(259, 19);
            this.StrikeWidth.TabIndex = 36;
            this.StrikeWidth.TickmarkSettingsMajor.Frequency = 5;
            this.StrikeWidth.TickmarkSettingsMajor.TrackOffset = 1;
            this.StrikeWidth.TickmarkSettingsMajor.Visible = Infragistics.Win.DefaultableBoolean.True;
            this.StrikeWidth.TickmarkSettingsMinor.Frequency = 1;
            this.StrikeWidth.TickmarkSettingsMinor.TrackOffset = 5;
            this.StrikeWidth.TickmarkSettingsMinor.Visible = Infragistics.Win.DefaultableBoolean.True;
            this.StrikeWidth.TrackThickness = 1;
            this.StrikeWidth.Value = 1;
            this.StrikeWidth.ValueObject = ((object)(1));
            this.StrikeWidth.Visible = false;
            this.StrikeWidth.ValueChanged += new System.EventHandler(this.StrikeWidth_ValueChanged);
            this.StrikeWidth.Enter += new System.EventHandler(this.StrikeWidth_Enter);
            this.StrikeWidth.Leave += new System.EventHandler(this.StrikeWidth_Leave);
            this.StrikeWidth.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StrikeWidth_MouseDown);
            // 
            // ulblStrikeWidth
            // 
            this.ulblStrikeWidth.Location = new System.Drawing.Point(393, 8);
            this.ulblStrikeWidth.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ulblStrikeWidth.Name = "ulblStrikeWidth";
            this.ulblStrikeWidth.Size = new System.Drawing.Size(104, 21);
            this.ulblStrikeWidth.TabIndex = 35;
            this.ulblStrikeWidth.Text = "Strike Width";
            this.ulblStrikeWidth.Visible = false;
            // 
            // ulblDetectedStrategy
            // 
            appearance94.TextHAlignAsString = "Right";
            this.ulblDetectedStrategy.Appearance = appearance94;
            this.ulblDetectedStrategy.Location = new System.Drawing.Point(1115, 8);
            this.ulblDetectedStrategy.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ulblDetectedStrategy.Name = "ulblDetectedStrategy";
            this.ulblDetectedStrategy.Size = new System.Drawing.Size(180, 23);
            this.ulblDetectedStrategy.TabIndex = 32;
            // 
            // buySellUserControl
            // 
            this.buySellUserControl.BuySell = RalvoLio.FixAPI.Enums.FixSide.Buy;
            this.buySellUserControl.Location = new System.Drawing.Point(9, 3);
            this.buySellUserControl.Margin = new System.Windows.Forms.Padding(5);
            this.buySellUserControl.Name = "buySellUserControl";
            this.buySellUserControl.Size = new System.Drawing.Size(119, 39);
            this.buySellUserControl.TabIndex = 22;
            // 
            // ucbStrategy
            // 
            this.ucbStrategy.AllowNull = Infragistics.Win.DefaultableBoolean.True;
            this.ucbStrategy.AutoSize = false;
            appearance95.BackColor = System.Drawing.SystemColors.Window;
            appearance95.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ucbStrategy.DisplayLayout.Appearance = appearance95;
            this.ucbStrategy.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance96.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance96.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance96.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance96.BorderColor = System.Drawing.SystemColors.Window;
            this.ucbStrategy.DisplayLayout.GroupByBox.Appearance = appearance96;
            appearance97.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ucbStrategy.DisplayLayout.GroupByBox.BandLabelAppearance = appearance97;
            this.ucbStrategy.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance98.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance98.BackColor2 = System.Drawing.SystemColors.Control;
            appearance98.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance98.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ucbStrategy.DisplayLayout.GroupByBox.PromptAppearance = appearance98;
            this.ucbStrategy.DisplayLayout.MaxColScrollRegions = 1;
            this.ucbStrategy.DisplayLayout.MaxRowScrollRegions = 1;
            appearance99.BackColor = System.Drawing.SystemColors.Window;
            appearance99.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ucbStrategy.DisplayLayout.Override.ActiveCellAppearance = appearance99;
            appearance100.BackColor = System.Drawing.SystemColors.Highlight;
            appearance100.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ucbStrategy.DisplayLayout.Override.ActiveRowAppearance = appearance100;
            this.ucbStrategy.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ucbStrategy.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance101.BackColor = System.Drawing.SystemColors.Window;
            this.ucbStrategy.DisplayLayout.Override.CardAreaAppearance = appearance101;
            appearance102.BorderColor = System.Drawing.Color.Silver;
            appearance102.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ucbStrategy.DisplayLayout.Override.CellAppearance = appearance102;
            this.ucbStrategy.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ucbStrategy.DisplayLayout.Override.CellPadding = 0;
            appearance103.BackColor = System.Drawing.SystemColors.Control;
            appearance103.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance103.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance103.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance103.BorderColor = System.Drawing.SystemColors.Window;
            this.ucbStrategy.DisplayLayout.Override.GroupByRowAppearance = appearance103;
            appearance104.TextHAlignAsString = "Left";
            this.ucbStrategy.DisplayLayout.Override.HeaderAppearance = appearance104;
            this.ucbStrategy.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ucbStrategy.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance105.BackColor = System.Drawing.SystemColors.Window;
            appearance105.BorderColor = System.Drawing.Color.Silver;
            this.ucbStrategy.DisplayLayout.Override.RowAppearance = appearance105;
            this.ucbStrategy.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance106.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ucbStrategy.DisplayLayout.Override.TemplateAddRowAppearance = appearance106;
            this.ucbStrategy.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ucbStrategy.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ucbStrategy.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ucbStrategy.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.ucbStrategy.Location = new System.Drawing.Point(209, 5);
            this.ucbStrategy.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucbStrategy.Name = "ucbStrategy";
            this.ucbStrategy.NullText = "Select a strategy";
            this.ucbStrategy.Padding = new System.Drawing.Size(0, 0);
            this.ucbStrategy.Size = new System.Drawing.Size(164, 24);
            this.ucbStrategy.TabIndex = 20;
            this.ucbStrategy.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.OnInitializeUltraComboBox);
            // 
            // lblStrategy
            // 
            this.lblStrategy.Location = new System.Drawing.Point(136, 9);
            this.lblStrategy.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lblStrategy.Name = "lblStrategy";
            this.lblStrategy.Size = new System.Drawing.Size(64, 18);
            this.lblStrategy.TabIndex = 21;
            this.lblStrategy.Text = "Strategy";
            // 
            // panelOrderDetails
            // 
            appearance107.BackColor = System.Drawing.Color.Lime;
            this.panelOrderDetails.Appearance = appearance107;
            // 
            // panelOrderDetails.ClientArea
            // 
            this.panelOrderDetails.ClientArea.Controls.Add(this.panelOrderTicket);
            this.panelOrderDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelOrderDetails.Location = new System.Drawing.Point(1, 204);
            this.panelOrderDetails.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelOrderDetails.Name = "panelOrderDetails";
            this.panelOrderDetails.Size = new System.Drawing.Size(1034, 89);
            this.panelOrderDetails.TabIndex = 1;
            // 
            // panelOrderTicket
            // 
            appearance108.BackColor = System.Drawing.Color.Red;
            this.panelOrderTicket.Appearance = appearance108;
            // 
            // panelOrderTicket.ClientArea
            // 
            this.panelOrderTicket.ClientArea.Controls.Add(this._priceTrackLink);
            this.panelOrderTicket.ClientArea.Controls.Add(this._limitOrMarketLabel);
            this.panelOrderTicket.ClientArea.Controls.Add(this._stopPriceHeader);
            this.panelOrderTicket.ClientArea.Controls.Add(this._stopPriceEditor);
            this.panelOrderTicket.ClientArea.Controls.Add(this.ulblValidationMessage);
            this.panelOrderTicket.ClientArea.Controls.Add(this._summaryPanel);
            this.panelOrderTicket.ClientArea.Controls.Add(this._priceEditor);
            this.panelOrderTicket.ClientArea.Controls.Add(this.ugbOptionsBuyingPower);
            this.panelOrderTicket.ClientArea.Controls.Add(this.lblRoute);
            this.panelOrderTicket.ClientArea.Controls.Add(this.ucbRoute);
            this.panelOrderTicket.ClientArea.Controls.Add(this.lblOrderType);
            this.panelOrderTicket.ClientArea.Controls.Add(this.lblTimeInForce);
            this.panelOrderTicket.ClientArea.Controls.Add(this.ucbOrderType);
            this.panelOrderTicket.ClientArea.Controls.Add(this.ucbTimeInForce);
            this.panelOrderTicket.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelOrderTicket.Location = new System.Drawing.Point(0, 0);
            this.panelOrderTicket.Margin = new System.Windows.Forms.Padding(12);
            this.panelOrderTicket.Name = "panelOrderTicket";
            this.panelOrderTicket.Size = new System.Drawing.Size(1034, 89);
            this.panelOrderTicket.TabIndex = 21;
            // 
            // _priceTrackLink
            // 
            this._priceTrackLink.AutoSize = true;
            this._priceTrackLink.Font = new System.Drawing.Font("Segoe UI", 7F);
            this._priceTrackLink.LinkColor = System.Drawing.Color.LimeGreen;
            this._priceTrackLink.Location = new System.Drawing.Point(364, -1);
            this._priceTrackLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._priceTrackLink.Name = "_priceTrackLink";
            this._priceTrackLink.Size = new System.Drawing.Size(41, 12);
            this._priceTrackLink.TabIndex = 12;
            this._priceTrackLink.TabStop = true;
            this._priceTrackLink.Text = "Auto-{0}";
            this._priceTrackLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._priceTrackLink.VisitedLinkColor = System.Drawing.Color.OrangeRed;
            this._priceTrackLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkPriceTrackerClicked);
            // 
            // _limitOrMarketLabel
            // 
            this._limitOrMarketLabel.Location = new System.Drawing.Point(333, 0);
            this._limitOrMarketLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this._limitOrMarketLabel.Name = "_limitOrMarketLabel";
            this._limitOrMarketLabel.Size = new System.Drawing.Size(47, 18);
            this._limitOrMarketLabel.TabIndex = 10;
            this._limitOrMarketLabel.Text = "Price";
            // 
            // _stopPriceHeader
            // 
            this._stopPriceHeader.Location = new System.Drawing.Point(442, 0);
            this._stopPriceHeader.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this._stopPriceHeader.Name = "_stopPriceHeader";
            this._stopPriceHeader.Size = new System.Drawing.Size(99, 18);
            this._stopPriceHeader.TabIndex = 14;
            this._stopPriceHeader.Text = "Stop Price";
            // 
            // _stopPriceEditor
            // 
            appearance109.TextHAlignAsString = "Right";
            appearance109.TextTrimming = Infragistics.Win.TextTrimming.Character;
            appearance109.TextVAlignAsString = "Middle";
            this._stopPriceEditor.Appearance = appearance109;
            this._stopPriceEditor.AutoSize = false;
            appearance110.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            appearance110.ForeColor = System.Drawing.Color.WhiteSmoke;
            ultraTool2.Appearance = appearance110;
            ultraTool2.Interval = 100;
            ultraTool2.Key = "SpinButton";
            this._stopPriceEditor.ButtonsRight.Add(ultraTool2);
            this._stopPriceEditor.DefaultIncrement = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._stopPriceEditor.DollarIncrement = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this._stopPriceEditor.DollarValue = new decimal(new int[] {
            0,
            0,
            0,
            65536});
            this._stopPriceEditor.FullSelectionOnGotFocus = true;
            this._stopPriceEditor.Location = new System.Drawing.Point(444, 21);
            this._stopPriceEditor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this._stopPriceEditor.MaskInput = "-nnnn.nn";
            this._stopPriceEditor.MaxValue = ((object)(9.9999999999E+06));
            this._stopPriceEditor.MinValue = ((object)(0D));
            this._stopPriceEditor.Name = "_stopPriceEditor";
            this._stopPriceEditor.NullText = "0.0000";
            this._stopPriceEditor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Decimal;
            this._stopPriceEditor.PercentValue = ((object)(0D));
            this._stopPriceEditor.PromptChar = ' ';
            this._stopPriceEditor.RememberSymbolValue = false;
            this._stopPriceEditor.RoundToNearestWholeNumberOnSpinner = true;
            this._stopPriceEditor.SelectFractionalPartWhitespace = true;
            this._stopPriceEditor.ShowSpinButton = true;
            this._stopPriceEditor.ShowSymbolButton = false;
            this._stopPriceEditor.Size = new System.Drawing.Size(105, 28);
            this._stopPriceEditor.SnapUpFromOne = false;
            this._stopPriceEditor.SpinIncrement = ((object)(new decimal(new int[] {
            1,
            0,
            0,
            131072})));
            this._stopPriceEditor.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Disallow;
            this._stopPriceEditor.Symbol = caltaVan.UserControls.TZUltraNumericEditor.SymbolEnum.Dollar;
            this._stopPriceEditor.TabIndex = 13;
            this._stopPriceEditor.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
            this._stopPriceEditor.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ulblValidationMessage
            // 
            appearance116.ForeColor = System.Drawing.Color.Red;
            appearance116.TextHAlignAsString = "Left";
            appearance116.TextVAlignAsString = "Top";
            this.ulblValidationMessage.Appearance = appearance116;
            this.ulblValidationMessage.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ulblValidationMessage.Location = new System.Drawing.Point(0, 66);
            this.ulblValidationMessage.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ulblValidationMessage.Name = "ulblValidationMessage";
            this.ulblValidationMessage.Size = new System.Drawing.Size(637, 23);
            this.ulblValidationMessage.TabIndex = 6;
            // 
            // _summaryPanel
            // 
            this._summaryPanel.BackColor = System.Drawing.Color.Tomato;
            this._summaryPanel.Controls.Add(this.creditDebitUserControl);
            this._summaryPanel.Controls.Add(this.ubtnSendOrder);
            this._summaryPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this._summaryPanel.Location = new System.Drawing.Point(637, 0);
            this._summaryPanel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this._summaryPanel.Name = "_summaryPanel";
            this._summaryPanel.Size = new System.Drawing.Size(397, 89);
            this._summaryPanel.TabIndex = 15;
            // 
            // creditDebitUserControl
            // 
            this.creditDebitUserControl.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.creditDebitUserControl.BackColor = System.Drawing.Color.Transparent;
            this.creditDebitUserControl.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.creditDebitUserControl.Location = new System.Drawing.Point(3, 18);
            this.creditDebitUserControl.Margin = new System.Windows.Forms.Padding(5);
            this.creditDebitUserControl.Name = "creditDebitUserControl";
            this.creditDebitUserControl.ReadyToTrade = false;
            this.creditDebitUserControl.Size = new System.Drawing.Size(259, 32);
            this.creditDebitUserControl.TabIndex = 0;
            this.creditDebitUserControl.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // ubtnSendOrder
            // 
            this.ubtnSendOrder.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ubtnSendOrder.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.ubtnSendOrder.Location = new System.Drawing.Point(273, 18);
            this.ubtnSendOrder.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ubtnSendOrder.Name = "ubtnSendOrder";
            this.ubtnSendOrder.Size = new System.Drawing.Size(115, 31);
            this.ubtnSendOrder.TabIndex = 1;
            this.ubtnSendOrder.Text = "Send Order";
            this.ubtnSendOrder.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ubtnSendOrder.Click += new System.EventHandler(this.OnSendOrderClicked);
            // 
            // _priceEditor
            // 
            appearance122.TextHAlignAsString = "Right";
            appearance122.TextTrimming = Infragistics.Win.TextTrimming.Character;
            appearance122.TextVAlignAsString = "Middle";
            this._priceEditor.Appearance = appearance122;
            this._priceEditor.AutoSize = false;
            appearance123.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            appearance123.ForeColor = System.Drawing.Color.WhiteSmoke;
            ultraTool3.Appearance = appearance123;
            ultraTool3.Interval = 100;
            ultraTool3.Key = "SpinButton";
            this._priceEditor.ButtonsRight.Add(ultraTool3);
            this._priceEditor.DefaultIncrement = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._priceEditor.DollarIncrement = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this._priceEditor.DollarValue = new decimal(new int[] {
            0,
            0,
            0,
            65536});
            this._priceEditor.FullSelectionOnGotFocus = true;
            this._priceEditor.Location = new System.Drawing.Point(334, 21);
            this._priceEditor.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this._priceEditor.MaskInput = "-nnnn.nn";
            this._priceEditor.MaxValue = ((object)(9.9999999999E+06));
            this._priceEditor.MinValue = ((object)(0D));
            this._priceEditor.Name = "_priceEditor";
            this._priceEditor.NullText = "0.0000";
            this._priceEditor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Decimal;
            this._priceEditor.PercentValue = ((object)(0D));
            this._priceEditor.PromptChar = ' ';
            this._priceEditor.RememberSymbolValue = false;
            this._priceEditor.RoundToNearestWholeNumberOnSpinner = true;
            this._priceEditor.SelectFractionalPartWhitespace = true;
            this._priceEditor.ShowSpinButton = true;
            this._priceEditor.ShowSymbolButton = false;
            this._priceEditor.Size = new System.Drawing.Size(105, 28);
            this._priceEditor.SnapUpFromOne = false;
            this._priceEditor.SpinIncrement = ((object)(0.01D));
            this._priceEditor.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Disallow;
            this._priceEditor.Symbol = caltaVan.UserControls.TZUltraNumericEditor.SymbolEnum.Dollar;
            this._priceEditor.TabIndex = 11;
            this._priceEditor.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
            this._priceEditor.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ugbOptionsBuyingPower
            // 
            this.ugbOptionsBuyingPower.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ugbOptionsBuyingPower.Controls.Add(this.ultraLabel4);
            this.ugbOptionsBuyingPower.Controls.Add(this.ultraLabel1);
            this.ugbOptionsBuyingPower.Controls.Add(this.lblOvernightMaintenance);
            this.ugbOptionsBuyingPower.Controls.Add(this.lblInitial);
            this.ugbOptionsBuyingPower.Location = new System.Drawing.Point(1015, 3);
            this.ugbOptionsBuyingPower.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ugbOptionsBuyingPower.Name = "ugbOptionsBuyingPower";
            this.ugbOptionsBuyingPower.Size = new System.Drawing.Size(203, 74);
            this.ugbOptionsBuyingPower.TabIndex = 7;
            this.ugbOptionsBuyingPower.Text = "Maintenance Required";
            this.ugbOptionsBuyingPower.Visible = false;
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Location = new System.Drawing.Point(10, 47);
            this.ultraLabel4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(91, 20);
            this.ultraLabel4.TabIndex = 4;
            this.ultraLabel4.Text = "Maintenance";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(10, 22);
            this.ultraLabel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(70, 18);
            this.ultraLabel1.TabIndex = 3;
            this.ultraLabel1.Text = "Initial";
            // 
            // lblOvernightMaintenance
            // 
            appearance124.TextHAlignAsString = "Right";
            this.lblOvernightMaintenance.Appearance = appearance124;
            this.lblOvernightMaintenance.Location = new System.Drawing.Point(98, 47);
            this.lblOvernightMaintenance.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lblOvernightMaintenance.Name = "lblOvernightMaintenance";
            this.lblOvernightMaintenance.Size = new System.Drawing.Size(93, 18);
            this.lblOvernightMaintenance.TabIndex = 6;
            this.lblOvernightMaintenance.Text = "$0.00";
            // 
            // lblInitial
            // 
            appearance125.TextHAlignAsString = "Right";
            this.lblInitial.Appearance = appearance125;
            this.lblInitial.Location = new System.Drawing.Point(98, 22);
            this.lblInitial.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lblInitial.Name = "lblInitial";
            this.lblInitial.Size = new System.Drawing.Size(93, 18);
            this.lblInitial.TabIndex = 5;
            this.lblInitial.Text = "$0.00";
            // 
            // lblRoute
            // 
            this.lblRoute.Location = new System.Drawing.Point(125, 0);
            this.lblRoute.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lblRoute.Name = "lblRoute";
            this.lblRoute.Size = new System.Drawing.Size(100, 18);
            this.lblRoute.TabIndex = 2;
            this.lblRoute.Text = "Route";
            // 
            // ucbRoute
            // 
            appearance126.BackColor = System.Drawing.SystemColors.Window;
            appearance126.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ucbRoute.DisplayLayout.Appearance = appearance126;
            this.ucbRoute.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ucbRoute.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance127.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance127.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance127.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance127.BorderColor = System.Drawing.SystemColors.Window;
            this.ucbRoute.DisplayLayout.GroupByBox.Appearance = appearance127;
            appearance128.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ucbRoute.DisplayLayout.GroupByBox.BandLabelAppearance = appearance128;
            this.ucbRoute.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance129.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance129.BackColor2 = System.Drawing.SystemColors.Control;
            appearance129.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance129.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ucbRoute.DisplayLayout.GroupByBox.PromptAppearance = appearance129;
            this.ucbRoute.DisplayLayout.MaxColScrollRegions = 1;
            this.ucbRoute.DisplayLayout.MaxRowScrollRegions = 1;
            appearance130.BackColor = System.Drawing.SystemColors.Window;
            appearance130.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ucbRoute.DisplayLayout.Override.ActiveCellAppearance = appearance130;
            appearance131.BackColor = System.Drawing.SystemColors.Highlight;
            appearance131.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ucbRoute.DisplayLayout.Override.ActiveRowAppearance = appearance131;
            this.ucbRoute.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ucbRoute.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance132.BackColor = System.Drawing.SystemColors.Window;
            this.ucbRoute.DisplayLayout.Override.CardAreaAppearance = appearance132;
            appearance133.BorderColor = System.Drawing.Color.Silver;
            appearance133.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ucbRoute.DisplayLayout.Override.CellAppearance = appearance133;
            this.ucbRoute.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ucbRoute.DisplayLayout.Override.CellPadding = 0;
            appearance134.BackColor = System.Drawing.SystemColors.Control;
            appearance134.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance134.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance134.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance134.BorderColor = System.Drawing.SystemColors.Window;
            this.ucbRoute.DisplayLayout.Override.GroupByRowAppearance = appearance134;
            appearance135.TextHAlignAsString = "Left";
            this.ucbRoute.DisplayLayout.Override.HeaderAppearance = appearance135;
            this.ucbRoute.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ucbRoute.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance136.BackColor = System.Drawing.SystemColors.Window;
            appearance136.BorderColor = System.Drawing.Color.Silver;
            this.ucbRoute.DisplayLayout.Override.RowAppearance = appearance136;
            this.ucbRoute.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance137.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ucbRoute.DisplayLayout.Override.TemplateAddRowAppearance = appearance137;
            this.ucbRoute.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ucbRoute.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ucbRoute.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ucbRoute.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.ucbRoute.Location = new System.Drawing.Point(125, 21);
            this.ucbRoute.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucbRoute.Name = "ucbRoute";
            this.ucbRoute.Padding = new System.Drawing.Size(0, 0);
            this.ucbRoute.Size = new System.Drawing.Size(100, 24);
            this.ucbRoute.TabIndex = 3;
            this.ucbRoute.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ucbRoute.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.OnInitializeUltraComboBox);
            // 
            // lblOrderType
            // 
            this.lblOrderType.Location = new System.Drawing.Point(4, 0);
            this.lblOrderType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lblOrderType.Name = "lblOrderType";
            this.lblOrderType.Size = new System.Drawing.Size(117, 18);
            this.lblOrderType.TabIndex = 0;
            this.lblOrderType.Text = "Order Type";
            // 
            // lblTimeInForce
            // 
            this.lblTimeInForce.Location = new System.Drawing.Point(228, 0);
            this.lblTimeInForce.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lblTimeInForce.Name = "lblTimeInForce";
            this.lblTimeInForce.Size = new System.Drawing.Size(101, 18);
            this.lblTimeInForce.TabIndex = 4;
            this.lblTimeInForce.Text = "Time In Force";
            // 
            // ucbOrderType
            // 
            appearance138.BackColor = System.Drawing.SystemColors.Window;
            appearance138.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ucbOrderType.DisplayLayout.Appearance = appearance138;
            this.ucbOrderType.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ucbOrderType.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance139.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance139.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance139.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance139.BorderColor = System.Drawing.SystemColors.Window;
            this.ucbOrderType.DisplayLayout.GroupByBox.Appearance = appearance139;
            appearance140.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ucbOrderType.DisplayLayout.GroupByBox.BandLabelAppearance = appearance140;
            this.ucbOrderType.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance141.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance141.BackColor2 = System.Drawing.SystemColors.Control;
            appearance141.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance141.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ucbOrderType.DisplayLayout.GroupByBox.PromptAppearance = appearance141;
            this.ucbOrderType.DisplayLayout.MaxColScrollRegions = 1;
            this.ucbOrderType.DisplayLayout.MaxRowScrollRegions = 1;
            appearance83.BackColor = System.Drawing.SystemColors.Window;
            appearance83.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ucbOrderType.DisplayLayout.Override.ActiveCellAppearance = appearance83;
            appearance111.BackColor = System.Drawing.SystemColors.Highlight;
            appearance111.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ucbOrderType.DisplayLayout.Override.ActiveRowAppearance = appearance111;
            this.ucbOrderType.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ucbOrderType.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance112.BackColor = System.Drawing.SystemColors.Window;
            this.ucbOrderType.DisplayLayout.Override.CardAreaAppearance = appearance112;
            appearance113.BorderColor = System.Drawing.Color.Silver;
            appearance113.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ucbOrderType.DisplayLayout.Override.CellAppearance = appearance113;
            this.ucbOrderType.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ucbOrderType.DisplayLayout.Override.CellPadding = 0;
            appearance114.BackColor = System.Drawing.SystemColors.Control;
            appearance114.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance114.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance114.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance114.BorderColor = System.Drawing.SystemColors.Window;
            this.ucbOrderType.DisplayLayout.Override.GroupByRowAppearance = appearance114;
            appearance115.TextHAlignAsString = "Left";
            this.ucbOrderType.DisplayLayout.Override.HeaderAppearance = appearance115;
            this.ucbOrderType.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ucbOrderType.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance117.BackColor = System.Drawing.SystemColors.Window;
            appearance117.BorderColor = System.Drawing.Color.Silver;
            this.ucbOrderType.DisplayLayout.Override.RowAppearance = appearance117;
            this.ucbOrderType.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance118.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ucbOrderType.DisplayLayout.Override.TemplateAddRowAppearance = appearance118;
            this.ucbOrderType.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ucbOrderType.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ucbOrderType.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ucbOrderType.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.ucbOrderType.Location = new System.Drawing.Point(4, 21);
            this.ucbOrderType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucbOrderType.Name = "ucbOrderType";
            this.ucbOrderType.Padding = new System.Drawing.Size(0, 0);
            this.ucbOrderType.Size = new System.Drawing.Size(117, 24);
            this.ucbOrderType.TabIndex = 1;
            this.ucbOrderType.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ucbOrderType.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.OnInitializeUltraComboBox);
            // 
            // ucbTimeInForce
            // 
            this.ucbTimeInForce.AllowNull = Infragistics.Win.DefaultableBoolean.False;
            appearance119.BackColor = System.Drawing.SystemColors.Window;
            appearance119.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.ucbTimeInForce.DisplayLayout.Appearance = appearance119;
            this.ucbTimeInForce.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ucbTimeInForce.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance120.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance120.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance120.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance120.BorderColor = System.Drawing.SystemColors.Window;
            this.ucbTimeInForce.DisplayLayout.GroupByBox.Appearance = appearance120;
            appearance121.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ucbTimeInForce.DisplayLayout.GroupByBox.BandLabelAppearance = appearance121;
            this.ucbTimeInForce.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance142.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance142.BackColor2 = System.Drawing.SystemColors.Control;
            appearance142.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance142.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ucbTimeInForce.DisplayLayout.GroupByBox.PromptAppearance = appearance142;
            this.ucbTimeInForce.DisplayLayout.MaxColScrollRegions = 1;
            this.ucbTimeInForce.DisplayLayout.MaxRowScrollRegions = 1;
            appearance143.BackColor = System.Drawing.SystemColors.Window;
            appearance143.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ucbTimeInForce.DisplayLayout.Override.ActiveCellAppearance = appearance143;
            appearance144.BackColor = System.Drawing.SystemColors.Highlight;
            appearance144.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.ucbTimeInForce.DisplayLayout.Override.ActiveRowAppearance = appearance144;
            this.ucbTimeInForce.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ucbTimeInForce.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance145.BackColor = System.Drawing.SystemColors.Window;
            this.ucbTimeInForce.DisplayLayout.Override.CardAreaAppearance = appearance145;
            appearance146.BorderColor = System.Drawing.Color.Silver;
            appearance146.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.ucbTimeInForce.DisplayLayout.Override.CellAppearance = appearance146;
            this.ucbTimeInForce.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.ucbTimeInForce.DisplayLayout.Override.CellPadding = 0;
            appearance147.BackColor = System.Drawing.SystemColors.Control;
            appearance147.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance147.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance147.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance147.BorderColor = System.Drawing.SystemColors.Window;
            this.ucbTimeInForce.DisplayLayout.Override.GroupByRowAppearance = appearance147;
            appearance148.TextHAlignAsString = "Left";
            this.ucbTimeInForce.DisplayLayout.Override.HeaderAppearance = appearance148;
            this.ucbTimeInForce.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ucbTimeInForce.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance149.BackColor = System.Drawing.SystemColors.Window;
            appearance149.BorderColor = System.Drawing.Color.Silver;
            this.ucbTimeInForce.DisplayLayout.Override.RowAppearance = appearance149;
            this.ucbTimeInForce.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance150.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ucbTimeInForce.DisplayLayout.Override.TemplateAddRowAppearance = appearance150;
            this.ucbTimeInForce.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.ucbTimeInForce.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ucbTimeInForce.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ucbTimeInForce.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.ucbTimeInForce.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ucbTimeInForce.Location = new System.Drawing.Point(229, 21);
            this.ucbTimeInForce.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucbTimeInForce.Name = "ucbTimeInForce";
            this.ucbTimeInForce.Padding = new System.Drawing.Size(0, 0);
            this.ucbTimeInForce.Size = new System.Drawing.Size(100, 24);
            this.ucbTimeInForce.TabIndex = 5;
            this.ucbTimeInForce.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.ucbTimeInForce.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.OnInitializeUltraComboBox);
            // 
            // TimerUpdates
            // 
            this.TimerUpdates.Enabled = true;
            this.TimerUpdates.Interval = 250;
            this.TimerUpdates.Tick += new System.EventHandler(this.TimerUpdates_Tick);
            // 
            // MultiLegOrderEntry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ugbOrderTicket);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "MultiLegOrderEntry";
            this.Size = new System.Drawing.Size(1036, 294);
            ((System.ComponentModel.ISupportInitialize)(this.ugbOrderTicket)).EndInit();
            this.ugbOrderTicket.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugvOptionLegs)).EndInit();
            this.panelStrategy.ClientArea.ResumeLayout(false);
            this.panelStrategy.ClientArea.PerformLayout();
            this.panelStrategy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.StrikeWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucbStrategy)).EndInit();
            this.panelOrderDetails.ClientArea.ResumeLayout(false);
            this.panelOrderDetails.ResumeLayout(false);
            this.panelOrderTicket.ClientArea.ResumeLayout(false);
            this.panelOrderTicket.ClientArea.PerformLayout();
            this.panelOrderTicket.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._stopPriceEditor)).EndInit();
            this._summaryPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._priceEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugbOptionsBuyingPower)).EndInit();
            this.ugbOptionsBuyingPower.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ucbRoute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucbOrderType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucbTimeInForce)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
