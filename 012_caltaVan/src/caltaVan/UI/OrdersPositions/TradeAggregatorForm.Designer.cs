using System.Windows.Forms;

namespace caltaVan.UI.OrdersPositions
{
    partial class TradeAggregatorForm
    {
        private System.ComponentModel.IContainer components;
        private caltaVan.UI.OrdersPositions.NewUserControls.NewTradeAggregatorUserControl tradeAggregator;
        private Infragistics.Win.Misc.UltraLabel ulDisclaimer;

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            ulDisclaimer = new Infragistics.Win.Misc.UltraLabel();
            tradeAggregator = new caltaVan.UI.OrdersPositions.NewUserControls.NewTradeAggregatorUserControl();
            BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            BaseForm_Fill_Panel.SuspendLayout();
            SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            BaseForm_Fill_Panel.ClientArea.Controls.Add(tradeAggregator);
            // 
            // tradeAggregator
            // 
            tradeAggregator.Dock = System.Windows.Forms.DockStyle.Fill;
            tradeAggregator.Font = new System.Drawing.Font("Segoe UI", 8F);
            tradeAggregator.Location = new System.Drawing.Point(0, 0);
            tradeAggregator.Name = "tradeAggregator";
            tradeAggregator.Size = new System.Drawing.Size(784, 410);
            tradeAggregator.TabIndex = 304;
            // 
            // ulDisclaimer
            // 
            appearance1.TextHAlignAsString = "Left";
            ulDisclaimer.AutoSize = true;
            ulDisclaimer.Appearance = appearance1;
            ulDisclaimer.Dock = System.Windows.Forms.DockStyle.Bottom;
            ulDisclaimer.Font = new System.Drawing.Font("Segoe UI", 7F);
            ulDisclaimer.Location = new System.Drawing.Point(8, 410);
            ulDisclaimer.Name = "ulDisclaimer";
            ulDisclaimer.Padding = new System.Drawing.Size(5, 1);
            ulDisclaimer.Size = new System.Drawing.Size(912, 16);
            ulDisclaimer.TabIndex = 316;
            ulDisclaimer.Tag = "1";
            ulDisclaimer.Text = "Cryptocurrency services powered by Zero Hash. Orders may not be canceled or reversed once submitted by you.";
            // 
            // TradeAggregatorForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Controls.Add(tradeAggregator);
            Controls.Add(ulDisclaimer);
            Controls.SetChildIndex(ulDisclaimer, 0);
            Controls.SetChildIndex(BaseForm_Fill_Panel, 0);
            Controls.SetChildIndex(tradeAggregator, 0);
            Name = "TradeAggregatorForm";
            Text = "TradeAggregatorForm";
            WindowLocation = new System.Drawing.Point(15, 15);
            WindowSize = new System.Drawing.Size(800, 450);
            BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            BaseForm_Fill_Panel.ClientArea.PerformLayout();
            BaseForm_Fill_Panel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
