/*
 * Builds an always-on-top dialog asking whether to close another running instance; Yes, No and
 * Cancel each set the form's DialogResult, which closes a modal showing and returns that choice to
 * the caller.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using caltaVan.Forms;
using Infragistics.Win.Misc;

namespace caltaVan.Main
{
	public class AlreadyRunningForm : BaseForm
	{
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraPanel Client_Fill_Panel;
		private Infragistics.Win.Misc.UltraLabel ulbl;
		private Infragistics.Win.Misc.UltraButton uBtnYes;
		private Infragistics.Win.Misc.UltraButton uBtnNo;
		private Infragistics.Win.Misc.UltraButton uBtnCancel;

		public AlreadyRunningForm()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Enter presses Yes and Escape presses Cancel, through AcceptButton and CancelButton set
		/// near the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.Client_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
			this.uBtnCancel = new Infragistics.Win.Misc.UltraButton();
			this.uBtnNo = new Infragistics.Win.Misc.UltraButton();
			this.uBtnYes = new Infragistics.Win.Misc.UltraButton();
			this.ulbl = new Infragistics.Win.Misc.UltraLabel();
			this.BaseForm_Fill_Panel.SuspendLayout();
			this.Client_Fill_Panel.ClientArea.SuspendLayout();
			this.Client_Fill_Panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// BaseForm_Fill_Panel
			// 
			this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(274, 91);
			// 
			// Client_Fill_Panel
			// 
			// 
			// Client_Fill_Panel.ClientArea
			// 
			this.Client_Fill_Panel.ClientArea.Controls.Add(this.uBtnCancel);
			this.Client_Fill_Panel.ClientArea.Controls.Add(this.uBtnNo);
			this.Client_Fill_Panel.ClientArea.Controls.Add(this.uBtnYes);
			this.Client_Fill_Panel.ClientArea.Controls.Add(this.ulbl);
			this.Client_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
			this.Client_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Client_Fill_Panel.Location = new System.Drawing.Point(8, 32);
			this.Client_Fill_Panel.Name = "Client_Fill_Panel";
			this.Client_Fill_Panel.Size = new System.Drawing.Size(274, 91);
			this.Client_Fill_Panel.TabIndex = 5;
			// 
			// uBtnCancel
			// 
			this.uBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.uBtnCancel.Location = new System.Drawing.Point(181, 58);
			this.uBtnCancel.Name = "uBtnCancel";
			this.uBtnCancel.Size = new System.Drawing.Size(75, 23);
			this.uBtnCancel.TabIndex = 3;
			this.uBtnCancel.Text = "&Cancel";
			// 
			// uBtnNo
			// 
			this.uBtnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.uBtnNo.Location = new System.Drawing.Point(100, 58);
			this.uBtnNo.Name = "uBtnNo";
			this.uBtnNo.Size = new System.Drawing.Size(75, 23);
			this.uBtnNo.TabIndex = 2;
			this.uBtnNo.Text = "&No";
			// 
			// uBtnYes
			// 
			this.uBtnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.uBtnYes.Location = new System.Drawing.Point(19, 58);
			this.uBtnYes.Name = "uBtnYes";
			this.uBtnYes.Size = new System.Drawing.Size(75, 23);
			this.uBtnYes.TabIndex = 1;
			this.uBtnYes.Text = "&Yes";
			// 
			// ulbl
			// 
			this.ulbl.Location = new System.Drawing.Point(13, 13);
			this.ulbl.Name = "ulbl";
			this.ulbl.Size = new System.Drawing.Size(255, 35);
			this.ulbl.TabIndex = 0;
			this.ulbl.Text = "An instance of this application is already running. Would you like to close the o" +
				"ther instance?";
			// 
			// AlreadyRunningForm
			// 
			this.AcceptButton = this.uBtnYes;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.uBtnCancel;
			this.ClientSize = new System.Drawing.Size(290, 131);
			this.Controls.Add(this.Client_Fill_Panel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AlreadyRunningForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Application is already running";
			this.TopMost = true;
			this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
			this.Controls.SetChildIndex(this.Client_Fill_Panel, 0);
			this.BaseForm_Fill_Panel.ResumeLayout(false);
			this.Client_Fill_Panel.ClientArea.ResumeLayout(false);
			this.Client_Fill_Panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
