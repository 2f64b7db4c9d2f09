#nullable disable
namespace caltaVan.UI.HiLowTicker
{
    using System;

    public partial class HiLowTickerPropertiesForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.ulbl = new Infragistics.Win.Misc.UltraLabel();
            this.uBtnOK = new Infragistics.Win.Misc.UltraButton();
            this.uBtnCancel = new Infragistics.Win.Misc.UltraButton();
            this.cbxNYSEListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbxAMEXListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbxBATSListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbxISEListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbxNasdaqListed = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbxOTCPink = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.priceHigh = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.priceLow = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblHigh = new System.Windows.Forms.Label();
            this.grpPrice = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblLow = new System.Windows.Forms.Label();
            this.grpListingExch = new Infragistics.Win.Misc.UltraGroupBox();
            this.grpNetRange = new Infragistics.Win.Misc.UltraGroupBox();
            this.netChgLow = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLowNetChange = new System.Windows.Forms.Label();
            this.lblHighNetChange = new System.Windows.Forms.Label();
            this.netChgHigh = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.grpPercentChangeRange = new Infragistics.Win.Misc.UltraGroupBox();
            this.percChgLow = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblLowPercentChange = new System.Windows.Forms.Label();
            this.lblHighPercentChange = new System.Windows.Forms.Label();
            this.percChgHigh = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.grpVolumeFilter = new Infragistics.Win.Misc.UltraGroupBox();
            this.volumeType = new System.Windows.Forms.ComboBox();
            this.lbltype = new System.Windows.Forms.Label();
            this.lblLimit = new System.Windows.Forms.Label();
            this.VolumeLimit = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.groupHiLowFilter = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbDayLow = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbDayHigh = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cb52WeekLow = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cb52WeekHigh = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNYSEListed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAMEXListed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxBATSListed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxISEListed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNasdaqListed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxOTCPink)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.priceHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.priceLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPrice)).BeginInit();
            this.grpPrice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpListingExch)).BeginInit();
            this.grpListingExch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpNetRange)).BeginInit();
            this.grpNetRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netChgLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChgHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPercentChangeRange)).BeginInit();
            this.grpPercentChangeRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.percChgLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.percChgHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpVolumeFilter)).BeginInit();
            this.grpVolumeFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VolumeLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupHiLowFilter)).BeginInit();
            this.groupHiLowFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbDayLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDayHigh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb52WeekLow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb52WeekHigh)).BeginInit();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.groupHiLowFilter);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.label1);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpListingExch);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpVolumeFilter);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpPercentChangeRange);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpNetRange);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.grpPrice);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnCancel);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnOK);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ulbl);
            this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(826, 354);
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
            // ulbl
            // 
            this.ulbl.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.ulbl.Location = new System.Drawing.Point(9, 243);
            this.ulbl.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ulbl.Name = "ulbl";
            this.ulbl.Size = new System.Drawing.Size(710, 1);
            this.ulbl.TabIndex = 8;
            // 
            // uBtnOK
            // 
            this.uBtnOK.Location = new System.Drawing.Point(538, 255);
            this.uBtnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.uBtnOK.Name = "uBtnOK";
            this.uBtnOK.Size = new System.Drawing.Size(88, 27);
            this.uBtnOK.TabIndex = 5;
            this.uBtnOK.Text = "OK";
            this.uBtnOK.Click += new System.EventHandler(this.uBtnOK_Click);
            // 
            // uBtnCancel
            // 
            this.uBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.uBtnCancel.Location = new System.Drawing.Point(631, 255);
            this.uBtnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.uBtnCancel.Name = "uBtnCancel";
            this.uBtnCancel.Size = new System.Drawing.Size(88, 27);
            this.uBtnCancel.TabIndex = 6;
            this.uBtnCancel.Text = "Cancel";
            this.uBtnCancel.Click += new System.EventHandler(this.uBtnCancel_Click);
            // 
            // cbxNYSEListed
            // 
            this.cbxNYSEListed.Location = new System.Drawing.Point(18, 28);
            this.cbxNYSEListed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxNYSEListed.Name = "cbxNYSEListed";
            this.cbxNYSEListed.Size = new System.Drawing.Size(140, 23);
            this.cbxNYSEListed.TabIndex = 0;
            this.cbxNYSEListed.Text = "NYSE Listed";
            // 
            // cbxAMEXListed
            // 
            this.cbxAMEXListed.Location = new System.Drawing.Point(18, 55);
            this.cbxAMEXListed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxAMEXListed.Name = "cbxAMEXListed";
            this.cbxAMEXListed.Size = new System.Drawing.Size(140, 23);
            this.cbxAMEXListed.TabIndex = 1;
            this.cbxAMEXListed.Text = "AMEX Listed";
            // 
            // cbxBATSListed
            // 
            this.cbxBATSListed.Location = new System.Drawing.Point(18, 138);
            this.cbxBATSListed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxBATSListed.Name = "cbxBATSListed";
            this.cbxBATSListed.Size = new System.Drawing.Size(140, 23);
            this.cbxBATSListed.TabIndex = 4;
            this.cbxBATSListed.Text = "BATS Listed";
            // 
            // cbxISEListed
            // 
            this.cbxISEListed.Location = new System.Drawing.Point(18, 166);
            this.cbxISEListed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxISEListed.Name = "cbxISEListed";
            this.cbxISEListed.Size = new System.Drawing.Size(140, 23);
            this.cbxISEListed.TabIndex = 5;
            this.cbxISEListed.Text = "ISE Listed";
            // 
            // cbxNasdaqListed
            // 
            this.cbxNasdaqListed.Location = new System.Drawing.Point(18, 83);
            this.cbxNasdaqListed.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxNasdaqListed.Name = "cbxNasdaqListed";
            this.cbxNasdaqListed.Size = new System.Drawing.Size(140, 23);
            this.cbxNasdaqListed.TabIndex = 2;
            this.cbxNasdaqListed.Text = "Nasdaq Listed";
            // 
            // cbxOTCPink
            // 
            this.cbxOTCPink.Location = new System.Drawing.Point(18, 111);
            this.cbxOTCPink.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbxOTCPink.Name = "cbxOTCPink";
            this.cbxOTCPink.Size = new System.Drawing.Size(140, 23);
            this.cbxOTCPink.TabIndex = 3;
            this.cbxOTCPink.Text = "OTC / Pink Sheets";
            // 
            // priceHigh
            // 
            this.priceHigh.Location = new System.Drawing.Point(56, 58);
            this.priceHigh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.priceHigh.MaskInput = "{LOC}nn,nnn,nnn.nn";
            this.priceHigh.MinValue = 0;
            this.priceHigh.Name = "priceHigh";
            this.priceHigh.Nullable = true;
            this.priceHigh.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.priceHigh.PromptChar = ' ';
            this.priceHigh.Size = new System.Drawing.Size(111, 25);
            this.priceHigh.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.priceHigh.SpinIncrement = 5D;
            this.priceHigh.TabIndex = 1;
            this.priceHigh.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextSection;
            this.priceHigh.Value = null;
            this.priceHigh.Leave += new System.EventHandler(this.priceHigh_Leave);
            // 
            // priceLow
            // 
            this.priceLow.Location = new System.Drawing.Point(56, 27);
            this.priceLow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.priceLow.MaskInput = "{LOC}nn,nnn,nnn.nn";
            this.priceLow.MinValue = 0;
            this.priceLow.Name = "priceLow";
            this.priceLow.Nullable = true;
            this.priceLow.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.priceLow.PromptChar = ' ';
            this.priceLow.Size = new System.Drawing.Size(111, 25);
            this.priceLow.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.priceLow.SpinIncrement = 5D;
            this.priceLow.TabIndex = 0;
            this.priceLow.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextSection;
            this.priceLow.Value = null;
            this.priceLow.Leave += new System.EventHandler(this.priceLow_Leave);
            // 
            // lblHigh
            // 
            this.lblHigh.AutoSize = true;
            this.lblHigh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHigh.Location = new System.Drawing.Point(12, 62);
            this.lblHigh.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHigh.Name = "lblHigh";
            this.lblHigh.Size = new System.Drawing.Size(29, 13);
            this.lblHigh.TabIndex = 23;
            this.lblHigh.Text = "High";
            // 
            // grpPrice
            // 
            this.grpPrice.Controls.Add(this.priceLow);
            this.grpPrice.Controls.Add(this.lblLow);
            this.grpPrice.Controls.Add(this.lblHigh);
            this.grpPrice.Controls.Add(this.priceHigh);
            this.grpPrice.Location = new System.Drawing.Point(351, 7);
            this.grpPrice.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPrice.Name = "grpPrice";
            this.grpPrice.Size = new System.Drawing.Size(181, 100);
            this.grpPrice.TabIndex = 1;
            this.grpPrice.Text = "Price Range";
            // 
            // lblLow
            // 
            this.lblLow.AutoSize = true;
            this.lblLow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLow.Location = new System.Drawing.Point(12, 31);
            this.lblLow.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLow.Name = "lblLow";
            this.lblLow.Size = new System.Drawing.Size(27, 13);
            this.lblLow.TabIndex = 23;
            this.lblLow.Text = "Low";
            // 
            // grpListingExch
            // 
            this.grpListingExch.Controls.Add(this.cbxNYSEListed);
            this.grpListingExch.Controls.Add(this.cbxBATSListed);
            this.grpListingExch.Controls.Add(this.cbxISEListed);
            this.grpListingExch.Controls.Add(this.cbxAMEXListed);
            this.grpListingExch.Controls.Add(this.cbxOTCPink);
            this.grpListingExch.Controls.Add(this.cbxNasdaqListed);
            this.grpListingExch.Location = new System.Drawing.Point(9, 6);
            this.grpListingExch.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpListingExch.Name = "grpListingExch";
            this.grpListingExch.Size = new System.Drawing.Size(188, 204);
            this.grpListingExch.TabIndex = 0;
            this.grpListingExch.Text = "Listing Exchanges";
            // 
            // grpNetRange
            // 
            this.grpNetRange.Controls.Add(this.netChgLow);
            this.grpNetRange.Controls.Add(this.lblLowNetChange);
            this.grpNetRange.Controls.Add(this.lblHighNetChange);
            this.grpNetRange.Controls.Add(this.netChgHigh);
            this.grpNetRange.Location = new System.Drawing.Point(351, 113);
            this.grpNetRange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpNetRange.Name = "grpNetRange";
            this.grpNetRange.Size = new System.Drawing.Size(181, 97);
            this.grpNetRange.TabIndex = 2;
            this.grpNetRange.Text = "Net Change Range";
            // 
            // netChgLow
            // 
            this.netChgLow.Location = new System.Drawing.Point(56, 27);
            this.netChgLow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.netChgLow.MaskInput = "{LOC}-nn,nnn,nnn.nn";
            this.netChgLow.MinValue = -9.999999999E7D;
            this.netChgLow.MaxValue = 9.999999999E7D;
            this.netChgLow.Name = "netChgLow";
            this.netChgLow.Nullable = true;
            this.netChgLow.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.netChgLow.PromptChar = ' ';
            this.netChgLow.Size = new System.Drawing.Size(111, 25);
            this.netChgLow.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.netChgLow.SpinIncrement = 0.1D;
            this.netChgLow.TabIndex = 0;
            this.netChgLow.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextSection;
            this.netChgLow.Value = null;
            this.netChgLow.Enter += new System.EventHandler(this.netChgLow_Enter);
            // 
            // lblLowNetChange
            // 
            this.lblLowNetChange.AutoSize = true;
            this.lblLowNetChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLowNetChange.Location = new System.Drawing.Point(13, 31);
            this.lblLowNetChange.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLowNetChange.Name = "lblLowNetChange";
            this.lblLowNetChange.Size = new System.Drawing.Size(27, 13);
            this.lblLowNetChange.TabIndex = 23;
            this.lblLowNetChange.Text = "Low";
            // 
            // lblHighNetChange
            // 
            this.lblHighNetChange.AutoSize = true;
            this.lblHighNetChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHighNetChange.Location = new System.Drawing.Point(12, 62);
            this.lblHighNetChange.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHighNetChange.Name = "lblHighNetChange";
            this.lblHighNetChange.Size = new System.Drawing.Size(29, 13);
            this.lblHighNetChange.TabIndex = 23;
            this.lblHighNetChange.Text = "High";
            // 
            // netChgHigh
            // 
            this.netChgHigh.Location = new System.Drawing.Point(56, 58);
            this.netChgHigh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.netChgHigh.MaskInput = "{LOC}-nn,nnn,nnn.nn";
            this.netChgHigh.MinValue = -9.999999999E7D;
            this.netChgHigh.MaxValue = 9.999999999E7D;
            this.netChgHigh.Name = "netChgHigh";
            this.netChgHigh.Nullable = true;
            this.netChgHigh.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.netChgHigh.PromptChar = ' ';
            this.netChgHigh.Size = new System.Drawing.Size(111, 25);
            this.netChgHigh.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.netChgHigh.SpinIncrement = 0.1D;
            this.netChgHigh.TabIndex = 1;
            this.netChgHigh.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextSection;
            this.netChgHigh.Value = null;
            this.netChgHigh.Leave += new System.EventHandler(this.netChgHigh_Leave);
            // 
            // grpPercentChangeRange
            // 
            this.grpPercentChangeRange.Controls.Add(this.percChgLow);
            this.grpPercentChangeRange.Controls.Add(this.lblLowPercentChange);
            this.grpPercentChangeRange.Controls.Add(this.lblHighPercentChange);
            this.grpPercentChangeRange.Controls.Add(this.percChgHigh);
            this.grpPercentChangeRange.Location = new System.Drawing.Point(540, 113);
            this.grpPercentChangeRange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpPercentChangeRange.Name = "grpPercentChangeRange";
            this.grpPercentChangeRange.Size = new System.Drawing.Size(181, 97);
            this.grpPercentChangeRange.TabIndex = 4;
            this.grpPercentChangeRange.Text = "Percentage Change Range";
            // 
            // percChgLow
            // 
            this.percChgLow.Location = new System.Drawing.Point(55, 27);
            this.percChgLow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.percChgLow.MaskInput = "{LOC}-nn,nnn,nnn.nn";
            this.percChgLow.MinValue = -9.999999999E7D;
            this.percChgLow.MaxValue = 9.999999999E7D;
            this.percChgLow.Name = "percChgLow";
            this.percChgLow.Nullable = true;
            this.percChgLow.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.percChgLow.PromptChar = ' ';
            this.percChgLow.Size = new System.Drawing.Size(111, 25);
            this.percChgLow.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.percChgLow.SpinIncrement = 0.1D;
            this.percChgLow.TabIndex = 0;
            this.percChgLow.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextSection;
            this.percChgLow.Value = null;
            this.percChgLow.Enter += new System.EventHandler(this.percChgLow_Enter);
            // 
            // lblLowPercentChange
            // 
            this.lblLowPercentChange.AutoSize = true;
            this.lblLowPercentChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLowPercentChange.Location = new System.Drawing.Point(10, 31);
            this.lblLowPercentChange.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLowPercentChange.Name = "lblLowPercentChange";
            this.lblLowPercentChange.Size = new System.Drawing.Size(27, 13);
            this.lblLowPercentChange.TabIndex = 23;
            this.lblLowPercentChange.Text = "Low";
            // 
            // lblHighPercentChange
            // 
            this.lblHighPercentChange.AutoSize = true;
            this.lblHighPercentChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHighPercentChange.Location = new System.Drawing.Point(12, 62);
            this.lblHighPercentChange.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHighPercentChange.Name = "lblHighPercentChange";
            this.lblHighPercentChange.Size = new System.Drawing.Size(29, 13);
            this.lblHighPercentChange.TabIndex = 23;
            this.lblHighPercentChange.Text = "High";
            // 
            // percChgHigh
            // 
            this.percChgHigh.Location = new System.Drawing.Point(56, 58);
            this.percChgHigh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.percChgHigh.MaskInput = "{LOC}-nn,nnn,nnn.nn";
            this.percChgHigh.MinValue = -9.999999999E7D;
            this.percChgHigh.MaxValue = 9.999999999E7D;
            this.percChgHigh.Name = "percChgHigh";
            this.percChgHigh.Nullable = true;
            this.percChgHigh.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.percChgHigh.PromptChar = ' ';
            this.percChgHigh.Size = new System.Drawing.Size(111, 25);
            this.percChgHigh.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.percChgHigh.SpinIncrement = 0.1D;
            this.percChgHigh.TabIndex = 1;
            this.percChgHigh.TabNavigation = Infragistics.Win.UltraWinMaskedEdit.MaskedEditTabNavigation.NextSection;
            this.percChgHigh.Value = null;
            this.percChgHigh.Enter += new System.EventHandler(this.percChgHigh_Enter);
            // 
            // grpVolumeFilter
            // 
            this.grpVolumeFilter.Controls.Add(this.volumeType);
            this.grpVolumeFilter.Controls.Add(this.lbltype);
            this.grpVolumeFilter.Controls.Add(this.lblLimit);
            this.grpVolumeFilter.Controls.Add(this.VolumeLimit);
            this.grpVolumeFilter.Location = new System.Drawing.Point(540, 7);
            this.grpVolumeFilter.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpVolumeFilter.Name = "grpVolumeFilter";
            this.grpVolumeFilter.Size = new System.Drawing.Size(181, 100);
            this.grpVolumeFilter.TabIndex = 3;
            this.grpVolumeFilter.Text = "Volume Filter";
            // 
            // volumeType
            // 
            this.volumeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.volumeType.FormattingEnabled = true;
            this.volumeType.Items.AddRange(new object[] {
            "Greater Than",
            "Less Than"});
            this.volumeType.Location = new System.Drawing.Point(56, 58);
            this.volumeType.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.volumeType.Name = "volumeType";
            this.volumeType.Size = new System.Drawing.Size(110, 23);
            this.volumeType.TabIndex = 1;
            // 
            // lbltype
            // 
            this.lbltype.AutoSize = true;
            this.lbltype.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbltype.Location = new System.Drawing.Point(12, 62);
            this.lbltype.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbltype.Name = "lbltype";
            this.lbltype.Size = new System.Drawing.Size(31, 13);
            this.lbltype.TabIndex = 23;
            this.lbltype.Text = "Type";
            // 
            // lblLimit
            // 
            this.lblLimit.AutoSize = true;
            this.lblLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLimit.Location = new System.Drawing.Point(12, 31);
            this.lblLimit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLimit.Name = "lblLimit";
            this.lblLimit.Size = new System.Drawing.Size(28, 13);
            this.lblLimit.TabIndex = 23;
            this.lblLimit.Text = "Limit";
            // 
            // VolumeLimit
            // 
            this.VolumeLimit.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.VolumeLimit.Location = new System.Drawing.Point(56, 27);
            this.VolumeLimit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.VolumeLimit.MaskInput = "{LOC}nn,nnn,nnn";
            this.VolumeLimit.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.VolumeLimit.Name = "VolumeLimit";
            this.VolumeLimit.Nullable = true;
            this.VolumeLimit.PromptChar = ' ';
            this.VolumeLimit.Size = new System.Drawing.Size(111, 25);
            this.VolumeLimit.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.VolumeLimit.SpinIncrement = 1000;
            this.VolumeLimit.TabIndex = 0;
            this.VolumeLimit.Value = null;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(9, 219);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(712, 23);
            this.label1.TabIndex = 303;
            this.label1.Text = "* To clear a field and allow all alerts without that constraint, delete the value" +
    "";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupHiLowFilter
            // 
            this.groupHiLowFilter.Controls.Add(this.cbDayLow);
            this.groupHiLowFilter.Controls.Add(this.cbDayHigh);
            this.groupHiLowFilter.Controls.Add(this.cb52WeekLow);
            this.groupHiLowFilter.Controls.Add(this.cb52WeekHigh);
            this.groupHiLowFilter.Location = new System.Drawing.Point(204, 6);
            this.groupHiLowFilter.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupHiLowFilter.Name = "groupHiLowFilter";
            this.groupHiLowFilter.Size = new System.Drawing.Size(140, 204);
            this.groupHiLowFilter.TabIndex = 304;
            this.groupHiLowFilter.Text = "High/Low Filter";
            // 
            // cbDayLow
            // 
            this.cbDayLow.Location = new System.Drawing.Point(18, 111);
            this.cbDayLow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbDayLow.Name = "cbDayLow";
            this.cbDayLow.Size = new System.Drawing.Size(117, 23);
            this.cbDayLow.TabIndex = 3;
            this.cbDayLow.Text = "Day Low";
            // 
            // cbDayHigh
            // 
            this.cbDayHigh.Location = new System.Drawing.Point(18, 83);
            this.cbDayHigh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cbDayHigh.Name = "cbDayHigh";
            this.cbDayHigh.Size = new System.Drawing.Size(117, 23);
            this.cbDayHigh.TabIndex = 2;
            this.cbDayHigh.Text = "Day High";
            // 
            // cb52WeekLow
            // 
            this.cb52WeekLow.Location = new System.Drawing.Point(18, 55);
            this.cb52WeekLow.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cb52WeekLow.Name = "cb52WeekLow";
            this.cb52WeekLow.Size = new System.Drawing.Size(117, 23);
            this.cb52WeekLow.TabIndex = 1;
            this.cb52WeekLow.Text = "52-Week Low";
            // 
            // cb52WeekHigh
            // 
            this.cb52WeekHigh.Location = new System.Drawing.Point(18, 28);
            this.cb52WeekHigh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.cb52WeekHigh.Name = "cb52WeekHigh";
            this.cb52WeekHigh.Size = new System.Drawing.Size(117, 23);
            this.cb52WeekHigh.TabIndex = 0;
            this.cb52WeekHigh.Text = "52-Week High";
            // 
            // HiLowTickerPropertiesForm
            // 
            this.AcceptButton = this.uBtnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.uBtnCancel;
            this.ClientSize = new System.Drawing.Size(858, 433);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.MinimizeBox = false;
            this.Name = "HiLowTickerPropertiesForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Hi / Low Ticker Properties";
            this.TopMost = true;
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNYSEListed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxAMEXListed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxBATSListed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxISEListed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNasdaqListed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxOTCPink)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.priceHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.priceLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPrice)).EndInit();
            this.grpPrice.ResumeLayout(false);
            this.grpPrice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpListingExch)).EndInit();
            this.grpListingExch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpNetRange)).EndInit();
            this.grpNetRange.ResumeLayout(false);
            this.grpNetRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.netChgLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.netChgHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpPercentChangeRange)).EndInit();
            this.grpPercentChangeRange.ResumeLayout(false);
            this.grpPercentChangeRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.percChgLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.percChgHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpVolumeFilter)).EndInit();
            this.grpVolumeFilter.ResumeLayout(false);
            this.grpVolumeFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.VolumeLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupHiLowFilter)).EndInit();
            this.groupHiLowFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbDayLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDayHigh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb52WeekLow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb52WeekHigh)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraLabel ulbl;
        private Infragistics.Win.Misc.UltraButton uBtnOK;
        private Infragistics.Win.Misc.UltraButton uBtnCancel;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxNYSEListed;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxAMEXListed;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxBATSListed;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxISEListed;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxNasdaqListed;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbxOTCPink;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor priceHigh;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor priceLow;
        private System.Windows.Forms.Label lblHigh;
        private Infragistics.Win.Misc.UltraGroupBox grpPrice;
        private System.Windows.Forms.Label lblLow;
        private Infragistics.Win.Misc.UltraGroupBox grpListingExch;
        private Infragistics.Win.Misc.UltraGroupBox grpNetRange;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor netChgLow;
        private System.Windows.Forms.Label lblLowNetChange;
        private System.Windows.Forms.Label lblHighNetChange;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor netChgHigh;
        private Infragistics.Win.Misc.UltraGroupBox grpPercentChangeRange;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor percChgLow;
        private System.Windows.Forms.Label lblLowPercentChange;
        private System.Windows.Forms.Label lblHighPercentChange;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor percChgHigh;
        private Infragistics.Win.Misc.UltraGroupBox grpVolumeFilter;
        private System.Windows.Forms.Label lbltype;
        private System.Windows.Forms.Label lblLimit;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor VolumeLimit;
        private System.Windows.Forms.ComboBox volumeType;
        private System.Windows.Forms.Label label1;
        private Infragistics.Win.Misc.UltraGroupBox groupHiLowFilter;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbDayLow;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbDayHigh;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cb52WeekLow;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cb52WeekHigh;

        private void SetSpinValue(Infragistics.Win.UltraWinEditors.UltraNumericEditor editor, Nullable<double> value)
        {
            if ((value == null) || double.IsNaN((double)value))
            {
                editor.Value = null;
            }
            else
            {
                editor.Value = value;
            }
        }
    }
}
