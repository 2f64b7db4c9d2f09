namespace caltaVan.UI.Main
{
	partial class CloseForm
	{
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraLabel ulbl;
		private Infragistics.Win.Misc.UltraButton uBtnOK;
		private Infragistics.Win.Misc.UltraButton uBtnNo;
		private Infragistics.Win.Misc.UltraButton uBtnCancel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.uBtnCancel = new Infragistics.Win.Misc.UltraButton();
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
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnCancel);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnNo);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnOK);
			this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ulbl);
			// 
			// BaseForm_Fill_Panel
			// 
			this.BaseForm_Fill_Panel.Location = new System.Drawing.Point(8, 57);
			this.BaseForm_Fill_Panel.Margin = new System.Windows.Forms.Padding(6, 3, 6, 3);
			this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(383, 259);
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
			// uBtnCancel
			// 
			this.uBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.uBtnCancel.Location = new System.Drawing.Point(198, 43);
			this.uBtnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.uBtnCancel.Name = "uBtnCancel";
			this.uBtnCancel.Size = new System.Drawing.Size(88, 27);
			this.uBtnCancel.TabIndex = 3;
			this.uBtnCancel.Text = "&Cancel";
			// 
			// uBtnNo
			// 
			this.uBtnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.uBtnNo.Location = new System.Drawing.Point(103, 43);
			this.uBtnNo.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.uBtnNo.Name = "uBtnNo";
			this.uBtnNo.Size = new System.Drawing.Size(88, 27);
			this.uBtnNo.TabIndex = 2;
			this.uBtnNo.Text = "&No";
			// 
			// uBtnOK
			// 
			this.uBtnOK.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.uBtnOK.Location = new System.Drawing.Point(9, 43);
			this.uBtnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.uBtnOK.Name = "uBtnOK";
			this.uBtnOK.Size = new System.Drawing.Size(88, 27);
			this.uBtnOK.TabIndex = 1;
			this.uBtnOK.Text = "&Yes";
			// 
			// ulbl
			// 
			this.ulbl.Location = new System.Drawing.Point(10, 10);
			this.ulbl.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.ulbl.Name = "ulbl";
			this.ulbl.Size = new System.Drawing.Size(189, 27);
			this.ulbl.TabIndex = 0;
			this.ulbl.Text = "Save Current Layout?";
			// 
			// CloseForm
			// 
			this.AcceptButton = this.uBtnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.uBtnCancel;
			this.ClientSize = new System.Drawing.Size(399, 324);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Margin = new System.Windows.Forms.Padding(7, 3, 7, 3);
			this.MinimizeBox = false;
			this.Name = "CloseForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save Layout";
			this.TopMost = true;
			this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
			this.BaseForm_Fill_Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
