namespace caltaVan.UserControls
{
    partial class HelpTextUserControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpTextUserControl));
            tlpMain = new System.Windows.Forms.TableLayoutPanel();
            InfoIcon = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            instructionsLabel = new Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel();
            tlpMain.SuspendLayout();
            SuspendLayout();
            // 
            // tlpMain
            // 
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpMain.Controls.Add(InfoIcon, 0, 0);
            tlpMain.Controls.Add(instructionsLabel, 1, 0);
            tlpMain.Location = new System.Drawing.Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 1;
            tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpMain.Size = new System.Drawing.Size(1275, 271);
            tlpMain.TabIndex = 0;
            // 
            // InfoIcon
            // 
            InfoIcon.BorderShadowColor = System.Drawing.Color.Empty;
            InfoIcon.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            InfoIcon.Image = (System.Drawing.Image)resources.GetObject("InfoIcon.Image");
            InfoIcon.Location = new System.Drawing.Point(3, 3);
            InfoIcon.Name = "InfoIcon";
            InfoIcon.Size = new System.Drawing.Size(22, 22);
            InfoIcon.TabIndex = 24;
            InfoIcon.TabStop = true;
            // 
            // instructionsLabel
            // 
            instructionsLabel.AutoSize = true;
            instructionsLabel.Location = new System.Drawing.Point(33, 3);
            instructionsLabel.Name = "instructionsLabel";
            instructionsLabel.Size = new System.Drawing.Size(636, 212);
            instructionsLabel.TabIndex = 25;
            instructionsLabel.TabStop = true;
            instructionsLabel.Value = (object)resources.GetString("instructionsLabel.Value");
            instructionsLabel.TextChanged += instructionsLabel_TextChanged;
            // 
            // HelpTextUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tlpMain);
            Name = "HelpTextUserControl";
            Size = new System.Drawing.Size(812, 218);
            tlpMain.ResumeLayout(false);
            tlpMain.PerformLayout();
            ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox InfoIcon;
        private Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel instructionsLabel;
    }
}
