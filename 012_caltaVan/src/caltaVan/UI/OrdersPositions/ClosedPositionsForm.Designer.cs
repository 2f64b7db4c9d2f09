using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using caltaVan.UI.OrdersPositions.NewUserControls;

namespace caltaVan.UI.OrdersPositions
{
    partial class ClosedPositionsForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>

        private System.ComponentModel.IContainer components = null;
        private NewClosedPositionsUserControl closedPositionsControl;
        private Infragistics.Win.Misc.UltraLabel ulDisclaimer;

        protected override Size DefaultSize { get { return new Size(700, 250); } }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.closedPositionsControl = new NewClosedPositionsUserControl();
            ulDisclaimer = new UltraLabel();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.closedPositionsControl);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ulDisclaimer);
            // 
            // closedPositionsControl
            // 
            this.closedPositionsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.closedPositionsControl.Font = new System.Drawing.Font("Segoe UI", 8F);
            this.closedPositionsControl.Location = new System.Drawing.Point(0, 0);
            this.closedPositionsControl.Name = "closedPositionsControl";
            this.closedPositionsControl.Size = new System.Drawing.Size(784, 410);
            this.closedPositionsControl.TabIndex = 304;
            appearance2.TextHAlignAsString = "Left";
            this.ulDisclaimer.AutoSize = true;
            this.ulDisclaimer.Appearance = appearance2;
            this.ulDisclaimer.Dock = DockStyle.Bottom;
            this.ulDisclaimer.Font = new System.Drawing.Font("Segoe UI", 7F);
            this.ulDisclaimer.Location = new Point(8, 410);
            this.ulDisclaimer.Name = "ulDisclaimer";
            this.ulDisclaimer.Padding = new System.Drawing.Size(5, 1);
            this.ulDisclaimer.Size = new System.Drawing.Size(912, 16);
            this.ulDisclaimer.TabIndex = 316;
            this.ulDisclaimer.Tag = "1";
            this.ulDisclaimer.Text = "Cryptocurrency services powered by Zero Hash. Orders may not be canceled or reversed once submitted by you.";
            // 
            // ClosedPositionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.closedPositionsControl);
            this.Controls.Add(this.ulDisclaimer);
            this.Controls.SetChildIndex(this.ulDisclaimer, 0);
            this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
            this.Controls.SetChildIndex(this.closedPositionsControl, 0);
            this.Name = "ClosedPositionsForm";
            this.Text = "ClosedPositionsForm";
            this.WindowLocation = new System.Drawing.Point(15, 15);
            this.WindowSize = new System.Drawing.Size(800, 450);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
