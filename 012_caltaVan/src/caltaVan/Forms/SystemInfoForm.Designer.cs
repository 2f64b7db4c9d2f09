namespace caltaVan.Forms
{
  partial class SystemInfoForm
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
      this.tbSystemInfo = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
      this.panel1 = new System.Windows.Forms.Panel();
      this.btnClipboard = new Infragistics.Win.Misc.UltraButton();
      this.btnOk = new Infragistics.Win.Misc.UltraButton();
      this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
      this.BaseForm_Fill_Panel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbSystemInfo)).BeginInit();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // BaseForm_Fill_Panel.ClientArea
      // 
      this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.panel1);
      this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.tbSystemInfo);
      // 
      // BaseForm_Fill_Panel
      // 
      this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
      this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(972, 1120);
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
      // tbSystemInfo
      // 
      this.tbSystemInfo.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tbSystemInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tbSystemInfo.Location = new System.Drawing.Point(0, 0);
      this.tbSystemInfo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.tbSystemInfo.Multiline = true;
      this.tbSystemInfo.Name = "tbSystemInfo";
      this.tbSystemInfo.ReadOnly = true;
      this.tbSystemInfo.Scrollbars = System.Windows.Forms.ScrollBars.Vertical;
      this.tbSystemInfo.Size = new System.Drawing.Size(972, 1120);
      this.tbSystemInfo.TabIndex = 1;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.btnClipboard);
      this.panel1.Controls.Add(this.btnOk);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(0, 1074);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(972, 46);
      this.panel1.TabIndex = 310;
      // 
      // btnClipboard
      // 
      this.btnClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClipboard.Location = new System.Drawing.Point(697, 11);
      this.btnClipboard.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnClipboard.Name = "btnClipboard";
      this.btnClipboard.Size = new System.Drawing.Size(170, 26);
      this.btnClipboard.TabIndex = 0;
      this.btnClipboard.Text = "Copy To Clipboard";
      this.btnClipboard.Click += new System.EventHandler(this.btnClipboard_Click);
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.Location = new System.Drawing.Point(875, 11);
      this.btnOk.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(88, 26);
      this.btnOk.TabIndex = 1;
      this.btnOk.Text = "Close";
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // SystemInfoForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnOk;
      this.ClientSize = new System.Drawing.Size(988, 1160);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
      this.MinimizeBox = false;
      this.Name = "SystemInfoForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "System Info";
      this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
      this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
      this.BaseForm_Fill_Panel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbSystemInfo)).EndInit();
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private Infragistics.Win.UltraWinEditors.UltraTextEditor tbSystemInfo;
    private System.Windows.Forms.Panel panel1;
    private Infragistics.Win.Misc.UltraButton btnOk;
    private Infragistics.Win.Misc.UltraButton btnClipboard;
  }
}
