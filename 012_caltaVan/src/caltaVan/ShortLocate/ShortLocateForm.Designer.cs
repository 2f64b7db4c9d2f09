using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using caltaVan.Forms;
using caltaVan.ShortLocate.UserControls;
using Infragistics.Win.UltraWinScrollBar;

namespace caltaVan.ShortLocate
{
    public partial class ShortLocateForm : OnDemandLayoutForm, IShortLocateSync, HelpBubbleEngine.IHelpBubbles
    {
        /// <summary>
        /// Builds the layout, including four container editors that pair each edit and render
        /// locate control through the LocateStatusInfo property.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook1 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook3 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook4 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook5 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook6 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook7 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab26 = new Infragistics.Win.UltraWinTabControl.UltraTab(true);
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab27 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab28 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab29 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab30 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab31 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab32 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook8 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook9 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            this.ultraTabPageControl8 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gridInventory = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.editLimitPriceSpinEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraTabPageControl10 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gridHistory = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gridETB = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl5 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gridByBranch = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl6 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gridBySymbol = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraTabPageControl7 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gridByAccount = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainerLeft = new System.Windows.Forms.SplitContainer();
            this.gridPending = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tabControlBottomLeft = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            this.ultraTabSharedControlsPage2 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this.renderLocateControlAcceptCancel = new caltaVan.ShortLocate.UserControls.LocateControlAcceptCancel();
            this.editLocateControlAcceptCancel = new caltaVan.ShortLocate.UserControls.LocateControlAcceptCancel();
            this.renderLocateControlCancel = new caltaVan.ShortLocate.UserControls.LocateControlCancel();
            this.editLocateControlCancel = new caltaVan.ShortLocate.UserControls.LocateControlCancel();
            this.editLocateControlSell = new caltaVan.UI.ShortLocate.UserControls.LocateControlSell();
            this.renderLocateControlSell = new caltaVan.UI.ShortLocate.UserControls.LocateControlSell();
            this.editLocateControlBuy = new caltaVan.UI.ShortLocate.UserControls.LocateControlBuy();
            this.renderLocateControlBuy = new caltaVan.UI.ShortLocate.UserControls.LocateControlBuy();
            this.gridWatchlist = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.editSymbolTextEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.ultraControlContainerEditorBuy = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.ultraControlContainerEditorSell = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.ultraControlContainerEditorAcceptCancel = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.ultraControlContainerEditorCancel = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.gridBySource = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            this.ultraTabPageControl8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInventory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editLimitPriceSpinEditor)).BeginInit();
            this.ultraTabPageControl10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridHistory)).BeginInit();
            this.ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridETB)).BeginInit();
            this.ultraTabPageControl5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridByBranch)).BeginInit();
            this.ultraTabPageControl6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBySymbol)).BeginInit();
            this.ultraTabPageControl7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridByAccount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).BeginInit();
            this.splitContainerLeft.Panel1.SuspendLayout();
            this.splitContainerLeft.Panel2.SuspendLayout();
            this.splitContainerLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPending)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlBottomLeft)).BeginInit();
            this.tabControlBottomLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridWatchlist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editSymbolTextEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraControlContainerEditorBuy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraControlContainerEditorSell)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraControlContainerEditorAcceptCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraControlContainerEditorCancel)).BeginInit();
            this.ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBySource)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFontHolder
            // 
            this.lblFontHolder.Location = new System.Drawing.Point( 840, 102);
            // 
            // BaseForm_Fill_Panel
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.splitContainerMain);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(924, 481);
            // 
            // ultraTabPageControl8
            // 
            this.ultraTabPageControl8.Controls.Add(this.gridInventory);
            this.ultraTabPageControl8.Controls.Add(this.editLimitPriceSpinEditor);
            this.ultraTabPageControl8.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl8.Name = "ultraTabPageControl8";
            this.ultraTabPageControl8.Size = new System.Drawing.Size(501, 274);
            // 
            // gridInventory
            // 
            this.gridInventory.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridInventory.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridInventory.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridInventory.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridInventory.DisplayLayout.GroupByBox.Hidden = true;
            this.gridInventory.DisplayLayout.MaxColScrollRegions = 1;
            this.gridInventory.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridInventory.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridInventory.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridInventory.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridInventory.DisplayLayout.Override.CellPadding = 0;
            this.gridInventory.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridInventory.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridInventory.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            scrollBarLook1.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridInventory.DisplayLayout.ScrollBarLook = scrollBarLook1;
            this.gridInventory.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridInventory.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridInventory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridInventory.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridInventory.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridInventory.Location = new System.Drawing.Point(0, 0);
            this.gridInventory.Name = "gridInventory";
            this.gridInventory.Size = new System.Drawing.Size(501, 274);
            this.gridInventory.TabIndex = 9;
            this.gridInventory.UseAppStyling = false;
            this.gridInventory.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.gridInventory.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.gridInventory_InitializeRow);
            this.gridInventory.AfterRowActivate += new System.EventHandler(this.gridInventory_AfterRowActivate);
            this.gridInventory.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.gridInventory_BeforeEnterEditMode);
            this.gridInventory.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.grid_DoubleClickRow);
            this.gridInventory.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.gridInventory_AfterSortChange);
            // 
            // editLimitPriceSpinEditor
            // 
            this.editLimitPriceSpinEditor.AlwaysInEditMode = true;
            this.editLimitPriceSpinEditor.Location = new System.Drawing.Point(287, -99);
            this.editLimitPriceSpinEditor.MaskClipMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.editLimitPriceSpinEditor.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.editLimitPriceSpinEditor.MaskInput = "n.nnnn";
            this.editLimitPriceSpinEditor.MinValue = ( object )0.0001;
            this.editLimitPriceSpinEditor.Name = "editLimitPriceSpinEditor";
            this.editLimitPriceSpinEditor.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.editLimitPriceSpinEditor.PromptChar = ' ';
            this.editLimitPriceSpinEditor.Size = new System.Drawing.Size(69, 21);
            this.editLimitPriceSpinEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.editLimitPriceSpinEditor.SpinIncrement = ( object )0.001;
            this.editLimitPriceSpinEditor.TabIndex = 304;
            // 
            // ultraTabPageControl10
            // 
            this.ultraTabPageControl10.Controls.Add(this.gridHistory);
            this.ultraTabPageControl10.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl10.Name = "ultraTabPageControl10";
            this.ultraTabPageControl10.Size = new System.Drawing.Size(501, 274);
            // 
            // gridHistory
            // 
            this.gridHistory.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridHistory.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridHistory.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridHistory.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridHistory.DisplayLayout.GroupByBox.Hidden = true;
            this.gridHistory.DisplayLayout.MaxColScrollRegions = 1;
            this.gridHistory.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridHistory.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridHistory.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridHistory.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridHistory.DisplayLayout.Override.CellPadding = 0;
            this.gridHistory.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridHistory.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridHistory.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            scrollBarLook2.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridHistory.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.gridHistory.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridHistory.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridHistory.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridHistory.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridHistory.Location = new System.Drawing.Point(0, 0);
            this.gridHistory.Name = "gridHistory";
            this.gridHistory.Size = new System.Drawing.Size(501, 274);
            this.gridHistory.TabIndex = 7;
            this.gridHistory.UseAppStyling = false;
            this.gridHistory.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.gridHistory.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.grid_DoubleClickRow);
            this.gridHistory.BeforeSortChange += new Infragistics.Win.UltraWinGrid.BeforeSortChangeEventHandler(this.gridHistory_BeforeSortChange);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.gridETB);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(501, 274);
            // 
            // gridETB
            // 
            this.gridETB.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridETB.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridETB.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridETB.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridETB.DisplayLayout.GroupByBox.Hidden = true;
            this.gridETB.DisplayLayout.MaxColScrollRegions = 1;
            this.gridETB.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridETB.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridETB.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridETB.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridETB.DisplayLayout.Override.CellPadding = 0;
            this.gridETB.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridETB.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridETB.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            scrollBarLook3.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridETB.DisplayLayout.ScrollBarLook = scrollBarLook3;
            this.gridETB.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridETB.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridETB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridETB.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridETB.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridETB.Location = new System.Drawing.Point(0, 0);
            this.gridETB.Name = "gridETB";
            this.gridETB.Size = new System.Drawing.Size(501, 274);
            this.gridETB.TabIndex = 8;
            this.gridETB.UseAppStyling = false;
            this.gridETB.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.gridETB.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.grid_DoubleClickRow);
            // 
            // ultraTabPageControl5
            // 
            this.ultraTabPageControl5.Controls.Add(this.gridByBranch);
            this.ultraTabPageControl5.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl5.Name = "ultraTabPageControl5";
            this.ultraTabPageControl5.Size = new System.Drawing.Size(501, 274);
            // 
            // gridByBranch
            // 
            this.gridByBranch.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridByBranch.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridByBranch.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridByBranch.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridByBranch.DisplayLayout.GroupByBox.Hidden = true;
            this.gridByBranch.DisplayLayout.MaxColScrollRegions = 1;
            this.gridByBranch.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridByBranch.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridByBranch.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridByBranch.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridByBranch.DisplayLayout.Override.CellPadding = 0;
            this.gridByBranch.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridByBranch.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridByBranch.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            scrollBarLook4.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridByBranch.DisplayLayout.ScrollBarLook = scrollBarLook4;
            this.gridByBranch.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridByBranch.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridByBranch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridByBranch.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridByBranch.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridByBranch.Location = new System.Drawing.Point(0, 0);
            this.gridByBranch.Name = "gridByBranch";
            this.gridByBranch.Size = new System.Drawing.Size(501, 274);
            this.gridByBranch.TabIndex = 4;
            this.gridByBranch.UseAppStyling = false;
            this.gridByBranch.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraTabPageControl6
            // 
            this.ultraTabPageControl6.Controls.Add(this.gridBySymbol);
            this.ultraTabPageControl6.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl6.Name = "ultraTabPageControl6";
            this.ultraTabPageControl6.Size = new System.Drawing.Size(501, 274);
            // 
            // gridBySymbol
            // 
            this.gridBySymbol.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridBySymbol.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridBySymbol.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridBySymbol.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridBySymbol.DisplayLayout.GroupByBox.Hidden = true;
            this.gridBySymbol.DisplayLayout.MaxColScrollRegions = 1;
            this.gridBySymbol.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridBySymbol.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridBySymbol.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridBySymbol.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridBySymbol.DisplayLayout.Override.CellPadding = 0;
            this.gridBySymbol.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridBySymbol.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridBySymbol.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            scrollBarLook5.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridBySymbol.DisplayLayout.ScrollBarLook = scrollBarLook5;
            this.gridBySymbol.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridBySymbol.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridBySymbol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridBySymbol.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridBySymbol.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridBySymbol.Location = new System.Drawing.Point(0, 0);
            this.gridBySymbol.Name = "gridBySymbol";
            this.gridBySymbol.Size = new System.Drawing.Size(501, 274);
            this.gridBySymbol.TabIndex = 5;
            this.gridBySymbol.UseAppStyling = false;
            this.gridBySymbol.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.gridBySymbol.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.grid_DoubleClickRow);
            // 
            // ultraTabPageControl7
            // 
            this.ultraTabPageControl7.Controls.Add(this.gridByAccount);
            this.ultraTabPageControl7.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl7.Name = "ultraTabPageControl7";
            this.ultraTabPageControl7.Size = new System.Drawing.Size(501, 274);
            // 
            // gridByAccount
            // 
            this.gridByAccount.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridByAccount.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridByAccount.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridByAccount.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridByAccount.DisplayLayout.GroupByBox.Hidden = true;
            this.gridByAccount.DisplayLayout.MaxColScrollRegions = 1;
            this.gridByAccount.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridByAccount.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridByAccount.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridByAccount.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridByAccount.DisplayLayout.Override.CellPadding = 0;
            this.gridByAccount.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridByAccount.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridByAccount.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            scrollBarLook6.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridByAccount.DisplayLayout.ScrollBarLook = scrollBarLook6;
            this.gridByAccount.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridByAccount.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridByAccount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridByAccount.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridByAccount.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridByAccount.Location = new System.Drawing.Point(0, 0);
            this.gridByAccount.Name = "gridByAccount";
            this.gridByAccount.Size = new System.Drawing.Size(501, 274);
            this.gridByAccount.TabIndex = 6;
            this.gridByAccount.UseAppStyling = false;
            this.gridByAccount.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.splitContainerLeft);
            this.splitContainerMain.Panel1MinSize = 505;
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.renderLocateControlAcceptCancel);
            this.splitContainerMain.Panel2.Controls.Add(this.editLocateControlAcceptCancel);
            this.splitContainerMain.Panel2.Controls.Add(this.renderLocateControlCancel);
            this.splitContainerMain.Panel2.Controls.Add(this.editLocateControlCancel);
            this.splitContainerMain.Panel2.Controls.Add(this.editLocateControlSell);
            this.splitContainerMain.Panel2.Controls.Add(this.renderLocateControlSell);
            this.splitContainerMain.Panel2.Controls.Add(this.editLocateControlBuy);
            this.splitContainerMain.Panel2.Controls.Add(this.renderLocateControlBuy);
            this.splitContainerMain.Panel2.Controls.Add(this.gridWatchlist);
            this.splitContainerMain.Panel2.Controls.Add(this.editSymbolTextEditor);
            this.splitContainerMain.Size = new System.Drawing.Size(924, 481);
            this.splitContainerMain.SplitterDistance = 505;
            this.splitContainerMain.TabIndex = 2;
            // 
            // splitContainerLeft
            // 
            this.splitContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLeft.Name = "splitContainerLeft";
            this.splitContainerLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerLeft.Panel1
            // 
            this.splitContainerLeft.Panel1.Controls.Add(this.gridPending);
            // 
            // splitContainerLeft.Panel2
            // 
            this.splitContainerLeft.Panel2.Controls.Add(this.tabControlBottomLeft);
            this.splitContainerLeft.Size = new System.Drawing.Size(505, 481);
            this.splitContainerLeft.SplitterDistance = 177;
            this.splitContainerLeft.TabIndex = 2;
            // 
            // gridPending
            // 
            this.gridPending.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridPending.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridPending.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridPending.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridPending.DisplayLayout.GroupByBox.Hidden = true;
            this.gridPending.DisplayLayout.MaxColScrollRegions = 1;
            this.gridPending.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridPending.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridPending.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridPending.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridPending.DisplayLayout.Override.CellPadding = 0;
            this.gridPending.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridPending.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridPending.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            scrollBarLook7.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridPending.DisplayLayout.ScrollBarLook = scrollBarLook7;
            this.gridPending.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridPending.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridPending.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPending.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridPending.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridPending.Location = new System.Drawing.Point(0, 0);
            this.gridPending.Name = "gridPending";
            this.gridPending.Size = new System.Drawing.Size(505, 177);
            this.gridPending.TabIndex = 6;
            this.gridPending.UseAppStyling = false;
            this.gridPending.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.gridPending.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.gridPending_InitializeRow);
            this.gridPending.AfterRowActivate += new System.EventHandler(this.gridPending_AfterRowActivate);
            this.gridPending.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.gridPending_BeforeEnterEditMode);
            this.gridPending.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.grid_DoubleClickRow);
            // 
            // tabControlBottomLeft
            // 
            this.tabControlBottomLeft.Controls.Add(this.ultraTabPageControl8);
            this.tabControlBottomLeft.Controls.Add(this.ultraTabSharedControlsPage2);
            this.tabControlBottomLeft.Controls.Add(this.ultraTabPageControl10);
            this.tabControlBottomLeft.Controls.Add(this.ultraTabPageControl5);
            this.tabControlBottomLeft.Controls.Add(this.ultraTabPageControl6);
            this.tabControlBottomLeft.Controls.Add(this.ultraTabPageControl7);
            this.tabControlBottomLeft.Controls.Add(this.ultraTabPageControl1);
            this.tabControlBottomLeft.Controls.Add(this.ultraTabPageControl2);
            this.tabControlBottomLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlBottomLeft.Location = new System.Drawing.Point(0, 0);
            this.tabControlBottomLeft.Name = "tabControlBottomLeft";
            this.tabControlBottomLeft.SharedControlsPage = this.ultraTabSharedControlsPage2;
            this.tabControlBottomLeft.Size = new System.Drawing.Size(505, 300);
            this.tabControlBottomLeft.TabIndex = 3;
            ultraTab26.Key = "Inventory";
            ultraTab26.TabPage = this.ultraTabPageControl8;
            ultraTab26.Text = "Inventory";
            ultraTab27.Key = "History";
            ultraTab27.TabPage = this.ultraTabPageControl10;
            ultraTab27.Text = "History";
            ultraTab28.Key = "ETB";
            ultraTab28.TabPage = this.ultraTabPageControl1;
            ultraTab28.Text = "ETB";
            ultraTab29.Key = "ByBranch";
            ultraTab29.TabPage = this.ultraTabPageControl5;
            ultraTab29.Text = "By Branch";
            ultraTab30.Key = "BySymbol";
            ultraTab30.TabPage = this.ultraTabPageControl6;
            ultraTab30.Text = "By Symbol";
            ultraTab31.Key = "ByAccount";
            ultraTab31.TabPage = this.ultraTabPageControl7;
            ultraTab31.Text = "By Account";
            ultraTab32.TabPage = this.ultraTabPageControl2;
            ultraTab32.Text = "By Source";
            this.tabControlBottomLeft.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab26,
            ultraTab27,
            ultraTab28,
            ultraTab29,
            ultraTab30,
            ultraTab31,
            ultraTab32});
            // 
            // ultraTabSharedControlsPage2
            // 
            this.ultraTabSharedControlsPage2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage2.Name = "ultraTabSharedControlsPage2";
            this.ultraTabSharedControlsPage2.Size = new System.Drawing.Size(501, 274);
            // 
            // renderLocateControlAcceptCancel
            // 
            this.renderLocateControlAcceptCancel.LocateStatusInfo = null;
            this.renderLocateControlAcceptCancel.Location = new System.Drawing.Point(AvailableWidth, 329);
            this.renderLocateControlAcceptCancel.Name = "renderLocateControlAcceptCancel";
            this.renderLocateControlAcceptCancel.Size = new System.Drawing.Size(96, 19);
            this.renderLocateControlAcceptCancel.TabIndex = DefaultRowHeightWithControls;
            // 
            // editLocateControlAcceptCancel
            // 
            this.editLocateControlAcceptCancel.LocateStatusInfo = null;
            this.editLocateControlAcceptCancel.Location = new System.Drawing.Point(SymbolWidth, 304);
            this.editLocateControlAcceptCancel.Name = "editLocateControlAcceptCancel";
            this.editLocateControlAcceptCancel.Size = new System.Drawing.Size(96, 19);
            this.editLocateControlAcceptCancel.TabIndex = 21;
            // 
            // renderLocateControlCancel
            // 
            this.renderLocateControlCancel.LocateStatusInfo = null;
            this.renderLocateControlCancel.Location = new System.Drawing.Point(329, 330);
            this.renderLocateControlCancel.Name = "renderLocateControlCancel";
            this.renderLocateControlCancel.Size = new System.Drawing.Size(96, 19);
            this.renderLocateControlCancel.TabIndex = 20;
            // 
            // editLocateControlCancel
            // 
            this.editLocateControlCancel.LocateStatusInfo = null;
            this.editLocateControlCancel.Location = new System.Drawing.Point(313, 305);
            this.editLocateControlCancel.Name = "editLocateControlCancel";
            this.editLocateControlCancel.Size = new System.Drawing.Size(96, 19);
            this.editLocateControlCancel.TabIndex = 19;
            // 
            // editLocateControlSell
            // 
            this.editLocateControlSell.LocateStatusInfo = null;
            this.editLocateControlSell.Location = new System.Drawing.Point(AvailableWidth, 274);
            this.editLocateControlSell.Name = "editLocateControlSell";
            this.editLocateControlSell.Size = new System.Drawing.Size(96, 19);
            this.editLocateControlSell.TabIndex = 18;
            // 
            // renderLocateControlSell
            // 
            this.renderLocateControlSell.LocateStatusInfo = null;
            this.renderLocateControlSell.Location = new System.Drawing.Point(93, 248);
            this.renderLocateControlSell.Name = "renderLocateControlSell";
            this.renderLocateControlSell.Size = new System.Drawing.Size(96, 19);
            this.renderLocateControlSell.TabIndex = 17;
            // 
            // editLocateControlBuy
            // 
            this.editLocateControlBuy.LocateStatusInfo = null;
            this.editLocateControlBuy.Location = new System.Drawing.Point(159, 222);
            this.editLocateControlBuy.Name = "editLocateControlBuy";
            this.editLocateControlBuy.Size = new System.Drawing.Size(96, 19);
            this.editLocateControlBuy.TabIndex = 16;
            // 
            // renderLocateControlBuy
            // 
            this.renderLocateControlBuy.LocateStatusInfo = null;
            this.renderLocateControlBuy.Location = new System.Drawing.Point(134, 196);
            this.renderLocateControlBuy.Name = "renderLocateControlBuy";
            this.renderLocateControlBuy.Size = new System.Drawing.Size(96, 19);
            this.renderLocateControlBuy.TabIndex = 15;
            // 
            // gridWatchlist
            // 
            this.gridWatchlist.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridWatchlist.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridWatchlist.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridWatchlist.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridWatchlist.DisplayLayout.GroupByBox.Hidden = true;
            this.gridWatchlist.DisplayLayout.MaxColScrollRegions = 1;
            this.gridWatchlist.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridWatchlist.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridWatchlist.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridWatchlist.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridWatchlist.DisplayLayout.Override.CellPadding = 0;
            this.gridWatchlist.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridWatchlist.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridWatchlist.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            scrollBarLook8.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridWatchlist.DisplayLayout.ScrollBarLook = scrollBarLook8;
            this.gridWatchlist.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridWatchlist.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridWatchlist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridWatchlist.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridWatchlist.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridWatchlist.Location = new System.Drawing.Point(0, 0);
            this.gridWatchlist.Name = "gridWatchlist";
            this.gridWatchlist.Size = new System.Drawing.Size(415, 481);
            this.gridWatchlist.TabIndex = 12;
            this.gridWatchlist.UseAppStyling = false;
            this.gridWatchlist.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.gridWatchlist.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridWatchlist_InitializeLayout);
            this.gridWatchlist.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.gridWatchlist_InitializeRow);
            this.gridWatchlist.InitializeTemplateAddRow += new Infragistics.Win.UltraWinGrid.InitializeTemplateAddRowEventHandler(this.gridWatchlist_InitializeTemplateAddRow);
            this.gridWatchlist.AfterRowActivate += new System.EventHandler(this.gridWatchlist_AfterRowActivate);
            this.gridWatchlist.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.gridWatchlist_BeforeCellActivate);
            this.gridWatchlist.BeforeEnterEditMode += new System.ComponentModel.CancelEventHandler(this.gridWatchlist_BeforeEnterEditMode);
            this.gridWatchlist.BeforeRowsDeleted += new Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventHandler(this.gridWatchlist_BeforeRowsDeleted);
            this.gridWatchlist.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.grid_DoubleClickRow);
            this.gridWatchlist.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridWatchlist_KeyDown);
            this.gridWatchlist.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gridWatchlist_MouseClick);
            this.gridWatchlist.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridWatchlist_MouseDown);
            // 
            // editSymbolTextEditor
            // 
            this.editSymbolTextEditor.AcceptsReturn = true;
            this.editSymbolTextEditor.AlwaysInEditMode = true;
            this.editSymbolTextEditor.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.editSymbolTextEditor.Location = new System.Drawing.Point(274, 151);
            this.editSymbolTextEditor.Name = "editSymbolTextEditor";
            this.editSymbolTextEditor.Size = new System.Drawing.Size(ActionWidth, 21);
            this.editSymbolTextEditor.TabIndex = 13;
            this.editSymbolTextEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.editSymbolTextEditor_KeyDown);
            // 
            // updateTimer
            // 
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // ultraControlContainerEditorBuy
            // 
            this.ultraControlContainerEditorBuy.ContainingControl = this;
            this.ultraControlContainerEditorBuy.EditingControl = this.editLocateControlBuy;
            this.ultraControlContainerEditorBuy.EditingControlPropertyName = "LocateStatusInfo";
            this.ultraControlContainerEditorBuy.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.EnterEditModeAndClick;
            this.ultraControlContainerEditorBuy.Name = "ultraControlContainerEditorBuy";
            this.ultraControlContainerEditorBuy.RenderingControl = this.renderLocateControlBuy;
            this.ultraControlContainerEditorBuy.RenderingControlPropertyName = "LocateStatusInfo";
            // 
            // ultraControlContainerEditorSell
            // 
            this.ultraControlContainerEditorSell.ContainingControl = this;
            this.ultraControlContainerEditorSell.EditingControl = this.editLocateControlSell;
            this.ultraControlContainerEditorSell.EditingControlPropertyName = "LocateStatusInfo";
            this.ultraControlContainerEditorSell.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.EnterEditModeAndClick;
            this.ultraControlContainerEditorSell.Name = "ultraControlContainerEditorSell";
            this.ultraControlContainerEditorSell.RenderingControl = this.renderLocateControlSell;
            this.ultraControlContainerEditorSell.RenderingControlPropertyName = "LocateStatusInfo";
            // 
            // ultraControlContainerEditorAcceptCancel
            // 
            this.ultraControlContainerEditorAcceptCancel.ContainingControl = this;
            this.ultraControlContainerEditorAcceptCancel.EditingControl = this.editLocateControlAcceptCancel;
            this.ultraControlContainerEditorAcceptCancel.EditingControlPropertyName = "LocateStatusInfo";
            this.ultraControlContainerEditorAcceptCancel.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.EnterEditModeAndClick;
            this.ultraControlContainerEditorAcceptCancel.Name = "ultraControlContainerEditorAcceptCancel";
            this.ultraControlContainerEditorAcceptCancel.RenderingControl = this.renderLocateControlAcceptCancel;
            this.ultraControlContainerEditorAcceptCancel.RenderingControlPropertyName = "LocateStatusInfo";
            // 
            // ultraControlContainerEditorCancel
            // 
            this.ultraControlContainerEditorCancel.ContainingControl = this;
            this.ultraControlContainerEditorCancel.EditingControl = this.editLocateControlCancel;
            this.ultraControlContainerEditorCancel.EditingControlPropertyName = "LocateStatusInfo";
            this.ultraControlContainerEditorCancel.EnterEditModeMouseBehavior = Infragistics.Win.UltraWinEditors.EnterEditModeMouseBehavior.EnterEditModeAndClick;
            this.ultraControlContainerEditorCancel.Name = "ultraControlContainerEditorCancel";
            this.ultraControlContainerEditorCancel.RenderingControl = this.renderLocateControlCancel;
            this.ultraControlContainerEditorCancel.RenderingControlPropertyName = "LocateStatusInfo";
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.gridBySource);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(501, 274);
            // 
            // gridBySource
            // 
            this.gridBySource.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.gridBySource.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
            this.gridBySource.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.gridBySource.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridBySource.DisplayLayout.GroupByBox.Hidden = true;
            this.gridBySource.DisplayLayout.MaxColScrollRegions = 1;
            this.gridBySource.DisplayLayout.MaxRowScrollRegions = 1;
            this.gridBySource.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridBySource.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridBySource.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridBySource.DisplayLayout.Override.CellPadding = 0;
            this.gridBySource.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortSingle;
            this.gridBySource.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.gridBySource.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            scrollBarLook9.ShowMinMaxButtons = Infragistics.Win.DefaultableBoolean.False;
            this.gridBySource.DisplayLayout.ScrollBarLook = scrollBarLook9;
            this.gridBySource.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridBySource.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridBySource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridBySource.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridBySource.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gridBySource.Location = new System.Drawing.Point(0, 0);
            this.gridBySource.Name = "gridBySource";
            this.gridBySource.Size = new System.Drawing.Size(501, 274);
            this.gridBySource.TabIndex = 7;
            this.gridBySource.UseAppStyling = false;
            this.gridBySource.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ShortLocateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(940, 521);
            this.Name = "ShortLocateForm";
            this.Text = "Locates Manager";
            this.WindowLocation = new System.Drawing.Point(15, 15);
            this.WindowSize = new System.Drawing.Size(940, 521);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ShortLocateForm_FormClosed);
            this.Load += new System.EventHandler(this.ShortLocateForm_Load);
            this.Shown += new System.EventHandler(this.ShortLocateForm_Shown);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            this.ultraTabPageControl8.ResumeLayout(false);
            this.ultraTabPageControl8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInventory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editLimitPriceSpinEditor)).EndInit();
            this.ultraTabPageControl10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridHistory)).EndInit();
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridETB)).EndInit();
            this.ultraTabPageControl5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridByBranch)).EndInit();
            this.ultraTabPageControl6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridBySymbol)).EndInit();
            this.ultraTabPageControl7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridByAccount)).EndInit();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerLeft.Panel1.ResumeLayout(false);
            this.splitContainerLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerLeft)).EndInit();
            this.splitContainerLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridPending)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlBottomLeft)).EndInit();
            this.tabControlBottomLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridWatchlist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editSymbolTextEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraControlContainerEditorBuy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraControlContainerEditorSell)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraControlContainerEditorAcceptCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraControlContainerEditorCancel)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridBySource)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
