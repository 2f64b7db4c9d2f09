/*
 * Debug window that shows any object passed to ApplyToProperties in a tree property grid, with a
 * button that opens the runtime styling editor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using caltaVan.UI.DebugTools;
using Infragistics.Win.AppStyling.Runtime;

namespace caltaVan.UI.Debug
{
    public partial class PropertiesWnd : caltaVan.Forms.BaseForm
    {
        public PropertiesWnd()
        {
            InitializeComponent();
        }

        public void ApplyToProperties(object obj)
        {
            // Replaces the grid's current object; the designer starts it at null.
            ultraTreePropertyGrid1.SelectedObject = obj;
        }

        private void ultraButton1_Click(object sender, EventArgs e)
        {
            appStylistRuntime1.ShowRuntimeApplicationStylingEditor(this, "Skins Editor");
        }
    }
}
