namespace caltaVan.UI.HotKeysForm
{
    partial class NewHotKeyDeck
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.txtHotKeyName = new System.Windows.Forms.TextBox();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.lblHotkeyName = new System.Windows.Forms.Label();
            this.txtHotKeyDescription = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            this.SuspendLayout();
            //
            // BaseForm_Fill_Panel.ClientArea
            //
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.cmdOK);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.txtHotKeyName);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.cmdCancel);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.lblHotkeyName);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.txtHotKeyDescription);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.label1);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(502, 103);
            //
            // cmdOK
            //
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(317, 68);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(84, 23);
            this.cmdOK.TabIndex = 4;
            this.cmdOK.Text = "O&K";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            //
            // txtHotKeyName
            //
            this.txtHotKeyName.Location = new System.Drawing.Point(150, 12);
            this.txtHotKeyName.MaxLength = 25;
            this.txtHotKeyName.Name = "txtHotKeyName";
            this.txtHotKeyName.Size = new System.Drawing.Size(341, 20);
            this.txtHotKeyName.TabIndex = 1;
            //
            // cmdCancel
            //
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(407, 68);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(84, 23);
            this.cmdCancel.TabIndex = 5;
            this.cmdCancel.Text = "Cancel";
            //
            // lblHotkeyName
            //
            this.lblHotkeyName.AutoSize = true;
            this.lblHotkeyName.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.lblHotkeyName.Location = new System.Drawing.Point(13, 15);
            this.lblHotkeyName.Name = "lblHotKeyName";
            this.lblHotkeyName.Size = new System.Drawing.Size(98, 13);
            this.lblHotkeyName.TabIndex = 0;
            this.lblHotkeyName.Text = "HotKey Deck Name";
            //
            // txtHotKeyDescription
            //
            this.txtHotKeyDescription.Location = new System.Drawing.Point(150, 38);
            this.txtHotKeyDescription.MaxLength = 100;
            this.txtHotKeyDescription.Name = "txtHotKeyDescription";
            this.txtHotKeyDescription.Size = new System.Drawing.Size(341, 20);
            this.txtHotKeyDescription.TabIndex = 3;
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.label1.Location = new System.Drawing.Point(14, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "HotKey Deck Description";
            //
            // NewHotKeyDeck
            //
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(518, 143);
            this.MinimizeBox = false;
            this.Name = "NewHotKeyDeck";
            this.Text = "New HotKey Deck";
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Infragistics.Win.Misc.UltraButton cmdOK;
        private System.Windows.Forms.TextBox txtHotKeyName;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private System.Windows.Forms.Label lblHotkeyName;
        private System.Windows.Forms.TextBox txtHotKeyDescription;
        private System.Windows.Forms.Label label1;

        #endregion
    }
}
