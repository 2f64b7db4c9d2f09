namespace HelpBubbleEngineHelpers
{
    partial class HelpBubblePanel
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
            this.formattedTextEditor = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            this.SuspendLayout();
            // 
            // formattedTextEditor
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            appearance1.BorderColor = System.Drawing.Color.Transparent;
            appearance1.BorderColor2 = System.Drawing.Color.Transparent;
            this.formattedTextEditor.Appearance = appearance1;
            this.formattedTextEditor.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.formattedTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formattedTextEditor.Location = new System.Drawing.Point(0, 0);
            this.formattedTextEditor.Margin = new System.Windows.Forms.Padding(0);
            this.formattedTextEditor.Name = "formattedTextEditor";
            this.formattedTextEditor.ReadOnly = true;
            this.formattedTextEditor.Size = new System.Drawing.Size(234, 158);
            this.formattedTextEditor.TabIndex = 6;
            this.formattedTextEditor.TabStop = false;
            this.formattedTextEditor.Value = "";
            this.formattedTextEditor.VisibleChanged += new System.EventHandler(this.formattedTextEditor_VisibleChanged);
            this.formattedTextEditor.Paint += new System.Windows.Forms.PaintEventHandler(this.formattedTextEditor_Paint);
            this.formattedTextEditor.Layout += new System.Windows.Forms.LayoutEventHandler(this.formattedTextEditor_Layout);
            this.formattedTextEditor.Move += new System.EventHandler(this.formattedTextEditor_Move);
            // 
            // HelpBubblePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.formattedTextEditor);
            this.Name = "HelpBubblePanel";
            this.Size = new System.Drawing.Size(234, 158);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor formattedTextEditor;
    }
}
