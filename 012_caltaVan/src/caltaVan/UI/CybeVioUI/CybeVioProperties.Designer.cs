namespace caltaVan.UI.CybeVioUI
{
    partial class CybeVioProperties
    {
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinTabControl.UltraTabControl TabControl;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageAttributes;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textObjectType;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl TabPageObjects;
        private Infragistics.Win.Misc.UltraButton btnClose;
        private Infragistics.Win.Misc.UltraButton btnResetDefaults;
        private CybeVioAttributes cybeVioAttributes1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textFriendlyName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.UltraWinListView.UltraListView listSeries;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        private Infragistics.Win.UltraWinGrid.UltraCombo comboPenStyles;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        private Infragistics.Win.UltraWinGrid.UltraCombo comboPenWeights;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkAxisIndicator;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor checkVisible;
        private Infragistics.Win.UltraWinEditors.UltraColorPicker comboColor;
        private Infragistics.Win.UltraWinTree.UltraTree treeChartObjects;
        private Infragistics.Win.Misc.UltraLabel ultraLabel7;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor textDisplayName;
        private Infragistics.Win.Misc.UltraLabel ultraLabel8;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
            this.TabPageAttributes = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.textDisplayName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
            this.comboColor = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            this.checkVisible = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkAxisIndicator = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.comboPenStyles = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.comboPenWeights = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.listSeries = new Infragistics.Win.UltraWinListView.UltraListView();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.textFriendlyName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.cybeVioAttributes1 = new CybeVioAttributes();
            this.textObjectType = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.TabPageObjects = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.TabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.btnClose = new Infragistics.Win.Misc.UltraButton();
            this.btnResetDefaults = new Infragistics.Win.Misc.UltraButton();
            this.treeChartObjects = new Infragistics.Win.UltraWinTree.UltraTree();
            this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            this.TabPageAttributes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textDisplayName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkVisible)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAxisIndicator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPenStyles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPenWeights)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listSeries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFriendlyName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textObjectType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            this.TabControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeChartObjects)).BeginInit();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.treeChartObjects);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.btnClose);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.btnResetDefaults);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.TabControl);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ultraLabel7);
            // 
            // BaseForm_Fill_Panel
            // 
            this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(807, 700);
            // 
            // TabPageAttributes
            // 
            this.TabPageAttributes.Controls.Add(this.textDisplayName);
            this.TabPageAttributes.Controls.Add(this.ultraLabel8);
            this.TabPageAttributes.Controls.Add(this.comboColor);
            this.TabPageAttributes.Controls.Add(this.checkVisible);
            this.TabPageAttributes.Controls.Add(this.checkAxisIndicator);
            this.TabPageAttributes.Controls.Add(this.comboPenStyles);
            this.TabPageAttributes.Controls.Add(this.comboPenWeights);
            this.TabPageAttributes.Controls.Add(this.ultraLabel6);
            this.TabPageAttributes.Controls.Add(this.ultraLabel5);
            this.TabPageAttributes.Controls.Add(this.ultraLabel2);
            this.TabPageAttributes.Controls.Add(this.listSeries);
            this.TabPageAttributes.Controls.Add(this.ultraLabel1);
            this.TabPageAttributes.Controls.Add(this.textFriendlyName);
            this.TabPageAttributes.Controls.Add(this.ultraLabel4);
            this.TabPageAttributes.Controls.Add(this.cybeVioAttributes1);
            this.TabPageAttributes.Controls.Add(this.textObjectType);
            this.TabPageAttributes.Controls.Add(this.ultraLabel3);
            this.TabPageAttributes.Location = new System.Drawing.Point(1, 28);
            this.TabPageAttributes.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TabPageAttributes.Name = "TabPageAttributes";
            this.TabPageAttributes.Size = new System.Drawing.Size(558, 612);
            // 
            // textDisplayName
            // 
            this.textDisplayName.Location = new System.Drawing.Point(216, 434);
            this.textDisplayName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textDisplayName.Name = "textDisplayName";
            this.textDisplayName.Size = new System.Drawing.Size(176, 28);
            this.textDisplayName.TabIndex = 3;
            this.textDisplayName.ValueChanged += new System.EventHandler(this.textDisplayName_ValueChanged);
            // 
            // ultraLabel8
            // 
            this.ultraLabel8.Location = new System.Drawing.Point(216, 406);
            this.ultraLabel8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ultraLabel8.Name = "ultraLabel8";
            this.ultraLabel8.Size = new System.Drawing.Size(150, 35);
            this.ultraLabel8.TabIndex = 19;
            this.ultraLabel8.Text = "Display Name";
            // 
            // comboColor
            // 
            this.comboColor.Color = System.Drawing.Color.Red;
            this.comboColor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.comboColor.Location = new System.Drawing.Point(400, 434);
            this.comboColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboColor.Name = "comboColor";
            this.comboColor.Size = new System.Drawing.Size(150, 28);
            this.comboColor.TabIndex = 4;
            this.comboColor.Text = "Red";
            this.comboColor.ColorChanged += new System.EventHandler(this.comboColor_ColorChanged);
            // 
            // checkVisible
            // 
            this.checkVisible.Location = new System.Drawing.Point(216, 368);
            this.checkVisible.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkVisible.Name = "checkVisible";
            this.checkVisible.Size = new System.Drawing.Size(106, 31);
            this.checkVisible.TabIndex = 1;
            this.checkVisible.Text = "Visible";
            this.checkVisible.CheckedChanged += new System.EventHandler(this.checkVisible_CheckedChanged);
            // 
            // checkAxisIndicator
            // 
            this.checkAxisIndicator.Location = new System.Drawing.Point(332, 368);
            this.checkAxisIndicator.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkAxisIndicator.Name = "checkAxisIndicator";
            this.checkAxisIndicator.Size = new System.Drawing.Size(219, 31);
            this.checkAxisIndicator.TabIndex = 2;
            this.checkAxisIndicator.Text = "Show Axis Indicator";
            this.checkAxisIndicator.CheckedChanged += new System.EventHandler(this.checkAxisIndicator_CheckedChanged);
            // 
            // comboPenStyles
            // 
            this.comboPenStyles.AllowNull = Infragistics.Win.DefaultableBoolean.False;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.comboPenStyles.DisplayLayout.Appearance = appearance1;
            this.comboPenStyles.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridBand1.ColHeadersVisible = false;
            this.comboPenStyles.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.comboPenStyles.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.comboPenStyles.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.comboPenStyles.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboPenStyles.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.comboPenStyles.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboPenStyles.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.comboPenStyles.DisplayLayout.MaxColScrollRegions = 1;
            this.comboPenStyles.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboPenStyles.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.comboPenStyles.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.comboPenStyles.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.comboPenStyles.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.comboPenStyles.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.comboPenStyles.DisplayLayout.Override.CellAppearance = appearance8;
            this.comboPenStyles.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.comboPenStyles.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.comboPenStyles.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.comboPenStyles.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.comboPenStyles.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.comboPenStyles.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.comboPenStyles.DisplayLayout.Override.RowAppearance = appearance11;
            this.comboPenStyles.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.comboPenStyles.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.comboPenStyles.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.comboPenStyles.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.comboPenStyles.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.comboPenStyles.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.comboPenStyles.Location = new System.Drawing.Point(216, 498);
            this.comboPenStyles.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboPenStyles.Name = "comboPenStyles";
            this.comboPenStyles.Size = new System.Drawing.Size(334, 29);
            this.comboPenStyles.TabIndex = 5;
            this.comboPenStyles.ValueChanged += new System.EventHandler(this.comboPenStyles_ValueChanged);
            // 
            // comboPenWeights
            // 
            appearance13.BackColor = System.Drawing.SystemColors.Window;
            appearance13.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.comboPenWeights.DisplayLayout.Appearance = appearance13;
            this.comboPenWeights.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridBand2.ColHeadersVisible = false;
            this.comboPenWeights.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.comboPenWeights.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.comboPenWeights.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance14.BorderColor = System.Drawing.SystemColors.Window;
            this.comboPenWeights.DisplayLayout.GroupByBox.Appearance = appearance14;
            appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboPenWeights.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
            this.comboPenWeights.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance16.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance16.BackColor2 = System.Drawing.SystemColors.Control;
            appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboPenWeights.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
            this.comboPenWeights.DisplayLayout.MaxColScrollRegions = 1;
            this.comboPenWeights.DisplayLayout.MaxRowScrollRegions = 1;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            appearance17.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboPenWeights.DisplayLayout.Override.ActiveCellAppearance = appearance17;
            appearance18.BackColor = System.Drawing.SystemColors.Highlight;
            appearance18.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.comboPenWeights.DisplayLayout.Override.ActiveRowAppearance = appearance18;
            this.comboPenWeights.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.comboPenWeights.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance19.BackColor = System.Drawing.SystemColors.Window;
            this.comboPenWeights.DisplayLayout.Override.CardAreaAppearance = appearance19;
            appearance20.BorderColor = System.Drawing.Color.Silver;
            appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.comboPenWeights.DisplayLayout.Override.CellAppearance = appearance20;
            this.comboPenWeights.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.comboPenWeights.DisplayLayout.Override.CellPadding = 0;
            appearance21.BackColor = System.Drawing.SystemColors.Control;
            appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance21.BorderColor = System.Drawing.SystemColors.Window;
            this.comboPenWeights.DisplayLayout.Override.GroupByRowAppearance = appearance21;
            appearance22.TextHAlignAsString = "Left";
            this.comboPenWeights.DisplayLayout.Override.HeaderAppearance = appearance22;
            this.comboPenWeights.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.comboPenWeights.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance23.BackColor = System.Drawing.SystemColors.Window;
            appearance23.BorderColor = System.Drawing.Color.Silver;
            this.comboPenWeights.DisplayLayout.Override.RowAppearance = appearance23;
            this.comboPenWeights.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance24.BackColor = System.Drawing.SystemColors.ControlLight;
            this.comboPenWeights.DisplayLayout.Override.TemplateAddRowAppearance = appearance24;
            this.comboPenWeights.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.comboPenWeights.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.comboPenWeights.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.comboPenWeights.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.comboPenWeights.Location = new System.Drawing.Point(216, 565);
            this.comboPenWeights.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.comboPenWeights.Name = "comboPenWeights";
            this.comboPenWeights.Size = new System.Drawing.Size(334, 29);
            this.comboPenWeights.TabIndex = 6;
            this.comboPenWeights.ValueChanged += new System.EventHandler(this.comboPenWeights_ValueChanged);
            // 
            // ultraLabel6
            // 
            this.ultraLabel6.Location = new System.Drawing.Point(216, 543);
            this.ultraLabel6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.Size = new System.Drawing.Size(216, 31);
            this.ultraLabel6.TabIndex = 14;
            this.ultraLabel6.Text = "Pen Weight";
            // 
            // ultraLabel5
            // 
            this.ultraLabel5.Location = new System.Drawing.Point(216, 477);
            this.ultraLabel5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.Size = new System.Drawing.Size(216, 25);
            this.ultraLabel5.TabIndex = 12;
            this.ultraLabel5.Text = "Pen Style";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Location = new System.Drawing.Point(400, 408);
            this.ultraLabel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(150, 35);
            this.ultraLabel2.TabIndex = 10;
            this.ultraLabel2.Text = "Color";
            // 
            // listSeries
            // 
            this.listSeries.ItemSettings.AllowEdit = Infragistics.Win.DefaultableBoolean.False;
            this.listSeries.ItemSettings.HideSelection = false;
            this.listSeries.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.listSeries.Location = new System.Drawing.Point(6, 383);
            this.listSeries.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.listSeries.Name = "listSeries";
            this.listSeries.ShowGroups = false;
            this.listSeries.Size = new System.Drawing.Size(201, 215);
            this.listSeries.TabIndex = 0;
            this.listSeries.Text = "ultraListView1";
            this.listSeries.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.List;
            this.listSeries.ViewSettingsList.ImageSize = new System.Drawing.Size(0, 0);
            this.listSeries.ViewSettingsList.MultiColumn = false;
            this.listSeries.ItemSelectionChanged += new Infragistics.Win.UltraWinListView.ItemSelectionChangedEventHandler(this.listSeries_ItemSelectionChanged);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(6, 357);
            this.ultraLabel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(150, 35);
            this.ultraLabel1.TabIndex = 9;
            this.ultraLabel1.Text = "Lines";
            // 
            // textFriendlyName
            // 
            this.textFriendlyName.Location = new System.Drawing.Point(282, 32);
            this.textFriendlyName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textFriendlyName.Name = "textFriendlyName";
            this.textFriendlyName.Size = new System.Drawing.Size(268, 28);
            this.textFriendlyName.TabIndex = 6;
            this.textFriendlyName.ValueChanged += new System.EventHandler(this.textFriendlyName_ValueChanged);
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Location = new System.Drawing.Point(282, 5);
            this.ultraLabel4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(150, 35);
            this.ultraLabel4.TabIndex = 5;
            this.ultraLabel4.Text = "Friendly Name";
            // 
            // cybeVioAttributes1
            // 
            this.cybeVioAttributes1.Attributes = null;
            this.cybeVioAttributes1.Location = new System.Drawing.Point(6, 74);
            this.cybeVioAttributes1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cybeVioAttributes1.Name = "cybeVioAttributes1";
            this.cybeVioAttributes1.Size = new System.Drawing.Size(544, 274);
            this.cybeVioAttributes1.TabIndex = 4;
            // 
            // textObjectType
            // 
            this.textObjectType.Location = new System.Drawing.Point(4, 32);
            this.textObjectType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.textObjectType.Name = "textObjectType";
            this.textObjectType.ReadOnly = true;
            this.textObjectType.Size = new System.Drawing.Size(268, 28);
            this.textObjectType.TabIndex = 3;
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Location = new System.Drawing.Point(4, 5);
            this.ultraLabel3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(150, 35);
            this.ultraLabel3.TabIndex = 2;
            this.ultraLabel3.Text = "Object Type";
            // 
            // TabPageObjects
            // 
            this.TabPageObjects.Location = new System.Drawing.Point(-10000, -10000);
            this.TabPageObjects.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TabPageObjects.Name = "TabPageObjects";
            this.TabPageObjects.Size = new System.Drawing.Size(558, 612);
            // 
            // TabControl
            // 
            this.TabControl.AllowTabClosing = false;
            this.TabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.TabControl.Controls.Add(this.TabPageAttributes);
            this.TabControl.Controls.Add(this.TabPageObjects);
            this.TabControl.Location = new System.Drawing.Point(249, 5);
            this.TabControl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.TabControl.Name = "TabControl";
            this.TabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.TabControl.Size = new System.Drawing.Size(562, 643);
            this.TabControl.TabIndex = 303;
            ultraTab1.TabPage = this.TabPageAttributes;
            ultraTab1.Text = "Attributes";
            ultraTab2.TabPage = this.TabPageObjects;
            ultraTab2.Text = "Colors";
            ultraTab2.Visible = false;
            this.TabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(558, 612);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(688, 658);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(112, 35);
            this.btnClose.TabIndex = 304;
            this.btnClose.Text = "Close";
            // 
            // btnResetDefaults
            // 
            this.btnResetDefaults.Location = new System.Drawing.Point(528, 658);
            this.btnResetDefaults.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnResetDefaults.Name = "btnResetDefaults";
            this.btnResetDefaults.Size = new System.Drawing.Size(152, 35);
            this.btnResetDefaults.TabIndex = 307;
            this.btnResetDefaults.Text = "Reset Defaults";
            this.btnResetDefaults.Click += new System.EventHandler(this.btnResetDefaults_Click);
            // 
            // treeChartObjects
            // 
            this.treeChartObjects.HideSelection = false;
            this.treeChartObjects.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.treeChartObjects.Location = new System.Drawing.Point(10, 38);
            this.treeChartObjects.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.treeChartObjects.Name = "treeChartObjects";
            this.treeChartObjects.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            _override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
            this.treeChartObjects.Override = _override1;
            this.treeChartObjects.ShowLines = false;
            this.treeChartObjects.ShowRootLines = false;
            this.treeChartObjects.Size = new System.Drawing.Size(231, 593);
            this.treeChartObjects.TabIndex = 305;
            this.treeChartObjects.UseAppStyling = false;
            this.treeChartObjects.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.treeChartObjects.AfterCheck += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.treeChartObjects_AfterCheck);
            this.treeChartObjects.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.treeChartObjects_AfterSelect);
            // 
            // ultraLabel7
            // 
            this.ultraLabel7.Location = new System.Drawing.Point(10, 11);
            this.ultraLabel7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ultraLabel7.Name = "ultraLabel7";
            this.ultraLabel7.Size = new System.Drawing.Size(230, 34);
            this.ultraLabel7.TabIndex = 306;
            this.ultraLabel7.Text = "Chart Objects";
            // 
            // CybeVioProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(829, 757);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(9, 12, 9, 12);
            this.MinimizeBox = false;
            this.Name = "CybeVioProperties";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Charts Properties";
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            this.TabPageAttributes.ResumeLayout(false);
            this.TabPageAttributes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textDisplayName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkVisible)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAxisIndicator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPenStyles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPenWeights)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listSeries)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textFriendlyName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textObjectType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            this.TabControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeChartObjects)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
