using caltaVan.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.FormattedLinkLabel;

namespace DraleNex.UI.Connection
{
    partial class TwoFactorAuthenticationForm : BaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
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
            var appearance1 = new Infragistics.Win.Appearance();
            var appearance2 = new Infragistics.Win.Appearance();
            var appearance3 = new Infragistics.Win.Appearance();
            var appearance4 = new Infragistics.Win.Appearance();
            var appearance5 = new Infragistics.Win.Appearance();
            var appearance11 = new Infragistics.Win.Appearance();
            var appearance12 = new Infragistics.Win.Appearance();
            var appearance13 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new UltraLabel();
            this.ultraLabel2 = new UltraLabel();
            this.btnCancel = new global::Infragistics.Win.Misc.UltraButton();
            this.btnOk = new global::Infragistics.Win.Misc.UltraButton();
            this.tbSecurityCode = new UltraTextEditor();
            this.ultraLabel3 = new UltraLabel();
            this.ufllRecover = new UltraFormattedLinkLabel();
            this.cbxRemember = new UltraCheckEditor();
            this.BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            this.BaseForm_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbSecurityCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxRemember)).BeginInit();
            this.SuspendLayout();
            //
            // BaseForm_Fill_Panel
            //
            appearance1.FontData.BoldAsString = "False";
            this.BaseForm_Fill_Panel.Appearance = appearance1;
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.cbxRemember);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ufllRecover);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.btnCancel);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.btnOk);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.tbSecurityCode);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ultraLabel2);
            this.BaseForm_Fill_Panel.ClientArea.Controls.Add(this.ultraLabel1);
            this.BaseForm_Fill_Panel.Size = new System.Drawing.Size(331, 246);
            //
            // ultraLabel1
            //
            this.ultraLabel1.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            appearance2.FontData.BoldAsString = "True";
            appearance2.FontData.Name = "Segoe UI";
            appearance2.FontData.SizeInPoints = 16F;
            appearance2.TextHAlignAsString = "Center";
            this.ultraLabel1.Appearance = appearance2;
            this.ultraLabel1.Location = new System.Drawing.Point(3, 8);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(325, 37);
            this.ultraLabel1.TabIndex = 306;
            this.ultraLabel1.Text = "Enter Security Code";
            //
            // ultraLabel2
            //
            this.ultraLabel2.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            appearance3.FontData.Name = "Segoe UI";
            appearance3.ImageHAlign = Infragistics.Win.HAlign.Left;
            appearance3.TextHAlignAsString = "Center";
            this.ultraLabel2.Appearance = appearance3;
            this.ultraLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel2.Location = new System.Drawing.Point(6, 45);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(322, 48);
            this.ultraLabel2.TabIndex = 309;
            this.ultraLabel2.Text = "Enter 6-digit code from your multi-factor authenticator app";
            //
            // btnCancel
            //
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            appearance11.FontData.Name = "Segoe UI";
            appearance11.FontData.SizeInPoints = 12F;
            this.btnCancel.Appearance = appearance11;
            this.btnCancel.Location = new System.Drawing.Point(183, 205);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 28);
            this.btnCancel.TabIndex = 312;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // btnOk
            //
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            appearance12.FontData.BoldAsString = "False";
            appearance12.FontData.Name = "Segoe UI";
            appearance12.FontData.SizeInPoints = 12F;
            this.btnOk.Appearance = appearance12;
            this.btnOk.Location = new System.Drawing.Point(38, 205);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(110, 28);
            this.btnOk.TabIndex = 311;
            this.btnOk.Text = "Confirm";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            //
            // tbSecurityCode
            //
            appearance4.FontData.Name = "Segoe UI Black";
            appearance4.FontData.SizeInPoints = 20F;
            appearance4.TextHAlignAsString = "Center";
            this.tbSecurityCode.Appearance = appearance4;
            this.tbSecurityCode.Location = new System.Drawing.Point(100, 90);
            this.tbSecurityCode.Name = "tbSecurityCode";
            this.tbSecurityCode.Size = new System.Drawing.Size(126, 46);
            this.tbSecurityCode.TabIndex = 310;
            this.tbSecurityCode.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.tbSecurityCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbSecurityCode_KeyPress);
            //
            // ultraLabel3
            //
            this.ultraLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.ultraLabel3.Location = new System.Drawing.Point(-31, 237);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(134, 26);
            this.ultraLabel3.TabIndex = 316;
            this.ultraLabel3.Text = "This will turn off MFA on this device for 30 days.";
            this.ultraLabel3.Visible = false;
            //
            // ufllRecover
            //
            appearance5.FontData.Name = "Segoe UI";
            appearance5.FontData.SizeInPoints = 10F;
            appearance5.TextHAlignAsString = "Center";
            this.ufllRecover.Appearance = appearance5;
            this.ufllRecover.Location = new System.Drawing.Point(121, 171);
            this.ufllRecover.Name = "ufllRecover";
            this.ufllRecover.ReadOnly = true;
            this.ufllRecover.Size = new System.Drawing.Size(89, 20);
            this.ufllRecover.TabIndex = 317;
            this.ufllRecover.TabStop = true;
            this.ufllRecover.Value = "<a title=\"Help\" href=\"https://www.support.example/MFARecovery\">Help</a>";
            //
            // cbxRemember
            //
            appearance13.FontData.Name = "Segoe UI";
            appearance13.FontData.SizeInPoints = 10F;
            this.cbxRemember.Appearance = appearance13;
            this.cbxRemember.Location = new System.Drawing.Point(85, 151);
            this.cbxRemember.Name = "cbxRemember";
            this.cbxRemember.Size = new System.Drawing.Size(160, 20);
            this.cbxRemember.TabIndex = 318;
            this.cbxRemember.Text = "Remember this device";
            //
            // TwoFactorAuthenticationForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(347, 286);
            this.Controls.Add(this.ultraLabel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimizeBox = false;
            this.Name = "TwoFactorAuthenticationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Authenticate Your Account";
            this.Controls.SetChildIndex(this.BaseForm_Fill_Panel, 0);
            this.Controls.SetChildIndex(this.ultraLabel3, 0);
            this.BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            this.BaseForm_Fill_Panel.ClientArea.PerformLayout();
            this.BaseForm_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbSecurityCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxRemember)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private UltraLabel ultraLabel1;
        private UltraButton btnCancel;
        private UltraButton btnOk;
        private UltraTextEditor tbSecurityCode;
        private UltraLabel ultraLabel2;
        private UltraLabel ultraLabel3;
        private UltraFormattedLinkLabel ufllRecover;
        private UltraCheckEditor cbxRemember;
    }
}
