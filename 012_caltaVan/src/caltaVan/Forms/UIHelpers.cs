/*
 * Records which grid row, and which cell value in it, lies under a right-click, so a context menu
 * can act on them afterwards.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

namespace caltaVan.Forms;

public static class UIHelpers
{

  public static void BeforeRightClick(this IHandleRightClickContext parent, UltraGrid grid, MouseEventArgs e, int colIndexAsInt = 0, string colIndexAsString = null)
  {
    if (parent == null) return;

    // Cleared first, so a click outside any cell leaves both null instead of keeping the previous
    // click's values.
    parent.SymbolMenuClicked = null;
    parent.RowMenuClicked = null;

    try
    {
      var p = (new System.Drawing.Point(e.X, e.Y)); // coordinate           
      var element = grid.DisplayLayout.UIElement.ElementFromPoint(p); // element component at <p>
      if (element == null) return;

      if (element.GetContext(typeof(UltraGridCell)) is UltraGridCell cell) //check if we got a cell                             
      {
        parent.RowMenuClicked = cell.Row;
        // A column name, when given, takes precedence over the index, which defaults to column 0.
        // A value that is not a string yields null.
        parent.SymbolMenuClicked = string.IsNullOrEmpty(colIndexAsString)
              ? cell.Row.Cells[colIndexAsInt].Value as string
              : cell.Row.Cells[colIndexAsString].Value as string;
      }
    }
    catch (Exception ex)
    {
      BaseUtils.Logging.LogException(ex);
    }
  }
}
