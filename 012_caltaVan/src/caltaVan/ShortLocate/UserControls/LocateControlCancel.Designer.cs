namespace caltaVan.ShortLocate.UserControls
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            btnCancel = new Infragistics.Win.Misc.UltraButton();
            SuspendLayout();
            // 
            // btnCancel
            // 
            appearance1.BackColor = System.Drawing.Color.Brown;
            appearance1.ForeColor = System.Drawing.Color.White;
            btnCancel.Appearance = appearance1;
            btnCancel.Location = new System.Drawing.Point(24, 0);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(49, 19);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "Cancel";
            btnCancel.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            btnCancel.MouseClick += HandleBtnCancelMouseClicked;
            // 
            // LocateControlCancel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(btnCancel);
            Name = "LocateControlCancel";
            Size = new System.Drawing.Size(96, 19);
            ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.Misc.UltraButton btnCancel;
    }
}
