// Stands in for the Infragistics library: Infragistics.Win.UltraWinGrid. The grid binds to its
// DataSource (any list, binding list or typed list), makes one band of columns from the items'
// properties and one row per item, raises InitializeLayout / InitializeRow as the library does,
// draws its header and rows, and raises the click, selection and activation events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Imitates the UltraWinGrid object model, with the layout as the shared hub: bands, rows and
    /// selection all reach the grid through it. Cells read and write the bound item through the
    /// column's property descriptor. Every refill keeps the row objects of items still in the list,
    /// matched by reference, and then re-sorts. Setting any column's sort indicator re-sorts the
    /// rows at once.
    /// </summary>
    public enum ScrollStyle { Default, Deferred, Immediate }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti, ExternalSortSingle, ExternalSortMulti }
    public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }
    public enum ViewStyle { SingleBand, MultiBand }
    public enum CellClickAction { Default, Edit, RowSelect, CellSelect, EditAndSelectText, ActivateCell }
    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag, ExtendedAutoDrag }
    public enum UltraComboStyle { DropDown, DropDownList }
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }
    public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }
    public enum AllowColSizing { Default, None, Free, Synchronized, SyncedAndFree }
    public enum AllowGroupMoving { Default, NotAllowed, WithinBand }
    public enum AllowGroupSwapping { Default, NotAllowed, WithinBand }
    public enum AllowAddNew { Default, No, Yes, KeepRowOnTop, TemplateOnBottom, TemplateOnTop }
    public enum AllowRowSummaries { Default, False, True, BasedOnDataType, SingleSummary, SingleSummaryBasedOnDataType }
    public enum Scrollbars { Default, None, Horizontal, Vertical, Both, Automatic }
    public enum SummaryType { Average, Count, Custom, Formula, Maximum, Minimum, Sum }
    [Flags] public enum SummaryDisplayAreas { None = 0, Top = 1, TopFixed = 2, Bottom = 4, BottomFixed = 8, InGroupByRows = 16, GroupByRowsFooter = 32, RootRowsFootersOnly = 64, Default = 128 }
    public enum SummaryPosition { Left, Center, Right, UseSummaryPositionColumn }
    public enum CellDisplayStyle { Default, FormattedText, PlainText, FullEditing }
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }
    [Flags] public enum AllowMultiCellOperation { Default = 0, None = 1, Copy = 2, CopyWithHeaders = 4, Cut = 8, Delete = 16, Paste = 32, Undo = 64, Redo = 128, All = 254 }
    public enum UpdateMode { OnRowChange, OnCellChange, OnUpdate, OnRowChangeOrLostFocus, OnCellChangeOrLostFocus }
    public enum TipStyle { Default, Show, Hide }
    public enum SortIndicator { None, Ascending, Descending, Disabled }
    public enum RowLayoutSizing { Default, None, Horizontal, Vertical, Both, Width }
    public enum RowLayoutStyle { None, ColumnLayout, GroupLayout }
    public enum RowSizing { Default, Fixed, Free, Sychronized, AutoFixed, AutoFree }
    public enum GroupBySummaryDisplayStyle { Default, Text, SummaryCells, SummaryCellsAlwaysBelowDescription, SummaryCellAlignedWithColumn }
    public enum FilterUIType { Default, HeaderIcons, FilterRow }
    public enum ColumnStyle { Default, Edit, EditButton, CheckBox, DropDown, DropDownList, DropDownValidate, Button, Date, Color, Image }
    public enum EditAreaDisplayStyle { Default, DisplayText, TextAndButtons }
    public enum ButtonDisplayStyle { Default, Always, OnMouseEnter, OnCellActivate, OnRowActivate }
    public enum LabelPosition { Default, None, Top, Bottom, Left, Right, LabelOnly, LabelIncludedWithCell }
    public enum ColumnAutoSizeMode { Default, None, VisibleRows, SiblingRowsOnly, AllRowsInBand }
    public enum RowLayoutColumnInfoContext { Column, Group }

    /// <summary>Settings that apply to every band of a layout, or to one band.</summary>
    public class UltraGridOverride
    {
        public CellDisplayStyle CellDisplayStyle { get; set; }
        public int RowSizingAutoMaxLines { get; set; }
        public RowSelectorNumberStyle RowSelectorNumberStyle { get; set; }
        public Appearance FilterRowAppearance { get; set; } = new Appearance();
        public Appearance FilterRowAppearanceActive { get; set; } = new Appearance();
        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }
        public DefaultableBoolean SummaryFooterCaptionVisible { get; set; }
        public Appearance CellAppearance { get; set; } = new Appearance();
        public Appearance RowAppearance { get; set; } = new Appearance();
        public Appearance RowAlternateAppearance { get; set; } = new Appearance();
        public Appearance RowSelectorAppearance { get; set; } = new Appearance();
        public Appearance HeaderAppearance { get; set; } = new Appearance();
        public Appearance ActiveRowAppearance { get; set; } = new Appearance();
        public Appearance ActiveCellAppearance { get; set; } = new Appearance();
        public Appearance SelectedRowAppearance { get; set; } = new Appearance();
        public Appearance GroupByRowAppearance { get; set; } = new Appearance();
        public Appearance CardAreaAppearance { get; set; } = new Appearance();
        public Appearance SummaryValueAppearance { get; set; } = new Appearance();
        public Appearance TemplateAddRowAppearance { get; set; } = new Appearance();
        public CellClickAction CellClickAction { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public AllowAddNew AllowAddNew { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public AllowColSwapping AllowColSwapping { get; set; }
        public AllowColSizing AllowColSizing { get; set; }
        public AllowGroupMoving AllowGroupMoving { get; set; }
        public AllowGroupSwapping AllowGroupSwapping { get; set; }
        public DefaultableBoolean AllowGroupBy { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
        public RowLayoutSizing AllowRowLayoutCellSizing { get; set; }
        public RowLayoutSizing AllowRowLayoutLabelSizing { get; set; }
        public Layout.GridBagLayoutAllowSpanSizing AllowRowLayoutCellSpanSizing { get; set; }
        public Layout.GridBagLayoutAllowSpanSizing AllowRowLayoutLabelSpanSizing { get; set; }
        public Layout.GridBagLayoutAllowMoving AllowRowLayoutColMoving { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public RowSizing RowSizing { get; set; }
        public int RowSpacingBefore { get; set; }
        public int RowSpacingAfter { get; set; }
        public int DefaultRowHeight { get; set; }
        public int MinRowHeight { get; set; }
        public int CellPadding { get; set; }
        public int CellSpacing { get; set; }
        public TipStyle TipStyleScroll { get; set; }
        public DefaultableBoolean ReserveCheckBoxSpace { get; set; }
        public FilterUIType FilterUIType { get; set; }
        public SummaryDisplayAreas SummaryDisplayArea { get; set; } = SummaryDisplayAreas.Default;
        public GroupBySummaryDisplayStyle GroupBySummaryDisplayStyle { get; set; }
        public ButtonDisplayStyle ButtonStyle { get; set; }
        public DefaultableBoolean ColumnAutoSizeMode { get; set; }
    }

    public class GroupByBox
    {
        public bool Hidden { get; set; }
        public string Prompt { get; set; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance BandLabelAppearance { get; set; } = new Appearance();
        public Appearance PromptAppearance { get; set; } = new Appearance();
        public UIElementBorderStyle BorderStyle { get; set; }
    }

    public class ColumnHeader
    {
        private string _caption;

        internal ColumnHeader(UltraGridColumn column) { Column = column; }

        public UltraGridColumn Column { get; }
        public string Caption { get => _caption ?? Column.Key; set { _caption = value; Column.Invalidate(); } }
        public int VisiblePosition { get; set; }
        public bool Fixed { get; set; }
        public DefaultableBoolean FixOnRight { get; set; }
        public bool Enabled { get; set; } = true;
        public Appearance Appearance { get; set; } = new Appearance();
        public object Editor { get; set; }
        public string ToolTipText { get; set; }
    }

    /// <summary>How a column sits in the row layout.</summary>
    public class RowLayoutColumnInfo
    {
        public RowLayoutColumnInfo() { }
        public RowLayoutColumnInfo(RowLayoutColumnInfoContext context, string key) { Context = context; Key = key; }
        public RowLayoutColumnInfo(RowLayoutColumnInfoContext context, string key, int parentGroupIndex, DefaultableBoolean allowCellSizing)
            : this(context, key) { ParentGroupIndex = parentGroupIndex; AllowCellSizing = allowCellSizing; }

        public int ParentGroupIndex { get; set; } = -1;
        public DefaultableBoolean AllowCellSizing { get; set; }

        public RowLayoutColumnInfoContext Context { get; set; }
        public string Key { get; set; }
        public int OriginX { get; set; }
        public int OriginY { get; set; }
        public int SpanX { get; set; }
        public int SpanY { get; set; }
        public Size PreferredCellSize { get; set; }
        public Size PreferredLabelSize { get; set; }
        public LabelPosition LabelPosition { get; set; }
        public UltraGridColumn Column { get; internal set; }
    }

    public class RowLayout
    {
        public RowLayout() { }
        public RowLayout(string key) { Key = key; }
        public string Key { get; set; }
        public RowLayoutStyle RowLayoutStyle { get; set; }
        public RowLayoutColumnInfosCollection ColumnInfos { get; } = new RowLayoutColumnInfosCollection();
    }

    public class RowLayoutColumnInfosCollection : Collection<RowLayoutColumnInfo>
    {
        public void AddRange(RowLayoutColumnInfo[] infos) { foreach (var i in infos) Add(i); }
    }

    public class RowLayoutsCollection : Collection<RowLayout>
    {
        public void AddRange(RowLayout[] layouts) { foreach (var l in layouts) Add(l); }
    }

    public class UltraGridColumn
    {

        public AutoCompleteMode AutoCompleteMode { get; set; }

        public bool LockedWidth { get; set; }

        public string MaskInput { get; set; }

        /// <summary>
        /// Sort in this stub never reads SortComparer and always compares values with
        /// CompareValues. In Infragistics, a column's SortComparer decides how that column's rows
        /// are ordered.
        /// </summary>
        public System.Collections.IComparer SortComparer { get; set; }

        public ColumnAutoSizeMode AutoSizeMode { get; set; }
        private int _width = 100;
        private bool _hidden;
        private SortIndicator _sortIndicator;

        public UltraGridColumn() : this(null) { }
        public UltraGridColumn(string key) : this(key, -1, null, 0, SortIndicator.None, false) { }
        public UltraGridColumn(string key, int index, int? valueList, int width, SortIndicator sortIndicator, bool hidden)
        {
            Key = key;
            Header = new ColumnHeader(this);
            RowLayoutColumnInfo = new RowLayoutColumnInfo(RowLayoutColumnInfoContext.Column, key) { Column = this };
            if (width > 0) _width = width;
            _sortIndicator = sortIndicator;
            _hidden = hidden;
        }

        public string Key { get; set; }
        public ColumnHeader Header { get; }
        public RowLayoutColumnInfo RowLayoutColumnInfo { get; }
        public UltraGridBand Band { get; internal set; }
        public int Index => Band?.Columns.IndexOf(this) ?? -1;
        public PropertyDescriptor PropertyDescriptor { get; internal set; }
        public Type DataType { get; set; } = typeof(string);
        public int Width { get => _width; set { _width = value; Invalidate(); } }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public bool Hidden { get => _hidden; set { _hidden = value; Invalidate(); } }
        public string Format { get; set; }
        public IFormatProvider FormatInfo { get; set; }
        public string NullText { get; set; }
        public Appearance CellAppearance { get; set; } = new Appearance();
        public ConditionValueAppearance ValueBasedAppearance { get; set; }
        public object ValueList { get; set; }
        public SortIndicator SortIndicator { get => _sortIndicator; set { _sortIndicator = value; Band?.Sort(); } }
        public ColumnStyle Style { get; set; }
        public Activation CellActivation { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public CellDisplayStyle CellDisplayStyle { get; set; }
        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public Control EditorControl { get; set; }
        public object CellTemplate { get; set; }
        public object Tag { get; set; }
        public int VisiblePosition => Header.VisiblePosition;

        internal void Invalidate() => Band?.Layout?.Invalidate();

        /// <summary>The text a value shows in this column: its value-list text, else formatted by Format.</summary>
        public string GetText(object value)
        {
            if (value == null || value == DBNull.Value) return NullText ?? string.Empty;
            if (ValueList is ValueList list) return list.GetText(value);
            if (!string.IsNullOrEmpty(Format) && value is IFormattable f) return f.ToString(Format, FormatInfo ?? CultureInfo.CurrentCulture);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

    }

    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }

    public class ColumnsCollection : Collection<UltraGridColumn>
    {
        internal ColumnsCollection(UltraGridBand band) { Band = band; }

        public UltraGridBand Band { get; }

        public UltraGridColumn this[string key]
        {
            get
            {
                foreach (var c in this) if (string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)) return c;
                throw new ArgumentException($"Key not found: '{key}'", nameof(key));
            }
        }

        public bool Exists(string key) => this.Any(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));

        /// <summary>The index of the column of the key; -1 when there is none.</summary>
        public int IndexOf(string key) => this.ToList().FindIndex(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));

        public UltraGridColumn Add(string key) => Add(key, key);

        public UltraGridColumn Add(string key, string caption)
        {
            var c = new UltraGridColumn(key);
            c.Header.Caption = caption;
            Add(c);
            return c;
        }

        public void AddRange(object[] columns) { foreach (UltraGridColumn c in columns) Add(c); }


        protected override void InsertItem(int index, UltraGridColumn item)
        {
            item.Band = Band;
            if (item.Header.VisiblePosition == 0 && Count > 0) item.Header.VisiblePosition = Count;
            base.InsertItem(index, item);
            Band.Layout?.Invalidate();
        }

        protected override void RemoveItem(int index) { base.RemoveItem(index); Band.Layout?.Invalidate(); }
    }

    public class SummarySettings
    {
        public SummarySettings() { }
        public SummarySettings(string key, SummaryType summaryType, UltraGridColumn sourceColumn, SummaryPosition position)
        {
            Key = key; SummaryType = summaryType; _sourceColumn = sourceColumn; SummaryPosition = position;
        }

        /// <summary>As the designer writes it: the columns by key, found in the band when it is added to one.</summary>
        public SummarySettings(string key, SummaryType summaryType, ICustomSummaryCalculator customSummaryCalculator,
            string sourceColumnKey, int sourceColumnIndex, bool sourceColumnIsBound, string bandKey, int bandIndex,
            SummaryPosition position, string summaryPositionColumnKey, int summaryPositionColumnIndex, bool summaryPositionColumnIsBound)
        {
            Key = key; SummaryType = summaryType; CustomSummaryCalculator = customSummaryCalculator;
            _sourceColumnKey = sourceColumnKey; SummaryPosition = position; _positionColumnKey = summaryPositionColumnKey;
        }

        private UltraGridColumn _sourceColumn, _positionColumn;
        private readonly string _sourceColumnKey, _positionColumnKey;

        public string Key { get; set; }
        public SummaryType SummaryType { get; set; }
        public ICustomSummaryCalculator CustomSummaryCalculator { get; set; }

        public UltraGridColumn SourceColumn
        {
            get => _sourceColumn ?? (_sourceColumnKey != null && Band != null && Band.Columns.Exists(_sourceColumnKey) ? Band.Columns[_sourceColumnKey] : null);
            set => _sourceColumn = value;
        }

        public UltraGridColumn SummaryPositionColumn
        {
            get => _positionColumn ?? (_positionColumnKey != null && Band != null && Band.Columns.Exists(_positionColumnKey) ? Band.Columns[_positionColumnKey] : null);
            set => _positionColumn = value;
        }
        public SummaryPosition SummaryPosition { get; set; }
        public string DisplayFormat { get; set; }
        public SummaryDisplayAreas SummaryDisplayArea { get; set; } = SummaryDisplayAreas.Default;
        public Appearance Appearance { get; set; } = new Appearance();
        public UltraGridBand Band { get; internal set; }

        /// <summary>The summary of the source column over the band's rows.</summary>
        public object Calculate()
        {
            var values = Band?.Layout?.Rows.Where(r => !r.Hidden).Select(r => r.Cells[SourceColumn].Value)
                .Where(v => v != null && v != DBNull.Value).ToList() ?? new List<object>();
            switch (SummaryType)
            {
                case SummaryType.Count: return values.Count;
                case SummaryType.Sum: return values.Sum(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                case SummaryType.Maximum: return values.Count == 0 ? null : values.Max(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                case SummaryType.Minimum: return values.Count == 0 ? null : values.Min(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                case SummaryType.Average: return values.Count == 0 ? null : values.Average(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                case SummaryType.Custom when CustomSummaryCalculator != null:
                    var rows = Band.Layout.Rows;
                    CustomSummaryCalculator.BeginCustomSummary(this, rows);
                    foreach (var r in rows) if (!r.Hidden) CustomSummaryCalculator.AggregateCustomSummary(this, r);
                    return CustomSummaryCalculator.EndCustomSummary(this, rows);
                default: return null;
            }
        }
    }

    public class SummarySettingsCollection : Collection<SummarySettings>
    {
        internal SummarySettingsCollection(UltraGridBand band) { Band = band; }
        public UltraGridBand Band { get; }

        public SummarySettings this[string key] => this.FirstOrDefault(s => s.Key == key);

        public SummarySettings Add(string key, SummaryType type, UltraGridColumn column, SummaryPosition position)
        {
            var s = new SummarySettings(key, type, column, position);
            Add(s);
            return s;
        }

        public SummarySettings Add(SummaryType type, UltraGridColumn column) => Add(null, type, column, SummaryPosition.UseSummaryPositionColumn);

        public bool Exists(string key) => this.Any(s => s.Key == key);

        public void AddRange(SummarySettings[] summaries) { foreach (var s in summaries) Add(s); }

        protected override void InsertItem(int index, SummarySettings item) { item.Band = Band; base.InsertItem(index, item); }
    }

    public class SortedColumnsCollection : Collection<UltraGridColumn>
    {

        /// <summary>
        /// The regroup argument is ignored, and this stub makes no group-by rows. Infragistics also
        /// regroups the rows when regroup is true.
        /// </summary>
        public void RefreshSort(bool regroup) => Band.Sort();
        internal SortedColumnsCollection(UltraGridBand band) { Band = band; }
        public UltraGridBand Band { get; }

        public void Add(UltraGridColumn column, bool descending)
        {
            column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
            if (!Contains(column)) Add(column);
            Band.Sort();
        }

        public new void Clear()
        {
            foreach (var c in this) c.SortIndicator = SortIndicator.None;
            base.Clear();
        }
    }

    public class UltraGridBand
    {

        public LabelPosition RowLayoutLabelPosition { get; set; }

        public int MaxRows { get; set; }

        public string AddButtonCaption { get; set; }

        public bool GroupHeadersVisible { get; set; }
        public UltraGridBand() : this(null, -1, null) { }
        public UltraGridBand(string key, int index) : this(key, index, null) { }
        /// <summary>
        /// The parentColumn argument is ignored here, so no band gets a parent column. In
        /// Infragistics, that column ties a child band to its parent band.
        /// </summary>
        public UltraGridBand(string key, int index, object parentColumn)
        {
            Key = key;
            Index = index < 0 ? 0 : index;
            Columns = new ColumnsCollection(this);
            Summaries = new SummarySettingsCollection(this);
            SortedColumns = new SortedColumnsCollection(this);
        }

        public string Key { get; set; }
        public int Index { get; internal set; }
        public UltraGridLayout Layout { get; internal set; }
        public ColumnsCollection Columns { get; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public SummarySettingsCollection Summaries { get; }
        public SortedColumnsCollection SortedColumns { get; }
        public RowLayoutStyle RowLayoutStyle { get; set; }
        public RowLayoutsCollection RowLayouts { get; } = new RowLayoutsCollection();
        public bool Hidden { get; set; }
        public bool ColHeadersVisible { get; set; } = true;
        public Appearance HeaderAppearance { get; set; } = new Appearance();

        /// <summary>The visible columns in their visible order.</summary>
        public IList<UltraGridColumn> VisibleColumns =>
            Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePosition).ToList();

        internal void Sort() => Layout?.Sort();

    }

    public class BandsCollection : Collection<UltraGridBand>
    {
        internal BandsCollection(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; }

        public UltraGridBand this[string key] => this.FirstOrDefault(b => b.Key == key);

        public bool Exists(string key) => this.Any(b => b.Key == key);

        protected override void InsertItem(int index, UltraGridBand item)
        {
            item.Layout = Layout;
            base.InsertItem(index, item);
            for (int i = 0; i < Count; i++) this[i].Index = i;
        }
    }

    /// <summary>Takes the bands the designer wrote, for the layout to use when data comes.</summary>
    public class BandsSerializer
    {
        private readonly UltraGridLayout _layout;
        internal BandsSerializer(UltraGridLayout layout) { _layout = layout; }

        public void Add(UltraGridBand band)
        {
            var existing = _layout.Bands[band.Key];
            if (existing != null) _layout.Bands.Remove(existing);
            _layout.Bands.Add(band);
        }
    }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column) { Row = row; Column = column; }

        public UltraGridRow Row { get; }
        public UltraGridColumn Column { get; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance ButtonAppearance { get; set; } = new Appearance();
        public ColumnStyle Style { get; set; }
        public Activation Activation { get; set; }
        public object ValueList { get; set; }
        public string ToolTipText { get; set; }
        public object Tag { get; set; }
        public bool Selected { get; set; }
        public Control EditorControl { get; set; }
        private object _unboundValue;

        /// <summary>The item's value for a bound column; the value kept in the cell otherwise.</summary>
        public object Value
        {
            get => Column.PropertyDescriptor != null && Row.ListObject != null ? Column.PropertyDescriptor.GetValue(Row.ListObject) : _unboundValue;
            set
            {
                if (Column.PropertyDescriptor != null && Row.ListObject != null && !Column.PropertyDescriptor.IsReadOnly)
                {
                    var pd = Column.PropertyDescriptor;
                    var type = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
                    object v = value;
                    if (v != null && v != DBNull.Value && !type.IsInstanceOfType(v) && v is IConvertible)
                        v = Convert.ChangeType(v, type, CultureInfo.CurrentCulture);
                    pd.SetValue(Row.ListObject, v == DBNull.Value ? null : v);
                }
                else _unboundValue = value;
                Row.Grid?.Invalidate();
            }
        }

        public string Text => Column.GetText(Value);

        public void Activate()
        {
            if (Row.Grid != null) Row.Grid.ActiveCell = this;
        }

        public void Refresh() => Row.Grid?.Invalidate();
    }

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow _row;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> _cells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row) { _row = row; }

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                if (!_cells.TryGetValue(column, out var cell)) _cells[column] = cell = new UltraGridCell(_row, column);
                return cell;
            }
        }

        public UltraGridCell this[string key] => this[_row.Band.Columns[key]];
        public UltraGridCell this[int index] => this[_row.Band.Columns[index]];
        public int Count => _row.Band.Columns.Count;

        public bool Exists(string key) => _row.Band.Columns.Exists(key);

        public IEnumerator<UltraGridCell> GetEnumerator() => _row.Band.Columns.Select(c => this[c]).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class UltraGridRow
    {
        private bool _selected;

        internal UltraGridRow(UltraGridLayout layout, UltraGridBand band, object listObject, int listIndex)
        {
            Layout = layout;
            Band = band;
            ListObject = listObject;
            ListIndex = listIndex;
            Cells = new CellsCollection(this);
        }

        internal UltraGridLayout Layout { get; }
        internal UltraGridBase Grid => Layout.Grid;
        public UltraGridBand Band { get; }
        public object ListObject { get; internal set; }
        public int ListIndex { get; internal set; }
        public int Index => Layout.Rows.IndexOf(this);
        public int VisibleIndex => Layout.Rows.Where(r => !r.Hidden).ToList().IndexOf(this);
        public CellsCollection Cells { get; }
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance RowSelectorAppearance { get; set; } = new Appearance();
        public bool Hidden { get; set; }
        /// <summary>
        /// IsDataRow is always true and IsAddRow always false in this stub. In Infragistics,
        /// group-by rows are not data rows, and the add-row reports IsAddRow as true.
        /// </summary>
        public bool IsDataRow => true;
        public bool IsAddRow => false;
        public int Height { get; set; }
        public object Tag { get; set; }
        public string Description { get; set; }

        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected == value) return;
                _selected = value;
                Layout.Selected.OnRowSelected(this, value);
            }
        }

        public bool Activated
        {
            get => Grid?.ActiveRow == this;
            set { if (value && Grid != null) Grid.ActiveRow = this; }
        }

        public bool Activate()
        {
            if (Grid == null) return false;
            Grid.ActiveRow = this;
            return Grid.ActiveRow == this;
        }

        /// <summary>Removes the row's item from the data source.</summary>
        public bool Delete() => Delete(true);

        public bool Delete(bool displayPrompt)
        {
            if (!(Layout.List is IList list) || list.IsReadOnly || list.IsFixedSize) return false;
            if (Grid != null && !Grid.RaiseBeforeRowsDeleted(new[] { this }, displayPrompt)) return false;
            list.Remove(ListObject);
            Layout.Refill();
            return true;
        }

        public void Refresh() => Refresh(RefreshRow.RefireInitializeRow);

        public void Refresh(RefreshRow action)
        {
            if (action == RefreshRow.RefireInitializeRow) Grid?.RaiseInitializeRow(this, true);
            Grid?.Invalidate();
        }

        /// <summary>
        /// Update does nothing and always returns true here. Infragistics commits the row's pending
        /// edits to the data source and returns false when that fails. In this stub the Value
        /// setter writes straight to the item, so no edit is left pending.
        /// </summary>
        public bool Update() => true;

    }

    public enum RefreshRow { FireInitializeRow, RefireInitializeRow, ReloadData, RefreshDisplay }
    public enum SiblingRow { First, Last, Next, Previous }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> _rows = new List<UltraGridRow>();
        internal RowsCollection(UltraGridLayout layout) { Layout = layout; }

        internal UltraGridLayout Layout { get; }
        public int Count => _rows.Count;
        public UltraGridRow this[int index] => _rows[index];
        public int IndexOf(UltraGridRow row) => _rows.IndexOf(row);
        public UltraGridBand Band => Layout.Bands.Count > 0 ? Layout.Bands[0] : null;
        public int VisibleRowCount => _rows.Count(r => !r.Hidden);

        internal List<UltraGridRow> Items => _rows;

        public UltraGridRow GetRowWithListIndex(int listIndex) => _rows.FirstOrDefault(r => r.ListIndex == listIndex);


        public UltraGridRow[] All => _rows.ToArray();

        public void Refresh(RefreshRow action)
        {
            if (action == RefreshRow.ReloadData) Layout.Refill();
            else foreach (var r in _rows.ToList()) r.Refresh(action);
        }

        public IEnumerator<UltraGridRow> GetEnumerator() => _rows.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> _rows = new List<UltraGridRow>();
        public int Count => _rows.Count;
        public UltraGridRow this[int index] => _rows[index];
        public void Clear() { foreach (var r in _rows.ToList()) r.Selected = false; }
        public void Add(UltraGridRow row) => row.Selected = true;
        public void AddRange(UltraGridRow[] rows) { foreach (var r in rows) r.Selected = true; }
        public bool Contains(UltraGridRow row) => _rows.Contains(row);
        internal void Set(UltraGridRow row, bool selected) { if (selected) { if (!_rows.Contains(row)) _rows.Add(row); } else _rows.Remove(row); }
        public IEnumerator<UltraGridRow> GetEnumerator() => _rows.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectedCellsCollection : Collection<UltraGridCell> { }

    public class Selected
    {
        private readonly UltraGridLayout _layout;
        internal Selected(UltraGridLayout layout) { _layout = layout; }

        public SelectedRowsCollection Rows { get; } = new SelectedRowsCollection();
        public SelectedCellsCollection Cells { get; } = new SelectedCellsCollection();

        internal void OnRowSelected(UltraGridRow row, bool selected)
        {
            Rows.Set(row, selected);
            _layout.Grid?.RaiseAfterSelectChange(typeof(UltraGridRow));
        }
    }

    /// <summary>The layout of a grid: its bands, shared settings, rows and selection.</summary>
    public class UltraGridLayout
    {
        private IBindingList _bindingList;

        public UltraGridLayout()
        {
            Bands = new BandsCollection(this);
            Rows = new RowsCollection(this);
            Selected = new Selected(this);
            BandsSerializer = new BandsSerializer(this);
        }

        public UltraGridBase Grid { get; internal set; }
        public BandsCollection Bands { get; }
        public BandsSerializer BandsSerializer { get; }
        public RowsCollection Rows { get; }
        public Selected Selected { get; }
        public UltraGridOverride Override { get; } = new UltraGridOverride();
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public ValueListsCollection ValueLists { get; } = new ValueListsCollection();
        public AppearancesCollection Appearances { get; } = new AppearancesCollection();
        public Appearance Appearance { get; set; } = new Appearance();
        public Appearance CaptionAppearance { get; set; } = new Appearance();
        public Appearance ScrollbarIntersectionAppearance { get; set; } = new Appearance();
        public ScrollBarLook ScrollBarLook { get; set; } = new ScrollBarLook();
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public Scrollbars Scrollbars { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public int MaxBandDepth { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public UIElementBorderStyle BorderStyleCaption { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public AutoFitStyle AutoFitStyle { get; set; }
        public EmbeddableElementDisplayStyle EmbeddableElementDisplayStyle { get; set; }
        /// <summary>The grid's parts as shown now: the data area and the row shown in each line of it.</summary>
        public UIElement UIElement => Grid?.CreateUIElement();

        internal IList List { get; private set; }

        internal void Invalidate() => Grid?.Invalidate();

        /// <summary>Binds to a data source: columns from its item properties, one row per item.</summary>
        internal void Bind(object dataSource, string dataMember)
        {
            if (_bindingList != null) _bindingList.ListChanged -= OnListChanged;
            _bindingList = null;
            List = null;
            if (dataSource != null)
            {
                List = ListBindingHelper.GetList(dataSource, dataMember) as IList;
                _bindingList = List as IBindingList;
                if (_bindingList != null) _bindingList.ListChanged += OnListChanged;
            }
            if (Bands.Count == 0) Bands.Add(new UltraGridBand(dataMember ?? "Band 0", 0));
            var band = Bands[0];
            if (dataSource != null)
            {
                var properties = ListBindingHelper.GetListItemProperties(dataSource, dataMember, null);
                foreach (PropertyDescriptor pd in properties)
                {
                    // List-typed properties are skipped here, whereas Infragistics makes child
                    // bands from them. So in this stub only band 0 ever gets columns and rows. A
                    // byte[] property is not skipped and still becomes a column.
                    if (typeof(IList).IsAssignableFrom(pd.PropertyType) && pd.PropertyType != typeof(byte[])) continue;
                    var column = band.Columns.Exists(pd.Name) ? band.Columns[pd.Name] : band.Columns.Add(pd.Name, pd.DisplayName);
                    column.PropertyDescriptor = pd;
                    column.DataType = pd.PropertyType;
                }
            }
            Grid?.RaiseInitializeLayout();
            Refill();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (Grid is UltraGrid g && g.RowSynchronizationSuspended) return;
            if (Grid != null && Grid.InvokeRequired) { Grid.BeginInvoke(new Action(() => OnListChanged(sender, e))); return; }
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemChanged when e.NewIndex >= 0 && e.NewIndex < Rows.Count:
                    var row = Rows.GetRowWithListIndex(e.NewIndex);
                    if (row != null) Grid?.RaiseInitializeRow(row, true);
                    Grid?.OnRowsChanged();
                    break;
                default:
                    Refill();
                    break;
            }
        }

        /// <summary>Makes the rows again from the list, keeping the rows of items still in it.</summary>
        internal void Refill()
        {
            var old = Rows.Items.ToDictionary(r => r.ListObject ?? new object(), r => r, ReferenceEqualityComparer.Instance);
            Rows.Items.Clear();
            if (List != null && Bands.Count > 0)
            {
                for (int i = 0; i < List.Count; i++)
                {
                    var item = List[i];
                    if (item != null && old.TryGetValue(item, out var row))
                    {
                        row.ListIndex = i;
                        Rows.Items.Add(row);
                        old.Remove(item);
                    }
                    else
                    {
                        row = new UltraGridRow(this, Bands[0], item, i);
                        Rows.Items.Add(row);
                        Grid?.RaiseInitializeRow(row, false);
                    }
                }
            }
            foreach (var gone in old.Values)
            {
                if (gone.Selected) Selected.Rows.Set(gone, false);
                if (Grid?.ActiveRow == gone) Grid.ActiveRow = null;
            }
            Sort();
            Grid?.OnRowsChanged();
        }

        internal void Sort()
        {
            if (Bands.Count == 0) return;
            // Sort precedence here follows the order of Columns, not of SortedColumns, unlike
            // Infragistics, where the order of SortedColumns sets which column sorts first.
            // Example: if B is added to SortedColumns before A, but A comes earlier in Columns,
            // this stub sorts by A first and then by B.
            var sorted = Bands[0].Columns.Where(c => c.SortIndicator == SortIndicator.Ascending || c.SortIndicator == SortIndicator.Descending).ToList();
            if (sorted.Count > 0)
            {
                var comparer = Comparer<object>.Create(CompareValues);
                IOrderedEnumerable<UltraGridRow> ordered = null;
                foreach (var c in sorted)
                {
                    var column = c;
                    Func<UltraGridRow, object> key = r => r.Cells[column].Value;
                    bool desc = c.SortIndicator == SortIndicator.Descending;
                    ordered = ordered == null
                        ? (desc ? Rows.Items.OrderByDescending(key, comparer) : Rows.Items.OrderBy(key, comparer))
                        : (desc ? ordered.ThenByDescending(key, comparer) : ordered.ThenBy(key, comparer));
                }
                var list = ordered.ToList();
                Rows.Items.Clear();
                Rows.Items.AddRange(list);
            }
            Invalidate();
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || a == DBNull.Value) return b == null || b == DBNull.Value ? 0 : -1;
            if (b == null || b == DBNull.Value) return 1;
            if (a is IComparable ca && a.GetType() == b.GetType()) return ca.CompareTo(b);
            return string.Compare(Convert.ToString(a, CultureInfo.CurrentCulture), Convert.ToString(b, CultureInfo.CurrentCulture), StringComparison.CurrentCulture);
        }
    }
}
