/*
 * Builds an always-on-top dialog asking whether to save the current layout; Yes, No and Cancel
 * each set the form's DialogResult, which closes a modal showing and returns that choice.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using caltaVan.Forms;

namespace caltaVan.Main
{
	public class CloseForm : BaseForm
	{
		private System.ComponentModel.IContainer components;
		private UltraLabel ulbl;
		private UltraButton uBtnOK;
		private UltraButton uBtnNo;
		private Infragistics.Win.Misc.UltraButton uBtnCancel;
	
		public CloseForm()
		{
			InitializeComponent();
		}


		/// <summary>
		/// The empty body replaces the BaseForm hook, so no base implementation runs after colors
		/// are set.
		/// </summary>
		public override void OnAfterSetColorsOnControls()
		{
		}

		private void ultraButton1_Click(object sender, System.EventArgs e)
		{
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
		/// The controls go straight into the inherited BaseForm_Fill_Panel rather than a panel of
		/// their own.
		/// </summary>
		private void InitializeComponent()
		{
            this.uBtnCancel = new Infragistics.Win.Misc.UltraButton();
            this.uBtnNo = new Infragistics.Win.Misc.UltraButton();
            this.uBtnOK = new Infragistics.Win.Misc.UltraButton();
            this.ulbl = new Infragistics.Win.Misc.UltraLabel();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnCancel);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnNo);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.uBtnOK);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ulbl);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(274, 91);
            // 
            // uBtnCancel
            // 
            this.uBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.uBtnCancel.Location = new System.Drawing.Point(174, 54);
            this.uBtnCancel.Name = "uBtnCancel";
            this.uBtnCancel.Size = new System.Drawing.Size(75, 23);
            this.uBtnCancel.TabIndex = 3;
            this.uBtnCancel.Text = "&Cancel";
            // 
            // uBtnNo
            // 
            this.uBtnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.uBtnNo.Location = new System.Drawing.Point(93, 54);
            this.uBtnNo.Name = "uBtnNo";
            this.uBtnNo.Size = new System.Drawing.Size(75, 23);
            this.uBtnNo.TabIndex = 2;
            this.uBtnNo.Text = "&No";
            // 
            // uBtnOK
            // 
            this.uBtnOK.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.uBtnOK.Location = new System.Drawing.Point(12, 54);
            this.uBtnOK.Name = "uBtnOK";
            this.uBtnOK.Size = new System.Drawing.Size(75, 23);
            this.uBtnOK.TabIndex = 1;
            this.uBtnOK.Text = "&Yes";
            // 
            // ulbl
            // 
            this.ulbl.Location = new System.Drawing.Point(13, 13);
            this.ulbl.Name = "ulbl";
            this.ulbl.Size = new System.Drawing.Size(162, 23);
            this.ulbl.TabIndex = 0;
            this.ulbl.Text = "Save Current Layout?";
            // 
            // CloseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(290, 131);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CloseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Layout";
            this.TopMost = true;
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
