using caltaVan.Forms;
using caltaVan.UI.CybeVio;

namespace caltaVan.UI.CybeVio
{
    partial class CybeVioWpfForm
    {
        private void InitializeComponent()
        {
            _contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _contentPanel.Name = "_contentPanel";
            BaseForm_Fill_Panel.ClientArea.SuspendLayout();
            BaseForm_Fill_Panel.SuspendLayout();
            SuspendLayout();
            // 
            // BaseForm_Fill_Panel.ClientArea
            // 
            BaseForm_Fill_Panel.ClientArea.Controls.Add(_contentPanel);
            BaseForm_Fill_Panel.Size = new System.Drawing.Size(900, 600);
            // 
            // CybeVioWpfForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(916, 640);
            Name = "CybeVioWpfForm";
            Text = "Enter Symbol Here";
            WindowLocation = new System.Drawing.Point(40, 40);
            WindowSize = new System.Drawing.Size(916, 640);
            BaseForm_Fill_Panel.ClientArea.ResumeLayout(false);
            BaseForm_Fill_Panel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
