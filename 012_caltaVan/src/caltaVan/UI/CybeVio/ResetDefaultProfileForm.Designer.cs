namespace caltaVan.UI.CybeVio
{
    partial class ResetDefaultProfileForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.uBtnNo = new Infragistics.Win.Misc.UltraButton();
            this.uBtnOK = new Infragistics.Win.Misc.UltraButton();
            this.ulbl = new Infragistics.Win.Misc.UltraLabel();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnNo);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnOK);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ulbl);
            this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(254, 137);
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
            // uBtnNo
            // 
            this.uBtnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.uBtnNo.Location = new System.Drawing.Point(148, 62);
            this.uBtnNo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.uBtnNo.Name = "uBtnNo";
            this.uBtnNo.Size = new System.Drawing.Size(88, 27);
            this.uBtnNo.TabIndex = 2;
            this.uBtnNo.Text = "&No";
            // 
            // uBtnOK
            // 
            this.uBtnOK.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.uBtnOK.Location = new System.Drawing.Point(54, 62);
            this.uBtnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.uBtnOK.Name = "uBtnOK";
            this.uBtnOK.Size = new System.Drawing.Size(88, 27);
            this.uBtnOK.TabIndex = 1;
            this.uBtnOK.Text = "&Yes";
            // 
            // ulbl
            // 
            this.ulbl.Location = new System.Drawing.Point(10, 15);
            this.ulbl.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ulbl.Name = "ulbl";
            this.ulbl.Size = new System.Drawing.Size(216, 31);
            this.ulbl.TabIndex = 0;
            this.ulbl.Text = "Defaults have been reset. \r\nReset current window to defaults?";
            // 
            // ResetDefaultProfileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(270, 177);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
            this.MinimizeBox = false;
            this.Name = "ResetDefaultProfileForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Reset defaults";
            this.TopMost = true;
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private Infragistics.Win.Misc.UltraLabel ulbl;
        private Infragistics.Win.Misc.UltraButton uBtnOK;
        private Infragistics.Win.Misc.UltraButton uBtnNo;
    }
}
