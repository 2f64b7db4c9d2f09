namespace caltaVan.UI.OptionsMontage {
    partial class OptionMontagePreferencesForm {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            cbConfirmOrderPlacement = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            uchedHideAccount = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)cbConfirmOrderPlacement).BeginInit();
            ((System.ComponentModel.ISupportInitialize)uchedHideAccount).BeginInit();
            SuspendLayout();
            // 
            // cbConfirmOrderPlacement
            // 
            cbConfirmOrderPlacement.Location = new System.Drawing.Point(26, 28);
            cbConfirmOrderPlacement.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            cbConfirmOrderPlacement.Name = "cbConfirmOrderPlacement";
            cbConfirmOrderPlacement.Size = new System.Drawing.Size(233, 23);
            cbConfirmOrderPlacement.TabIndex = 9;
            cbConfirmOrderPlacement.Text = "Confirm Order Placement";
            // 
            // uchedHideAccount
            // 
            uchedHideAccount.Location = new System.Drawing.Point(26, 58);
            uchedHideAccount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            uchedHideAccount.Name = "uchedHideAccount";
            uchedHideAccount.Size = new System.Drawing.Size(168, 23);
            uchedHideAccount.TabIndex = 28;
            uchedHideAccount.Text = "Hide Account";
            uchedHideAccount.Visible = false;
            // 
            // OptionMontagePreferencesForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(cbConfirmOrderPlacement);
            Controls.Add(uchedHideAccount);
            Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            Name = "OptionMontagePreferencesForm";
            Size = new System.Drawing.Size(419, 623);
            ((System.ComponentModel.ISupportInitialize)cbConfirmOrderPlacement).EndInit();
            ((System.ComponentModel.ISupportInitialize)uchedHideAccount).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbConfirmOrderPlacement;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor uchedHideAccount;
    }
}
