using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using caltaVan.UI.Main;

namespace caltaVan.Forms
{
    /// <summary>
    /// Base of the windows that lay out their own toolbars (the connection window): a plain form
    /// that hands out its toolbars manager and reaches the main window.
    /// </summary>
    public class ExtremeBaseForm : Form
    {
        /// <summary>The application's main window.</summary>
        public static BaseMain MainForm => DataManager.DataManager.MainForm;

        /// <summary>The window's toolbars manager; null for a window without toolbars.</summary>
        public virtual UltraToolbarsManager ToolbarsManager => null;
    }
}
