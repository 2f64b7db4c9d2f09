namespace caltaVan.UI.ShortLocate.UserControls
{
    partial class LocateControlAcceptCancel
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
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnAccept = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            appearance3.BackColor = System.Drawing.Color.Brown;
            appearance3.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Appearance = appearance3;
            this.btnCancel.Location = new System.Drawing.Point(48, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(49, 19);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = TextCancelStatus;
            this.btnCancel.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnCancel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.HandleBtnCancelMouseClicked);
            // 
            // btnAccept
            // 
            appearance7.BackColor = System.Drawing.Color.Green;
            appearance7.ForeColor = System.Drawing.Color.White;
            this.btnAccept.Appearance = appearance7;
            this.btnAccept.Location = new System.Drawing.Point(0, 0);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(49, 19);
            this.btnAccept.TabIndex = 0;
            this.btnAccept.Text = "Accept";
            this.btnAccept.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnAccept.MouseClick += new System.Windows.Forms.MouseEventHandler(this.HandleBtnAcceptMouseClicked);
            // 
            // LocateControlAcceptCancel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.Name = "LocateControlAcceptCancel";
            this.Size = new System.Drawing.Size(96, 19);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnAccept;
    }
}
