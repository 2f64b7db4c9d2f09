/*
 * Builds the HotKeys Configuration dialog's tabs, option groups, grid and command buttons, and
 * routes most editor change events to SomeValueChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using caltaVan.UserControls;

namespace caltaVan.UI.HotKeysForm
{
    public partial class HotKeySetup : caltaVan.Forms.PreCreatedLayoutForm
    {
        /// <summary>
        /// Layout is suspended and BeginInit called first, then reversed at the end, so controls
        /// are not laid out while half configured.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("SymbolButton");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.SpinEditorButton spinEditorButton1 = new Infragistics.Win.UltraWinEditors.SpinEditorButton("SpinButton");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HotKeySetup));
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.SpinEditorButton spinEditorButton2 = new Infragistics.Win.UltraWinEditors.SpinEditorButton("SpinButton");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab6 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab7 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.tabPageGlobal = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.lblGlobalHotKeyAdvisory = new Infragistics.Win.Misc.UltraLabel();
            this.panelCreateInstructions = new Infragistics.Win.Misc.UltraPanel();
            this.InfoIcon = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.instructionsLabel = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.tabPageOrder = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.L2_grpDetail = new System.Windows.Forms.GroupBox();
            this.tzUltraNumericEditorTrailAmount = new caltaVan.UserControls.TZUltraNumericEditor();
            this.comboSide = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.spinStopPriceOffset = new System.Windows.Forms.NumericUpDown();
            this.spinPriceOffset = new System.Windows.Forms.NumericUpDown();
            this.comboPeggedInstructions = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.comboQuantityType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtQuantity = new System.Windows.Forms.TextBox();
            this.displayQuantity = new System.Windows.Forms.TextBox();
            this.comboTimeInForce = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.comboOrderType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.comboRoutes = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.comboStopPriceSource = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.comboPriceSource = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtMaxPosition = new System.Windows.Forms.TextBox();
            this.txtMaxExposure = new System.Windows.Forms.TextBox();
            this.checkSetupOrderAutoSend = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkSetupOrderConfirmation = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblStopPriceOffset = new System.Windows.Forms.Label();
            this.lblPriceOffset = new System.Windows.Forms.Label();
            this.quantityPercentageLabel = new System.Windows.Forms.Label();
            this.displayQuantityPercentageLabel = new System.Windows.Forms.Label();
            this.L2_lbl_QuantityType = new System.Windows.Forms.Label();
            this.L2_lbl_Route = new System.Windows.Forms.Label();
            this.lblOrderType = new System.Windows.Forms.Label();
            this.lblStopPriceSource = new System.Windows.Forms.Label();
            this.L2_lbl_Expiration = new System.Windows.Forms.Label();
            this.lblQuantity = new System.Windows.Forms.Label();
            this.lblDisplayQuantity = new System.Windows.Forms.Label();
            this.lblPriceSource = new System.Windows.Forms.Label();
            this.lblSide = new System.Windows.Forms.Label();
            this.lblMaxPosition = new System.Windows.Forms.Label();
            this.lblMaxExposure = new System.Windows.Forms.Label();
            this.lblTrailAmount = new System.Windows.Forms.Label();
            this.lblPeggedIntructions = new System.Windows.Forms.Label();
            this.tabPageOrderActions = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkOrderActionGlobal = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.comboOrderAction = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.lblOrderActionConfirmation = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.checkOrderActionConfirmation = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.comboOrderSelection = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.labelOrderActionSelection = new System.Windows.Forms.Label();
            this.tabPageLiquidate = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboSecurityType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtLiquidateQtyPct = new System.Windows.Forms.TextBox();
            this.comboRoutesLiquidate = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblSecurityType = new System.Windows.Forms.Label();
            this.checkLiquidateGlobal = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.lblLiquidateActionConfirmation = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.checkLiquidateConfirmation = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.label3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tabPageSymbolLocate = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.groupBoxSymbolLocate = new System.Windows.Forms.GroupBox();
            this.tzUltraNumericEditorQuantity = new caltaVan.UserControls.TZUltraNumericEditor();
            this.infoIconSymbolLocate = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.labelSymbolLocateTooltip = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.comboSymbolLocateQuantityType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.label6 = new System.Windows.Forms.Label();
            this.labelUnits = new System.Windows.Forms.Label();
            this.uosLocateAction = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.txtKeyboardShortcut = new HotKeyTextBox();
            this.txtHotKeyDescription = new System.Windows.Forms.TextBox();
            this.lblHotKeyInput = new System.Windows.Forms.Label();
            this.lblHotKeyName = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.comboHotKeyAction = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.hotKeyOptionsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.gridHotKeys = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.upnlHotKeyCommandButtons = new Infragistics.Win.Misc.UltraPanel();
            this.ubtnHotKeyKeepEdits = new Infragistics.Win.Misc.UltraButton();
            this.ubtnHotKeyRemove = new Infragistics.Win.Misc.UltraButton();
            this.ubtnHotKeyUndoEdits = new Infragistics.Win.Misc.UltraButton();
            this.ubtnHotKeyRemoveAll = new Infragistics.Win.Misc.UltraButton();
            this.ubtnHotKeyCreateNew = new Infragistics.Win.Misc.UltraButton();
            this.label2 = new System.Windows.Forms.Label();
            this.ultraExpandableGroupBoxButtonOptions = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.hotKeyButtonOptions = new caltaVan.UI.HotKeysForm.HotKeyButtonOptionsUserControl();
            this.tabControlGlobalHotkey = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.lblHotKeyActionDescription = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.hotKeyDeckManagerUserControl = new caltaVan.UI.HotKeysForm.HotKeyDeckManagerUserControl();
            this.upnlBottom = new Infragistics.Win.Misc.UltraPanel();
            this.upnlCommandButtons = new Infragistics.Win.Misc.UltraPanel();
            this.ubtnCancel = new Infragistics.Win.Misc.UltraButton();
            this.ubtnUndo = new Infragistics.Win.Misc.UltraButton();
            this.ubtnOK = new Infragistics.Win.Misc.UltraButton();
            this.ubtnApply = new Infragistics.Win.Misc.UltraButton();
            this.lblStatusMessage = new Infragistics.Win.Misc.UltraLabel();
            this.toolTipHotKeysConfiguration = new System.Windows.Forms.ToolTip(this.components);
            this.hotKeyTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            this.ultraToolbarsManager.BeginInit();
            this.tabPageGlobal.SuspendLayout();
            this.panelCreateInstructions.ClientArea.SuspendLayout();
            this.panelCreateInstructions.SuspendLayout();
            this.tabPageOrder.SuspendLayout();
            this.L2_grpDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tzUltraNumericEditorTrailAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboSide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinStopPriceOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinPriceOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPeggedInstructions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboQuantityType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboTimeInForce)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOrderType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboRoutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboStopPriceSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPriceSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSetupOrderAutoSend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSetupOrderConfirmation)).BeginInit();
            this.tabPageOrderActions.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkOrderActionGlobal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOrderAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkOrderActionConfirmation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOrderSelection)).BeginInit();
            this.tabPageLiquidate.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboSecurityType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboRoutesLiquidate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLiquidateGlobal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLiquidateConfirmation)).BeginInit();
            this.tabPageSymbolLocate.SuspendLayout();
            this.groupBoxSymbolLocate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tzUltraNumericEditorQuantity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboSymbolLocateQuantityType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uosLocateAction)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboHotKeyAction)).BeginInit();
            this.hotKeyOptionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridHotKeys)).BeginInit();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.upnlHotKeyCommandButtons.ClientArea.SuspendLayout();
            this.upnlHotKeyCommandButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBoxButtonOptions)).BeginInit();
            this.ultraExpandableGroupBoxButtonOptions.SuspendLayout();
            this.ultraExpandableGroupBoxPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlGlobalHotkey)).BeginInit();
            this.tabControlGlobalHotkey.SuspendLayout();
            this.ultraTabSharedControlsPage2.SuspendLayout();
            this.ultraTabPageControl2.SuspendLayout();
            this.upnlBottom.ClientArea.SuspendLayout();
            this.upnlBottom.SuspendLayout();
            this.upnlCommandButtons.ClientArea.SuspendLayout();
            this.upnlCommandButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hotKeyTabControl)).BeginInit();
            this.hotKeyTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFontHolder
            // 
            this.lblFontHolder.Location = new System.Drawing.Point(358, 33);
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.upnlBottom);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.hotKeyTabControl);
            this.BaseForm_Fill_Panel.Location = new System.Drawing.Point(8, 31);
            this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(8);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(2236, 1421);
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
            // tabPageGlobal
            // 
            this.tabPageGlobal.Controls.Add(this.lblGlobalHotKeyAdvisory);
            this.tabPageGlobal.Controls.Add(this.panelCreateInstructions);
            this.tabPageGlobal.Location = new System.Drawing.Point(0, 0);
            this.tabPageGlobal.Margin = new System.Windows.Forms.Padding(6);
            this.tabPageGlobal.Name = "tabPageGlobal";
            this.tabPageGlobal.Size = new System.Drawing.Size(2226, 262);
            // 
            // lblGlobalHotKeyAdvisory
            // 
            this.lblGlobalHotKeyAdvisory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.FontData.SizeInPoints = 9F;
            appearance1.TextHAlignAsString = "Center";
            this.lblGlobalHotKeyAdvisory.Appearance = appearance1;
            this.lblGlobalHotKeyAdvisory.Location = new System.Drawing.Point(4, 162);
            this.lblGlobalHotKeyAdvisory.Margin = new System.Windows.Forms.Padding(6);
            this.lblGlobalHotKeyAdvisory.Name = "lblGlobalHotKeyAdvisory";
            this.lblGlobalHotKeyAdvisory.Size = new System.Drawing.Size(2222, 57);
            this.lblGlobalHotKeyAdvisory.TabIndex = 0;
            this.lblGlobalHotKeyAdvisory.Text = resources.GetString("lblGlobalHotKeyAdvisory.Text");
            // 
            // panelCreateInstructions
            // 
            this.panelCreateInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // panelCreateInstructions.ClientArea
            // 
            this.panelCreateInstructions.ClientArea.Controls.Add(this.InfoIcon);
            this.panelCreateInstructions.ClientArea.Controls.Add(this.instructionsLabel);
            this.panelCreateInstructions.Location = new System.Drawing.Point(4, 64);
            this.panelCreateInstructions.Margin = new System.Windows.Forms.Padding(6);
            this.panelCreateInstructions.Name = "panelCreateInstructions";
            this.panelCreateInstructions.Size = new System.Drawing.Size(3201, 110);
            this.panelCreateInstructions.TabIndex = 0;
            // 
            // InfoIcon
            // 
            this.InfoIcon.BorderShadowColor = System.Drawing.Color.Empty;
            this.InfoIcon.Image = ((object)(resources.GetObject("InfoIcon.Image")));
            this.InfoIcon.Location = new System.Drawing.Point(6, 14);
            this.InfoIcon.Margin = new System.Windows.Forms.Padding(6);
            this.InfoIcon.Name = "InfoIcon";
            this.InfoIcon.Size = new System.Drawing.Size(30, 30);
            this.InfoIcon.TabIndex = 0;
            // 
            // instructionsLabel
            // 
            this.instructionsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.instructionsLabel.Location = new System.Drawing.Point(39, 3);
            this.instructionsLabel.Margin = new System.Windows.Forms.Padding(6);
            this.instructionsLabel.Name = "instructionsLabel";
            this.instructionsLabel.Size = new System.Drawing.Size(2182, 98);
            this.instructionsLabel.TabIndex = 1;
            this.instructionsLabel.TabStop = true;
            this.instructionsLabel.Value = resources.GetString("instructionsLabel.Value");
            // 
            // tabPageOrder
            // 
            this.tabPageOrder.Controls.Add(this.L2_grpDetail);
            this.tabPageOrder.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageOrder.Margin = new System.Windows.Forms.Padding(6);
            this.tabPageOrder.Name = "tabPageOrder";
            this.tabPageOrder.Size = new System.Drawing.Size(2226, 262);
            // 
            // L2_grpDetail
            // 
            this.L2_grpDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.L2_grpDetail.Controls.Add(this.tzUltraNumericEditorTrailAmount);
            this.L2_grpDetail.Controls.Add(this.comboSide);
            this.L2_grpDetail.Controls.Add(this.spinStopPriceOffset);
            this.L2_grpDetail.Controls.Add(this.spinPriceOffset);
            this.L2_grpDetail.Controls.Add(this.comboPeggedInstructions);
            this.L2_grpDetail.Controls.Add(this.comboQuantityType);
            this.L2_grpDetail.Controls.Add(this.txtQuantity);
            this.L2_grpDetail.Controls.Add(this.displayQuantity);
            this.L2_grpDetail.Controls.Add(this.comboTimeInForce);
            this.L2_grpDetail.Controls.Add(this.comboOrderType);
            this.L2_grpDetail.Controls.Add(this.comboRoutes);
            this.L2_grpDetail.Controls.Add(this.comboStopPriceSource);
            this.L2_grpDetail.Controls.Add(this.comboPriceSource);
            this.L2_grpDetail.Controls.Add(this.txtMaxPosition);
            this.L2_grpDetail.Controls.Add(this.txtMaxExposure);
            this.L2_grpDetail.Controls.Add(this.checkSetupOrderAutoSend);
            this.L2_grpDetail.Controls.Add(this.checkSetupOrderConfirmation);
            this.L2_grpDetail.Controls.Add(this.lblStopPriceOffset);
            this.L2_grpDetail.Controls.Add(this.lblPriceOffset);
            this.L2_grpDetail.Controls.Add(this.quantityPercentageLabel);
            this.L2_grpDetail.Controls.Add(this.displayQuantityPercentageLabel);
            this.L2_grpDetail.Controls.Add(this.L2_lbl_QuantityType);
            this.L2_grpDetail.Controls.Add(this.L2_lbl_Route);
            this.L2_grpDetail.Controls.Add(this.lblOrderType);
            this.L2_grpDetail.Controls.Add(this.lblStopPriceSource);
            this.L2_grpDetail.Controls.Add(this.L2_lbl_Expiration);
            this.L2_grpDetail.Controls.Add(this.lblQuantity);
            this.L2_grpDetail.Controls.Add(this.lblDisplayQuantity);
            this.L2_grpDetail.Controls.Add(this.lblPriceSource);
            this.L2_grpDetail.Controls.Add(this.lblSide);
            this.L2_grpDetail.Controls.Add(this.lblMaxPosition);
            this.L2_grpDetail.Controls.Add(this.lblMaxExposure);
            this.L2_grpDetail.Controls.Add(this.lblTrailAmount);
            this.L2_grpDetail.Controls.Add(this.lblPeggedIntructions);
            this.L2_grpDetail.Location = new System.Drawing.Point(5, 95);
            this.L2_grpDetail.Margin = new System.Windows.Forms.Padding(6);
            this.L2_grpDetail.Name = "L2_grpDetail";
            this.L2_grpDetail.Padding = new System.Windows.Forms.Padding(6);
            this.L2_grpDetail.Size = new System.Drawing.Size(2217, 167);
            this.L2_grpDetail.TabIndex = 1;
            this.L2_grpDetail.TabStop = false;
            // 
            // tzUltraNumericEditorTrailAmount
            // 
            this.tzUltraNumericEditorTrailAmount.AllowPercent = true;
            appearance2.TextHAlignAsString = "Right";
            appearance2.TextTrimming = Infragistics.Win.TextTrimming.Character;
            this.tzUltraNumericEditorTrailAmount.Appearance = appearance2;
            this.tzUltraNumericEditorTrailAmount.AutoSize = false;
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            appearance3.ForeColor = System.Drawing.Color.WhiteSmoke;
            editorButton1.Appearance = appearance3;
            editorButton1.Key = "SymbolButton";
            editorButton1.Text = "$";
            editorButton1.Width = 20;
            spinEditorButton1.Appearance = appearance3;
            spinEditorButton1.Interval = 100;
            spinEditorButton1.Key = "SpinButton";
            this.tzUltraNumericEditorTrailAmount.ButtonsRight.Add(editorButton1);
            this.tzUltraNumericEditorTrailAmount.ButtonsRight.Add(spinEditorButton1);
            this.tzUltraNumericEditorTrailAmount.DefaultIncrement = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tzUltraNumericEditorTrailAmount.DollarDecimalPrecision = 2;
            this.tzUltraNumericEditorTrailAmount.DollarIncrement = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.tzUltraNumericEditorTrailAmount.DollarValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.tzUltraNumericEditorTrailAmount.FullSelectionOnGotFocus = true;
            this.tzUltraNumericEditorTrailAmount.Location = new System.Drawing.Point(665, 35);
            this.tzUltraNumericEditorTrailAmount.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.tzUltraNumericEditorTrailAmount.MaskInput = "nnnnnnn.nnnn";
            this.tzUltraNumericEditorTrailAmount.MaxValue = ((object)(new decimal(new int[] {
            1215752191,
            23,
            0,
            262144})));
            this.tzUltraNumericEditorTrailAmount.MinValue = ((object)(0));
            this.tzUltraNumericEditorTrailAmount.Name = "tzUltraNumericEditorTrailAmount";
            this.tzUltraNumericEditorTrailAmount.NullText = "0.0000";
            this.tzUltraNumericEditorTrailAmount.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.tzUltraNumericEditorTrailAmount.PercentValue = ((object)(0D));
            this.tzUltraNumericEditorTrailAmount.PromptChar = ' ';
            this.tzUltraNumericEditorTrailAmount.RememberSymbolValue = false;
            this.tzUltraNumericEditorTrailAmount.RoundToNearestWholeNumberOnSpinner = true;
            this.tzUltraNumericEditorTrailAmount.SelectFractionalPartWhitespace = false;
            this.tzUltraNumericEditorTrailAmount.ShowSpinButton = true;
            this.tzUltraNumericEditorTrailAmount.ShowSymbolButton = true;
            this.tzUltraNumericEditorTrailAmount.ShowZeroAsText = false;
            this.tzUltraNumericEditorTrailAmount.Size = new System.Drawing.Size(100, 20);
            this.tzUltraNumericEditorTrailAmount.SnapUpFromOne = false;
            this.tzUltraNumericEditorTrailAmount.SpinIncrement = ((object)(0.01));
            this.tzUltraNumericEditorTrailAmount.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
            this.tzUltraNumericEditorTrailAmount.Symbol = caltaVan.UserControls.TZUltraNumericEditor.SymbolEnum.Dollar;
            this.tzUltraNumericEditorTrailAmount.TabIndex = 33;
            this.tzUltraNumericEditorTrailAmount.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
            this.tzUltraNumericEditorTrailAmount.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.tzUltraNumericEditorTrailAmount.ZeroText = "Unlimited";
            this.tzUltraNumericEditorTrailAmount.ZeroTextForeColor = null;
            this.tzUltraNumericEditorTrailAmount.SymbolChanged += new System.EventHandler<System.EventArgs>(this.SomeValueChanged);
            this.tzUltraNumericEditorTrailAmount.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboSide
            // 
            this.comboSide.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboSide.Location = new System.Drawing.Point(14, 35);
            this.comboSide.Margin = new System.Windows.Forms.Padding(6);
            this.comboSide.Name = "comboSide";
            this.comboSide.Size = new System.Drawing.Size(146, 25);
            this.comboSide.TabIndex = 0;
            this.comboSide.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // spinStopPriceOffset
            // 
            this.spinStopPriceOffset.DecimalPlaces = 3;
            this.spinStopPriceOffset.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.spinStopPriceOffset.Location = new System.Drawing.Point(491, 130);
            this.spinStopPriceOffset.Margin = new System.Windows.Forms.Padding(6);
            this.spinStopPriceOffset.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinStopPriceOffset.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.spinStopPriceOffset.Name = "spinStopPriceOffset";
            this.spinStopPriceOffset.Size = new System.Drawing.Size(162, 23);
            this.spinStopPriceOffset.TabIndex = 9;
            this.spinStopPriceOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.spinStopPriceOffset.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // spinPriceOffset
            // 
            this.spinPriceOffset.DecimalPlaces = 3;
            this.spinPriceOffset.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.spinPriceOffset.Location = new System.Drawing.Point(491, 81);
            this.spinPriceOffset.Margin = new System.Windows.Forms.Padding(6);
            this.spinPriceOffset.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinPriceOffset.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.spinPriceOffset.Name = "spinPriceOffset";
            this.spinPriceOffset.Size = new System.Drawing.Size(162, 23);
            this.spinPriceOffset.TabIndex = 11;
            this.spinPriceOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.spinPriceOffset.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboPeggedInstructions
            // 
            this.comboPeggedInstructions.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboPeggedInstructions.Location = new System.Drawing.Point(665, 35);
            this.comboPeggedInstructions.Margin = new System.Windows.Forms.Padding(6);
            this.comboPeggedInstructions.Name = "comboPeggedInstructions";
            this.comboPeggedInstructions.Size = new System.Drawing.Size(162, 25);
            this.comboPeggedInstructions.TabIndex = 5;
            this.comboPeggedInstructions.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboQuantityType
            // 
            this.comboQuantityType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboQuantityType.Location = new System.Drawing.Point(172, 35);
            this.comboQuantityType.Margin = new System.Windows.Forms.Padding(6);
            this.comboQuantityType.Name = "comboQuantityType";
            this.comboQuantityType.Size = new System.Drawing.Size(154, 25);
            this.comboQuantityType.TabIndex = 1;
            this.comboQuantityType.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // txtQuantity
            // 
            this.txtQuantity.Location = new System.Drawing.Point(338, 35);
            this.txtQuantity.Margin = new System.Windows.Forms.Padding(6);
            this.txtQuantity.Name = "txtQuantity";
            this.txtQuantity.Size = new System.Drawing.Size(108, 23);
            this.txtQuantity.TabIndex = 2;
            this.txtQuantity.Text = "0";
            this.txtQuantity.TextChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // displayQuantity
            // 
            this.displayQuantity.Location = new System.Drawing.Point(665, 81);
            this.displayQuantity.Margin = new System.Windows.Forms.Padding(6);
            this.displayQuantity.Name = "displayQuantity";
            this.displayQuantity.Size = new System.Drawing.Size(134, 23);
            this.displayQuantity.TabIndex = 20;
            this.displayQuantity.Text = "0";
            this.displayQuantity.TextChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboTimeInForce
            // 
            this.comboTimeInForce.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboTimeInForce.Location = new System.Drawing.Point(172, 81);
            this.comboTimeInForce.Margin = new System.Windows.Forms.Padding(6);
            this.comboTimeInForce.Name = "comboTimeInForce";
            this.comboTimeInForce.Size = new System.Drawing.Size(154, 25);
            this.comboTimeInForce.TabIndex = 7;
            this.comboTimeInForce.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboOrderType
            // 
            this.comboOrderType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboOrderType.Location = new System.Drawing.Point(491, 35);
            this.comboOrderType.Margin = new System.Windows.Forms.Padding(6);
            this.comboOrderType.Name = "comboOrderType";
            this.comboOrderType.Size = new System.Drawing.Size(160, 25);
            this.comboOrderType.TabIndex = 3;
            this.comboOrderType.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboRoutes
            // 
            this.comboRoutes.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboRoutes.Location = new System.Drawing.Point(14, 81);
            this.comboRoutes.Margin = new System.Windows.Forms.Padding(6);
            this.comboRoutes.Name = "comboRoutes";
            this.comboRoutes.Size = new System.Drawing.Size(146, 25);
            this.comboRoutes.TabIndex = 6;
            this.comboRoutes.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboStopPriceSource
            // 
            this.comboStopPriceSource.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboStopPriceSource.Location = new System.Drawing.Point(338, 130);
            this.comboStopPriceSource.Margin = new System.Windows.Forms.Padding(6);
            this.comboStopPriceSource.Name = "comboStopPriceSource";
            this.comboStopPriceSource.Size = new System.Drawing.Size(142, 25);
            this.comboStopPriceSource.TabIndex = 8;
            this.comboStopPriceSource.SelectionChangeCommitted += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboPriceSource
            // 
            this.comboPriceSource.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboPriceSource.Location = new System.Drawing.Point(338, 81);
            this.comboPriceSource.Margin = new System.Windows.Forms.Padding(6);
            this.comboPriceSource.Name = "comboPriceSource";
            this.comboPriceSource.Size = new System.Drawing.Size(142, 25);
            this.comboPriceSource.TabIndex = 10;
            this.comboPriceSource.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // txtMaxPosition
            // 
            this.txtMaxPosition.Location = new System.Drawing.Point(665, 130);
            this.txtMaxPosition.Margin = new System.Windows.Forms.Padding(6);
            this.txtMaxPosition.Name = "txtMaxPosition";
            this.txtMaxPosition.Size = new System.Drawing.Size(158, 23);
            this.txtMaxPosition.TabIndex = 21;
            this.txtMaxPosition.Text = "0";
            this.txtMaxPosition.TextChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // txtMaxExposure
            // 
            this.txtMaxExposure.Location = new System.Drawing.Point(835, 130);
            this.txtMaxExposure.Margin = new System.Windows.Forms.Padding(6);
            this.txtMaxExposure.Name = "txtMaxExposure";
            this.txtMaxExposure.Size = new System.Drawing.Size(161, 23);
            this.txtMaxExposure.TabIndex = 22;
            this.txtMaxExposure.Text = "0";
            this.txtMaxExposure.TextChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // checkSetupOrderAutoSend
            // 
            this.checkSetupOrderAutoSend.Location = new System.Drawing.Point(14, 111);
            this.checkSetupOrderAutoSend.Margin = new System.Windows.Forms.Padding(6);
            this.checkSetupOrderAutoSend.Name = "checkSetupOrderAutoSend";
            this.checkSetupOrderAutoSend.Size = new System.Drawing.Size(287, 20);
            this.checkSetupOrderAutoSend.TabIndex = 23;
            this.checkSetupOrderAutoSend.Text = "Auto-Send Order?";
            this.checkSetupOrderAutoSend.CheckedChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // checkSetupOrderConfirmation
            // 
            this.checkSetupOrderConfirmation.Location = new System.Drawing.Point(14, 135);
            this.checkSetupOrderConfirmation.Margin = new System.Windows.Forms.Padding(6);
            this.checkSetupOrderConfirmation.Name = "checkSetupOrderConfirmation";
            this.checkSetupOrderConfirmation.Size = new System.Drawing.Size(287, 20);
            this.checkSetupOrderConfirmation.TabIndex = 24;
            this.checkSetupOrderConfirmation.Text = "Confirm Order Placement?";
            this.checkSetupOrderConfirmation.CheckedChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // lblStopPriceOffset
            // 
            this.lblStopPriceOffset.AutoSize = true;
            this.lblStopPriceOffset.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblStopPriceOffset.Location = new System.Drawing.Point(494, 111);
            this.lblStopPriceOffset.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblStopPriceOffset.Name = "lblStopPriceOffset";
            this.lblStopPriceOffset.Size = new System.Drawing.Size(66, 13);
            this.lblStopPriceOffset.TabIndex = 24;
            this.lblStopPriceOffset.Text = "Stop Offset";
            // 
            // lblPriceOffset
            // 
            this.lblPriceOffset.AutoSize = true;
            this.lblPriceOffset.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblPriceOffset.Location = new System.Drawing.Point(494, 62);
            this.lblPriceOffset.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblPriceOffset.Name = "lblPriceOffset";
            this.lblPriceOffset.Size = new System.Drawing.Size(66, 13);
            this.lblPriceOffset.TabIndex = 14;
            this.lblPriceOffset.Text = "Price Offset";
            // 
            // quantityPercentageLabel
            // 
            this.quantityPercentageLabel.AutoSize = true;
            this.quantityPercentageLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.quantityPercentageLabel.Location = new System.Drawing.Point(456, 41);
            this.quantityPercentageLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.quantityPercentageLabel.Name = "quantityPercentageLabel";
            this.quantityPercentageLabel.Size = new System.Drawing.Size(16, 13);
            this.quantityPercentageLabel.TabIndex = 8;
            this.quantityPercentageLabel.Text = "%";
            // 
            // displayQuantityPercentageLabel
            // 
            this.displayQuantityPercentageLabel.AutoSize = true;
            this.displayQuantityPercentageLabel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.displayQuantityPercentageLabel.Location = new System.Drawing.Point(802, 85);
            this.displayQuantityPercentageLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.displayQuantityPercentageLabel.Name = "displayQuantityPercentageLabel";
            this.displayQuantityPercentageLabel.Size = new System.Drawing.Size(16, 13);
            this.displayQuantityPercentageLabel.TabIndex = 21;
            this.displayQuantityPercentageLabel.Text = "%";
            // 
            // L2_lbl_QuantityType
            // 
            this.L2_lbl_QuantityType.AutoSize = true;
            this.L2_lbl_QuantityType.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.L2_lbl_QuantityType.Location = new System.Drawing.Point(175, 15);
            this.L2_lbl_QuantityType.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.L2_lbl_QuantityType.Name = "L2_lbl_QuantityType";
            this.L2_lbl_QuantityType.Size = new System.Drawing.Size(77, 13);
            this.L2_lbl_QuantityType.TabIndex = 1;
            this.L2_lbl_QuantityType.Text = "Quantity Type";
            // 
            // L2_lbl_Route
            // 
            this.L2_lbl_Route.AutoSize = true;
            this.L2_lbl_Route.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.L2_lbl_Route.Location = new System.Drawing.Point(17, 62);
            this.L2_lbl_Route.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.L2_lbl_Route.Name = "L2_lbl_Route";
            this.L2_lbl_Route.Size = new System.Drawing.Size(38, 13);
            this.L2_lbl_Route.TabIndex = 11;
            this.L2_lbl_Route.Text = "Route";
            // 
            // lblOrderType
            // 
            this.lblOrderType.AutoSize = true;
            this.lblOrderType.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblOrderType.Location = new System.Drawing.Point(494, 15);
            this.lblOrderType.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblOrderType.Name = "lblOrderType";
            this.lblOrderType.Size = new System.Drawing.Size(63, 13);
            this.lblOrderType.TabIndex = 3;
            this.lblOrderType.Text = "Order Type";
            // 
            // lblStopPriceSource
            // 
            this.lblStopPriceSource.AutoSize = true;
            this.lblStopPriceSource.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblStopPriceSource.Location = new System.Drawing.Point(341, 111);
            this.lblStopPriceSource.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblStopPriceSource.Name = "lblStopPriceSource";
            this.lblStopPriceSource.Size = new System.Drawing.Size(96, 13);
            this.lblStopPriceSource.TabIndex = 23;
            this.lblStopPriceSource.Text = "Stop Price Source";
            // 
            // L2_lbl_Expiration
            // 
            this.L2_lbl_Expiration.AutoSize = true;
            this.L2_lbl_Expiration.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.L2_lbl_Expiration.Location = new System.Drawing.Point(175, 62);
            this.L2_lbl_Expiration.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.L2_lbl_Expiration.Name = "L2_lbl_Expiration";
            this.L2_lbl_Expiration.Size = new System.Drawing.Size(75, 13);
            this.L2_lbl_Expiration.TabIndex = 12;
            this.L2_lbl_Expiration.Text = "Time In Force";
            // 
            // lblQuantity
            // 
            this.lblQuantity.AutoSize = true;
            this.lblQuantity.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblQuantity.Location = new System.Drawing.Point(341, 15);
            this.lblQuantity.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblQuantity.Name = "lblQuantity";
            this.lblQuantity.Size = new System.Drawing.Size(51, 13);
            this.lblQuantity.TabIndex = 2;
            this.lblQuantity.Text = "Quantity";
            // 
            // lblDisplayQuantity
            // 
            this.lblDisplayQuantity.AutoSize = true;
            this.lblDisplayQuantity.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblDisplayQuantity.Location = new System.Drawing.Point(669, 62);
            this.lblDisplayQuantity.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblDisplayQuantity.Name = "lblDisplayQuantity";
            this.lblDisplayQuantity.Size = new System.Drawing.Size(91, 13);
            this.lblDisplayQuantity.TabIndex = 15;
            this.lblDisplayQuantity.Text = "Display Quantity";
            // 
            // lblPriceSource
            // 
            this.lblPriceSource.AutoSize = true;
            this.lblPriceSource.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblPriceSource.Location = new System.Drawing.Point(341, 62);
            this.lblPriceSource.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblPriceSource.Name = "lblPriceSource";
            this.lblPriceSource.Size = new System.Drawing.Size(69, 13);
            this.lblPriceSource.TabIndex = 13;
            this.lblPriceSource.Text = "Price Source";
            // 
            // lblSide
            // 
            this.lblSide.AutoSize = true;
            this.lblSide.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblSide.Location = new System.Drawing.Point(17, 15);
            this.lblSide.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblSide.Name = "lblSide";
            this.lblSide.Size = new System.Drawing.Size(29, 13);
            this.lblSide.TabIndex = 0;
            this.lblSide.Text = "Side";
            // 
            // lblMaxPosition
            // 
            this.lblMaxPosition.AutoSize = true;
            this.lblMaxPosition.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblMaxPosition.Location = new System.Drawing.Point(669, 111);
            this.lblMaxPosition.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblMaxPosition.Name = "lblMaxPosition";
            this.lblMaxPosition.Size = new System.Drawing.Size(113, 13);
            this.lblMaxPosition.TabIndex = 25;
            this.lblMaxPosition.Text = "Max Position(Shares)";
            // 
            // lblMaxExposure
            // 
            this.lblMaxExposure.AutoSize = true;
            this.lblMaxExposure.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblMaxExposure.Location = new System.Drawing.Point(838, 111);
            this.lblMaxExposure.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblMaxExposure.Name = "lblMaxExposure";
            this.lblMaxExposure.Size = new System.Drawing.Size(90, 13);
            this.lblMaxExposure.TabIndex = 26;
            this.lblMaxExposure.Text = "Max Exposure($)";
            // 
            // lblTrailAmount
            // 
            this.lblTrailAmount.AutoSize = true;
            this.lblTrailAmount.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblTrailAmount.Location = new System.Drawing.Point(665, 15);
            this.lblTrailAmount.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblTrailAmount.Name = "lblTrailAmount";
            this.lblTrailAmount.Size = new System.Drawing.Size(72, 13);
            this.lblTrailAmount.TabIndex = 32;
            this.lblTrailAmount.Text = "Trail Amount";
            // 
            // lblPeggedIntructions
            // 
            this.lblPeggedIntructions.AutoSize = true;
            this.lblPeggedIntructions.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblPeggedIntructions.Location = new System.Drawing.Point(669, 15);
            this.lblPeggedIntructions.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblPeggedIntructions.Name = "lblPeggedIntructions";
            this.lblPeggedIntructions.Size = new System.Drawing.Size(110, 13);
            this.lblPeggedIntructions.TabIndex = 4;
            this.lblPeggedIntructions.Text = "Pegged Instructions";
            // 
            // tabPageOrderActions
            // 
            this.tabPageOrderActions.Controls.Add(this.groupBox2);
            this.tabPageOrderActions.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageOrderActions.Margin = new System.Windows.Forms.Padding(6);
            this.tabPageOrderActions.Name = "tabPageOrderActions";
            this.tabPageOrderActions.Size = new System.Drawing.Size(2226, 262);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.checkOrderActionGlobal);
            this.groupBox2.Controls.Add(this.comboOrderAction);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.lblOrderActionConfirmation);
            this.groupBox2.Controls.Add(this.checkOrderActionConfirmation);
            this.groupBox2.Controls.Add(this.comboOrderSelection);
            this.groupBox2.Controls.Add(this.labelOrderActionSelection);
            this.groupBox2.Location = new System.Drawing.Point(5, 95);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(6);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox2.Size = new System.Drawing.Size(2217, 167);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            // 
            // checkOrderActionGlobal
            // 
            this.checkOrderActionGlobal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkOrderActionGlobal.Location = new System.Drawing.Point(14, 67);
            this.checkOrderActionGlobal.Margin = new System.Windows.Forms.Padding(6);
            this.checkOrderActionGlobal.Name = "checkOrderActionGlobal";
            this.checkOrderActionGlobal.Size = new System.Drawing.Size(2192, 20);
            this.checkOrderActionGlobal.TabIndex = 4;
            this.checkOrderActionGlobal.Text = "Make this a Systemwide HotKey. Several combinations are restricted to limit side " +
    "effects with other applications.";
            this.checkOrderActionGlobal.CheckedChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboOrderAction
            // 
            this.comboOrderAction.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboOrderAction.Location = new System.Drawing.Point(174, 34);
            this.comboOrderAction.Margin = new System.Windows.Forms.Padding(6);
            this.comboOrderAction.Name = "comboOrderAction";
            this.comboOrderAction.Size = new System.Drawing.Size(148, 25);
            this.comboOrderAction.TabIndex = 3;
            this.comboOrderAction.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label1.Location = new System.Drawing.Point(174, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Action";
            // 
            // lblOrderActionConfirmation
            // 
            this.lblOrderActionConfirmation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOrderActionConfirmation.Location = new System.Drawing.Point(13, 113);
            this.lblOrderActionConfirmation.Margin = new System.Windows.Forms.Padding(6);
            this.lblOrderActionConfirmation.Name = "lblOrderActionConfirmation";
            this.lblOrderActionConfirmation.Size = new System.Drawing.Size(2192, 32);
            this.lblOrderActionConfirmation.TabIndex = 6;
            this.lblOrderActionConfirmation.TabStop = true;
            this.lblOrderActionConfirmation.Value = resources.GetString("lblOrderActionConfirmation.Value");
            // 
            // checkOrderActionConfirmation
            // 
            this.checkOrderActionConfirmation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkOrderActionConfirmation.Location = new System.Drawing.Point(14, 90);
            this.checkOrderActionConfirmation.Margin = new System.Windows.Forms.Padding(6);
            this.checkOrderActionConfirmation.Name = "checkOrderActionConfirmation";
            this.checkOrderActionConfirmation.Size = new System.Drawing.Size(2192, 20);
            this.checkOrderActionConfirmation.TabIndex = 5;
            this.checkOrderActionConfirmation.Text = "Confirm Order Placement?";
            this.checkOrderActionConfirmation.CheckedChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboOrderSelection
            // 
            this.comboOrderSelection.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboOrderSelection.Location = new System.Drawing.Point(14, 34);
            this.comboOrderSelection.Margin = new System.Windows.Forms.Padding(6);
            this.comboOrderSelection.Name = "comboOrderSelection";
            this.comboOrderSelection.Size = new System.Drawing.Size(148, 25);
            this.comboOrderSelection.TabIndex = 2;
            this.comboOrderSelection.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // labelOrderActionSelection
            // 
            this.labelOrderActionSelection.AutoSize = true;
            this.labelOrderActionSelection.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.labelOrderActionSelection.Location = new System.Drawing.Point(14, 14);
            this.labelOrderActionSelection.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelOrderActionSelection.Name = "labelOrderActionSelection";
            this.labelOrderActionSelection.Size = new System.Drawing.Size(72, 13);
            this.labelOrderActionSelection.TabIndex = 0;
            this.labelOrderActionSelection.Text = "Which Orders";
            // 
            // tabPageLiquidate
            // 
            this.tabPageLiquidate.Controls.Add(this.groupBox1);
            this.tabPageLiquidate.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageLiquidate.Margin = new System.Windows.Forms.Padding(6);
            this.tabPageLiquidate.Name = "tabPageLiquidate";
            this.tabPageLiquidate.Size = new System.Drawing.Size(2226, 262);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.comboSecurityType);
            this.groupBox1.Controls.Add(this.txtLiquidateQtyPct);
            this.groupBox1.Controls.Add(this.comboRoutesLiquidate);
            this.groupBox1.Controls.Add(this.lblSecurityType);
            this.groupBox1.Controls.Add(this.checkLiquidateGlobal);
            this.groupBox1.Controls.Add(this.lblLiquidateActionConfirmation);
            this.groupBox1.Controls.Add(this.checkLiquidateConfirmation);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Location = new System.Drawing.Point(5, 95);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(6);
            this.groupBox1.Size = new System.Drawing.Size(2217, 167);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // comboSecurityType
            // 
            this.comboSecurityType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboSecurityType.Location = new System.Drawing.Point(383, 34);
            this.comboSecurityType.Margin = new System.Windows.Forms.Padding(6);
            this.comboSecurityType.Name = "comboSecurityType";
            this.comboSecurityType.Size = new System.Drawing.Size(208, 25);
            this.comboSecurityType.TabIndex = 6;
            this.comboSecurityType.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // txtLiquidateQtyPct
            // 
            this.txtLiquidateQtyPct.Location = new System.Drawing.Point(14, 34);
            this.txtLiquidateQtyPct.Margin = new System.Windows.Forms.Padding(6);
            this.txtLiquidateQtyPct.Name = "txtLiquidateQtyPct";
            this.txtLiquidateQtyPct.Size = new System.Drawing.Size(117, 23);
            this.txtLiquidateQtyPct.TabIndex = 3;
            this.txtLiquidateQtyPct.Text = "100";
            this.txtLiquidateQtyPct.TextChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // comboRoutesLiquidate
            // 
            this.comboRoutesLiquidate.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboRoutesLiquidate.Location = new System.Drawing.Point(163, 34);
            this.comboRoutesLiquidate.Margin = new System.Windows.Forms.Padding(6);
            this.comboRoutesLiquidate.Name = "comboRoutesLiquidate";
            this.comboRoutesLiquidate.Size = new System.Drawing.Size(208, 25);
            this.comboRoutesLiquidate.TabIndex = 5;
            this.comboRoutesLiquidate.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // lblSecurityType
            // 
            this.lblSecurityType.AutoSize = true;
            this.lblSecurityType.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblSecurityType.Location = new System.Drawing.Point(386, 15);
            this.lblSecurityType.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblSecurityType.Name = "lblSecurityType";
            this.lblSecurityType.Size = new System.Drawing.Size(125, 13);
            this.lblSecurityType.TabIndex = 2;
            this.lblSecurityType.Text = "Liquidate Stocks/Options";
            // 
            // checkLiquidateGlobal
            // 
            this.checkLiquidateGlobal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkLiquidateGlobal.Location = new System.Drawing.Point(14, 67);
            this.checkLiquidateGlobal.Margin = new System.Windows.Forms.Padding(6);
            this.checkLiquidateGlobal.Name = "checkLiquidateGlobal";
            this.checkLiquidateGlobal.Size = new System.Drawing.Size(2177, 20);
            this.checkLiquidateGlobal.TabIndex = 7;
            this.checkLiquidateGlobal.Text = "Make this a Systemwide HotKey. Several combinations are restricted to limit side " +
    "effects with other applications.";
            this.checkLiquidateGlobal.CheckedChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // lblLiquidateActionConfirmation
            // 
            this.lblLiquidateActionConfirmation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLiquidateActionConfirmation.Location = new System.Drawing.Point(13, 113);
            this.lblLiquidateActionConfirmation.Margin = new System.Windows.Forms.Padding(6);
            this.lblLiquidateActionConfirmation.Name = "lblLiquidateActionConfirmation";
            this.lblLiquidateActionConfirmation.Size = new System.Drawing.Size(2193, 36);
            this.lblLiquidateActionConfirmation.TabIndex = 9;
            this.lblLiquidateActionConfirmation.TabStop = true;
            this.lblLiquidateActionConfirmation.Value = resources.GetString("lblLiquidateActionConfirmation.Value");
            // 
            // checkLiquidateConfirmation
            // 
            this.checkLiquidateConfirmation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkLiquidateConfirmation.Location = new System.Drawing.Point(14, 90);
            this.checkLiquidateConfirmation.Margin = new System.Windows.Forms.Padding(6);
            this.checkLiquidateConfirmation.Name = "checkLiquidateConfirmation";
            this.checkLiquidateConfirmation.Size = new System.Drawing.Size(2193, 20);
            this.checkLiquidateConfirmation.TabIndex = 8;
            this.checkLiquidateConfirmation.Text = "Confirm Order Placement?";
            this.checkLiquidateConfirmation.CheckedChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(132, 37);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(18, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "%";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label9.Location = new System.Drawing.Point(163, 15);
            this.label9.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(36, 13);
            this.label9.TabIndex = 1;
            this.label9.Text = "Route";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label13.Location = new System.Drawing.Point(14, 15);
            this.label13.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(71, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "% of Position";
            // 
            // tabPageSymbolLocate
            // 
            this.tabPageSymbolLocate.Controls.Add(this.groupBoxSymbolLocate);
            this.tabPageSymbolLocate.Location = new System.Drawing.Point(-10000, -10000);
            this.tabPageSymbolLocate.Name = "tabPageSymbolLocate";
            this.tabPageSymbolLocate.Size = new System.Drawing.Size(2226, 262);
            // 
            // groupBoxSymbolLocate
            // 
            this.groupBoxSymbolLocate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSymbolLocate.Controls.Add(this.tzUltraNumericEditorQuantity);
            this.groupBoxSymbolLocate.Controls.Add(this.infoIconSymbolLocate);
            this.groupBoxSymbolLocate.Controls.Add(this.labelSymbolLocateTooltip);
            this.groupBoxSymbolLocate.Controls.Add(this.comboSymbolLocateQuantityType);
            this.groupBoxSymbolLocate.Controls.Add(this.label6);
            this.groupBoxSymbolLocate.Controls.Add(this.labelUnits);
            this.groupBoxSymbolLocate.Controls.Add(this.uosLocateAction);
            this.groupBoxSymbolLocate.Location = new System.Drawing.Point(5, 95);
            this.groupBoxSymbolLocate.Margin = new System.Windows.Forms.Padding(6);
            this.groupBoxSymbolLocate.Name = "groupBoxSymbolLocate";
            this.groupBoxSymbolLocate.Padding = new System.Windows.Forms.Padding(6);
            this.groupBoxSymbolLocate.Size = new System.Drawing.Size(2201, 167);
            this.groupBoxSymbolLocate.TabIndex = 1;
            this.groupBoxSymbolLocate.TabStop = false;
            // 
            // tzUltraNumericEditorQuantity
            // 
            this.tzUltraNumericEditorQuantity.AllowPercent = true;
            appearance4.TextHAlignAsString = "Right";
            appearance4.TextTrimming = Infragistics.Win.TextTrimming.Character;
            this.tzUltraNumericEditorQuantity.Appearance = appearance4;
            this.tzUltraNumericEditorQuantity.AutoSize = false;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(105)))), ((int)(((byte)(105)))), ((int)(((byte)(105)))));
            appearance5.ForeColor = System.Drawing.Color.WhiteSmoke;
            spinEditorButton2.Appearance = appearance5;
            spinEditorButton2.Interval = 100;
            spinEditorButton2.Key = "SpinButton";
            this.tzUltraNumericEditorQuantity.ButtonsRight.Add(spinEditorButton2);
            this.tzUltraNumericEditorQuantity.DefaultIncrement = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tzUltraNumericEditorQuantity.DollarDecimalPrecision = 2;
            this.tzUltraNumericEditorQuantity.DollarIncrement = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.tzUltraNumericEditorQuantity.DollarValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.tzUltraNumericEditorQuantity.FullSelectionOnGotFocus = true;
            this.tzUltraNumericEditorQuantity.Location = new System.Drawing.Point(176, 41);
            this.tzUltraNumericEditorQuantity.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.tzUltraNumericEditorQuantity.MaskInput = "nnnnnnn.nn";
            this.tzUltraNumericEditorQuantity.MaxValue = ((object)(9999999.99));
            this.tzUltraNumericEditorQuantity.MinValue = ((object)(0));
            this.tzUltraNumericEditorQuantity.Name = "tzUltraNumericEditorQuantity";
            this.tzUltraNumericEditorQuantity.NullText = "0.00";
            this.tzUltraNumericEditorQuantity.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.tzUltraNumericEditorQuantity.PercentValue = ((object)(0D));
            this.tzUltraNumericEditorQuantity.PromptChar = ' ';
            this.tzUltraNumericEditorQuantity.RememberSymbolValue = false;
            this.tzUltraNumericEditorQuantity.RoundToNearestWholeNumberOnSpinner = true;
            this.tzUltraNumericEditorQuantity.SelectFractionalPartWhitespace = false;
            this.tzUltraNumericEditorQuantity.ShowSpinButton = true;
            this.tzUltraNumericEditorQuantity.ShowSymbolButton = false;
            this.tzUltraNumericEditorQuantity.ShowZeroAsText = false;
            this.tzUltraNumericEditorQuantity.Size = new System.Drawing.Size(100, 20);
            this.tzUltraNumericEditorQuantity.SnapUpFromOne = false;
            this.tzUltraNumericEditorQuantity.SpinIncrement = ((object)(0.01));
            this.tzUltraNumericEditorQuantity.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Never;
            this.tzUltraNumericEditorQuantity.Symbol = caltaVan.UserControls.TZUltraNumericEditor.SymbolEnum.Dollar;
            this.tzUltraNumericEditorQuantity.TabIndex = 14;
            this.tzUltraNumericEditorQuantity.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
            this.tzUltraNumericEditorQuantity.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.tzUltraNumericEditorQuantity.ZeroText = "Unlimited";
            this.tzUltraNumericEditorQuantity.ZeroTextForeColor = null;
            this.tzUltraNumericEditorQuantity.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            this.tzUltraNumericEditorQuantity.Leave += new System.EventHandler(this.tzUltraNumericEditorQuantity_Leave);
            // 
            // infoIconSymbolLocate
            // 
            this.infoIconSymbolLocate.BorderShadowColor = System.Drawing.Color.Empty;
            this.infoIconSymbolLocate.Image = ((object)(resources.GetObject("infoIconSymbolLocate.Image")));
            this.infoIconSymbolLocate.Location = new System.Drawing.Point(8, 72);
            this.infoIconSymbolLocate.Margin = new System.Windows.Forms.Padding(6);
            this.infoIconSymbolLocate.Name = "infoIconSymbolLocate";
            this.infoIconSymbolLocate.Size = new System.Drawing.Size(30, 30);
            this.infoIconSymbolLocate.TabIndex = 13;
            // 
            // labelSymbolLocateTooltip
            // 
            this.labelSymbolLocateTooltip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance6.FontData.Name = "Segoe UI";
            appearance6.FontData.SizeInPoints = 9F;
            appearance6.TextVAlignAsString = "Top";
            this.labelSymbolLocateTooltip.Appearance = appearance6;
            this.labelSymbolLocateTooltip.Location = new System.Drawing.Point(39, 77);
            this.labelSymbolLocateTooltip.Margin = new System.Windows.Forms.Padding(6);
            this.labelSymbolLocateTooltip.Name = "labelSymbolLocateTooltip";
            this.labelSymbolLocateTooltip.Size = new System.Drawing.Size(2150, 38);
            this.labelSymbolLocateTooltip.TabIndex = 11;
            this.labelSymbolLocateTooltip.TabStop = true;
            this.labelSymbolLocateTooltip.Value = "HotKey help text appears here at runtime...";
            // 
            // comboSymbolLocateQuantityType
            // 
            this.comboSymbolLocateQuantityType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboSymbolLocateQuantityType.Location = new System.Drawing.Point(12, 41);
            this.comboSymbolLocateQuantityType.Margin = new System.Windows.Forms.Padding(6);
            this.comboSymbolLocateQuantityType.Name = "comboSymbolLocateQuantityType";
            this.comboSymbolLocateQuantityType.Size = new System.Drawing.Size(154, 25);
            this.comboSymbolLocateQuantityType.TabIndex = 9;
            this.comboSymbolLocateQuantityType.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.label6.Location = new System.Drawing.Point(9, 21);
            this.label6.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Quantity Type";
            // 
            // labelUnits
            // 
            this.labelUnits.AutoSize = true;
            this.labelUnits.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.labelUnits.Location = new System.Drawing.Point(173, 21);
            this.labelUnits.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.labelUnits.Name = "labelUnits";
            this.labelUnits.Size = new System.Drawing.Size(51, 13);
            this.labelUnits.TabIndex = 8;
            this.labelUnits.Text = "Quantity";
            // 
            // uosLocateAction
            // 
            this.uosLocateAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uosLocateAction.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem1.CheckState = System.Windows.Forms.CheckState.Checked;
            valueListItem1.DataValue = "0";
            valueListItem1.DisplayText = "Add active symbol only";
            valueListItem2.DataValue = "1";
            valueListItem2.DisplayText = "Add active symbol then perform locate";
            this.uosLocateAction.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.uosLocateAction.Location = new System.Drawing.Point(289, 45);
            this.uosLocateAction.Name = "uosLocateAction";
            this.uosLocateAction.Size = new System.Drawing.Size(1790, 21);
            this.uosLocateAction.TabIndex = 1;
            this.uosLocateAction.ValueChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.txtKeyboardShortcut);
            this.ultraTabPageControl1.Controls.Add(this.txtHotKeyDescription);
            this.ultraTabPageControl1.Controls.Add(this.lblHotKeyInput);
            this.ultraTabPageControl1.Controls.Add(this.lblHotKeyName);
            this.ultraTabPageControl1.Controls.Add(this.label4);
            this.ultraTabPageControl1.Controls.Add(this.comboHotKeyAction);
            this.ultraTabPageControl1.Controls.Add(this.hotKeyOptionsPanel);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 25);
            this.ultraTabPageControl1.Margin = new System.Windows.Forms.Padding(6);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(2234, 1355);
            // 
            // txtKeyboardShortcut
            // 
            this.txtKeyboardShortcut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtKeyboardShortcut.Location = new System.Drawing.Point(828, 31);
            this.txtKeyboardShortcut.Margin = new System.Windows.Forms.Padding(6);
            this.txtKeyboardShortcut.Name = "txtKeyboardShortcut";
            this.txtKeyboardShortcut.ReadOnly = true;
            this.txtKeyboardShortcut.Size = new System.Drawing.Size(1394, 23);
            this.txtKeyboardShortcut.TabIndex = 2;
            this.txtKeyboardShortcut.TextChanged += new System.EventHandler(this.SomeValueChanged);
            this.txtKeyboardShortcut.KeyUp += new System.Windows.Forms.KeyEventHandler(this.hotkeyInput_KeyUp);
            // 
            // txtHotKeyDescription
            // 
            this.txtHotKeyDescription.Location = new System.Drawing.Point(233, 31);
            this.txtHotKeyDescription.Margin = new System.Windows.Forms.Padding(6);
            this.txtHotKeyDescription.Name = "txtHotKeyDescription";
            this.txtHotKeyDescription.Size = new System.Drawing.Size(582, 23);
            this.txtHotKeyDescription.TabIndex = 1;
            this.txtHotKeyDescription.TextChanged += new System.EventHandler(this.SomeValueChanged);
            // 
            // lblHotKeyInput
            // 
            this.lblHotKeyInput.AutoSize = true;
            this.lblHotKeyInput.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblHotKeyInput.Location = new System.Drawing.Point(825, 10);
            this.lblHotKeyInput.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblHotKeyInput.Name = "lblHotKeyInput";
            this.lblHotKeyInput.Size = new System.Drawing.Size(97, 13);
            this.lblHotKeyInput.TabIndex = 2;
            this.lblHotKeyInput.Text = "Keyboard Shortcut";
            // 
            // lblHotKeyName
            // 
            this.lblHotKeyName.AutoSize = true;
            this.lblHotKeyName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblHotKeyName.Location = new System.Drawing.Point(232, 9);
            this.lblHotKeyName.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblHotKeyName.Name = "lblHotKeyName";
            this.lblHotKeyName.Size = new System.Drawing.Size(60, 13);
            this.lblHotKeyName.TabIndex = 1;
            this.lblHotKeyName.Text = "Description";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label4.Location = new System.Drawing.Point(6, 10);
            this.label4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Action";
            // 
            // comboHotKeyAction
            // 
            this.comboHotKeyAction.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.comboHotKeyAction.Location = new System.Drawing.Point(8, 31);
            this.comboHotKeyAction.Margin = new System.Windows.Forms.Padding(6);
            this.comboHotKeyAction.Name = "comboHotKeyAction";
            this.comboHotKeyAction.Size = new System.Drawing.Size(213, 25);
            this.comboHotKeyAction.TabIndex = 0;
            this.comboHotKeyAction.ValueChanged += new System.EventHandler(this.comboHotKeyAction_SelectedIndexChanged);
            // 
            // hotKeyOptionsPanel
            // 
            this.hotKeyOptionsPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.hotKeyOptionsPanel.ColumnCount = 1;
            this.hotKeyOptionsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.hotKeyOptionsPanel.Controls.Add(this.gridHotKeys, 0, 3);
            this.hotKeyOptionsPanel.Controls.Add(this.ultraPanel1, 0, 2);
            this.hotKeyOptionsPanel.Controls.Add(this.ultraExpandableGroupBoxButtonOptions, 0, 1);
            this.hotKeyOptionsPanel.Controls.Add(this.tabControlGlobalHotkey, 0, 0);
            this.hotKeyOptionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyOptionsPanel.Location = new System.Drawing.Point(0, 0);
            this.hotKeyOptionsPanel.Margin = new System.Windows.Forms.Padding(6);
            this.hotKeyOptionsPanel.Name = "hotKeyOptionsPanel";
            this.hotKeyOptionsPanel.RowCount = 4;
            this.hotKeyOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 274F));
            this.hotKeyOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 218F));
            this.hotKeyOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
            this.hotKeyOptionsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.hotKeyOptionsPanel.Size = new System.Drawing.Size(2234, 1355);
            this.hotKeyOptionsPanel.TabIndex = 331;
            // 
            // gridHotKeys
            // 
            this.gridHotKeys.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridHotKeys.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridHotKeys.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridHotKeys.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridHotKeys.DisplayLayout.GroupByBox.Hidden = true;
            this.gridHotKeys.DisplayLayout.MaxColScrollRegions = 1;
            this.gridHotKeys.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridHotKeys.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridHotKeys.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridHotKeys.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridHotKeys.DisplayLayout.Override.CellPadding = 0;
            this.gridHotKeys.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridHotKeys.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridHotKeys.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.gridHotKeys.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            scrollBarLook1.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridHotKeys.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.gridHotKeys.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.gridHotKeys.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridHotKeys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridHotKeys.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridHotKeys.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridHotKeys.Location = new System.Drawing.Point(6, 537);
            this.gridHotKeys.Margin = new System.Windows.Forms.Padding(6);
            this.gridHotKeys.Name = "gridHotKeys";
            this.gridHotKeys.Size = new System.Drawing.Size(2222, 812);
            this.gridHotKeys.TabIndex = 0;
            this.gridHotKeys.UseAppStyling = false;
            this.gridHotKeys.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.gridHotKeys.BeforeRowActivate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.gridHotKeys_BeforeRowActivate);
            this.gridHotKeys.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.gridHotKeys_AfterSelectChange);
            this.gridHotKeys.BeforeRowDeactivate += new System.ComponentModel.CancelEventHandler(this.gridHotKeys_BeforeRowDeactivate);
            this.gridHotKeys.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.gridHotKeys_BeforeRowsDeleted);
            this.gridHotKeys.BeforeSortChange += new Infragistics.Win.UltraWinGrid.BeforeSortChangeEventHandler(this.gridHotKeys_BeforeSortChange);
            // 
            // ultraPanel1
            // 
            // 
            // ultraPanel1.ClientArea
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.upnlHotKeyCommandButtons);
            this.ultraPanel1.ClientArea.Controls.Add(this.label2);
            this.ultraPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraPanel1.Location = new System.Drawing.Point(6, 498);
            this.ultraPanel1.Margin = new System.Windows.Forms.Padding(6);
            this.ultraPanel1.Name = "ultraPanel1";
            this.ultraPanel1.Size = new System.Drawing.Size(2222, 27);
            this.ultraPanel1.TabIndex = 2;
            // 
            // upnlHotKeyCommandButtons
            // 
            // 
            // upnlHotKeyCommandButtons.ClientArea
            // 
            this.upnlHotKeyCommandButtons.ClientArea.Controls.Add(this.ubtnHotKeyKeepEdits);
            this.upnlHotKeyCommandButtons.ClientArea.Controls.Add(this.ubtnHotKeyRemove);
            this.upnlHotKeyCommandButtons.ClientArea.Controls.Add(this.ubtnHotKeyUndoEdits);
            this.upnlHotKeyCommandButtons.ClientArea.Controls.Add(this.ubtnHotKeyRemoveAll);
            this.upnlHotKeyCommandButtons.ClientArea.Controls.Add(this.ubtnHotKeyCreateNew);
            this.upnlHotKeyCommandButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.upnlHotKeyCommandButtons.Location = new System.Drawing.Point(1421, 0);
            this.upnlHotKeyCommandButtons.Name = "upnlHotKeyCommandButtons";
            this.upnlHotKeyCommandButtons.Size = new System.Drawing.Size(801, 27);
            this.upnlHotKeyCommandButtons.TabIndex = 5;
            // 
            // ubtnHotKeyKeepEdits
            // 
            this.ubtnHotKeyKeepEdits.Location = new System.Drawing.Point(1, 0);
            this.ubtnHotKeyKeepEdits.Margin = new System.Windows.Forms.Padding(6);
            this.ubtnHotKeyKeepEdits.Name = "ubtnHotKeyKeepEdits";
            this.ubtnHotKeyKeepEdits.Size = new System.Drawing.Size(150, 26);
            this.ubtnHotKeyKeepEdits.TabIndex = 0;
            this.ubtnHotKeyKeepEdits.Text = "Keep HotKey Edits";
            this.ubtnHotKeyKeepEdits.Click += new System.EventHandler(this.ubtnHotKeyKeepEdits_Click);
            // 
            // ubtnHotKeyRemove
            // 
            this.ubtnHotKeyRemove.Location = new System.Drawing.Point(487, 0);
            this.ubtnHotKeyRemove.Margin = new System.Windows.Forms.Padding(6);
            this.ubtnHotKeyRemove.Name = "ubtnHotKeyRemove";
            this.ubtnHotKeyRemove.Size = new System.Drawing.Size(150, 26);
            this.ubtnHotKeyRemove.TabIndex = 3;
            this.ubtnHotKeyRemove.Text = "&Remove HotKey...";
            this.ubtnHotKeyRemove.Click += new System.EventHandler(this.ubtnHotKeyRemove_Click);
            // 
            // ubtnHotKeyUndoEdits
            // 
            this.ubtnHotKeyUndoEdits.Location = new System.Drawing.Point(163, 0);
            this.ubtnHotKeyUndoEdits.Margin = new System.Windows.Forms.Padding(6);
            this.ubtnHotKeyUndoEdits.Name = "ubtnHotKeyUndoEdits";
            this.ubtnHotKeyUndoEdits.Size = new System.Drawing.Size(150, 26);
            this.ubtnHotKeyUndoEdits.TabIndex = 1;
            this.ubtnHotKeyUndoEdits.Text = "Undo HotKey Edits...";
            this.ubtnHotKeyUndoEdits.Click += new System.EventHandler(this.ubtnHotKeyUndoEdits_Click);
            // 
            // ubtnHotKeyRemoveAll
            // 
            this.ubtnHotKeyRemoveAll.Location = new System.Drawing.Point(649, 0);
            this.ubtnHotKeyRemoveAll.Margin = new System.Windows.Forms.Padding(6);
            this.ubtnHotKeyRemoveAll.Name = "ubtnHotKeyRemoveAll";
            this.ubtnHotKeyRemoveAll.Size = new System.Drawing.Size(150, 26);
            this.ubtnHotKeyRemoveAll.TabIndex = 4;
            this.ubtnHotKeyRemoveAll.Text = "Remove &All HotKeys...";
            this.ubtnHotKeyRemoveAll.Click += new System.EventHandler(this.ubtnHotKeyRemoveAll_Click);
            // 
            // ubtnHotKeyCreateNew
            // 
            this.ubtnHotKeyCreateNew.Location = new System.Drawing.Point(325, 0);
            this.ubtnHotKeyCreateNew.Margin = new System.Windows.Forms.Padding(6);
            this.ubtnHotKeyCreateNew.Name = "ubtnHotKeyCreateNew";
            this.ubtnHotKeyCreateNew.Size = new System.Drawing.Size(150, 26);
            this.ubtnHotKeyCreateNew.TabIndex = 2;
            this.ubtnHotKeyCreateNew.Text = "Create &New HotKey";
            this.ubtnHotKeyCreateNew.Click += new System.EventHandler(this.ubtnHotKeyCreateNew_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(0, 13);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "HotKeys Grid";
            // 
            // ultraExpandableGroupBoxButtonOptions
            // 
            this.ultraExpandableGroupBoxButtonOptions.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            this.ultraExpandableGroupBoxButtonOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraExpandableGroupBoxButtonOptions.ExpandedSize = new System.Drawing.Size(2229, 208);
            this.ultraExpandableGroupBoxButtonOptions.ExpansionIndicator = Infragistics.Win.Misc.GroupBoxExpansionIndicator.Far;
            this.ultraExpandableGroupBoxButtonOptions.HeaderClickAction = Infragistics.Win.Misc.GroupBoxHeaderClickAction.ToggleExpansion;
            this.ultraExpandableGroupBoxButtonOptions.HeaderPosition = Infragistics.Win.Misc.GroupBoxHeaderPosition.TopInsideBorder;
            this.ultraExpandableGroupBoxButtonOptions.Location = new System.Drawing.Point(0, 279);
            this.ultraExpandableGroupBoxButtonOptions.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.ultraExpandableGroupBoxButtonOptions.Name = "ultraExpandableGroupBoxButtonOptions";
            this.ultraExpandableGroupBoxButtonOptions.Size = new System.Drawing.Size(2229, 208);
            this.ultraExpandableGroupBoxButtonOptions.SupportsZooming = false;
            this.ultraExpandableGroupBoxButtonOptions.TabIndex = 1;
            this.ultraExpandableGroupBoxButtonOptions.Text = "HotKey Button Options";
            this.ultraExpandableGroupBoxButtonOptions.ExpandedStateChanging += new System.ComponentModel.CancelEventHandler(this.ultraExpandableGroupBox1_ExpandedStateChanging);
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.hotKeyButtonOptions);
            this.ultraExpandableGroupBoxPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(3, 20);
            this.ultraExpandableGroupBoxPanel1.Margin = new System.Windows.Forms.Padding(6);
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            this.ultraExpandableGroupBoxPanel1.Size = new System.Drawing.Size(2223, 185);
            this.ultraExpandableGroupBoxPanel1.TabIndex = 0;
            // 
            // hotKeyButtonOptions
            // 
            this.hotKeyButtonOptions.Caption = "";
            this.hotKeyButtonOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyButtonOptions.Location = new System.Drawing.Point(0, 0);
            this.hotKeyButtonOptions.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.hotKeyButtonOptions.Name = "hotKeyButtonOptions";
            this.hotKeyButtonOptions.Size = new System.Drawing.Size(2223, 185);
            this.hotKeyButtonOptions.TabIndex = 0;
            // 
            // tabControlGlobalHotkey
            // 
            this.tabControlGlobalHotkey.AllowTabClosing = false;
            this.tabControlGlobalHotkey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlGlobalHotkey.Controls.Add(this.tabPageLiquidate);
            this.tabControlGlobalHotkey.Controls.Add(this.ultraTabSharedControlsPage2);
            this.tabControlGlobalHotkey.Controls.Add(this.tabPageGlobal);
            this.tabControlGlobalHotkey.Controls.Add(this.tabPageOrder);
            this.tabControlGlobalHotkey.Controls.Add(this.tabPageOrderActions);
            this.tabControlGlobalHotkey.Controls.Add(this.tabPageSymbolLocate);
            this.tabControlGlobalHotkey.Location = new System.Drawing.Point(2, 6);
            this.tabControlGlobalHotkey.Margin = new System.Windows.Forms.Padding(2, 6, 6, 6);
            this.tabControlGlobalHotkey.Name = "tabControlGlobalHotkey";
            this.tabControlGlobalHotkey.ScrollButtons = Infragistics.Win.UltraWinTabs.TabScrollButtons.None;
            this.tabControlGlobalHotkey.SharedControls.AddRange(new System.Windows.Forms.Control[] {
            this.lblHotKeyActionDescription});
            this.tabControlGlobalHotkey.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.tabControlGlobalHotkey.Size = new System.Drawing.Size(2226, 262);
            this.tabControlGlobalHotkey.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio;
            this.tabControlGlobalHotkey.TabIndex = 0;
            ultraTab3.TabPage = this.tabPageGlobal;
            ultraTab3.Text = "Global";
            ultraTab4.TabPage = this.tabPageOrder;
            ultraTab4.Text = "Order";
            ultraTab1.TabPage = this.tabPageOrderActions;
            ultraTab1.Text = "OrderActions";
            ultraTab2.TabPage = this.tabPageLiquidate;
            ultraTab2.Text = "Liquidate";
            ultraTab5.TabPage = this.tabPageSymbolLocate;
            ultraTab5.Text = "SymbolLocate";
            this.tabControlGlobalHotkey.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab3,
            ultraTab4,
            ultraTab1,
            ultraTab2,
            ultraTab5});
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Controls.Add(this.lblHotKeyActionDescription);
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage2.Margin = new System.Windows.Forms.Padding(6);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(2226, 262);
            // 
            // lblHotKeyActionDescription
            // 
            this.lblHotKeyActionDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance7.FontData.Name = "Segoe UI";
            appearance7.FontData.SizeInPoints = 9F;
            appearance7.TextVAlignAsString = "Top";
            this.lblHotKeyActionDescription.Appearance = appearance7;
            this.lblHotKeyActionDescription.Location = new System.Drawing.Point(6, 62);
            this.lblHotKeyActionDescription.Margin = new System.Windows.Forms.Padding(6);
            this.lblHotKeyActionDescription.Name = "lblHotKeyActionDescription";
            this.lblHotKeyActionDescription.Size = new System.Drawing.Size(2216, 38);
            this.lblHotKeyActionDescription.TabIndex = 0;
            this.lblHotKeyActionDescription.TabStop = true;
            this.lblHotKeyActionDescription.Value = new Infragistics.Win.FormattedLinkLabel.ParsedFormattedTextValue("HotKey Quick Description");
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.hotKeyDeckManagerUserControl);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Margin = new System.Windows.Forms.Padding(6);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(2234, 1355);
            // 
            // hotKeyDeckManagerUserControl
            // 
            this.hotKeyDeckManagerUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hotKeyDeckManagerUserControl.HotKeyDeckControlDesigner = null;
            this.hotKeyDeckManagerUserControl.Location = new System.Drawing.Point(0, 0);
            this.hotKeyDeckManagerUserControl.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.hotKeyDeckManagerUserControl.Name = "hotKeyDeckManagerUserControl";
            this.hotKeyDeckManagerUserControl.Size = new System.Drawing.Size(2234, 1355);
            this.hotKeyDeckManagerUserControl.TabIndex = 0;
            // 
            // upnlBottom
            // 
            // 
            // upnlBottom.ClientArea
            // 
            this.upnlBottom.ClientArea.Controls.Add(this.upnlCommandButtons);
            this.upnlBottom.ClientArea.Controls.Add(this.lblStatusMessage);
            this.upnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.upnlBottom.Location = new System.Drawing.Point(0, 1383);
            this.upnlBottom.Name = "upnlBottom";
            this.upnlBottom.Size = new System.Drawing.Size(2236, 38);
            this.upnlBottom.TabIndex = 3;
            // 
            // upnlCommandButtons
            // 
            // 
            // upnlCommandButtons.ClientArea
            // 
            this.upnlCommandButtons.ClientArea.Controls.Add(this.ubtnCancel);
            this.upnlCommandButtons.ClientArea.Controls.Add(this.ubtnUndo);
            this.upnlCommandButtons.ClientArea.Controls.Add(this.ubtnOK);
            this.upnlCommandButtons.ClientArea.Controls.Add(this.ubtnApply);
            this.upnlCommandButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.upnlCommandButtons.Location = new System.Drawing.Point(1872, 0);
            this.upnlCommandButtons.Name = "upnlCommandButtons";
            this.upnlCommandButtons.Size = new System.Drawing.Size(364, 38);
            this.upnlCommandButtons.TabIndex = 5;
            // 
            // ubtnCancel
            // 
            this.ubtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ubtnCancel.Location = new System.Drawing.Point(277, 5);
            this.ubtnCancel.Margin = new System.Windows.Forms.Padding(6);
            this.ubtnCancel.Name = "ubtnCancel";
            this.ubtnCancel.ShowOutline = false;
            this.ubtnCancel.Size = new System.Drawing.Size(80, 26);
            this.ubtnCancel.TabIndex = 0;
            this.ubtnCancel.Text = "Cancel";
            this.ubtnCancel.UseAppStyling = false;
            this.ubtnCancel.Click += new System.EventHandler(this.ubtnCancel_Click);
            // 
            // ubtnUndo
            // 
            this.ubtnUndo.Location = new System.Drawing.Point(1, 5);
            this.ubtnUndo.Margin = new System.Windows.Forms.Padding(6);
            this.ubtnUndo.Name = "ubtnUndo";
            this.ubtnUndo.Size = new System.Drawing.Size(80, 26);
            this.ubtnUndo.TabIndex = 0;
            this.ubtnUndo.Text = "&Undo...";
            this.ubtnUndo.UseAppStyling = false;
            this.ubtnUndo.Click += new System.EventHandler(this.ubtnUndo_Click);
            // 
            // ubtnOK
            // 
            this.ubtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ubtnOK.Location = new System.Drawing.Point(185, 5);
            this.ubtnOK.Margin = new System.Windows.Forms.Padding(6);
            this.ubtnOK.Name = "ubtnOK";
            this.ubtnOK.Size = new System.Drawing.Size(80, 26);
            this.ubtnOK.TabIndex = 2;
            this.ubtnOK.Text = "O&K";
            this.ubtnOK.UseAppStyling = false;
            this.ubtnOK.Click += new System.EventHandler(this.ubtnOK_Click);
            // 
            // ubtnApply
            // 
            this.ubtnApply.Location = new System.Drawing.Point(93, 5);
            this.ubtnApply.Margin = new System.Windows.Forms.Padding(6);
            this.ubtnApply.Name = "ubtnApply";
            this.ubtnApply.Size = new System.Drawing.Size(80, 26);
            this.ubtnApply.TabIndex = 1;
            this.ubtnApply.Text = "&Apply";
            this.ubtnApply.UseAppStyling = false;
            this.ubtnApply.Click += new System.EventHandler(this.ubtnApply_Click);
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            appearance8.TextHAlignAsString = "Left";
            appearance8.TextVAlignAsString = "Middle";
            this.lblStatusMessage.Appearance = appearance8;
            this.lblStatusMessage.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusMessage.Location = new System.Drawing.Point(9, 0);
            this.lblStatusMessage.Margin = new System.Windows.Forms.Padding(6);
            this.lblStatusMessage.Name = "lblStatusMessage";
            this.lblStatusMessage.Size = new System.Drawing.Size(1854, 38);
            this.lblStatusMessage.TabIndex = 0;
            // 
            // hotKeyTabControl
            // 
            this.hotKeyTabControl.AllowTabClosing = false;
            this.hotKeyTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.hotKeyTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.hotKeyTabControl.Controls.Add(this.ultraTabPageControl1);
            this.hotKeyTabControl.Controls.Add(this.ultraTabPageControl2);
            this.hotKeyTabControl.Location = new System.Drawing.Point(0, 0);
            this.hotKeyTabControl.Margin = new System.Windows.Forms.Padding(0, 6, 6, 6);
            this.hotKeyTabControl.Name = "hotKeyTabControl";
            this.hotKeyTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.hotKeyTabControl.Size = new System.Drawing.Size(2238, 1383);
            this.hotKeyTabControl.TabIndex = 0;
            ultraTab6.TabPage = this.ultraTabPageControl1;
            ultraTab6.Text = "HotKey Buttons";
            ultraTab7.TabPage = this.ultraTabPageControl2;
            ultraTab7.Text = "HotKey Deck";
            this.hotKeyTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab6,
            ultraTab7});
            this.hotKeyTabControl.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.hotKeyTabControl_SelectedTabChanged);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Margin = new System.Windows.Forms.Padding(6);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(2234, 1355);
            // 
            // HotKeySetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.ubtnCancel;
            this.ClientSize = new System.Drawing.Size(2252, 1460);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(14, 10, 14, 10);
            this.MinimumSize = new System.Drawing.Size(1045, 718);
            this.Name = "HotKeySetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HotKeys Configuration";
            this.WindowLocation = new System.Drawing.Point(15, 15);
            this.WindowSize = new System.Drawing.Size(2252, 1460);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HotKeySetup_FormClosing);
            this.Load += new System.EventHandler(this.HotKeyForms_F2_Load);
            this.Shown += new System.EventHandler(this.HotKeySetup_Shown);
            this.VisibleChanged += new System.EventHandler(this.HotKeySetup_VisibleChanged);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            this.ultraToolbarsManager.EndInit();
            this.tabPageGlobal.ResumeLayout(false);
            this.panelCreateInstructions.ClientArea.ResumeLayout(false);
            this.panelCreateInstructions.ResumeLayout(false);
            this.tabPageOrder.ResumeLayout(false);
            this.L2_grpDetail.ResumeLayout(false);
            this.L2_grpDetail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tzUltraNumericEditorTrailAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboSide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinStopPriceOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinPriceOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPeggedInstructions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboQuantityType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboTimeInForce)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOrderType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboRoutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboStopPriceSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboPriceSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSetupOrderAutoSend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSetupOrderConfirmation)).EndInit();
            this.tabPageOrderActions.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkOrderActionGlobal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOrderAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkOrderActionConfirmation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOrderSelection)).EndInit();
            this.tabPageLiquidate.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboSecurityType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboRoutesLiquidate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLiquidateGlobal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLiquidateConfirmation)).EndInit();
            this.tabPageSymbolLocate.ResumeLayout(false);
            this.groupBoxSymbolLocate.ResumeLayout(false);
            this.groupBoxSymbolLocate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tzUltraNumericEditorQuantity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboSymbolLocateQuantityType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uosLocateAction)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            this.ultraTabPageControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboHotKeyAction)).EndInit();
            this.hotKeyOptionsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridHotKeys)).EndInit();
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ClientArea.PerformLayout();
            this.ultraPanel1.ResumeLayout(false);
            this.upnlHotKeyCommandButtons.ClientArea.ResumeLayout(false);
            this.upnlHotKeyCommandButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraExpandableGroupBoxButtonOptions)).EndInit();
            this.ultraExpandableGroupBoxButtonOptions.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlGlobalHotkey)).EndInit();
            this.tabControlGlobalHotkey.ResumeLayout(false);
            this.ultraTabSharedControlsPage2.ResumeLayout(false);
            this.ultraTabPageControl2.ResumeLayout(false);
            this.upnlBottom.ClientArea.ResumeLayout(false);
            this.upnlBottom.ResumeLayout(false);
            this.upnlCommandButtons.ClientArea.ResumeLayout(false);
            this.upnlCommandButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.hotKeyTabControl)).EndInit();
            this.hotKeyTabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
