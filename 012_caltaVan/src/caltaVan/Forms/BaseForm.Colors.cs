using System.Windows.Forms;
using caltaVan.Extensions;
using Infragistics.Win;
using RalvoLio.Controls;

namespace caltaVan.Forms
{
    public partial class BaseForm
    {
        /// <summary>The colours of editors, from the global options.</summary>
        public static Infragistics.Win.Appearance AppearanceEditors => new("Editors")
        {
            BackColor = GlobalOptions.ControlBackColor,
            BackColorDisabled = GlobalOptions.ControlBackDisabledColor,
            BorderColor = GlobalOptions.BorderColor,
            ForeColor = GlobalOptions.ControlForeColor,
            ForeColorDisabled = GlobalOptions.ControlForeDisabledColor,
        };

        /// <summary>
        /// Copies the back, border and fore colours (a disabled control keeps its back colour, only
        /// its text dims); other appearance settings of <paramref name="dest"/> stay. The extension is
        /// called by its class: as an extension call, the appearance's own ApplyColorsFrom (which
        /// copies only the colours that are set) would take it.
        /// </summary>
        public static void CopyAppearanceColors(AppearanceBase source, AppearanceBase dest) =>
            AppearanceBaseExtensions.ApplyColorsFrom(dest, source);

        /// <summary>
        /// Gives the control and the controls in it the panels' back colour and the editors' text
        /// colour of the global options, then lets the window follow up.
        /// </summary>
        public void SetColorsOnControls(Control control)
        {
            SetColors(control);
            OnAfterSetColorsOnControls();
        }

        private static void SetColors(Control control)
        {
            control.BackColor = GlobalOptions.PanelsColor;
            control.ForeColor = GlobalOptions.ControlForeColor;
            foreach (Control child in control.Controls) SetColors(child);
        }
    }
}
