using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace caltaVan.UI.ShortLocate.UserControls
{
    partial class LocateControlBase
    {
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // LocateControlBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LocateControlBase";
            this.Size = new System.Drawing.Size(96, 19);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
