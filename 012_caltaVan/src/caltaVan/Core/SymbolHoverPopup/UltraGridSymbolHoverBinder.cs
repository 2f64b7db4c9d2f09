using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace caltaVan.Core.SymbolHoverPopup;

/// <summary>
/// Wires Infragistics <see cref="UltraGrid"/> hover events into <see cref="ISymbolHoverPopupService"/>.
///
/// Cell discovery is hit-test based (not <c>ActiveCell</c>), so the popup works on grids
/// that do not activate cells.
///
/// **Content-check timer**: mouse-move events fire only when the cursor moves, but the cell
/// under a stationary cursor can change. The timer re-evaluates the cell at the cursor
/// every ~400ms while the mouse is inside the grid.
///
/// **After-scroll handler**: re-evaluates after the rows scroll beneath the cursor.
///
/// Usage:
/// 1. Instantiate after grid construction, pass an accessor that resolves a cell to a symbol string.
/// 2. Call <see cref="Dispose"/> before grid disposal to release the timer + event subscriptions.
/// </summary>
public sealed class UltraGridSymbolHoverBinder : IDisposable
{
    /// <summary>
    /// 400 ms between re-checks while the pointer stays inside the grid.
    /// </summary>
    private const int ContentCheckIntervalMs = 400;

    private readonly UltraGrid _grid;
    private readonly ISymbolHoverPopupService _service;
    private readonly SymbolHoverSourceWindow _sourceWindow;
    private readonly string _symbolColumnKey;
    private readonly Func<UltraGridCell, string?> _getSymbolFromCell;
    private readonly System.Windows.Forms.Timer _contentCheckTimer;
    private bool _disposed;

    public UltraGridSymbolHoverBinder(
        UltraGrid grid,
        ISymbolHoverPopupService service,
        SymbolHoverSourceWindow sourceWindow,
        string symbolColumnKey,
        Func<UltraGridCell, string?> getSymbolFromCell)
    {
        _grid = grid ?? throw new ArgumentNullException(nameof(grid));
        _service = service ?? throw new ArgumentNullException(nameof(service));
        // The source window is not null-checked, unlike the other arguments; it is passed to the
        // service as given.
        _sourceWindow = sourceWindow;
        _symbolColumnKey = symbolColumnKey ?? throw new ArgumentNullException(nameof(symbolColumnKey));
        _getSymbolFromCell = getSymbolFromCell ?? throw new ArgumentNullException(nameof(getSymbolFromCell));

        _grid.MouseMove += OnMouseMove;
        _grid.MouseLeave += OnMouseLeave;
        _grid.AfterRowRegionScroll += OnAfterScroll;

        _contentCheckTimer = new System.Windows.Forms.Timer { Interval = ContentCheckIntervalMs };
        _contentCheckTimer.Tick += OnContentCheckTick;
    }

    private void OnMouseMove(object? sender, MouseEventArgs e)
    {
        EvalHoverAtCursor(_grid);
        // Start is called again on every move; while the timer is already running, this does not
        // restart it or queue another tick.
        _contentCheckTimer.Start();
    }

    private void OnMouseLeave(object? sender, EventArgs e)
    {
        _contentCheckTimer.Stop();
        _service.OnLeaveSymbol();
    }

    private void OnContentCheckTick(object? sender, EventArgs e)
    {
        // Guard: pointer may have left the grid without raising MouseLeave.
        // Check client area before resolving the cell.
        if (_disposed || !_grid.ClientRectangle.Contains(_grid.PointToClient(Cursor.Position)))
            return;

        EvalHoverAtCursor(_grid);
    }

    private void OnAfterScroll(object? sender, RowScrollRegionEventArgs e)
    {
        // After scroll, the cell under the (now-stationary) cursor may have changed identity.
        EvalHoverAtCursor(_grid);
    }

    /// <summary>
    /// UIElement-based hit-test: resolves the cell from the element under the cursor
    /// via its context.
    /// </summary>
    private void EvalHoverAtCursor(UltraGrid grid)
    {
        System.Drawing.Point clientPoint = grid.PointToClient(Cursor.Position);

        Infragistics.Win.UIElement? elem = grid.DisplayLayout.UIElement?.ElementFromPoint(clientPoint);
        // The cell is resolved from whatever element is under the pointer, so hovering over a
        // cell's child elements such as its text still finds the cell.
        UltraGridCell? hoveredCell = elem?.GetContext(typeof(UltraGridCell)) as UltraGridCell;

        // The column key is compared ordinally and case-sensitively against the configured symbol
        // column.
        if (hoveredCell != null &&
            string.Equals(hoveredCell.Column?.Key, _symbolColumnKey, StringComparison.Ordinal))
        {
            string? symbol = _getSymbolFromCell(hoveredCell);
            if (!string.IsNullOrEmpty(symbol))
            {
                System.Drawing.Point screenPt = grid.PointToScreen(clientPoint);
                _service.OnHoverSymbol(symbol, screenPt.X, screenPt.Y, _sourceWindow);
                return;
            }
        }

        // A non-symbol cell, an empty symbol, or no cell at all is reported as leaving, so the
        // service hides the popup.
        _service.OnLeaveSymbol();
    }

    public void Dispose()
    {
        if (_disposed) return;
        // Stopping the timer before unhooking Tick prevents further ticks from firing during
        // teardown.
        _contentCheckTimer.Stop();
        _contentCheckTimer.Tick -= OnContentCheckTick;
        _contentCheckTimer.Dispose();
        _grid.MouseMove -= OnMouseMove;
        _grid.MouseLeave -= OnMouseLeave;
        _grid.AfterRowRegionScroll -= OnAfterScroll;
        _disposed = true;
        GC.SuppressFinalize(this);
    }
}
