namespace caltaVan.ShortLocate.UserControls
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            btnCancel = new Infragistics.Win.Misc.UltraButton();
            btnAccept = new Infragistics.Win.Misc.UltraButton();
            SuspendLayout();
            // 
            // btnCancel
            // 
            appearance1.BackColor = System.Drawing.Color.Brown;
            appearance1.ForeColor = System.Drawing.Color.White;
            btnCancel.Appearance = appearance1;
            btnCancel.Location = new System.Drawing.Point(48, 0);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(49, 19);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "Cancel";
            btnCancel.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            btnCancel.MouseClick += HandleBtnCancelMouseClicked;
            // 
            // btnAccept
            // 
            appearance2.BackColor = System.Drawing.Color.Green;
            appearance2.ForeColor = System.Drawing.Color.White;
            btnAccept.Appearance = appearance2;
            btnAccept.Location = new System.Drawing.Point(0, 0);
            btnAccept.Name = "btnAccept";
            btnAccept.Size = new System.Drawing.Size(49, 19);
            btnAccept.TabIndex = 0;
            btnAccept.Text = "Accept";
            btnAccept.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            btnAccept.MouseClick += HandleBtnAcceptMouseClicked;
            // 
            // LocateControlAcceptCancel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnCancel);
            Controls.Add(btnAccept);
            Name = "LocateControlAcceptCancel";
            Size = new System.Drawing.Size(96, 19);
            ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.Misc.UltraButton btnAccept;
    }
}
