using System.Drawing;
using System.Windows.Forms;

namespace caltaVan.Forms
{
    partial class ProgressForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            progressBarMain = new ProgressBar();
            lblInfo = new Label();
            SuspendLayout();
            // 
            // progressBarMain
            // 
            progressBarMain.Location = new Point(24, 50);
            progressBarMain.Name = "progressBarMain";
            progressBarMain.Size = new Size(399, 23);
            progressBarMain.Style = ProgressBarStyle.Marquee;
            progressBarMain.TabIndex = 0;
            // 
            // lblInfo
            // 
            lblInfo.AutoSize = true;
            lblInfo.Font = new Font("Tahoma", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblInfo.Location = new Point(24, 17);
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new Size(59, 19);
            lblInfo.TabIndex = 1;
            lblInfo.Text = "label1";
            // 
            // ProgressForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(446, 98);
            ControlBox = false;
            Controls.Add(lblInfo);
            Controls.Add(progressBarMain);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Name = "ProgressForm";
            Text = "ProgressForm";
            TopMost = true;
            Load += ProgressForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBarMain;
        private System.Windows.Forms.Label lblInfo;
    }
}
