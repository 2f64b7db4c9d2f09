/*
 * Watches the mouse over a grid and tells a popup service which symbol cell, if any, lies under
 * the cursor. A mouse move checks the cell at once and starts a timer that checks again every 400
 * ms while the pointer stays within the grid's bounds, so rows that change under a still cursor
 * are picked up. A wheel scroll checks again after the scroll has been applied. Leaving the grid
 * stops the timer, and an editor opening hides the popup. Dispose detaches every handler, and
 * after it all checks return at once.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using Sessions;
using RalvoLio.Models.HelpSymbol;

namespace caltaVan.Core.SymbolHoverPopup;

/// <summary>
/// Attaches symbol hover popup behavior to a grid, re-checking the hovered cell every ~400ms.
/// Supports GridControl + TreeListView and GridControl + TableView.
/// </summary>
public sealed class GridControlSymbolHoverBinder : IDisposable
{
    /// <summary>
    /// Re-check period for the hovered cell while the pointer rests over the grid.
    /// </summary>
    private const int ContentCheckIntervalMs = 400;

    private readonly GridControl _grid;
    private readonly ISymbolHoverPopupService _service;
    private readonly SymbolHoverSourceWindow _sourceWindow;
    private readonly string _symbolFieldName;

    private readonly System.Windows.Threading.DispatcherTimer _contentCheckTimer;

    private TreeListView? _treeListView;
    private TableView? _tableView;
    private bool _disposed;

    public GridControlSymbolHoverBinder(
        GridControl grid,
        ISymbolHoverPopupService service,
        SymbolHoverSourceWindow sourceWindow,
        string symbolFieldName)
    {
        _grid = grid ?? throw new ArgumentNullException(nameof(grid));
        _service = service ?? throw new ArgumentNullException(nameof(service));
        // Unlike the other arguments this is stored without a check, and it is passed unchanged to
        // each OnHoverSymbol call.
        _sourceWindow = sourceWindow;
        _symbolFieldName = symbolFieldName ?? throw new ArgumentNullException(nameof(symbolFieldName));

        _grid.MouseMove += OnMouseMove;
        _grid.MouseLeave += OnMouseLeave;
        _grid.PreviewMouseWheel += OnPreviewMouseWheel;

        // Reads _grid.View once, here; the editor events are hooked only on the view the grid
        // holds at construction.
        HookEditor();

        // The timer is created stopped and is first started by a mouse move. Background priority
        // lets queued input and render work run before each tick.
        _contentCheckTimer = new System.Windows.Threading.DispatcherTimer(
            System.Windows.Threading.DispatcherPriority.Background)
        {
            Interval = TimeSpan.FromMilliseconds(ContentCheckIntervalMs),
        };
        _contentCheckTimer.Tick += OnContentCheckTick;
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
        EvalHoverAtCursor();
        _contentCheckTimer.Start();
    }

    private void OnMouseLeave(object sender, MouseEventArgs e)
    {
        // The timer is stopped before reporting the leave, so a pending tick cannot report a
        // symbol again after the pointer has gone.
        _contentCheckTimer.Stop();
        _service.OnLeaveSymbol();
    }

    private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // PreviewMouseWheel tunnels before the grid scrolls, so the check is queued at Input
        // priority to run after the scroll and see the rows now under the cursor.
        _grid.Dispatcher.BeginInvoke(new Action(EvalHoverAtCursor), System.Windows.Threading.DispatcherPriority.Input);
    }

    private void OnContentCheckTick(object? sender, EventArgs e)
    {
        // Outside the grid's rectangle the tick does nothing but does not stop the timer.
        if (_disposed || !IsMouseOverGrid())
            return;

        EvalHoverAtCursor();
    }

    private bool IsMouseOverGrid()
    {
        var pos = Mouse.GetPosition(_grid);
        // Bounds are inclusive in grid coordinates, e.g. a position of (-3, 10) is outside, and a
        // position exactly at (ActualWidth, ActualHeight) is inside.
        return pos.X >= 0 && pos.Y >= 0 && pos.X <= _grid.ActualWidth && pos.Y <= _grid.ActualHeight;
    }

    private void HookEditor()
    {
        // Any other view type leaves both view fields null, so no editor events are hooked and
        // Dispose has none to remove.
        switch (_grid.View)
        {
            case TreeListView tlv:
                _treeListView = tlv;
                _treeListView.ShowingEditor += OnTreeListShowingEditor;
                _treeListView.ShownEditor += OnTreeListShownEditor;
                break;
            case TableView tbl:
                _tableView = tbl;
                _tableView.ShowingEditor += OnTableShowingEditor;
                _tableView.ShownEditor += OnTableShownEditor;
                break;
        }
    }

    private void OnTreeListShowingEditor(object? sender, global::DevExpress.Xpf.Grid.TreeList.TreeListShowingEditorEventArgs e)
    {
        SuppressHoverForEdit();
    }

    private void OnTreeListShownEditor(object? sender, global::DevExpress.Xpf.Grid.TreeList.TreeListEditorEventArgs e)
    {
        SuppressHoverForEdit();
    }

    private void OnTableShowingEditor(object? sender, ShowingEditorEventArgs e)
    {
        SuppressHoverForEdit();
    }

    private void OnTableShownEditor(object? sender, global::DevExpress.Xpf.Grid.EditorEventArgs e)
    {
        SuppressHoverForEdit();
    }

    private bool IsCellEditing()
    {
        return _grid.View?.IsEditing == true;
    }

    private void SuppressHoverForEdit()
    {
        if (_disposed)
            return;

        // OnLeaveSymbol ends the hover tracking and Hide closes a popup that is already shown.
        _service.OnLeaveSymbol();
        _service.Hide();
    }

    private void EvalHoverAtCursor()
    {
        if (_disposed)
            return;

        // During an edit the cell under the cursor counts as no symbol, reported as a leave
        // without a Hide.
        if (IsCellEditing())
        {
            _service.OnLeaveSymbol();
            return;
        }

        var symbol = GetHoveredSymbol();
        // GetHoveredSymbol returns an empty string for any cell that is not a symbol cell, so
        // every other position is reported as a leave.
        if (string.IsNullOrEmpty(symbol))
        {
            _service.OnLeaveSymbol();
            return;
        }

        var pos = Mouse.GetPosition(_grid);
        // The service gets screen coordinates, taken from the cursor's current position rather
        // than from the cell's position.
        var screen = _grid.PointToScreen(pos);
        _service.OnHoverSymbol(symbol, screen.X, screen.Y, _sourceWindow);
    }

    /// <summary>
    /// Hit-tests the cursor in the active view. Only a data-area hit on a valid row in the column
    /// whose field name matches the symbol field yields a value; a null cell value gives an empty
    /// string.
    /// </summary>
    private string GetHoveredSymbol()
    {
        switch (_grid.View)
        {
            case TableView tableView:
            {
                var hitInfo = tableView.CalcHitInfo(Mouse.GetPosition(tableView));
                if (hitInfo.HitTest == TableViewHitTest.DataArea && hitInfo.RowHandle != GridControl.InvalidRowHandle)
                {
                    var column = hitInfo.Column;
                    // Field names are compared by ordinal, so the comparison is case-sensitive.
                    if (string.Equals(column?.FieldName, _symbolFieldName, StringComparison.Ordinal))
                        return _grid.GetCellValue(hitInfo.RowHandle, _symbolFieldName)?.ToString() ?? string.Empty;
                }

                break;
            }
            case TreeListView treeListView:
            {
                var hitInfo = treeListView.CalcHitInfo(Mouse.GetPosition(treeListView));
                if (hitInfo.HitTest == TreeListViewHitTest.DataArea && hitInfo.RowHandle != GridControl.InvalidRowHandle)
                {
                    if (string.Equals(hitInfo.Column?.FieldName, _symbolFieldName, StringComparison.Ordinal))
                        return _grid.GetCellValue(hitInfo.RowHandle, _symbolFieldName)?.ToString() ?? string.Empty;
                }

                break;
            }
        }

        return string.Empty;
    }

    public void Dispose()
    {
        // A second call returns here, so Dispose can be called more than once.
        if (_disposed)
            return;

        // The timer is stopped and detached first, so no tick runs against handlers that are being
        // removed.
        _contentCheckTimer.Stop();
        _contentCheckTimer.Tick -= OnContentCheckTick;

        _grid.MouseMove -= OnMouseMove;
        _grid.MouseLeave -= OnMouseLeave;
        _grid.PreviewMouseWheel -= OnPreviewMouseWheel;

        if (_treeListView is not null)
        {
            _treeListView.ShowingEditor -= OnTreeListShowingEditor;
            _treeListView.ShownEditor -= OnTreeListShownEditor;
            _treeListView = null;
        }

        if (_tableView is not null)
        {
            _tableView.ShowingEditor -= OnTableShowingEditor;
            _tableView.ShownEditor -= OnTableShownEditor;
            _tableView = null;
        }

        _disposed = true;
        GC.SuppressFinalize(this);
    }
}
