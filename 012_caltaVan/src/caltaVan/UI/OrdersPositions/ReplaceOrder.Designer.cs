using System.ComponentModel;
using System.Windows.Forms;

namespace caltaVan.UI.OrdersPositions
{
    partial class ReplaceOrder
    {
        private System.ComponentModel.IContainer components;

        private Panel pnlBottom;
        private Infragistics.Win.Misc.UltraButton uBtnCancel;

        private Infragistics.Win.Misc.UltraButton uBtnOK;

        internal Infragistics.Win.UltraWinEditors.UltraNumericEditor spinLimitPrice;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel uflOrderDescription;
        private Infragistics.Win.Misc.UltraLabel labelStopPrice;
        internal Infragistics.Win.UltraWinEditors.UltraNumericEditor spinStopPrice;
        private Infragistics.Win.Misc.UltraLabel labelLimitPrice;
        private Infragistics.Win.Misc.UltraLabel labelShares;

        internal Infragistics.Win.UltraWinEditors.UltraNumericEditor spinShares;

        void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            pnlBottom = new System.Windows.Forms.Panel();
            uBtnCancel = new Infragistics.Win.Misc.UltraButton();
            uBtnOK = new Infragistics.Win.Misc.UltraButton();
            spinLimitPrice = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            uflOrderDescription = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            spinStopPrice = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            labelStopPrice = new Infragistics.Win.Misc.UltraLabel();
            labelLimitPrice = new Infragistics.Win.Misc.UltraLabel();
            labelShares = new Infragistics.Win.Misc.UltraLabel();
            spinShares = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraToolbarsManager).BeginInit();
            pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)spinLimitPrice).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spinStopPrice).BeginInit();
            ((System.ComponentModel.ISupportInitialize)spinShares).BeginInit();
            SuspendLayout();
            // 
            // lblFontHolder
            // 
            lblFontHolder.Location = new System.Drawing.Point(690, 74);
            lblFontHolder.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            lblFontHolder.Size = new System.Drawing.Size(126, 13);
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            BaseForm_Fill_Panel.ClientArea.Controls.Add(labelShares);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(spinShares);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(labelLimitPrice);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(labelStopPrice);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(spinStopPrice);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(uflOrderDescription);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(spinLimitPrice);
            BaseForm_Fill_Panel.ClientArea.Controls.Add(pnlBottom);
            BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            BaseForm_Fill_Panel.Size = new System.Drawing.Size(636, 479);
            // 
            // ultraToolbarsManager
            // 
            ultraToolbarsManager.MenuSettings.ForceSerialization = true;
            ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.True;
            ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            // 
            // pnlBottom
            // 
            pnlBottom.Controls.Add(uBtnCancel);
            pnlBottom.Controls.Add(uBtnOK);
            pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlBottom.Location = new System.Drawing.Point(0, 442);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Size = new System.Drawing.Size(636, 37);
            pnlBottom.TabIndex = 304;
            // 
            // uBtnCancel
            // 
            uBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            uBtnCancel.Location = new System.Drawing.Point(277, 7);
            uBtnCancel.Name = "uBtnCancel";
            uBtnCancel.Size = new System.Drawing.Size(75, 23);
            uBtnCancel.TabIndex = 5;
            uBtnCancel.Text = "&No";
            uBtnCancel.Click += new System.EventHandler(uBtnCancel_Click);
            // 
            // uBtnOK
            // 
            uBtnOK.Location = new System.Drawing.Point(159, 7);
            uBtnOK.Name = "uBtnOK";
            uBtnOK.Size = new System.Drawing.Size(75, 23);
            uBtnOK.TabIndex = 4;
            uBtnOK.Text = "&Yes";
            uBtnOK.Click += new System.EventHandler(uBtnOK_Click);
            // 
            // spinLimitPrice
            // 
            spinLimitPrice.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            spinLimitPrice.AutoSize = false;
            spinLimitPrice.Location = new System.Drawing.Point(247, 67);
            spinLimitPrice.MaskInput = "nnnn.nnnn";
            spinLimitPrice.MinValue = 0.0D;
            spinLimitPrice.Name = "spinLimitPrice";
            spinLimitPrice.NullText = "0.0000";
            spinLimitPrice.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            spinLimitPrice.PromptChar = ' ';
            spinLimitPrice.Size = new System.Drawing.Size(232, 22);
            spinLimitPrice.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            spinLimitPrice.SpinIncrement = 0.01D;
            spinLimitPrice.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
            spinLimitPrice.TabIndex = 3;
            spinLimitPrice.ValueChanged += new System.EventHandler(this.spinPrice_ValueChanged);
            // 
            // uflOrderDescription
            // 
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            uflOrderDescription.Appearance = appearance1;
            uflOrderDescription.Dock = System.Windows.Forms.DockStyle.Top;
            uflOrderDescription.Location = new System.Drawing.Point(0, 0);
            uflOrderDescription.Name = "uflOrderDescription";
            uflOrderDescription.Padding = new System.Drawing.Size(4, 4);
            uflOrderDescription.ReadOnly = true;
            uflOrderDescription.Size = new System.Drawing.Size(524, 37);
            uflOrderDescription.TabIndex = 307;
            uflOrderDescription.TabStop = true;
            uflOrderDescription.Value = "Do you want to replace <b>Type</b> order to <b>Action</b> <b>#Shares</b> (<b>#Shares</b> shares remaining) of <b>Security</b> at <b>$Old Price</b> with <b>new</b> order of";
            // 
            // spinStopPrice
            // 
            spinStopPrice.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            spinStopPrice.AutoSize = false;
            spinStopPrice.Location = new System.Drawing.Point(247, 95);
            spinStopPrice.MaskInput = "nnnn.nnnn";
            spinStopPrice.MinValue = 0.0D;
            spinStopPrice.Name = "spinStopPrice";
            spinStopPrice.NullText = "0.0000";
            spinStopPrice.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            spinStopPrice.PromptChar = ' ';
            spinStopPrice.Size = new System.Drawing.Size(232, 22);
            spinStopPrice.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            spinStopPrice.SpinIncrement = 0.01D;
            spinStopPrice.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;
            spinStopPrice.TabIndex = 2;
            spinStopPrice.Visible = false;
            spinStopPrice.ValueChanged += new System.EventHandler(this.spinPrice2_ValueChanged);
            // 
            // labelStopPrice
            // 
            appearance3.TextHAlignAsString = "Left";
            labelStopPrice.Appearance = appearance3;
            labelStopPrice.Location = new System.Drawing.Point(157, 100);
            labelStopPrice.Name = "labelStopPrice";
            labelStopPrice.Size = new System.Drawing.Size(84, 16);
            labelStopPrice.TabIndex = 309;
            labelStopPrice.Text = "NEW Stop Price:";
            labelStopPrice.Visible = false;
            // 
            // labelLimitPrice
            // 
            appearance2.TextHAlignAsString = "Left";
            labelLimitPrice.Appearance = appearance2;
            labelLimitPrice.Location = new System.Drawing.Point(157, 72);
            labelLimitPrice.Name = "labelLimitPrice";
            labelLimitPrice.Size = new System.Drawing.Size(84, 16);
            labelLimitPrice.TabIndex = 310;
            labelLimitPrice.Text = "NEW Limit Price:";
            // 
            // labelShares
            // 
            appearance4.TextHAlignAsString = "Left";
            labelShares.Appearance = appearance4;
            labelShares.Location = new System.Drawing.Point(157, 44);
            labelShares.Name = "labelShares";
            labelShares.Size = new System.Drawing.Size(84, 16);
            labelShares.TabIndex = 312;
            labelShares.Text = "NEW shares:";
            // 
            // spinShares
            // 
            spinShares.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            spinShares.AutoSize = false;
            spinShares.Location = new System.Drawing.Point(247, 39);
            spinShares.MaskInput = "nnn,nnn,nnn,nnn";
            spinShares.MaxValue = 1000000000D;
            spinShares.MinValue = 1D;
            spinShares.Name = "spinShares";
            spinShares.NullText = "0";
            spinShares.PromptChar = ' ';
            spinShares.Size = new System.Drawing.Size(232, 22);
            spinShares.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            spinShares.SpinIncrement = 10;
            spinShares.SpinWrapBehavior = Infragistics.Win.UltraWinEditors.SpinWrapBehavior.Wrap;

            spinShares.TabIndex = 1;
            // 
            // ReplaceOrder
            // 
            AcceptButton = uBtnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = uBtnCancel;
            ClientSize = new System.Drawing.Size(652, 519);
            Font = new System.Drawing.Font("Segoe UI", 8F);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Name = "ReplaceOrder";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Replace Order";
            WindowLocation = new System.Drawing.Point(15, 15);
            WindowSize = new System.Drawing.Size(652, 519);
            BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            BaseForm_Fill_Panel.ClientArea.PerformLayout();
            BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraToolbarsManager).EndInit();
            pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)spinLimitPrice).EndInit();
            ((System.ComponentModel.ISupportInitialize)spinStopPrice).EndInit();
            ((System.ComponentModel.ISupportInitialize)spinShares).EndInit();
            ResumeLayout(false);

        }
    }
}
