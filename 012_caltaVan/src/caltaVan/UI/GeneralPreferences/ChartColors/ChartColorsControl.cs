using System.Windows.Forms;

namespace caltaVan.UI.GeneralPreferences.ChartColors
{
    /// <summary>
    /// The Chart Colors page of the General Preferences. The only global chart colours a file
    /// declares, lordatraColors.Chart (Default_Form_Colors), are read by nothing (each chart keeps
    /// its colour scheme with its own settings), so the page holds no editor.
    /// </summary>
    public class ChartColorsControl : UserControl
    {
    }
}
