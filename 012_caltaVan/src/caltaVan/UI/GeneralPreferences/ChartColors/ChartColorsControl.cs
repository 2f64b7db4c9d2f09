using System.Windows.Forms;

namespace caltaVan.UI.GeneralPreferences.ChartColors
{
    /// <summary>
    /// The Chart Colors page of the General Preferences. No file says which chart colours it edits
    /// (each chart keeps its colour scheme with its own settings), so the page holds no editor.
    /// </summary>
    public class ChartColorsControl : UserControl
    {
    }
}
