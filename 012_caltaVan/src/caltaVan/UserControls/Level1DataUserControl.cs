/*
 * Builds the fixed layout of the quote strip. The top row holds a symbol combo box and a bold
 * indicator label. Caption-and-value label pairs follow on rows at y=31 (Open, Close, High, Low,
 * VWAP) and y=53 (Bid, BSize, Ask, ASize, Exch), each at an absolute pixel position.
 */
using System.Drawing;
using System.Windows.Forms;

namespace caltaVan.UserControls
{
    /// <summary>
    /// Read-only quote strip. Every child sits in doubleBufferPanel's ClientArea, which fills the
    /// 523x69 control. Its symbol box and quote data are handled in L1DataUserControl.cs.
    /// </summary>
    public partial class L1DataUserControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraLabel labelShortIndicator;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor comboEditorSymbol;
        private Infragistics.Win.Misc.UltraLabel labelLastPrice;
        private Infragistics.Win.Misc.UltraLabel labelChange;
        private Infragistics.Win.Misc.UltraLabel labelPctChange;
        private Infragistics.Win.Misc.UltraLabel labelLastSize;
        private Infragistics.Win.Misc.UltraLabel labelVolume;
        private Infragistics.Win.Misc.UltraLabel labelHigh;
        private Infragistics.Win.Misc.UltraLabel labelCloseValue;
        private Infragistics.Win.Misc.UltraLabel labelClose;
        private Infragistics.Win.Misc.UltraLabel labelOpenValue;
        private Infragistics.Win.Misc.UltraLabel labelOpen;
        private Infragistics.Win.Misc.UltraLabel labelHighValue;
        private Infragistics.Win.Misc.UltraLabel labelLow;
        private Infragistics.Win.Misc.UltraLabel labelLowValue;
        private Infragistics.Win.Misc.UltraLabel labelVWAPValue;
        private Infragistics.Win.Misc.UltraLabel labelVWAP;
        private Infragistics.Win.Misc.UltraLabel labelExchValue;
        private Infragistics.Win.Misc.UltraLabel labelExch;
        private Infragistics.Win.Misc.UltraLabel labelAskSizeValue;
        private Infragistics.Win.Misc.UltraLabel labelASize;
        private Infragistics.Win.Misc.UltraLabel labelAskValue;
        private Infragistics.Win.Misc.UltraLabel labelAsk;
        private Infragistics.Win.Misc.UltraLabel labelBidSizeValue;
        private Infragistics.Win.Misc.UltraLabel labelBSize;
        private Infragistics.Win.Misc.UltraLabel labelBidValue;
        private Infragistics.Win.Misc.UltraLabel labelBid;
        /// <summary>
        /// The only child added directly to the control. It is docked Fill, so resizing the control
        /// resizes this panel while the labels inside keep their fixed coordinates.
        /// </summary>
        private DoubleBufferPanel doubleBufferPanel;

        public L1DataUserControl()
        {
            this.InitializeComponent();
            // Must run after InitializeComponent, because comboEditorSymbol is only created there.
            this.InitializeSymbolBox();
        }

        protected override void Dispose(bool disposing)
        {
            // When called from a finalizer (disposing false), only the base class cleanup runs.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the control and on both panel levels, and the combo is wrapped in
        /// BeginInit/EndInit so its settings take effect together. Each ResumeLayout(false) skips
        /// an immediate relayout, and only the ClientArea then calls PerformLayout.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelShortIndicator = new Infragistics.Win.Misc.UltraLabel();
            this.comboEditorSymbol = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.labelLastPrice = new Infragistics.Win.Misc.UltraLabel();
            this.labelChange = new Infragistics.Win.Misc.UltraLabel();
            this.labelPctChange = new Infragistics.Win.Misc.UltraLabel();
            this.labelLastSize = new Infragistics.Win.Misc.UltraLabel();
            this.labelVolume = new Infragistics.Win.Misc.UltraLabel();
            this.labelHigh = new Infragistics.Win.Misc.UltraLabel();
            this.labelCloseValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelClose = new Infragistics.Win.Misc.UltraLabel();
            this.labelOpenValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelOpen = new Infragistics.Win.Misc.UltraLabel();
            this.labelHighValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelLow = new Infragistics.Win.Misc.UltraLabel();
            this.labelLowValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelVWAPValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelVWAP = new Infragistics.Win.Misc.UltraLabel();
            this.labelExchValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelExch = new Infragistics.Win.Misc.UltraLabel();
            this.labelAskSizeValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelASize = new Infragistics.Win.Misc.UltraLabel();
            this.labelAskValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelAsk = new Infragistics.Win.Misc.UltraLabel();
            this.labelBidSizeValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelBSize = new Infragistics.Win.Misc.UltraLabel();
            this.labelBidValue = new Infragistics.Win.Misc.UltraLabel();
            this.labelBid = new Infragistics.Win.Misc.UltraLabel();
            this.doubleBufferPanel = new caltaVan.UserControls.DoubleBufferPanel();
            ((System.ComponentModel.ISupportInitialize)(this.comboEditorSymbol)).BeginInit();
            this.doubleBufferPanel.ClientArea.SuspendLayout();
            this.doubleBufferPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelShortIndicator
            // 
            this.labelShortIndicator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelShortIndicator.Location = new System.Drawing.Point(105, 9);
            this.labelShortIndicator.Name = "labelShortIndicator";
            this.labelShortIndicator.Size = new System.Drawing.Size(57, 16);
            this.labelShortIndicator.TabIndex = 0;
            this.labelShortIndicator.Text = "LR";
            // 
            // comboEditorSymbol
            // 
            this.comboEditorSymbol.Location = new System.Drawing.Point(4, 6);
            this.comboEditorSymbol.Name = "comboEditorSymbol";
            this.comboEditorSymbol.Size = new System.Drawing.Size(93, 21);
            this.comboEditorSymbol.TabIndex = 1;
            // 
            // labelLastPrice
            // 
            this.labelLastPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLastPrice.Location = new System.Drawing.Point(173, 9);
            this.labelLastPrice.Name = "labelLastPrice";
            this.labelLastPrice.Size = new System.Drawing.Size(58, 16);
            this.labelLastPrice.TabIndex = 2;
            this.labelLastPrice.Text = "0";
            // 
            // labelChange
            // 
            this.labelChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelChange.Location = new System.Drawing.Point(240, 9);
            this.labelChange.Name = "labelChange";
            this.labelChange.Size = new System.Drawing.Size(50, 16);
            this.labelChange.TabIndex = 3;
            this.labelChange.Text = "0";
            // 
            // labelPctChange
            // 
            this.labelPctChange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPctChange.Location = new System.Drawing.Point(302, 9);
            this.labelPctChange.Name = "labelPctChange";
            this.labelPctChange.Size = new System.Drawing.Size(53, 16);
            this.labelPctChange.TabIndex = 4;
            this.labelPctChange.Text = "0%";
            // 
            // labelLastSize
            // 
            this.labelLastSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLastSize.Location = new System.Drawing.Point(370, 9);
            this.labelLastSize.Name = "labelLastSize";
            this.labelLastSize.Size = new System.Drawing.Size(44, 16);
            this.labelLastSize.TabIndex = 5;
            this.labelLastSize.Text = "0";
            // 
            // labelVolume
            // 
            this.labelVolume.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVolume.Location = new System.Drawing.Point(426, 10);
            this.labelVolume.Name = "labelVolume";
            this.labelVolume.Size = new System.Drawing.Size(90, 16);
            this.labelVolume.TabIndex = 6;
            this.labelVolume.Text = "0";
            // 
            // labelHigh
            // 
            this.labelHigh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHigh.Location = new System.Drawing.Point(209, 31);
            this.labelHigh.Name = "labelHigh";
            this.labelHigh.Size = new System.Drawing.Size(28, 16);
            this.labelHigh.TabIndex = 11;
            this.labelHigh.Text = "High";
            // 
            // labelCloseValue
            // 
            this.labelCloseValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCloseValue.Location = new System.Drawing.Point(142, 31);
            this.labelCloseValue.Name = "labelCloseValue";
            this.labelCloseValue.Size = new System.Drawing.Size(60, 16);
            this.labelCloseValue.TabIndex = 10;
            this.labelCloseValue.Text = "0";
            // 
            // labelClose
            // 
            this.labelClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelClose.Location = new System.Drawing.Point(102, 31);
            this.labelClose.Name = "labelClose";
            this.labelClose.Size = new System.Drawing.Size(34, 16);
            this.labelClose.TabIndex = 9;
            this.labelClose.Text = "Close";
            // 
            // labelOpenValue
            // 
            this.labelOpenValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOpenValue.Location = new System.Drawing.Point(35, 31);
            this.labelOpenValue.Name = "labelOpenValue";
            this.labelOpenValue.Size = new System.Drawing.Size(60, 16);
            this.labelOpenValue.TabIndex = 8;
            this.labelOpenValue.Text = "0";
            // 
            // labelOpen
            // 
            this.labelOpen.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelOpen.Location = new System.Drawing.Point(3, 31);
            this.labelOpen.Name = "labelOpen";
            this.labelOpen.Size = new System.Drawing.Size(32, 16);
            this.labelOpen.TabIndex = 7;
            this.labelOpen.Text = "Open";
            // 
            // labelHighValue
            // 
            this.labelHighValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHighValue.Location = new System.Drawing.Point(244, 31);
            this.labelHighValue.Name = "labelHighValue";
            this.labelHighValue.Size = new System.Drawing.Size(60, 16);
            this.labelHighValue.TabIndex = 12;
            this.labelHighValue.Text = "0";
            // 
            // labelLow
            // 
            this.labelLow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLow.Location = new System.Drawing.Point(311, 31);
            this.labelLow.Name = "labelLow";
            this.labelLow.Size = new System.Drawing.Size(25, 16);
            this.labelLow.TabIndex = 13;
            this.labelLow.Text = "Low";
            // 
            // labelLowValue
            // 
            this.labelLowValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLowValue.Location = new System.Drawing.Point(342, 31);
            this.labelLowValue.Name = "labelLowValue";
            this.labelLowValue.Size = new System.Drawing.Size(60, 16);
            this.labelLowValue.TabIndex = 14;
            this.labelLowValue.Text = "0";
            // 
            // labelVWAPValue
            // 
            this.labelVWAPValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVWAPValue.Location = new System.Drawing.Point(454, 31);
            this.labelVWAPValue.Name = "labelVWAPValue";
            this.labelVWAPValue.Size = new System.Drawing.Size(60, 16);
            this.labelVWAPValue.TabIndex = 16;
            this.labelVWAPValue.Text = "0";
            // 
            // labelVWAP
            // 
            this.labelVWAP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVWAP.Location = new System.Drawing.Point(409, 31);
            this.labelVWAP.Name = "labelVWAP";
            this.labelVWAP.Size = new System.Drawing.Size(38, 16);
            this.labelVWAP.TabIndex = 15;
            this.labelVWAP.Text = "VWAP";
            // 
            // labelExchValue
            // 
            this.labelExchValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelExchValue.Location = new System.Drawing.Point(454, 53);
            this.labelExchValue.Name = "labelExchValue";
            this.labelExchValue.Size = new System.Drawing.Size(60, 16);
            this.labelExchValue.TabIndex = 26;
            this.labelExchValue.Text = "0";
            // 
            // labelExch
            // 
            this.labelExch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelExch.Location = new System.Drawing.Point(409, 53);
            this.labelExch.Name = "labelExch";
            this.labelExch.Size = new System.Drawing.Size(29, 16);
            this.labelExch.TabIndex = 25;
            this.labelExch.Text = "Exch";
            // 
            // labelAskSizeValue
            // 
            this.labelAskSizeValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAskSizeValue.Location = new System.Drawing.Point(342, 53);
            this.labelAskSizeValue.Name = "labelAskSizeValue";
            this.labelAskSizeValue.Size = new System.Drawing.Size(60, 16);
            this.labelAskSizeValue.TabIndex = 24;
            this.labelAskSizeValue.Text = "0";
            // 
            // labelASize
            // 
            this.labelASize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelASize.Location = new System.Drawing.Point(311, 53);
            this.labelASize.Name = "labelASize";
            this.labelASize.Size = new System.Drawing.Size(34, 16);
            this.labelASize.TabIndex = 23;
            this.labelASize.Text = "ASize";
            // 
            // labelAskValue
            // 
            this.labelAskValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAskValue.Location = new System.Drawing.Point(244, 53);
            this.labelAskValue.Name = "labelAskValue";
            this.labelAskValue.Size = new System.Drawing.Size(60, 16);
            this.labelAskValue.TabIndex = 22;
            this.labelAskValue.Text = "0";
            // 
            // labelAsk
            // 
            this.labelAsk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAsk.Location = new System.Drawing.Point(209, 53);
            this.labelAsk.Name = "labelAsk";
            this.labelAsk.Size = new System.Drawing.Size(23, 16);
            this.labelAsk.TabIndex = 21;
            this.labelAsk.Text = "Ask";
            // 
            // labelBidSizeValue
            // 
            this.labelBidSizeValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBidSizeValue.Location = new System.Drawing.Point(142, 53);
            this.labelBidSizeValue.Name = "labelBidSizeValue";
            this.labelBidSizeValue.Size = new System.Drawing.Size(60, 16);
            this.labelBidSizeValue.TabIndex = 20;
            this.labelBidSizeValue.Text = "0";
            // 
            // labelBSize
            // 
            this.labelBSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBSize.Location = new System.Drawing.Point(102, 53);
            this.labelBSize.Name = "labelBSize";
            this.labelBSize.Size = new System.Drawing.Size(34, 16);
            this.labelBSize.TabIndex = 19;
            this.labelBSize.Text = "BSize";
            // 
            // labelBidValue
            // 
            this.labelBidValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBidValue.Location = new System.Drawing.Point(35, 53);
            this.labelBidValue.Name = "labelBidValue";
            this.labelBidValue.Size = new System.Drawing.Size(60, 16);
            this.labelBidValue.TabIndex = 18;
            this.labelBidValue.Text = "0";
            // 
            // labelBid
            // 
            this.labelBid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBid.Location = new System.Drawing.Point(3, 53);
            this.labelBid.Name = "labelBid";
            this.labelBid.Size = new System.Drawing.Size(21, 16);
            this.labelBid.TabIndex = 17;
            this.labelBid.Text = "Bid";
            // 
            // doubleBufferPanel
            // 
            // 
            // doubleBufferPanel.ClientArea
            // 
            this.doubleBufferPanel.ClientArea.Controls.Add(this.comboEditorSymbol);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelExchValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelShortIndicator);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelExch);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelLastPrice);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelAskSizeValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelChange);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelASize);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelPctChange);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelAskValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelLastSize);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelAsk);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelVolume);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelBidSizeValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelOpen);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelBSize);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelOpenValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelBidValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelClose);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelBid);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelCloseValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelVWAPValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelHigh);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelVWAP);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelHighValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelLowValue);
            this.doubleBufferPanel.ClientArea.Controls.Add(this.labelLow);
            this.doubleBufferPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.doubleBufferPanel.Location = new System.Drawing.Point(0, 0);
            this.doubleBufferPanel.Name = "doubleBufferPanel";
            this.doubleBufferPanel.Size = new System.Drawing.Size(523, 69);
            this.doubleBufferPanel.TabIndex = 27;
            // 
            // L1DataUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.doubleBufferPanel);
            this.Name = "L1DataUserControl";
            this.Size = new System.Drawing.Size(523, 69);
            ((System.ComponentModel.ISupportInitialize)(this.comboEditorSymbol)).EndInit();
            this.doubleBufferPanel.ClientArea.ResumeLayout(false);
            this.doubleBufferPanel.ClientArea.PerformLayout();
            this.doubleBufferPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
