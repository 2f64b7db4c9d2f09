// Stands in for the Infragistics library: the Infragistics.Win.UltraWinGrid controls (UltraGrid,
// UltraCombo) and their events. The grid draws its header and rows itself, scrolls by wheel and
// scroll bar, and raises the row, cell and selection events on mouse and key input.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; }
    }

    public class InitializeRowEventArgs : EventArgs
    {
        public InitializeRowEventArgs(UltraGridRow row, bool reInitialize) { Row = row; ReInitialize = reInitialize; }
        public UltraGridRow Row { get; }
        public bool ReInitialize { get; }
    }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }

    public class DoubleClickRowEventArgs : RowEventArgs
    {
        public DoubleClickRowEventArgs(UltraGridRow row, RowArea rowArea) : base(row) { RowArea = rowArea; }
        public RowArea RowArea { get; }
        public bool Cancel { get; set; }
    }

    public enum RowArea { Cells, RowSelectorArea, Other }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public class CancelableCellEventArgs : CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public class ClickCellEventArgs : CellEventArgs
    {
        public ClickCellEventArgs(UltraGridCell cell) : base(cell) { }
    }

    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue) { Cell = cell; NewValue = newValue; }
        public UltraGridCell Cell { get; }
        public object NewValue { get; }
    }

    public class CellDataErrorEventArgs : EventArgs
    {
        public CellDataErrorEventArgs(bool forceExit) { ForceExit = forceExit; }
        public bool ForceExit { get; }
    }

    public class AfterSelectChangeEventArgs : EventArgs
    {
        public AfterSelectChangeEventArgs(Type type) { Type = type; }
        public Type Type { get; }
    }

    public class BeforeSortChangeEventArgs : CancelEventArgs
    {
        public BeforeSortChangeEventArgs(UltraGridBand band, SortedColumnsCollection sortedColumns) { Band = band; SortedColumns = sortedColumns; }
        public UltraGridBand Band { get; }
        public SortedColumnsCollection SortedColumns { get; }
    }

    public class BeforeRowsDeletedEventArgs : CancelEventArgs
    {
        public BeforeRowsDeletedEventArgs(UltraGridRow[] rows, bool displayPromptMsg) { Rows = rows; DisplayPromptMsg = displayPromptMsg; }
        public UltraGridRow[] Rows { get; }
        public bool DisplayPromptMsg { get; set; }
    }

    public class BandEventArgs : EventArgs
    {
        public BandEventArgs(UltraGridBand band) { Band = band; }
        public UltraGridBand Band { get; }
    }

    public class RowSelectedEventArgs : EventArgs
    {
        public RowSelectedEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }

    public class InitializeTemplateAddRowEventArgs : EventArgs
    {
        public InitializeTemplateAddRowEventArgs(UltraGridRow templateAddRow) { TemplateAddRow = templateAddRow; }
        public UltraGridRow TemplateAddRow { get; }
    }

    /// <summary>
    /// This stub has only these four actions; the Infragistics UltraGridAction enum also has
    /// editing, navigation and selection actions that PerformAction can run.
    /// </summary>
    public enum UltraGridAction { Copy, CopyWithHeaders, NextRow, PrevRow }

    /// <summary>The part of the grid where rows are shown.</summary>
    public class RowColRegionIntersectionUIElement : UIElement
    {
        public RowColRegionIntersectionUIElement(UIElement parent, Rectangle rect) : base(parent, rect) { }
    }

    /// <summary>The line of the grid that shows one row.</summary>
    public class RowUIElement : UIElement
    {
        public RowUIElement(UIElement parent, Rectangle rect, UltraGridRow row) : base(parent, rect, row) { Row = row; }
        public UltraGridRow Row { get; }
    }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
    public delegate void RowEventHandler(object sender, RowEventArgs e);
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);
    public delegate void ClickCellEventHandler(object sender, ClickCellEventArgs e);
    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);
    public delegate void CellDataErrorEventHandler(object sender, CellDataErrorEventArgs e);
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
    public delegate void BeforeSortChangeEventHandler(object sender, BeforeSortChangeEventArgs e);
    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);
    public delegate void BandEventHandler(object sender, BandEventArgs e);
    public delegate void RowSelectedEventHandler(object sender, RowSelectedEventArgs e);
    public delegate void InitializeTemplateAddRowEventHandler(object sender, InitializeTemplateAddRowEventArgs e);

    /// <summary>What the grid and the combo share: the layout, data binding and row events.</summary>
    public abstract class UltraGridBase : Control, ISupportInitialize, UltraControlBase
    {
        /// <summary>Binds again to the current data source.</summary>
        public void DataBind() => DisplayLayout.Bind(_dataSource, _dataMember);
        /// <summary>
        /// UseFlatMode here, and UseOsThemes, UpdateMode, TextRenderingMode and
        /// SyncWithCurrencyManager below, are only stored and never read in this stub, unlike
        /// Infragistics, where they change drawing, when edits are written to the data source, and
        /// whether the active row follows the currency manager.
        /// </summary>
        public DefaultableBoolean UseFlatMode { get; set; }
        private object _dataSource;
        private string _dataMember;
        private UltraGridRow _activeRow;
        private UltraGridCell _activeCell;
        private bool _initializing;

        protected UltraGridBase()
        {
            DisplayLayout = new UltraGridLayout { Grid = this };
        }

        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;
        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event EventHandler AfterRowActivate;
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;

        public UltraGridLayout DisplayLayout { get; }
        public RowsCollection Rows => DisplayLayout.Rows;
        public Selected Selected => DisplayLayout.Selected;
        public DefaultableBoolean UseOsThemes { get; set; }
        public bool UseAppStyling { get; set; } = true;
        public UpdateMode UpdateMode { get; set; }
        public TextRenderingMode TextRenderingMode { get; set; }
        public bool SyncWithCurrencyManager { get; set; } = true;

        public object DataSource
        {
            get => _dataSource;
            set { _dataSource = value; if (!_initializing) DisplayLayout.Bind(_dataSource, _dataMember); }
        }

        public string DataMember
        {
            get => _dataMember;
            set { _dataMember = value; if (!_initializing && _dataSource != null) DisplayLayout.Bind(_dataSource, _dataMember); }
        }


        public UltraGridRow ActiveRow
        {
            get => _activeRow;
            set
            {
                if (_activeRow == value) return;
                _activeRow = value;
                if (_activeCell != null && _activeCell.Row != value) _activeCell = null;
                Invalidate();
                AfterRowActivate?.Invoke(this, EventArgs.Empty);
            }
        }

        public UltraGridCell ActiveCell
        {
            get => _activeCell;
            set
            {
                _activeCell = value;
                if (value != null) ActiveRow = value.Row;
                Invalidate();
            }
        }

        public void BeginInit() { _initializing = true; }

        public void EndInit()
        {
            _initializing = false;
            if (_dataSource != null) DisplayLayout.Bind(_dataSource, _dataMember);
        }

        /// <summary>
        /// Only layout is suspended in this stub, so the grid still paints between the calls,
        /// unlike Infragistics, where BeginUpdate stops painting until EndUpdate.
        /// </summary>
        public void BeginUpdate() => SuspendLayout();
        public void EndUpdate() { ResumeLayout(); Invalidate(); }

        internal virtual UIElement CreateUIElement() => new UIElement(null, ClientRectangle, this);

        /// <summary>Called after the rows were made again from the data.</summary>
        internal virtual void OnRowsChanged() => Invalidate();

        internal void RaiseInitializeLayout() => OnInitializeLayout(new InitializeLayoutEventArgs(DisplayLayout));
        internal void RaiseInitializeRow(UltraGridRow row, bool reInitialize) => OnInitializeRow(new InitializeRowEventArgs(row, reInitialize));
        internal void RaiseAfterSelectChange(Type type) => AfterSelectChange?.Invoke(this, new AfterSelectChangeEventArgs(type));

        internal bool RaiseBeforeRowsDeleted(UltraGridRow[] rows, bool displayPrompt)
        {
            var e = new BeforeRowsDeletedEventArgs(rows, displayPrompt);
            BeforeRowsDeleted?.Invoke(this, e);
            if (e.Cancel) return false;
            return !e.DisplayPromptMsg
                || MessageBox.Show(this, $"Delete {rows.Length} row(s)?", Text, MessageBoxButtons.YesNo) == DialogResult.Yes;
        }

        protected virtual void OnInitializeLayout(InitializeLayoutEventArgs e) => InitializeLayout?.Invoke(this, e);
        protected virtual void OnInitializeRow(InitializeRowEventArgs e) => InitializeRow?.Invoke(this, e);
    }

    /// <summary>The grid: a header line and one line per visible row, drawn by the control.</summary>
    public class UltraGrid : UltraGridBase
    {
        private int _rowSyncSuspended;
        /// <summary>While suspended (calls nest), changes of the data source are not shown.</summary>
        public void SuspendRowSynchronization() { _rowSyncSuspended++; }
        public void ResumeRowSynchronization() { if (_rowSyncSuspended > 0 && --_rowSyncSuspended == 0) DisplayLayout.Refill(); }
        internal bool RowSynchronizationSuspended => _rowSyncSuspended > 0;
        public event CancelEventHandler BeforeEnterEditMode;
        /// <summary>
        /// The filter is stored but never called in this stub, unlike Infragistics, where the grid
        /// asks the draw filter before and during the drawing of each UI element.
        /// </summary>
        public IUIElementDrawFilter DrawFilter { get; set; }
        private readonly VScrollBar _scroll = new VScrollBar { Dock = DockStyle.Right };
        private int _firstRow;

        public UltraGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            Controls.Add(_scroll);
            _scroll.Scroll += (s, e) => ScrollTo(_scroll.Value);
        }

        public event DoubleClickRowEventHandler DoubleClickRow;
        public event ClickCellEventHandler ClickCell;
        public event CellEventHandler ClickCellButton;
        public event CellEventHandler CellChange;
        public event CancelableCellEventHandler BeforeCellActivate;
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        public event CellDataErrorEventHandler CellDataError;
        public event BeforeSortChangeEventHandler BeforeSortChange;
        public event BandEventHandler AfterSortChange;
        public event InitializeTemplateAddRowEventHandler InitializeTemplateAddRow;
        public event RowScrollRegionEventHandler AfterRowRegionScroll;

        private int RowHeight => Math.Max(Font.Height + 4, DisplayLayout.Override.DefaultRowHeight);
        private IList<UltraGridRow> VisibleRows => Rows.Where(r => !r.Hidden).ToList();
        /// <summary>
        /// Only the first band's columns and rows are shown in this stub, unlike Infragistics,
        /// which also draws child bands under their parent rows.
        /// </summary>
        private IList<UltraGridColumn> Columns => DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0].VisibleColumns : new List<UltraGridColumn>();
        private bool HeaderShown => DisplayLayout.Bands.Count > 0 && DisplayLayout.Bands[0].ColHeadersVisible;
        private int Top0 => HeaderShown ? RowHeight : 0;

        internal override UIElement CreateUIElement()
        {
            var root = new UIElement(null, ClientRectangle, this);
            var region = new RowColRegionIntersectionUIElement(root, new Rectangle(0, Top0, ClientSize.Width, Math.Max(0, ClientSize.Height - Top0)));
            var rows = VisibleRows;
            int y = Top0;
            for (int i = _firstRow; i < rows.Count && y < ClientSize.Height; i++, y += RowHeight)
            {
                var row = new RowUIElement(region, new Rectangle(0, y, ClientSize.Width, RowHeight), rows[i]);
                int x = 0;
                foreach (var c in Columns) { new UIElement(row, new Rectangle(x, y, c.Width, RowHeight), rows[i].Cells[c]); x += c.Width; }
            }
            return root;
        }

        /// <summary>Does what the user's key or menu command would.</summary>
        public bool PerformAction(UltraGridAction action)
        {
            switch (action)
            {
                case UltraGridAction.CopyWithHeaders:
                case UltraGridAction.Copy:
                    var columns = DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0].VisibleColumns : new List<UltraGridColumn>();
                    var rows = Selected.Rows.Count > 0 ? Selected.Rows.ToList() : Rows.Where(r => !r.Hidden).ToList();
                    var sb = new System.Text.StringBuilder();
                    if (action == UltraGridAction.CopyWithHeaders) sb.AppendLine(string.Join("\t", columns.Select(c => c.Header.Caption)));
                    foreach (var r in rows) sb.AppendLine(string.Join("\t", columns.Select(c => r.Cells[c].Text)));
                    if (sb.Length == 0) return false;
                    Clipboard.SetText(sb.ToString());
                    return true;
                case UltraGridAction.NextRow:
                case UltraGridAction.PrevRow:
                    var visible = VisibleRows;
                    if (visible.Count == 0) return false;
                    int i = ActiveRow == null ? -1 : visible.IndexOf(ActiveRow);
                    i = Math.Max(0, Math.Min(visible.Count - 1, i + (action == UltraGridAction.NextRow ? 1 : -1)));
                    ActiveRow = visible[i];
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The row at the point, or null.</summary>
        public UltraGridRow RowFromPoint(Point p)
        {
            if (p.Y < Top0) return null;
            int i = _firstRow + (p.Y - Top0) / RowHeight;
            var rows = VisibleRows;
            return i >= 0 && i < rows.Count ? rows[i] : null;
        }

        private UltraGridColumn ColumnFromX(int x)
        {
            int left = 0;
            foreach (var c in Columns)
            {
                if (x >= left && x < left + c.Width) return c;
                left += c.Width;
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            var back = DisplayLayout.Appearance.BackColor.IsEmpty ? SystemColors.Window : DisplayLayout.Appearance.BackColor;
            g.Clear(back);
            var columns = Columns;
            int h = RowHeight, y = 0;
            if (HeaderShown)
            {
                int x = 0;
                foreach (var c in columns)
                {
                    var r = new Rectangle(x, 0, c.Width, h);
                    g.FillRectangle(SystemBrushes.Control, r);
                    g.DrawRectangle(SystemPens.ControlDark, r);
                    var caption = c.Header.Caption + (c.SortIndicator == SortIndicator.Ascending ? " ▲" : c.SortIndicator == SortIndicator.Descending ? " ▼" : "");
                    TextRenderer.DrawText(g, caption, Font, r, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += c.Width;
                }
                y = h;
            }
            var rows = VisibleRows;
            _scroll.Maximum = Math.Max(0, rows.Count - 1);
            _scroll.LargeChange = Math.Max(1, (ClientSize.Height - y) / h);
            for (int i = _firstRow; i < rows.Count && y < ClientSize.Height; i++, y += h)
            {
                var row = rows[i];
                int x = 0;
                foreach (var c in columns)
                {
                    var cell = row.Cells[c];
                    var r = new Rectangle(x, y, c.Width, h);
                    var byValue = c.ValueBasedAppearance?.Resolve(cell.Value, cell) ?? new Appearance();
                    Color bg = Pick(cell.Appearance.BackColor, byValue.BackColor, row.Appearance.BackColor, c.CellAppearance.BackColor, back);
                    Color fg = Pick(cell.Appearance.ForeColor, byValue.ForeColor, row.Appearance.ForeColor, c.CellAppearance.ForeColor, ForeColor);
                    if (row.Selected || row == ActiveRow) { bg = SystemColors.Highlight; fg = SystemColors.HighlightText; }
                    using (var b = new SolidBrush(bg)) g.FillRectangle(b, r);
                    g.DrawRectangle(SystemPens.ControlLight, r);
                    var align = Pick(cell.Appearance.TextHAlign, c.CellAppearance.TextHAlign);
                    var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                        | (align == HAlign.Right ? TextFormatFlags.Right : align == HAlign.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
                    TextRenderer.DrawText(g, cell.Text, Font, r, fg, flags);
                    x += c.Width;
                }
            }
            PaintSummaries(g, columns);
        }

        internal override void OnRowsChanged() { FitColumns(); base.OnRowsChanged(); }

        protected override void OnResize(EventArgs e) { base.OnResize(e); FitColumns(); }

        /// <summary>Each column's width as given (set by the program, not by a fit) and as the last fit left it.</summary>
        private readonly Dictionary<UltraGridColumn, (int Given, int Fitted)> _fitWidths = new();

        /// <summary>
        /// AutoFitStyle ResizeAllColumns: the shown columns share the width beside the scroll bar, each in proportion to its
        /// given width (a fit is never scaled again, so rounding does not add up over resizes and no column shrinks away).
        /// </summary>
        private void FitColumns()
        {
            if (DisplayLayout.AutoFitStyle != AutoFitStyle.ResizeAllColumns) return;
            var columns = Columns;
            foreach (var c in columns) if (!_fitWidths.TryGetValue(c, out var w) || w.Fitted != c.Width) _fitWidths[c] = (c.Width, c.Width);
            int room = ClientSize.Width - _scroll.Width, total = columns.Sum(c => _fitWidths[c].Given), given = 0, edge = 0;
            if (room <= 0 || total <= 0 || columns.Sum(c => c.Width) == room) return;
            foreach (var c in columns)
            {
                given += _fitWidths[c].Given;
                int next = (int)((long)given * room / total);
                c.Width = next - edge;
                _fitWidths[c] = (_fitWidths[c].Given, next - edge);
                edge = next;
            }
        }

        private void ScrollTo(int firstRow)
        {
            if (firstRow == _firstRow) return;
            _firstRow = firstRow;
            if (_scroll.Value != Math.Min(firstRow, _scroll.Maximum)) _scroll.Value = Math.Min(firstRow, _scroll.Maximum);
            Invalidate();
            AfterRowRegionScroll?.Invoke(this, new RowScrollRegionEventArgs(firstRow));
        }

        /// <summary>Draws the band's summaries in a line at the bottom, each under its column.</summary>
        private void PaintSummaries(Graphics g, IList<UltraGridColumn> columns)
        {
            if (DisplayLayout.Bands.Count == 0 || DisplayLayout.Bands[0].Summaries.Count == 0) return;
            var summaries = DisplayLayout.Bands[0].Summaries;
            int h = RowHeight, y = ClientSize.Height - h, x = 0;
            g.FillRectangle(SystemBrushes.Control, 0, y, ClientSize.Width, h);
            foreach (var c in columns)
            {
                var texts = summaries.Where(sm => (sm.SummaryPositionColumn ?? sm.SourceColumn) == c)
                    .Select(sm => string.Format(CultureInfo.CurrentCulture, string.IsNullOrEmpty(sm.DisplayFormat) ? "{0}" : sm.DisplayFormat, sm.Calculate()));
                TextRenderer.DrawText(g, string.Join(" ", texts), Font, new Rectangle(x, y, c.Width, h), SystemColors.ControlText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Right | TextFormatFlags.EndEllipsis);
                x += c.Width;
            }
        }

        private static Color Pick(params Color[] colors) => colors.FirstOrDefault(c => !c.IsEmpty);
        private static HAlign Pick(params HAlign[] aligns) => aligns.FirstOrDefault(a => a != HAlign.Default);

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            ScrollTo(Math.Max(0, Math.Min(_scroll.Maximum, _firstRow - Math.Sign(e.Delta) * 3)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (HeaderShown && e.Y < RowHeight)
            {
                var column = ColumnFromX(e.X);
                var action = DisplayLayout.Override.HeaderClickAction;
                if (column != null && (action == HeaderClickAction.SortSingle || action == HeaderClickAction.SortMulti))
                    ToggleSort(column, action == HeaderClickAction.SortMulti && (ModifierKeys & Keys.Control) != 0);
                return;
            }
            var row = RowFromPoint(e.Location);
            if (row == null) return;
            var col = ColumnFromX(e.X);
            ExitEditMode(true);
            bool wasActive = col != null && ActiveCell == row.Cells[col];
            if (col != null)
            {
                var cell = row.Cells[col];
                var before = new CancelableCellEventArgs(cell);
                BeforeCellActivate?.Invoke(this, before);
                if (!before.Cancel) ActiveCell = cell;
            }
            else ActiveRow = row;
            if (DisplayLayout.Override.SelectTypeRow != SelectType.None)
            {
                bool extend = DisplayLayout.Override.SelectTypeRow == SelectType.Extended && (ModifierKeys & Keys.Control) != 0;
                if (!extend) foreach (var r in Selected.Rows.ToList()) if (r != row) r.Selected = false;
                row.Selected = !extend || !row.Selected;
            }
            if (col != null)
            {
                ClickCell?.Invoke(this, new ClickCellEventArgs(row.Cells[col]));
                var action = col.CellClickAction != CellClickAction.Default ? col.CellClickAction : DisplayLayout.Override.CellClickAction;
                var clicked = row.Cells[col];
                if (ActiveCell == clicked && CanEdit(clicked)
                    && (action == CellClickAction.Edit || action == CellClickAction.EditAndSelectText || wasActive))
                    EnterEditMode(clicked);
                if (col.Style == ColumnStyle.Button || col.Style == ColumnStyle.EditButton)
                    ClickCellButton?.Invoke(this, new CellEventArgs(row.Cells[col]));
            }
        }

        private TextBox _editor;
        private UltraGridCell _editCell;

        /// <summary>
        /// Cells whose column has a ValueList can never be edited in this stub, unlike
        /// Infragistics, which opens the list in a drop-down for them.
        /// </summary>
        private bool CanEdit(UltraGridCell cell)
        {
            var action = cell.Column.CellClickAction != CellClickAction.Default ? cell.Column.CellClickAction : DisplayLayout.Override.CellClickAction;
            return DisplayLayout.Override.AllowUpdate != DefaultableBoolean.False
                && cell.Column.Style != ColumnStyle.Button && cell.Style != ColumnStyle.Button
                && cell.Column.CellActivation == Activation.AllowEdit && cell.Activation == Activation.AllowEdit
                && action != CellClickAction.RowSelect && action != CellClickAction.CellSelect
                && !(cell.Column.ValueList is ValueList)
                && (cell.Column.PropertyDescriptor == null || !cell.Column.PropertyDescriptor.IsReadOnly);
        }

        private Rectangle CellBounds(UltraGridCell cell)
        {
            int x = 0;
            foreach (var c in Columns) { if (c == cell.Column) break; x += c.Width; }
            int y = Top0 + (VisibleRows.IndexOf(cell.Row) - _firstRow) * RowHeight;
            return new Rectangle(x, y, cell.Column.Width, RowHeight);
        }

        /// <summary>Shows a text box over the cell; BeforeEnterEditMode may refuse it. Typing raises CellChange.</summary>
        private void EnterEditMode(UltraGridCell cell)
        {
            var before = new CancelEventArgs();
            BeforeEnterEditMode?.Invoke(this, before);
            if (before.Cancel) return;
            _editCell = cell;
            // Every editable cell gets a plain TextBox in this stub, unlike Infragistics, which
            // picks the editor by the column's style and type, such as a check box, a drop-down or
            // a date picker.
            _editor = new TextBox { Bounds = CellBounds(cell), Text = cell.Text, BorderStyle = System.Windows.Forms.BorderStyle.None, Font = Font };
            _editor.KeyDown += (s, k) =>
            {
                if (k.KeyCode == Keys.Enter) { ExitEditMode(true); k.Handled = true; }
                else if (k.KeyCode == Keys.Escape) { ExitEditMode(false); k.Handled = true; }
            };
            _editor.TextChanged += (s, a) => CellChange?.Invoke(this, new CellEventArgs(cell));
            _editor.LostFocus += (s, a) => ExitEditMode(true);
            Controls.Add(_editor);
            _editor.Focus();
            var clickAction = cell.Column.CellClickAction != CellClickAction.Default ? cell.Column.CellClickAction : DisplayLayout.Override.CellClickAction;
            if (clickAction == CellClickAction.EditAndSelectText) _editor.SelectAll();
        }

        /// <summary>Leaves the edit: a changed text goes through BeforeCellUpdate into the cell; text the cell's type cannot take raises CellDataError.</summary>
        private void ExitEditMode(bool commit)
        {
            if (_editor == null) return;
            var editor = _editor;
            var cell = _editCell;
            _editor = null;
            _editCell = null;
            if (commit && editor.Text != cell.Text)
            {
                var before = new BeforeCellUpdateEventArgs(cell, editor.Text);
                BeforeCellUpdate?.Invoke(this, before);
                if (!before.Cancel)
                {
                    try { cell.Value = editor.Text; }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is OverflowException)
                    {
                        // ForceExit is always false here, and the typed text is dropped as edit
                        // mode is left. Infragistics' CellDataErrorEventArgs also has
                        // RaiseErrorEvent, RestoreOriginalValue and StayInEditMode, so handlers
                        // there can keep the editor open or suppress the error message.
                        CellDataError?.Invoke(this, new CellDataErrorEventArgs(false));
                    }
                }
            }
            Controls.Remove(editor);
            editor.Dispose();
            Invalidate();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var row = RowFromPoint(e.Location);
            // The area is always Cells in this stub, and Cancel is never read. Infragistics
            // reports the part of the row that was clicked, such as the row selector.
            if (row != null) DoubleClickRow?.Invoke(this, new DoubleClickRowEventArgs(row, RowArea.Cells));
        }

        protected override bool IsInputKey(Keys keyData) => keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down)) return;
            var rows = VisibleRows;
            if (rows.Count == 0) return;
            int i = ActiveRow == null ? -1 : rows.IndexOf(ActiveRow);
            i = Math.Max(0, Math.Min(rows.Count - 1, i + (e.KeyCode == Keys.Down ? 1 : -1)));
            ActiveRow = rows[i];
            // Only a move above the first shown row scrolls the view in this stub. Moving Down
            // past the bottom leaves the active row out of sight, unlike Infragistics, which
            // scrolls to keep the active row in view.
            if (i < _firstRow) ScrollTo(i);
            e.Handled = true;
        }

        private void ToggleSort(UltraGridColumn column, bool keepOthers)
        {
            var band = column.Band;
            var e = new BeforeSortChangeEventArgs(band, band.SortedColumns);
            BeforeSortChange?.Invoke(this, e);
            if (e.Cancel) return;
            bool descending = column.SortIndicator == SortIndicator.Ascending;
            if (!keepOthers) foreach (var c in band.Columns) if (c != column) c.SortIndicator = SortIndicator.None;
            band.SortedColumns.Add(column, descending);
            AfterSortChange?.Invoke(this, new BandEventArgs(band));
        }

    }

    /// <summary>A combo box over the grid's rows: it lists each row by its DisplayMember and gives the ValueMember of the chosen one.</summary>
    public class UltraCombo : UltraGridBase
    {
        /// <summary>
        /// CheckedListSettings is never read in this stub, unlike Infragistics, where it can add a
        /// check box to each item of the drop-down and build the value from the checked rows.
        /// </summary>
        public CheckedListSettings CheckedListSettings { get; } = new CheckedListSettings();
        /// <summary>
        /// PreferredDropDownSize, EditAreaDisplayStyle, LimitToList and AllowNull here, and
        /// NullText, Appearance, ButtonAppearance and AutoCompleteMode below, are only stored in
        /// this stub. In Infragistics they change the drop-down, the edit area and the checks on
        /// typed text.
        /// </summary>
        public Size PreferredDropDownSize { get; set; }
        public EditAreaDisplayStyle EditAreaDisplayStyle { get; set; }
        public bool LimitToList { get; set; }
        public int MaxDropDownItems { get => _box.MaxDropDownItems; set => _box.MaxDropDownItems = Math.Max(1, value); }
        public DefaultableBoolean AllowNull { get; set; }
        public int DropDownWidth { get => _box.DropDownWidth; set { if (value > 0) _box.DropDownWidth = value; } }
        public Appearance ButtonAppearance { get; set; } = new Appearance();
        /// <summary>
        /// This stub shows a standard WinForms ComboBox listing one text per row, unlike
        /// Infragistics' UltraCombo, whose drop-down is a grid showing the row's columns.
        /// </summary>
        private readonly ComboBox _box = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private UltraComboStyle _style = UltraComboStyle.DropDownList;

        public UltraCombo()
        {
            Controls.Add(_box);
            _box.SelectedIndexChanged += (s, e) =>
            {
                var row = _box.SelectedIndex >= 0 && _box.SelectedIndex < Rows.Count ? Rows[_box.SelectedIndex] : null;
                ActiveRow = row;
                RowSelected?.Invoke(this, new RowSelectedEventArgs(row));
                ValueChanged?.Invoke(this, EventArgs.Empty);
            };
            _box.TextChanged += (s, e) => base.Text = _box.Text;
        }

        public event RowSelectedEventHandler RowSelected;
        public event EventHandler ValueChanged;

        public string DisplayMember { get; set; }

        /// <summary>Space around the text, the same on both sides: Width left and right, Height top and bottom.</summary>
        public new Size Padding
        {
            get => new Size(base.Padding.Left, base.Padding.Top);
            set => base.Padding = new Padding(value.Width, value.Height, value.Width, value.Height);
        }
        public string ValueMember { get; set; }
        public string NullText { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public AutoCompleteMode AutoCompleteMode { get; set; }

        public UltraComboStyle DropDownStyle
        {
            get => _style;
            set { _style = value; _box.DropDownStyle = value == UltraComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public UltraGridRow SelectedRow
        {
            get => ActiveRow;
            set => _box.SelectedIndex = value == null ? -1 : Rows.IndexOf(value);
        }

        public object Value
        {
            get => SelectedRow == null ? null : MemberValue(SelectedRow, ValueMember);
            set => _box.SelectedIndex = Rows.ToList().FindIndex(r => Equals(MemberValue(r, ValueMember), value));
        }

        public override string Text { get => _box.Text; set => _box.Text = value; }

        private object MemberValue(UltraGridRow row, string member) =>
            string.IsNullOrEmpty(member) || !row.Band.Columns.Exists(member) ? row.ListObject : row.Cells[member].Value;

        internal override void OnRowsChanged() => SyncItems();

        /// <summary>Lists the rows in the box again, keeping the selected row selected.</summary>
        private void SyncItems()
        {
            var selected = SelectedRow;
            _box.Items.Clear();
            foreach (var r in Rows) _box.Items.Add(Convert.ToString(MemberValue(r, DisplayMember)) ?? string.Empty);
            if (selected != null) _box.SelectedIndex = Rows.IndexOf(selected);
        }
    }

    /// <summary>Prints the grid's rows as text lines, one per row, cells separated by tabs.</summary>
    public class UltraGridPrintDocument : System.Drawing.Printing.PrintDocument
    {
        private int _next;

        public UltraGridPrintDocument() { }
        public UltraGridPrintDocument(IContainer container) { container.Add(this); }

        public UltraGrid Grid { get; set; }

        protected override void OnBeginPrint(System.Drawing.Printing.PrintEventArgs e) { base.OnBeginPrint(e); _next = 0; }

        /// <summary>
        /// This stub prints only the cell texts of the first band, with no headers, lines or
        /// colors, unlike Infragistics, which prints the grid as it is laid out.
        /// </summary>
        protected override void OnPrintPage(System.Drawing.Printing.PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            if (Grid == null) return;
            var font = Grid.Font;
            float y = e.MarginBounds.Top;
            var rows = Grid.Rows.Where(r => !r.Hidden).ToList();
            var columns = Grid.DisplayLayout.Bands.Count > 0 ? Grid.DisplayLayout.Bands[0].VisibleColumns : new List<UltraGridColumn>();
            while (_next < rows.Count && y + font.Height <= e.MarginBounds.Bottom)
            {
                var line = string.Join("\t", columns.Select(c => rows[_next].Cells[c].Text));
                e.Graphics.DrawString(line, font, Brushes.Black, e.MarginBounds.Left, y);
                y += font.Height;
                _next++;
            }
            e.HasMorePages = _next < rows.Count;
        }
    }
}
