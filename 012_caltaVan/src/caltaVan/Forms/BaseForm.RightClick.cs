using Infragistics.Win.UltraWinGrid;

namespace caltaVan.Forms
{
    public partial class BaseForm : IHandleRightClickContext
    {
        /// <summary>The symbol under the last right-click in one of the window's grids.</summary>
        public string SymbolMenuClicked { get; set; }

        /// <summary>The grid row under the last right-click.</summary>
        public UltraGridRow RowMenuClicked { get; set; }
    }
}
