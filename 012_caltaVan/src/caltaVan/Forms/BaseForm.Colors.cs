using System.Windows.Forms;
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
        /// its text dims); other appearance settings of <paramref name="dest"/> stay.
        /// </summary>
        public static void CopyAppearanceColors(AppearanceBase source, AppearanceBase dest)
        {
            dest.BackColor = source.BackColor;
            dest.BackColorDisabled = source.BackColor;
            dest.BorderColor = source.BorderColor;
            dest.ForeColor = source.ForeColor;
            dest.ForeColorDisabled = source.ForeColorDisabled;
        }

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
