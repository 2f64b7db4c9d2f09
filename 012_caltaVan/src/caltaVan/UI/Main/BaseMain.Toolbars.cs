using Infragistics.Win.UltraWinToolbars;

namespace caltaVan.UI.Main
{
    public partial class BaseMain
    {
        /// <summary>
        /// The main window's toolbars manager, as BaseForm.ToolbarsManager is a window's; none
        /// unless the program's main form has one.
        /// </summary>
        public virtual UltraToolbarsManager ToolbarsManager => null;
    }
}
