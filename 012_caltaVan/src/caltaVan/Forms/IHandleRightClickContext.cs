using Infragistics.Win.UltraWinGrid;

namespace caltaVan.Forms
{
    /// <summary>A window whose grid context menu acts on the row and symbol last right-clicked.</summary>
    public interface IHandleRightClickContext
    {
        string SymbolMenuClicked { get; set; }

        UltraGridRow RowMenuClicked { get; set; }
    }
}
