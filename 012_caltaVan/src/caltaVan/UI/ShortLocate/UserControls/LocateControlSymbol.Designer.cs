namespace caltaVan.UI.ShortLocate.UserControls {
    using System;

    partial class LocateControlSymbol {
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.UltraWinEditors.UltraTextEditor textEditorSymbol;
        private Infragistics.Win.Misc.UltraButton btnAdd;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer generated code
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.textEditorSymbol = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnAdd = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.textEditorSymbol)).BeginInit();
            this.SuspendLayout();
            // 
            // textEditorSymbol
            // 
            this.textEditorSymbol.AutoSize = false;
            this.textEditorSymbol.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textEditorSymbol.Location = new System.Drawing.Point(0, 0);
            this.textEditorSymbol.Name = "textEditorSymbol";
            this.textEditorSymbol.Size = new System.Drawing.Size(60, 19);
            this.textEditorSymbol.TabIndex = 0;
            this.textEditorSymbol.ValueChanged += new System.EventHandler(this.textEditorSymbol_ValueChanged);
            this.textEditorSymbol.Enter += new System.EventHandler(this.textEditorSymbol_Enter);
            // 
            // btnAdd
            // 
            appearance1.BackColor = System.Drawing.Color.RoyalBlue;
            appearance1.ForeColor = System.Drawing.Color.White;
            this.btnAdd.Appearance = appearance1;
            this.btnAdd.Location = new System.Drawing.Point(60, 0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(35, 19);
            this.btnAdd.TabIndex = 21;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.btnAdd.MouseClick += new System.Windows.Forms.MouseEventHandler(this.HandleBtnAddMouseClicked);
            // 
            // LocateControlSymbol
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.textEditorSymbol);
            this.Name = "LocateControlSymbol";
            this.Size = new System.Drawing.Size(96, 19);
            ((System.ComponentModel.ISupportInitialize)(this.textEditorSymbol)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
