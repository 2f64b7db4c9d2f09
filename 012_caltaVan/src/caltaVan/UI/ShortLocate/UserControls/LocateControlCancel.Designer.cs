namespace caltaVan.UI.ShortLocate.UserControls
{
    partial class LocateControlCancel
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            appearance11.BackColor = System.Drawing.Color.Brown;
            appearance11.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Appearance = appearance11;
            this.btnCancel.Location = new System.Drawing.Point(24, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(49, 19);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = TextCancelStatus;
            this.btnCancel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnCancel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.HandleBtnCancelMouseClicked);
            // 
            // LocateControlCancel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Name = "LocateControlCancel";
            this.Size = new System.Drawing.Size(96, 19);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraButton btnCancel;
    }
}
