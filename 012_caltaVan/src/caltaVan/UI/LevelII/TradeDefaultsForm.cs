/*
 * Lets the user edit one Level II trade default: the constructor copies a LevelIITradeDefault's
 * share sizes and route, type, account and expiration into two numeric editors and the single row
 * of the equities grid. The grid's InitializeLayout event fills drop-down lists for those columns
 * from the route table, a fixed set of order types, the Cash and Margin account types and the
 * time-in-force display names. OK checks that the maximum is not below the default, then builds a
 * fresh entity from the controls, hands it to the owning LevelIIForm through its tde field and
 * ApplyTradeDefault, and closes. The form must be shown with a LevelIIForm as Owner, since OK and
 * Apply cast Owner to that type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using RalvoLio.DataClient.Extensions;
using RalvoLio.DataClient.Types;
using RalvoLio.FixAPI.Enums;

namespace caltaVan.UI.LevelII;

public class TradeDefaultsForm : caltaVan.Forms.BaseForm {
    /// <summary>
    /// InitializeComponent must run first so the editors and data source exist. Sizes below 1 are
    /// skipped, which leaves the designer value of 100 and keeps the editors' MinValue of 1 intact;
    /// for example, DefaultNumberShares 0 shows 100. Exchange is always shown as "Default rule" and
    /// is not read from the entity.
    /// </summary>
    public TradeDefaultsForm(caltaVan.SettingsUtilityTools.LevelIITradeDefault tde, System.Data.DataTable dtRoute) {
        InitializeComponent();
        this.dtRoute = dtRoute;
        this.tradeDefaultEntity = tde;

        // Clearing and adding one row replaces the designer's row, so the data source has exactly
        // one row, which the band's MaxRows of 1 and every Rows[0] access here rely on.
        this.udsEquities.Rows.Clear();
        this.udsEquities.Rows.Add();
        if (this.tradeDefaultEntity.DefaultNumberShares >= 1)
        {
            this.unedDefaultNumberShares.Value = this.tradeDefaultEntity.DefaultNumberShares;
        }
        if (this.tradeDefaultEntity.MaximumNumberShares >= 1)
        {
            this.unedMaximumNumberShares.Value = this.tradeDefaultEntity.MaximumNumberShares;
        }
        this.ugvEquities.Rows[0].Cells["Route"].Value = this.tradeDefaultEntity.Route;
        this.ugvEquities.Rows[0].Cells["Type"].Value = this.tradeDefaultEntity.Type;
        this.ugvEquities.Rows[0].Cells["Account"].Value = this.tradeDefaultEntity.Account;
        this.ugvEquities.Rows[0].Cells["Expiration"].Value = this.tradeDefaultEntity.Expiration;
        this.ugvEquities.Rows[0].Cells["Exchange"].Value = "Default rule";
    }

    private void Initialize_TypeComboControl()
    {
        DataTable dtTypeList = new DataTable();
        dtTypeList.Columns.Add("Type", typeof(string));
    }

    private void ubtnCancel_Click(object sender, EventArgs e) {
        Close();
    }

    /// <summary>
    /// The editors hold whole share counts and are cast to int for the comparison. For example,
    /// maximum 100 and default 500 shows the message, sets nothing on the owner and leaves the form
    /// open; equal values pass.
    /// </summary>
    private void ubtnOK_Click(object sender, EventArgs e) {
        bool bErrorFound = false;
        if ((int)this.unedMaximumNumberShares.Value < (int)this.unedDefaultNumberShares.Value)
        {
            MessageBox.Show(this, "Default shares size is bigger than the maximum number of shares!");
            bErrorFound = true;
        }

        if (bErrorFound == false)
        {
            // A new object is built, so the entity passed to the constructor is never modified.
            // Grid cells are read through Text, the displayed string, so each field gets the
            // chosen list text.
            tradeDefaultEntity = new caltaVan.SettingsUtilityTools.LevelIITradeDefault();

            tradeDefaultEntity.DefaultNumberShares = (int)this.unedDefaultNumberShares.Value;
            tradeDefaultEntity.MaximumNumberShares = (int)this.unedMaximumNumberShares.Value;
            tradeDefaultEntity.Route = this.ugvEquities.Rows[0].Cells["Route"].Text;
            tradeDefaultEntity.Type = this.ugvEquities.Rows[0].Cells["Type"].Text;
            tradeDefaultEntity.Account = this.ugvEquities.Rows[0].Cells["Account"].Text;
            tradeDefaultEntity.Expiration = this.ugvEquities.Rows[0].Cells["Expiration"].Text;
            tradeDefaultEntity.Exchange = this.ugvEquities.Rows[0].Cells["Exchange"].Text;

            ((LevelIIForm)this.Owner).tde = tradeDefaultEntity;
            ((LevelIIForm)this.Owner).ApplyTradeDefault();
            this.Close();
        }
    }

    /// <summary>
    /// Assigns the field as it stands, without reading the editors or grid and without calling
    /// ApplyTradeDefault, so unsaved edits are not passed on.
    /// </summary>
    private void ubtnApply_Click(object sender, EventArgs e) {
        ((LevelIIForm)this.Owner).tde = tradeDefaultEntity;
    }

    /// <summary>
    /// Each list is created only if the layout lacks one of that name, so running this event again
    /// does not add duplicate items.
    /// </summary>
    private void ugvEquities_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e) {
        //Create value lists
        #region Populate ValueLists
        if (!e.Layout.ValueLists.Exists("Route")) {
            Infragistics.Win.ValueList Route_ValueList = e.Layout.ValueLists.Add("Route");
            // Only the first column of each route row becomes an item; an empty table gives an
            // empty Route list.
            for (int i = 0; i < this.dtRoute.Rows.Count; i++) {
                Route_ValueList.ValueListItems.Add(this.dtRoute.Rows[i][0].ToString());
            }
            ugvEquities.DisplayLayout.Bands[0].Columns["Route"].ValueList = e.Layout.ValueLists["Route"];
        }
                
        if (!e.Layout.ValueLists.Exists("Type")) {
            Infragistics.Win.ValueList Status1_ValueList = e.Layout.ValueLists.Add("Type");//We name the value list Status1
            Status1_ValueList.ValueListItems.Add("LMT");
            Status1_ValueList.ValueListItems.Add("MKT");
            Status1_ValueList.ValueListItems.Add("Stop-LMT");
            Status1_ValueList.ValueListItems.Add("Stop-MKT");
            Status1_ValueList.ValueListItems.Add("MKT on Close");
            Status1_ValueList.ValueListItems.Add("LMT on Close");
            ugvEquities.DisplayLayout.Bands[0].Columns["Type"].ValueList = e.Layout.ValueLists["Type"];
        }

        if (!e.Layout.ValueLists.Exists("Account")) {
            Infragistics.Win.ValueList Account_ValueList = e.Layout.ValueLists.Add("Account");
            // Walks every FixAccountType name but keeps only Cash and Margin, in the enum's
            // declared order.
            foreach(var name in Enum.GetNames(typeof(FixAccountType))) {
                if (name.Equals(FixAccountType.Cash.ToString())
                    || name.Equals(FixAccountType.Margin.ToString())) {
                    Account_ValueList.ValueListItems.Add(name);
                }
            }
            ugvEquities.DisplayLayout.Bands[0].Columns["Account"].ValueList = e.Layout.ValueLists["Account"];
        }
        if (!e.Layout.ValueLists.Exists("Expiration")) {
            Infragistics.Win.ValueList Expiration_ValueList = e.Layout.ValueLists.Add("Expiration");
            // The Expiration items are whatever TimeInForceHelper.AllDisplays returns, in that
            // order.
            foreach(var name in TimeInForceHelper.AllDisplays())
            {
                Expiration_ValueList.ValueListItems.Add(name);
            }

            ugvEquities.DisplayLayout.Bands[0].Columns["Expiration"].ValueList = e.Layout.ValueLists["Expiration"];
        }
        #endregion
    }

    private void unedPriceIncrementSize_ValueChanged(object sender, EventArgs e)
    {

    }

    private void ucbxFunctionIncrements_ValueChanged(object sender, EventArgs e) {

    }

    private void ucbxDecimalIncements_ValueChanged(object sender, EventArgs e) {

    }

    private void TradeDefaultsForm_VisibleChanged(object sender, EventArgs e) {

    }

    /// <summary>
    /// Holds the caller's entity until OK replaces it with one built from the controls; Apply
    /// passes on whatever it holds at that moment.
    /// </summary>
    private caltaVan.SettingsUtilityTools.LevelIITradeDefault tradeDefaultEntity;
    /// <summary>
    /// Source of the Route drop-down items, read from column 0 when the grid layout is initialized.
    /// </summary>
    private System.Data.DataTable dtRoute;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Contained components are disposed only on an explicit Dispose, not during finalization.
        if(disposing)
        {
            if(components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
        Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
        Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Exchange");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Route");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Type");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Account");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("VolType");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Expiration");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("AfterHours");
        Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
        Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Exchange");
        Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Route");
        Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Type");
        Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Account");
        Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("VolType");
        Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn6 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Expiration");
        Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn7 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("AfterHours");
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TradeDefaultsForm));
        Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Exchange", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Route");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Type");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn11 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Account");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("VolType");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Expiration");
        Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("After Hours");
        Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
        Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
        Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
        Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
        Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
        this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
        this.grpSize = new Infragistics.Win.Misc.UltraGroupBox();
        this.unedMaximumNumberShares = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
        this.unedDefaultNumberShares = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
        this.lblMaxShares = new Infragistics.Win.Misc.UltraLabel();
        this.lblNumberOfShare = new Infragistics.Win.Misc.UltraLabel();
        this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
        this.ugvEquities = new Infragistics.Win.UltraWinGrid.UltraGrid();
        this.udsEquities = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
        this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
        this.ultraGroupBox6 = new Infragistics.Win.Misc.UltraGroupBox();
        this.ugvOptions = new Infragistics.Win.UltraWinGrid.UltraGrid();
        this.ultraGroupBox5 = new Infragistics.Win.Misc.UltraGroupBox();
        this.ultraComboEditor2 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
        this.ultraComboEditor3 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
        this.ultraLabel11 = new Infragistics.Win.Misc.UltraLabel();
        this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
        this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
        this.ultraTextEditor5 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
        this.ultraTextEditor6 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
        this.ultraTextEditor7 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
        this.ultraTextEditor8 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
        this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
        this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
        this.ultraLabel9 = new Infragistics.Win.Misc.UltraLabel();
        this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
        this.uTabControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
        this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
        this.ubtnOK = new Infragistics.Win.Misc.UltraButton();
        this.ubtnCancel = new Infragistics.Win.Misc.UltraButton();
        this.ubtnApply = new Infragistics.Win.Misc.UltraButton();
        this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
        this.BaseForm_Fill_Panel.SuspendLayout();
        this.ultraTabPageControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.grpSize)).BeginInit();
        this.grpSize.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.unedMaximumNumberShares)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.unedDefaultNumberShares)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
        this.ultraGroupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ugvEquities)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.udsEquities)).BeginInit();
        this.ultraTabPageControl2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox6)).BeginInit();
        this.ultraGroupBox6.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ugvOptions)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox5)).BeginInit();
        this.ultraGroupBox5.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor3)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
        this.ultraGroupBox4.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor5)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor6)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor7)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor8)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.uTabControl)).BeginInit();
        this.uTabControl.SuspendLayout();
        this.SuspendLayout();
        // 
        // BaseForm_Fill_Panel.ClientArea
        // 
        this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ubtnApply);
        this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ubtnCancel);
        this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ubtnOK);
        this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uTabControl);
        this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(655, 331);
        // 
        // ultraTabPageControl1
        // 
        this.ultraTabPageControl1.Controls.Add(this.grpSize);
        this.ultraTabPageControl1.Controls.Add(this.ultraGroupBox1);
        this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
        this.ultraTabPageControl1.Name = "ultraTabPageControl1";
        this.ultraTabPageControl1.Size = new System.Drawing.Size(642, 269);
        // 
        // grpSize
        // 
        this.grpSize.Controls.Add(this.unedMaximumNumberShares);
        this.grpSize.Controls.Add(this.unedDefaultNumberShares);
        this.grpSize.Controls.Add(this.lblMaxShares);
        this.grpSize.Controls.Add(this.lblNumberOfShare);
        this.grpSize.Location = new System.Drawing.Point(3, 190);
        this.grpSize.Name = "grpSize";
        this.grpSize.Size = new System.Drawing.Size(638, 78);
        this.grpSize.TabIndex = 1;
        this.grpSize.Text = " Share Sizes";
        this.grpSize.UseAppStyling = false;
        // 
        // unedMaximumNumberShares
        // 
        appearance3.TextHAlignAsString = "Right";
        this.unedMaximumNumberShares.Appearance = appearance3;
        this.unedMaximumNumberShares.Location = new System.Drawing.Point(208, 44);
        this.unedMaximumNumberShares.MaskInput = "nnnnnnnnn";
        this.unedMaximumNumberShares.MaxValue = 100000;
        this.unedMaximumNumberShares.MinValue = 1;
        this.unedMaximumNumberShares.Name = "unedMaximumNumberShares";
        this.unedMaximumNumberShares.NullText = "0";
        this.unedMaximumNumberShares.PromptChar = ' ';
        this.unedMaximumNumberShares.Size = new System.Drawing.Size(90, 21);
        this.unedMaximumNumberShares.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
        this.unedMaximumNumberShares.SpinIncrement = 100;
        this.unedMaximumNumberShares.TabIndex = 8;
        this.unedMaximumNumberShares.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
        this.unedMaximumNumberShares.UseAppStyling = false;
        this.unedMaximumNumberShares.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
        this.unedMaximumNumberShares.Value = 100;
        this.unedMaximumNumberShares.Visible = false;
        // 
        // unedDefaultNumberShares
        // 
        appearance4.TextHAlignAsString = "Right";
        this.unedDefaultNumberShares.Appearance = appearance4;
        this.unedDefaultNumberShares.Location = new System.Drawing.Point(208, 17);
        this.unedDefaultNumberShares.MaskInput = "nnnnnnnnn";
        this.unedDefaultNumberShares.MaxValue = 100000;
        this.unedDefaultNumberShares.MinValue = 1;
        this.unedDefaultNumberShares.Name = "unedDefaultNumberShares";
        this.unedDefaultNumberShares.NullText = "0";
        this.unedDefaultNumberShares.PromptChar = ' ';
        this.unedDefaultNumberShares.Size = new System.Drawing.Size(90, 21);
        this.unedDefaultNumberShares.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
        this.unedDefaultNumberShares.SpinIncrement = 100;
        this.unedDefaultNumberShares.TabIndex = 7;
        this.unedDefaultNumberShares.TextRenderingMode = Infragistics.Win.TextRenderingMode.GDI;
        this.unedDefaultNumberShares.UseAppStyling = false;
        this.unedDefaultNumberShares.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
        this.unedDefaultNumberShares.Value = 100;
        // 
        // lblMaxShares
        // 
        this.lblMaxShares.Location = new System.Drawing.Point(16, 48);
        this.lblMaxShares.Name = "lblMaxShares";
        this.lblMaxShares.Size = new System.Drawing.Size(158, 23);
        this.lblMaxShares.TabIndex = 0;
        this.lblMaxShares.Text = "Maximum Number of Shares:";
        this.lblMaxShares.UseAppStyling = false;
        this.lblMaxShares.Visible = false;
        // 
        // lblNumberOfShare
        // 
        this.lblNumberOfShare.Location = new System.Drawing.Point(16, 21);
        this.lblNumberOfShare.Name = "lblNumberOfShare";
        this.lblNumberOfShare.Size = new System.Drawing.Size(147, 23);
        this.lblNumberOfShare.TabIndex = 0;
        this.lblNumberOfShare.Text = "Default Number of Shares:";
        this.lblNumberOfShare.UseAppStyling = false;
        // 
        // ultraGroupBox1
        // 
        this.ultraGroupBox1.Controls.Add(this.ugvEquities);
        this.ultraGroupBox1.Location = new System.Drawing.Point(3, 3);
        this.ultraGroupBox1.Name = "ultraGroupBox1";
        this.ultraGroupBox1.Size = new System.Drawing.Size(638, 181);
        this.ultraGroupBox1.TabIndex = 0;
        this.ultraGroupBox1.Text = "US Equities - Routes and Order Types";
        this.ultraGroupBox1.UseAppStyling = false;
        // 
        // ugvEquities
        // 
        this.ugvEquities.DataSource = this.udsEquities;
        ultraGridColumn1.CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
        ultraGridColumn1.Header.Editor = null;
        ultraGridColumn1.Header.VisiblePosition = 0;
        ultraGridColumn2.Header.Editor = null;
        ultraGridColumn2.Header.VisiblePosition = 1;
        ultraGridColumn2.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
        ultraGridColumn2.Width = 93;
        ultraGridColumn3.Header.Editor = null;
        ultraGridColumn3.Header.VisiblePosition = 2;
        ultraGridColumn3.Width = 74;
        ultraGridColumn4.Header.Editor = null;
        ultraGridColumn4.Header.VisiblePosition = 3;
        ultraGridColumn4.Width = 84;
        ultraGridColumn5.Header.Editor = null;
        ultraGridColumn5.Header.VisiblePosition = 5;
        ultraGridColumn5.Width = 71;
        ultraGridColumn6.Header.Editor = null;
        ultraGridColumn6.Header.VisiblePosition = 4;
        ultraGridColumn6.Width = 75;
        ultraGridColumn7.Header.Editor = null;
        ultraGridColumn7.Header.VisiblePosition = 6;
        ultraGridColumn7.Width = 69;
        ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7});
        ultraGridBand1.MaxRows = 1;
        ugvEquities.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
        ugvEquities.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        ugvEquities.DisplayLayout.MaxColScrollRegions = 1;
        ugvEquities.DisplayLayout.MaxRowScrollRegions = 1;
        ugvEquities.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
        ugvEquities.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
        ugvEquities.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
        ugvEquities.DisplayLayout.Override.CellPadding = 0;
        appearance5.TextHAlignAsString = "Left";
        ugvEquities.DisplayLayout.Override.HeaderAppearance = appearance5;
        ugvEquities.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
        ugvEquities.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
        ugvEquities.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
        ugvEquities.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
        this.ugvEquities.Location = new System.Drawing.Point(11, 24);
        this.ugvEquities.Name = "ugvEquities";
        this.ugvEquities.Size = new System.Drawing.Size(616, 144);
        this.ugvEquities.TabIndex = 15;
        this.ugvEquities.UseAppStyling = false;
        this.ugvEquities.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ugvEquities_InitializeLayout);
        // 
        // udsEquities
        // 
        this.udsEquities.AllowAdd = false;
        this.udsEquities.AllowDelete = false;
        this.udsEquities.Band.AllowAdd = Infragistics.Win.DefaultableBoolean.False;
        this.udsEquities.Band.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
        this.udsEquities.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5,
            ultraDataColumn6,
            ultraDataColumn7});
        this.udsEquities.Rows.AddRange(new object[] {
            new Infragistics.Win.UltraWinDataSource.UltraDataRow(new object[] {
                        "Exchange",
                        resources.GetObject("udsEquities.Rows")})});
        // 
        // ultraTabPageControl2
        // 
        this.ultraTabPageControl2.Controls.Add(this.ultraGroupBox6);
        this.ultraTabPageControl2.Controls.Add(this.ultraGroupBox5);
        this.ultraTabPageControl2.Controls.Add(this.ultraGroupBox4);
        this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
        this.ultraTabPageControl2.Name = "ultraTabPageControl2";
        this.ultraTabPageControl2.Size = new System.Drawing.Size(642, 269);
        // 
        // ultraGroupBox6
        // 
        this.ultraGroupBox6.Controls.Add(this.ugvOptions);
        this.ultraGroupBox6.Location = new System.Drawing.Point(3, 3);
        this.ultraGroupBox6.Name = "ultraGroupBox6";
        this.ultraGroupBox6.Size = new System.Drawing.Size(638, 181);
        this.ultraGroupBox6.TabIndex = 4;
        this.ultraGroupBox6.Text = "Option Contracts - Routes and Order Types";
        // 
        // ugvOptions
        // 
        ultraGridColumn8.Header.Editor = null;
        ultraGridColumn8.Header.VisiblePosition = 0;
        ultraGridColumn9.Header.Editor = null;
        ultraGridColumn9.Header.VisiblePosition = 1;
        ultraGridColumn10.Header.Editor = null;
        ultraGridColumn10.Header.VisiblePosition = 2;
        ultraGridColumn11.Header.Editor = null;
        ultraGridColumn11.Header.VisiblePosition = 3;
        ultraGridColumn12.Header.Editor = null;
        ultraGridColumn12.Header.VisiblePosition = 4;
        ultraGridColumn13.Header.Editor = null;
        ultraGridColumn13.Header.VisiblePosition = 5;
        ultraGridColumn14.Header.Editor = null;
        ultraGridColumn14.Header.VisiblePosition = 6;
        ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn10,
            ultraGridColumn11,
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14});
        this.ugvOptions.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
        this.ugvOptions.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        this.ugvOptions.DisplayLayout.MaxColScrollRegions = 1;
        this.ugvOptions.DisplayLayout.MaxRowScrollRegions = 1;
        this.ugvOptions.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
        this.ugvOptions.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
        this.ugvOptions.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
        this.ugvOptions.DisplayLayout.Override.CellPadding = 0;
        appearance6.TextHAlignAsString = "Left";
        this.ugvOptions.DisplayLayout.Override.HeaderAppearance = appearance6;
        this.ugvOptions.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
        this.ugvOptions.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
        this.ugvOptions.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
        this.ugvOptions.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
        this.ugvOptions.Dock = System.Windows.Forms.DockStyle.Fill;
        this.ugvOptions.Location = new System.Drawing.Point(3, 16);
        this.ugvOptions.Name = "ugvOptions";
        this.ugvOptions.Size = new System.Drawing.Size(632, 162);
        this.ugvOptions.TabIndex = 16;
        // 
        // ultraGroupBox5
        // 
        this.ultraGroupBox5.Controls.Add(this.ultraComboEditor2);
        this.ultraGroupBox5.Controls.Add(this.ultraComboEditor3);
        this.ultraGroupBox5.Controls.Add(this.ultraLabel11);
        this.ultraGroupBox5.Controls.Add(this.ultraLabel12);
        this.ultraGroupBox5.Location = new System.Drawing.Point(315, 187);
        this.ultraGroupBox5.Name = "ultraGroupBox5";
        this.ultraGroupBox5.Size = new System.Drawing.Size(306, 135);
        this.ultraGroupBox5.TabIndex = 3;
        this.ultraGroupBox5.Text = "Option Contracts - Price Increments";
        // 
        // ultraComboEditor2
        // 
        valueListItem1.DataValue = "IBM";
        valueListItem1.DisplayText = "IBM";
        this.ultraComboEditor2.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1});
        this.ultraComboEditor2.Location = new System.Drawing.Point(128, 74);
        this.ultraComboEditor2.Name = "ultraComboEditor2";
        this.ultraComboEditor2.Size = new System.Drawing.Size(94, 21);
        this.ultraComboEditor2.TabIndex = 6;
        this.ultraComboEditor2.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
        // 
        // ultraComboEditor3
        // 
        valueListItem2.DataValue = "IBM";
        valueListItem2.DisplayText = "IBM";
        this.ultraComboEditor3.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem2});
        this.ultraComboEditor3.Location = new System.Drawing.Point(128, 47);
        this.ultraComboEditor3.Name = "ultraComboEditor3";
        this.ultraComboEditor3.Size = new System.Drawing.Size(94, 21);
        this.ultraComboEditor3.TabIndex = 6;
        this.ultraComboEditor3.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
        // 
        // ultraLabel11
        // 
        this.ultraLabel11.Location = new System.Drawing.Point(27, 80);
        this.ultraLabel11.Name = "ultraLabel11";
        this.ultraLabel11.Size = new System.Drawing.Size(114, 23);
        this.ultraLabel11.TabIndex = 2;
        this.ultraLabel11.Text = "Decimal Increments:";
        // 
        // ultraLabel12
        // 
        this.ultraLabel12.Location = new System.Drawing.Point(22, 51);
        this.ultraLabel12.Name = "ultraLabel12";
        this.ultraLabel12.Size = new System.Drawing.Size(114, 23);
        this.ultraLabel12.TabIndex = 1;
        this.ultraLabel12.Text = "Function Increments:";
        // 
        // ultraGroupBox4
        // 
        this.ultraGroupBox4.Controls.Add(this.ultraTextEditor5);
        this.ultraGroupBox4.Controls.Add(this.ultraTextEditor6);
        this.ultraGroupBox4.Controls.Add(this.ultraTextEditor7);
        this.ultraGroupBox4.Controls.Add(this.ultraTextEditor8);
        this.ultraGroupBox4.Controls.Add(this.ultraLabel7);
        this.ultraGroupBox4.Controls.Add(this.ultraLabel8);
        this.ultraGroupBox4.Controls.Add(this.ultraLabel9);
        this.ultraGroupBox4.Controls.Add(this.ultraLabel10);
        this.ultraGroupBox4.Location = new System.Drawing.Point(3, 187);
        this.ultraGroupBox4.Name = "ultraGroupBox4";
        this.ultraGroupBox4.Size = new System.Drawing.Size(306, 135);
        this.ultraGroupBox4.TabIndex = 2;
        this.ultraGroupBox4.Text = "Option Contracts - Share Sizes";
        // 
        // ultraTextEditor5
        // 
        this.ultraTextEditor5.Location = new System.Drawing.Point(173, 105);
        this.ultraTextEditor5.Name = "ultraTextEditor5";
        this.ultraTextEditor5.Size = new System.Drawing.Size(83, 21);
        this.ultraTextEditor5.TabIndex = 1;
        this.ultraTextEditor5.Visible = false;
        // 
        // ultraTextEditor6
        // 
        this.ultraTextEditor6.Location = new System.Drawing.Point(173, 76);
        this.ultraTextEditor6.Name = "ultraTextEditor6";
        this.ultraTextEditor6.Size = new System.Drawing.Size(83, 21);
        this.ultraTextEditor6.TabIndex = 1;
        // 
        // ultraTextEditor7
        // 
        this.ultraTextEditor7.Location = new System.Drawing.Point(173, 47);
        this.ultraTextEditor7.Name = "ultraTextEditor7";
        this.ultraTextEditor7.Size = new System.Drawing.Size(83, 21);
        this.ultraTextEditor7.TabIndex = 1;
        // 
        // ultraTextEditor8
        // 
        this.ultraTextEditor8.Location = new System.Drawing.Point(173, 18);
        this.ultraTextEditor8.Name = "ultraTextEditor8";
        this.ultraTextEditor8.Size = new System.Drawing.Size(83, 21);
        this.ultraTextEditor8.TabIndex = 1;
        // 
        // ultraLabel7
        // 
        this.ultraLabel7.Location = new System.Drawing.Point(22, 109);
        this.ultraLabel7.Name = "ultraLabel7";
        this.ultraLabel7.Size = new System.Drawing.Size(158, 23);
        this.ultraLabel7.TabIndex = 0;
        this.ultraLabel7.Text = "Default Show Contracts:";
        this.ultraLabel7.Visible = false;
        // 
        // ultraLabel8
        // 
        this.ultraLabel8.Location = new System.Drawing.Point(6, 80);
        this.ultraLabel8.Name = "ultraLabel8";
        this.ultraLabel8.Size = new System.Drawing.Size(174, 23);
        this.ultraLabel8.TabIndex = 0;
        this.ultraLabel8.Text = "Maximum Number of Contracts:";
        // 
        // ultraLabel9
        // 
        this.ultraLabel9.Location = new System.Drawing.Point(22, 51);
        this.ultraLabel9.Name = "ultraLabel9";
        this.ultraLabel9.Size = new System.Drawing.Size(158, 23);
        this.ultraLabel9.TabIndex = 0;
        this.ultraLabel9.Text = "Default Number of Contracts:";
        // 
        // ultraLabel10
        // 
        this.ultraLabel10.Location = new System.Drawing.Point(80, 22);
        this.ultraLabel10.Name = "ultraLabel10";
        this.ultraLabel10.Size = new System.Drawing.Size(100, 23);
        this.ultraLabel10.TabIndex = 0;
        this.ultraLabel10.Text = "Increment Size:";
        // 
        // uTabControl
        // 
        this.uTabControl.Controls.Add(this.ultraTabSharedControlsPage1);
        this.uTabControl.Controls.Add(this.ultraTabPageControl1);
        this.uTabControl.Controls.Add(this.ultraTabPageControl2);
        this.uTabControl.Location = new System.Drawing.Point(3, 3);
        this.uTabControl.Name = "uTabControl";
        this.uTabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
        this.uTabControl.Size = new System.Drawing.Size(646, 295);
        this.uTabControl.TabIndex = 0;
        ultraTab1.TabPage = this.ultraTabPageControl1;
        ultraTab1.Text = "Equities";
        ultraTab2.TabPage = this.ultraTabPageControl2;
        ultraTab2.Text = "Options";
        ultraTab2.Visible = false;
        this.uTabControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
        this.uTabControl.UseAppStyling = false;
        // 
        // ultraTabSharedControlsPage1
        // 
        this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
        this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
        this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(642, 269);
        // 
        // ubtnOK
        // 
        this.ubtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.ubtnOK.Location = new System.Drawing.Point(412, 302);
        this.ubtnOK.Name = "ubtnOK";
        this.ubtnOK.Size = new System.Drawing.Size(75, 23);
        this.ubtnOK.TabIndex = 1;
        this.ubtnOK.Text = "OK";
        this.ubtnOK.UseAppStyling = false;
        this.ubtnOK.Click += new System.EventHandler(this.ubtnOK_Click);
        // 
        // ubtnCancel
        // 
        this.ubtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.ubtnCancel.Location = new System.Drawing.Point(493, 302);
        this.ubtnCancel.Name = "ubtnCancel";
        this.ubtnCancel.Size = new System.Drawing.Size(75, 23);
        this.ubtnCancel.TabIndex = 1;
        this.ubtnCancel.Text = "Cancel";
        this.ubtnCancel.UseAppStyling = false;
        this.ubtnCancel.Click += new System.EventHandler(this.ubtnCancel_Click);
        // 
        // ubtnApply
        // 
        this.ubtnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.ubtnApply.Location = new System.Drawing.Point(574, 302);
        this.ubtnApply.Name = "ubtnApply";
        this.ubtnApply.Size = new System.Drawing.Size(75, 23);
        this.ubtnApply.TabIndex = 1;
        this.ubtnApply.Text = "Apply";
        this.ubtnApply.UseAppStyling = false;
        this.ubtnApply.Visible = false;
        this.ubtnApply.Click += new System.EventHandler(this.ubtnApply_Click);
        // 
        // TradeDefaultsForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(671, 371);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.MinimizeBox = false;
        this.Name = "TradeDefaultsForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Level II Trade Defaults";
        this.VisibleChanged += new System.EventHandler(this.TradeDefaultsForm_VisibleChanged);
        this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
        this.BaseForm_Fill_Panel.ResumeLayout(false);
        this.ultraTabPageControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.grpSize)).EndInit();
        this.grpSize.ResumeLayout(false);
        this.grpSize.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.unedMaximumNumberShares)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.unedDefaultNumberShares)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
        this.ultraGroupBox1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.ugvEquities)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.udsEquities)).EndInit();
        this.ultraTabPageControl2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox6)).EndInit();
        this.ultraGroupBox6.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.ugvOptions)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox5)).EndInit();
        this.ultraGroupBox5.ResumeLayout(false);
        this.ultraGroupBox5.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraComboEditor3)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
        this.ultraGroupBox4.ResumeLayout(false);
        this.ultraGroupBox4.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor5)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor6)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor7)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor8)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.uTabControl)).EndInit();
        this.uTabControl.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Holds the Equities and Options pages; the Options tab is set invisible, so only the equities
    /// page is shown.
    /// </summary>
    private Infragistics.Win.UltraWinTabControl.UltraTabControl uTabControl;
    private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
    private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
    private Infragistics.Win.Misc.UltraButton ubtnOK;
    private Infragistics.Win.Misc.UltraButton ubtnCancel;
    private Infragistics.Win.Misc.UltraButton ubtnApply;
    private Infragistics.Win.Misc.UltraGroupBox grpSize;
    private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
    private Infragistics.Win.Misc.UltraLabel lblNumberOfShare;
    private Infragistics.Win.Misc.UltraLabel lblMaxShares;
    private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox5;
    private Infragistics.Win.UltraWinEditors.UltraComboEditor ultraComboEditor2;
    private Infragistics.Win.UltraWinEditors.UltraComboEditor ultraComboEditor3;
    private Infragistics.Win.Misc.UltraLabel ultraLabel11;
    private Infragistics.Win.Misc.UltraLabel ultraLabel12;
    private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor5;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor6;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor7;
    private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor8;
    private Infragistics.Win.Misc.UltraLabel ultraLabel7;
    private Infragistics.Win.Misc.UltraLabel ultraLabel8;
    private Infragistics.Win.Misc.UltraLabel ultraLabel9;
    private Infragistics.Win.Misc.UltraLabel ultraLabel10;
    private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox6;
    private Infragistics.Win.UltraWinGrid.UltraGrid ugvEquities;
    private Infragistics.Win.UltraWinGrid.UltraGrid ugvOptions;
    /// <summary>
    /// Data source bound to ugvEquities; adding and deleting rows are turned off, so the
    /// constructor's single row is the only row.
    /// </summary>
    private Infragistics.Win.UltraWinDataSource.UltraDataSource udsEquities;
    /// <summary>
    /// Limited to 1 through 100000 and hidden at design time, yet OK still reads it and compares
    /// the default against it.
    /// </summary>
    private Infragistics.Win.UltraWinEditors.UltraNumericEditor unedMaximumNumberShares;
    private Infragistics.Win.UltraWinEditors.UltraNumericEditor unedDefaultNumberShares;

    public void LoadResourceData()
    {
    }
}
