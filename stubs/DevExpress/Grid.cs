// Stands in for the DevExpress WPF library (DevExpress.Xpf.Grid): the data grid, its columns and
// bands, and the table and tree views that show its rows. Written from the project's calls only;
// the grid shows its ItemsSource rows in a WPF DataGrid built from its visible columns, and a view's
// column chooser is a small window of check boxes, one per column shown in the chooser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;
using Control = System.Windows.Controls.Control;
using Point = System.Windows.Point;
using DataGridCell = System.Windows.Controls.DataGridCell;
using Brush = System.Windows.Media.Brush;
using Size = System.Windows.Size;
using DataGrid = System.Windows.Controls.DataGrid;
using Binding = System.Windows.Data.Binding;
using Rect = System.Windows.Rect;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The columns of a grid or a band.</summary>
    public class GridColumnCollection : ObservableCollectionCore<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    /// <summary>The bands of a grid.</summary>
    public class GridControlBandCollection : ObservableCollectionCore<GridControlBand>
    {
    }

    /// <summary>Base of the grid control: rows come from ItemsSource, columns from Columns, and the View shows them.</summary>
    public abstract class DataControlBase : Control
    {
        public const int InvalidRowHandle = int.MinValue;

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(object), typeof(DataControlBase),
            new PropertyMetadata(null, (d, e) => ((DataControlBase)d).OnItemsSourceChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(DataControlBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DataControlBase)d).OnSelectedItemChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
            nameof(CurrentItem), typeof(object), typeof(DataControlBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((DataControlBase)d).RaiseCurrentItemChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            nameof(View), typeof(DataViewBase), typeof(DataControlBase),
            new PropertyMetadata(null, (d, e) => ((DataControlBase)d).OnViewChanged((DataViewBase)e.OldValue, (DataViewBase)e.NewValue)));

        private readonly GridColumnCollection _columns = new GridColumnCollection();

        protected DataControlBase()
        {
            _columns.CollectionChanged += (_, e) =>
            {
                if (e.NewItems != null)
                    foreach (GridColumn column in e.NewItems) column.Owner = this;
                View?.RefreshColumns();
            };
        }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        public DataViewBase View
        {
            get => (DataViewBase)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        public GridColumnCollection Columns => _columns;

        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register(
            nameof(ColumnsSource), typeof(IEnumerable), typeof(DataControlBase),
            new PropertyMetadata(null, (d, e) => ((DataControlBase)d).GenerateColumns()));

        public static readonly DependencyProperty ColumnGeneratorTemplateProperty = DependencyProperty.Register(
            nameof(ColumnGeneratorTemplate), typeof(DataTemplate), typeof(DataControlBase),
            new PropertyMetadata(null, (d, e) => ((DataControlBase)d).GenerateColumns()));

        /// <summary>Items that each make a column through ColumnGeneratorTemplate; the item is the column's DataContext.</summary>
        public IEnumerable ColumnsSource
        {
            get => (IEnumerable)GetValue(ColumnsSourceProperty);
            set => SetValue(ColumnsSourceProperty, value);
        }

        /// <summary>The template of a generated column: a GridColumn, or a ContentControl holding one.</summary>
        public DataTemplate ColumnGeneratorTemplate
        {
            get => (DataTemplate)GetValue(ColumnGeneratorTemplateProperty);
            set => SetValue(ColumnGeneratorTemplateProperty, value);
        }

        private readonly List<GridColumn> _generatedColumns = new List<GridColumn>();

        /// <summary>Replaces the generated columns with one per ColumnsSource item (made when either property is set).</summary>
        private void GenerateColumns()
        {
            foreach (var column in _generatedColumns) _columns.Remove(column);
            _generatedColumns.Clear();
            if (ColumnsSource == null || ColumnGeneratorTemplate == null) return;
            foreach (var item in ColumnsSource)
            {
                var root = ColumnGeneratorTemplate.LoadContent();
                var column = root as GridColumn;
                if (root is ContentControl holder)
                {
                    column = holder.Content as GridColumn;
                    holder.Content = null;
                }
                if (column == null) continue;
                column.DataContext = item;
                _generatedColumns.Add(column);
                _columns.Add(column);
            }
        }

        public static readonly DependencyProperty CurrentColumnProperty = DependencyProperty.Register(
            nameof(CurrentColumn), typeof(GridColumn), typeof(DataControlBase), new PropertyMetadata(null));

        /// <summary>The column of the focused cell.</summary>
        public GridColumn CurrentColumn
        {
            get => (GridColumn)GetValue(CurrentColumnProperty);
            set => SetValue(CurrentColumnProperty, value);
        }

        private CriteriaOperator _filterCriteria;

        /// <summary>The filter of the rows; a SubstituteFilter handler may replace it before it applies.</summary>
        public CriteriaOperator FilterCriteria
        {
            get => _filterCriteria;
            set
            {
                var args = new SubstituteFilterEventArgs(value);
                SubstituteFilter?.Invoke(this, args);
                _filterCriteria = args.Filter;
                View?.RefreshRows();
            }
        }

        public event EventHandler<SubstituteFilterEventArgs> SubstituteFilter;

        /// <summary>Sorts by column, after the columns already sorted (sortOrder None takes it out of the sort).</summary>
        public void SortBy(ColumnBase column, ColumnSortOrder sortOrder = ColumnSortOrder.Ascending)
        {
            if (column == null) return;
            int next = AllColumns().Count(c => c != column && c.SortOrder != ColumnSortOrder.None);
            column.SortIndex = sortOrder == ColumnSortOrder.None ? -1 : next;
            column.SortOrder = sortOrder;
        }

        public void ClearSorting()
        {
            foreach (var column in AllColumns())
            {
                column.SortOrder = ColumnSortOrder.None;
                column.SortIndex = -1;
            }
        }

        /// <summary>The sorted columns, in sort order.</summary>
        public System.Collections.ObjectModel.ObservableCollection<GridSortInfo> SortInfo { get; } = new System.Collections.ObjectModel.ObservableCollection<GridSortInfo>();

        public event RoutedEventHandler StartSorting;
        public event RoutedEventHandler EndSorting;

        internal void RaiseStartSorting() => StartSorting?.Invoke(this, new RoutedEventArgs());
        internal void RaiseEndSorting() => EndSorting?.Invoke(this, new RoutedEventArgs());

        /// <summary>
        /// SortInfo only mirrors the columns' sort here. An entry a caller adds sorts nothing and
        /// is replaced at the next change to a column's sort. Adding an entry to DevExpress's
        /// SortInfo sorts the grid.
        /// </summary>
        internal void SyncSortInfo()
        {
            var sorted = AllColumns().Where(c => c.SortOrder != ColumnSortOrder.None)
                .OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex)
                .Select(c => new GridSortInfo(c.FieldName, c.SortOrder)).ToList();
            if (sorted.SequenceEqual(SortInfo)) return;
            SortInfo.Clear();
            foreach (var info in sorted) SortInfo.Add(info);
        }

        internal IEnumerable<GridColumn> AllColumns()
            => this is GridControl grid ? Columns.Concat(grid.Bands.SelectMany(b => b.AllBandColumns())) : Columns;

        public event RoutedEventHandler ItemsSourceChanged;
        public event EventHandler SelectedItemChanged;
        public event EventHandler CurrentItemChanged;

        /// <summary>The rows of ItemsSource, in source order.</summary>
        internal IList<object> Rows
        {
            get
            {
                var rows = new List<object>();
                if (ItemsSource is IEnumerable items)
                    foreach (var item in items) rows.Add(item);
                return rows;
            }
        }

        public int VisibleRowCount => View?.VisibleRows.Count ?? 0;

        public object GetRow(int rowHandle)
        {
            var rows = View?.VisibleRows ?? Rows;
            return rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;
        }

        /// <summary>
        /// Returns the handle unchanged, so a row's handle and its visible index are always the
        /// same number here. DevExpress keeps the two apart: group rows have negative handles,
        /// while visible indexes count from zero.
        /// </summary>
        public int GetRowVisibleIndexByHandle(int rowHandle) => rowHandle;

        public object GetCellValue(int rowHandle, string fieldName) => ReadField(GetRow(rowHandle), fieldName);

        public object GetCellValue(int rowHandle, ColumnBase column) => GetCellValue(rowHandle, column?.FieldName);

        public int FindRow(object row) => View?.VisibleRows.IndexOf(row) ?? Rows.IndexOf(row);

        public void RefreshData() => View?.RefreshRows();

        /// <summary>
        /// The handle is ignored and every row is reshown. DevExpress refreshes only the row with
        /// that handle.
        /// </summary>
        public void RefreshRow(int rowHandle) => View?.RefreshRows();

        /// <summary>Whether the row's field (the last property of its path) has no setter: its cell opens no editor.</summary>
        internal static bool IsReadOnlyField(object row, string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName)) return false;
            var dot = fieldName.LastIndexOf('.');
            var owner = dot < 0 ? row : ReadField(row, fieldName.Substring(0, dot));
            return owner != null && TypeDescriptor.GetProperties(owner)[fieldName.Substring(dot + 1)]?.IsReadOnly == true;
        }

        internal static object ReadField(object row, string fieldName)
        {
            if (row == null || string.IsNullOrEmpty(fieldName)) return null;
            object current = row;
            foreach (var part in fieldName.Split('.'))
            {
                if (current == null) return null;
                var property = TypeDescriptor.GetProperties(current)[part];
                if (property == null) return null;
                current = property.GetValue(current);
            }
            return current;
        }

        protected virtual void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection) oldCollection.CollectionChanged -= OnSourceCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection) newCollection.CollectionChanged += OnSourceCollectionChanged;
            if (oldValue is IBindingList oldList) oldList.ListChanged -= OnSourceListChanged;
            if (newValue is IBindingList newList && newValue is not INotifyCollectionChanged) newList.ListChanged += OnSourceListChanged;
            View?.RefreshRows();
            ItemsSourceChanged?.Invoke(this, new RoutedEventArgs());
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            View?.RefreshRows();
        }

        /// <summary>
        /// A binding list (rows added, removed, moved or reset, or a tree row's expand state changed) reshows the rows;
        /// an item replaced or reset in place (no property named) reshows its row, a replaced selected or current row handing its place on. A tree's child lists report here too.
        /// </summary>
        internal void OnSourceListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && e.PropertyDescriptor == null && sender is IList list && e.NewIndex >= 0 && e.NewIndex < list.Count)
            {
                // A selected or current row replaced by another object (shown, no longer in the list) hands its place to the replacement before the rows are reshown,
                // as a DevExpress grid keeps its focused row (Top List quotes; Enter reads CurrentItem). A tree's rows, children among them, are left as they are.
                var flat = sender == ItemsSource && View is not (null or TreeListView);
                if (flat && View.VisibleRows.Contains(SelectedItem) && !list.Contains(SelectedItem)) SelectedItem = list[e.NewIndex];
                if (flat && View.VisibleRows.Contains(CurrentItem) && !list.Contains(CurrentItem)) CurrentItem = list[e.NewIndex];
                View?.RefreshItem(list[e.NewIndex]);
            }
            else if (e.ListChangedType != ListChangedType.ItemChanged
                || (View is TreeListView tree && !string.IsNullOrEmpty(tree.ExpandStateFieldName) && e.PropertyDescriptor?.Name == tree.ExpandStateFieldName))
                View?.RefreshRows();
        }

        protected virtual void OnSelectedItemChanged(object oldValue, object newValue)
        {
            View?.SyncSelection(newValue);
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseCurrentItemChanged(object oldValue, object newValue) => CurrentItemChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnViewChanged(DataViewBase oldView, DataViewBase newView)
        {
            if (oldView != null)
            {
                oldView.Grid = null;
                RemoveVisualChild(oldView);
                RemoveLogicalChild(oldView);
            }
            if (newView != null)
            {
                newView.Grid = this;
                AddLogicalChild(newView);
                AddVisualChild(newView);
                newView.RefreshColumns();
                newView.RefreshRows();
            }
            InvalidateMeasure();
        }

        protected override int VisualChildrenCount => View == null ? 0 : 1;

        protected override Visual GetVisualChild(int index) => View;

        protected override IEnumerator LogicalChildren =>
            View == null ? Enumerable.Empty<object>().GetEnumerator() : new object[] { View }.GetEnumerator();

        protected override Size MeasureOverride(Size constraint)
        {
            if (View == null) return new Size();
            View.Measure(constraint);
            return View.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            View?.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }

    /// <summary>The data grid. Without a View set it shows its rows in a TableView.</summary>
    public class GridControl : DataControlBase
    {
        private readonly GridControlBandCollection _bands = new GridControlBandCollection();

        public GridControl()
        {
            _bands.CollectionChanged += (_, e) =>
            {
                if (e.NewItems != null)
                    foreach (GridControlBand band in e.NewItems) band.SetOwner(this);
                View?.RefreshColumns();
            };
            Loaded += (_, _) => { if (View == null) View = new TableView(); };
        }

        public GridControlBandCollection Bands => _bands;
    }

    /// <summary>Common part of the grid's columns and bands.</summary>
    public abstract class BaseColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            nameof(Header), typeof(object), typeof(BaseColumn), new PropertyMetadata(null, OnLayoutPropertyChanged));

        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register(
            nameof(Visible), typeof(bool), typeof(BaseColumn), new PropertyMetadata(true, OnLayoutPropertyChanged));

        public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.Register(
            nameof(VisibleIndex), typeof(int), typeof(BaseColumn), new PropertyMetadata(-1, OnLayoutPropertyChanged));

        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            nameof(Width), typeof(GridColumnWidth), typeof(BaseColumn), new PropertyMetadata(GridColumnWidth.Auto, OnLayoutPropertyChanged));

        public static readonly DependencyProperty MinWidthProperty = DependencyProperty.Register(
            nameof(MinWidth), typeof(double), typeof(BaseColumn), new PropertyMetadata(0d, OnLayoutPropertyChanged));

        public static readonly DependencyProperty FixedProperty = DependencyProperty.Register(
            nameof(Fixed), typeof(FixedStyle), typeof(BaseColumn), new PropertyMetadata(FixedStyle.None, OnLayoutPropertyChanged));

        public static readonly DependencyProperty ActualWidthProperty = DependencyProperty.Register(
            nameof(ActualWidth), typeof(double), typeof(BaseColumn), new PropertyMetadata(0d));

        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public bool Visible
        {
            get => (bool)GetValue(VisibleProperty);
            set => SetValue(VisibleProperty, value);
        }

        public int VisibleIndex
        {
            get => (int)GetValue(VisibleIndexProperty);
            set => SetValue(VisibleIndexProperty, value);
        }

        public GridColumnWidth Width
        {
            get => (GridColumnWidth)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public double MinWidth
        {
            get => (double)GetValue(MinWidthProperty);
            set => SetValue(MinWidthProperty, value);
        }

        /// <summary>Pins the column to the left or right edge (shown first or last).</summary>
        public FixedStyle Fixed
        {
            get => (FixedStyle)GetValue(FixedProperty);
            set => SetValue(FixedProperty, value);
        }

        public bool FixedWidth { get; set; }
        public DevExpress.Utils.DefaultBoolean AllowMoving { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public DevExpress.Utils.DefaultBoolean AllowResizing { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public bool ShowInColumnChooser { get; set; } = true;

        /// <summary>The width the column is shown at (followed while it is shown, so a width the user drags is read back).</summary>
        public double ActualWidth
        {
            get => (double)GetValue(ActualWidthProperty);
            internal set => SetValue(ActualWidthProperty, value);
        }

        internal DataControlBase Owner { get; set; }

        private static void OnLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((BaseColumn)d).Owner?.View?.RefreshColumns();
    }

    /// <summary>A column: which field of the row it shows and how.</summary>
    public abstract class ColumnBase : BaseColumn
    {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(
            nameof(FieldName), typeof(string), typeof(ColumnBase), new PropertyMetadata(null, OnColumnChanged));

        public static readonly DependencyProperty EditSettingsProperty = DependencyProperty.Register(
            nameof(EditSettings), typeof(BaseEditSettings), typeof(ColumnBase), new PropertyMetadata(null, OnEditSettingsChanged));

        public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(
            nameof(CellTemplate), typeof(DataTemplate), typeof(ColumnBase), new PropertyMetadata(null, OnColumnChanged));

        public static readonly DependencyProperty CellTemplateSelectorProperty = DependencyProperty.Register(
            nameof(CellTemplateSelector), typeof(DataTemplateSelector), typeof(ColumnBase), new PropertyMetadata(null, OnColumnChanged));

        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register(
            nameof(ReadOnly), typeof(bool), typeof(ColumnBase), new PropertyMetadata(false, OnColumnChanged));

        public static readonly DependencyProperty SortOrderProperty = DependencyProperty.Register(
            nameof(SortOrder), typeof(ColumnSortOrder), typeof(ColumnBase), new PropertyMetadata(ColumnSortOrder.None, OnSortChanged));

        public static readonly DependencyProperty SortIndexProperty = DependencyProperty.Register(
            nameof(SortIndex), typeof(int), typeof(ColumnBase), new PropertyMetadata(-1, OnSortChanged));

        public string FieldName
        {
            get => (string)GetValue(FieldNameProperty);
            set => SetValue(FieldNameProperty, value);
        }

        public BaseEditSettings EditSettings
        {
            get => (BaseEditSettings)GetValue(EditSettingsProperty);
            set => SetValue(EditSettingsProperty, value);
        }

        public DataTemplate CellTemplate
        {
            get => (DataTemplate)GetValue(CellTemplateProperty);
            set => SetValue(CellTemplateProperty, value);
        }

        public DataTemplateSelector CellTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(CellTemplateSelectorProperty);
            set => SetValue(CellTemplateSelectorProperty, value);
        }

        public bool ReadOnly
        {
            get => (bool)GetValue(ReadOnlyProperty);
            set => SetValue(ReadOnlyProperty, value);
        }

        public static readonly DependencyProperty CellDisplayTemplateProperty = DependencyProperty.Register(
            nameof(CellDisplayTemplate), typeof(DataTemplate), typeof(ColumnBase), new PropertyMetadata(null, OnColumnChanged));

        public static readonly DependencyProperty CellDisplayTemplateSelectorProperty = DependencyProperty.Register(
            nameof(CellDisplayTemplateSelector), typeof(DataTemplateSelector), typeof(ColumnBase), new PropertyMetadata(null, OnColumnChanged));

        public static readonly DependencyProperty CellEditTemplateProperty = DependencyProperty.Register(
            nameof(CellEditTemplate), typeof(DataTemplate), typeof(ColumnBase), new PropertyMetadata(null, OnColumnChanged));

        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(
            nameof(AllowEditing), typeof(DevExpress.Utils.DefaultBoolean), typeof(ColumnBase),
            new PropertyMetadata(DevExpress.Utils.DefaultBoolean.Default, OnColumnChanged));

        public DataTemplate CellDisplayTemplate
        {
            get => (DataTemplate)GetValue(CellDisplayTemplateProperty);
            set => SetValue(CellDisplayTemplateProperty, value);
        }

        public DataTemplateSelector CellDisplayTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(CellDisplayTemplateSelectorProperty);
            set => SetValue(CellDisplayTemplateSelectorProperty, value);
        }

        public DataTemplate CellEditTemplate
        {
            get => (DataTemplate)GetValue(CellEditTemplateProperty);
            set => SetValue(CellEditTemplateProperty, value);
        }

        public DevExpress.Utils.DefaultBoolean AllowEditing
        {
            get => (DevExpress.Utils.DefaultBoolean)GetValue(AllowEditingProperty);
            set => SetValue(AllowEditingProperty, value);
        }

        public DevExpress.Utils.DefaultBoolean AllowSorting { get; set; } = DevExpress.Utils.DefaultBoolean.Default;

        /// <summary>Custom: the tree's CustomColumnSort handler decides the order.</summary>
        public ColumnSortMode SortMode { get; set; }

        /// <summary>The type of the values of a column that has no field in the row.</summary>
        public Type UnboundDataType { get; set; }


        public ColumnSortOrder SortOrder
        {
            get => (ColumnSortOrder)GetValue(SortOrderProperty);
            set => SetValue(SortOrderProperty, value);
        }

        public int SortIndex
        {
            get => (int)GetValue(SortIndexProperty);
            set => SetValue(SortIndexProperty, value);
        }

        private static void OnColumnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((ColumnBase)d).Owner?.View?.RefreshColumns();

        /// <summary>The edit settings are the column's logical child, so their bindings see its DataContext.</summary>
        private static void OnEditSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColumnBase)d).RemoveLogicalChild(e.OldValue);
            ((ColumnBase)d).AddLogicalChild(e.NewValue);
            OnColumnChanged(d, e);
        }

        /// <summary>The edit settings, so a DataContext given to the column (after its template made it) reaches them.</summary>
        protected override IEnumerator LogicalChildren => EditSettings == null ? null : new object[] { EditSettings }.GetEnumerator();

        private static void OnSortChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = ((ColumnBase)d).Owner;
            owner?.SyncSortInfo();
            owner?.View?.RefreshRows();
        }
    }

    public class GridColumn : ColumnBase
    {
    }

    /// <summary>A band: a header over a group of columns.</summary>
    [ContentProperty(nameof(Columns))]
    public class GridControlBand : BaseColumn
    {
        private readonly GridColumnCollection _columns = new GridColumnCollection();

        /// <summary>Bands nested under this one.</summary>
        public GridControlBandCollection Bands { get; } = new GridControlBandCollection();

        public GridControlBand()
        {
            _columns.CollectionChanged += (_, e) =>
            {
                if (e.NewItems != null)
                    foreach (GridColumn column in e.NewItems) column.Owner = Owner;
                Owner?.View?.RefreshColumns();
            };
        }

        public GridColumnCollection Columns => _columns;

        /// <summary>The columns of this band and of the bands nested under it.</summary>
        internal IEnumerable<GridColumn> AllBandColumns() => _columns.Concat(Bands.SelectMany(b => b.AllBandColumns()));

        internal void SetOwner(DataControlBase owner)
        {
            Owner = owner;
            foreach (var column in _columns) column.Owner = owner;
            foreach (var band in Bands) band.SetOwner(owner);
        }
    }

    /// <summary>Base of the views: shows the grid's rows and raises the editing and click events.</summary>
    public abstract class DataViewBase : Control
    {
        private readonly DataGrid _table;
        private List<object> _visibleRows = new List<object>();
        private bool _syncingSelection;

        protected DataViewBase()
        {
            _table = new DataGrid
            {
                AutoGenerateColumns = false,
                CanUserAddRows = false,
                CanUserDeleteRows = false,
                HeadersVisibility = DataGridHeadersVisibility.Column,
                SelectionUnit = DataGridSelectionUnit.FullRow,
                // One selected row, as a DevExpress grid's (SelectionMode None: the focused row); the grid's SelectedItem is its only selection.
                SelectionMode = DataGridSelectionMode.Single,
            };
            _table.SelectionChanged += (_, _) =>
            {
                if (_syncingSelection || Grid == null) return;
                _syncingSelection = true;
                try
                {
                    Grid.SelectedItem = _table.SelectedItem;
                    Grid.CurrentItem = _table.SelectedItem;
                    FocusedRowHandle = _table.SelectedIndex;
                }
                finally { _syncingSelection = false; }
            };
            _table.MouseDoubleClick += (_, e) => OnRowDoubleClick(e);
            // A press on a row shown through a DataRowTemplateSelector template (no cells, which alone select on a press) selects and focuses it, as a DevExpress row does (Market Watch group rows: Enter/Delete keys).
            _table.PreviewMouseLeftButtonDown += (_, e) =>
            {
                if (_table.ContainerFromElement(e.OriginalSource as DependencyObject) is DataGridRow row && row.ReadLocalValue(Control.TemplateProperty) != DependencyProperty.UnsetValue) { _table.SelectedItem = row.Item; row.Focus(); }
            };
            // A right press on a row not selected selects it before the grid's menu opens, as a DevExpress row does (the table selects only on a left press; Portfolio Watch's Cancel/Replace and Alarm Manager's Delete act on the selected row).
            _table.PreviewMouseRightButtonDown += (_, e) =>
            {
                if (_table.ContainerFromElement(e.OriginalSource as DependencyObject) is DataGridRow { IsSelected: false } row) _table.SelectedItem = row.Item;
            };
            _table.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler((_, e) =>
            {
                // Rows scroll by item, so the vertical offset is the index of the first shown row.
                _trackingScroll = true;
                try { TopRowIndex = (int)e.VerticalOffset; }
                finally { _trackingScroll = false; }
            }));
            _table.LoadingRow += (_, e) => OnLoadingRow(e.Row);
            _table.AddHandler(ContextMenuOpeningEvent, new ContextMenuEventHandler((_, e) =>
            {
                for (var d = e.OriginalSource as DependencyObject; d != null; d = VisualTreeHelper.GetParent(d))
                    if (d is System.Windows.Controls.Primitives.DataGridColumnHeader header) { OnHeaderMenu(header, e); break; }
            }));
            // A header click sorts the grid by that column (again: the other way), as a DevExpress grid does; the table's
            // own sort would scramble a tree's rows, raise no sort events and be dropped with the next rows.
            _table.Sorting += (_, e) =>
            {
                e.Handled = true;
                if (ColumnOf(e.Column) is not { } column || Grid == null) return;
                var order = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                // Every header click clears the sort of the other columns. DevExpress instead adds
                // the clicked column to the existing sort when Shift is held.
                Grid.ClearSorting();
                Grid.SortBy(column, order);
            };
            // The cell the keys or a click move to is the grid's current column, as a DevExpress grid's is (Alarm Manager's Space reads it).
            _table.CurrentCellChanged += (_, _) => { if (Grid != null && ColumnOf(_table.CurrentColumn) is { } current) Grid.CurrentColumn = current; };
            _table.CellEditEnding += (_, _) => { IsEditing = false; ActiveEditor = null; };
            FormatConditions.CollectionChanged += (_, _) => { RefreshColumns(); RefreshRows(); };
            _table.BeginningEdit += (_, e) =>
            {
                var column = ColumnOf(e.Column);
                if (!RaiseShowingEditor(e.Row.GetIndex(), column) || DataControlBase.IsReadOnlyField(e.Row.Item, column?.FieldName)) e.Cancel = true;
            };
            _table.PreparingCellForEdit += (_, e) =>
            {
                IsEditing = true;
                ActiveEditor = e.EditingElement;
                RaiseShownEditor(e.Row.GetIndex(), ColumnOf(e.Column), e.EditingElement);
                // A template's editor takes the typed keys, as a text column's does (the table focuses only that one).
                if (e.EditingElement is ContentPresenter presenter)
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() => FindDescendant<UIElement>(presenter, element => element.Focusable)?.Focus()));
            };
            AddVisualChild(_table);
            AddLogicalChild(_table);
        }

        public DataControlBase Grid { get; internal set; }

        public static readonly DependencyProperty FocusedRowHandleProperty = DependencyProperty.Register(
            nameof(FocusedRowHandle), typeof(int), typeof(DataViewBase),
            new PropertyMetadata(DataControlBase.InvalidRowHandle, (d, e) => ((DataViewBase)d).OnFocusedRowHandleChanged((int)e.NewValue)));

        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(
            nameof(AllowEditing), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true, (d, e) => ((DataViewBase)d).RefreshColumns()));

        public static readonly DependencyProperty ShowColumnHeadersProperty = DependencyProperty.Register(
            nameof(ShowColumnHeaders), typeof(bool), typeof(DataViewBase), new PropertyMetadata(true,
                (d, e) => ((DataViewBase)d)._table.HeadersVisibility = (bool)e.NewValue ? DataGridHeadersVisibility.Column : DataGridHeadersVisibility.None));

        public static readonly DependencyProperty TopRowIndexProperty = DependencyProperty.Register(
            nameof(TopRowIndex), typeof(int), typeof(DataViewBase),
            new PropertyMetadata(0, (d, e) => ((DataViewBase)d).OnTopRowIndexChanged((int)e.NewValue)));

        private bool _trackingScroll;

        private void OnTopRowIndexChanged(int index)
        {
            if (_trackingScroll) return;
            var viewer = FindDescendant<ScrollViewer>(_table, _ => true);
            if (viewer != null) viewer.ScrollToVerticalOffset(index);
            else ScrollIntoView(index);
        }

        /// <summary>The first element of the type, itself or a descendant (depth first), that matches.</summary>
        private static T FindDescendant<T>(DependencyObject d, Func<T, bool> match) where T : DependencyObject
        {
            if (d is T element && match(element)) return element;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(d); i++)
                if (FindDescendant(VisualTreeHelper.GetChild(d, i), match) is { } found) return found;
            return null;
        }

        public static readonly DependencyProperty DataRowTemplateSelectorProperty = DependencyProperty.Register(
            nameof(DataRowTemplateSelector), typeof(DataTemplateSelector), typeof(DataViewBase),
            new PropertyMetadata(null, (d, e) => ((DataViewBase)d).RefreshRows()));

        /// <summary>Picks the template of a whole data row (bound to its RowData); rows it picks none for show their cells.</summary>
        public DataTemplateSelector DataRowTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(DataRowTemplateSelectorProperty);
            set => SetValue(DataRowTemplateSelectorProperty, value);
        }

        public static readonly DependencyProperty RowStyleProperty = DependencyProperty.Register(
            nameof(RowStyle), typeof(Style), typeof(DataViewBase),
            new PropertyMetadata(null, (d, e) => ((DataViewBase)d)._table.RowStyle = (Style)e.NewValue));

        /// <summary>
        /// The mode is stored, but nothing in this stub reads it, so editors open as the WPF
        /// DataGrid opens them whatever the value is. DevExpress uses it to choose which mouse
        /// action opens a cell's editor.
        /// </summary>
        public static readonly DependencyProperty EditorShowModeProperty = DependencyProperty.Register(
            nameof(EditorShowMode), typeof(EditorShowMode), typeof(DataViewBase), new PropertyMetadata(EditorShowMode.Default));

        /// <summary>
        /// None gets full-row selection here, the same as Row. In DevExpress, None lets neither
        /// rows nor cells take focus.
        /// </summary>
        public static readonly DependencyProperty NavigationStyleProperty = DependencyProperty.Register(
            nameof(NavigationStyle), typeof(GridViewNavigationStyle), typeof(DataViewBase),
            new PropertyMetadata(GridViewNavigationStyle.Row, (d, e) => ((DataViewBase)d)._table.SelectionUnit =
                (GridViewNavigationStyle)e.NewValue == GridViewNavigationStyle.Cell ? DataGridSelectionUnit.CellOrRowHeader : DataGridSelectionUnit.FullRow));

        public static readonly DependencyProperty IsColumnChooserVisibleProperty = DependencyProperty.Register(
            nameof(IsColumnChooserVisible), typeof(bool), typeof(DataViewBase),
            new PropertyMetadata(false, (d, e) => ((DataViewBase)d).ShowColumnChooser((bool)e.NewValue)));

        private Window _columnChooser;

        /// <summary>
        /// While true, the column chooser shows a check box per column shown in it (ShowInColumnChooser),
        /// checked while the column is Visible; closing its window sets this back to false.
        /// </summary>
        public bool IsColumnChooserVisible
        {
            get => (bool)GetValue(IsColumnChooserVisibleProperty);
            set => SetValue(IsColumnChooserVisibleProperty, value);
        }

        /// <summary>
        /// Every column marked ShowInColumnChooser gets a check box here, whether it is visible or
        /// hidden. DevExpress's default column chooser lists only the hidden columns, which are
        /// dragged back onto the header to show them.
        /// </summary>
        private void ShowColumnChooser(bool show)
        {
            if (!show)
            {
                _columnChooser?.Close();
                return;
            }
            var list = new StackPanel { Margin = new Thickness(4) };
            foreach (var column in Grid?.AllColumns().Where(c => c.ShowInColumnChooser) ?? Enumerable.Empty<GridColumn>())
            {
                var box = new System.Windows.Controls.CheckBox { Content = column.Header ?? column.FieldName, Margin = new Thickness(2) };
                box.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty,
                    new Binding(nameof(BaseColumn.Visible)) { Source = column, Mode = BindingMode.TwoWay });
                list.Children.Add(box);
            }
            _columnChooser = new Window
            {
                Title = "Column Chooser",
                Content = new ScrollViewer { Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto },
                SizeToContent = SizeToContent.WidthAndHeight,
                MaxHeight = 500,
                WindowStyle = WindowStyle.ToolWindow,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false,
            };
            _columnChooser.Closed += (_, _) =>
            {
                _columnChooser = null;
                SetCurrentValue(IsColumnChooserVisibleProperty, false);
            };
            _columnChooser.Show();
        }

        /// <summary>The first shown row (scrolls it into view when set).</summary>
        public int TopRowIndex
        {
            get => (int)GetValue(TopRowIndexProperty);
            set => SetValue(TopRowIndexProperty, value);
        }

        public Style RowStyle
        {
            get => (Style)GetValue(RowStyleProperty);
            set => SetValue(RowStyleProperty, value);
        }

        public EditorShowMode EditorShowMode
        {
            get => (EditorShowMode)GetValue(EditorShowModeProperty);
            set => SetValue(EditorShowModeProperty, value);
        }

        public GridViewNavigationStyle NavigationStyle
        {
            get => (GridViewNavigationStyle)GetValue(NavigationStyleProperty);
            set => SetValue(NavigationStyleProperty, value);
        }

        /// <summary>The shown columns, in the order shown.</summary>
        public IList<GridColumn> VisibleColumns => ShownColumns().ToList();

        /// <summary>Conditions that color the cells or rows whose value matches.</summary>
        public FormatConditionCollection FormatConditions { get; } = new FormatConditionCollection();

        /// <summary>
        /// Cell style that colors a cell by the conditions on its column's field, the last matching one over the others: one trigger
        /// a condition, so a cell no condition matches keeps its row's colours and the selection highlight (a setter whose binding
        /// gives no value would set the property's default over them).
        /// </summary>
        private Style CellStyleFor(GridColumn column)
        {
            if (string.IsNullOrEmpty(column.FieldName)) return null;
            var style = new Style(typeof(DataGridCell));
            foreach (var condition in FormatConditions.Where(c => !c.ApplyToRow && c.Format != null && c.FieldName == column.FieldName))
            {
                var matches = new MultiBinding { Converter = new CellConditionConverter(condition) };
                matches.Bindings.Add(new Binding(BindingPathOf(column)));
                matches.Bindings.Add(new Binding());
                var trigger = new DataTrigger { Binding = matches, Value = true };
                // Bound, not set: a style freezes the brushes set in it, and the colour resources are recoloured in place.
                foreach (var (property, brush) in new[] { (Control.BackgroundProperty, condition.Format.Background), (Control.ForegroundProperty, condition.Format.Foreground) })
                    if (brush != null) trigger.Setters.Add(new Setter(property, new Binding { Source = brush }));
                style.Triggers.Add(trigger);
            }
            return style;
        }

        /// <summary>Whether a cell condition matches the cell's value (in its row).</summary>
        private sealed class CellConditionConverter : IMultiValueConverter
        {
            private readonly FormatConditionBase _condition;

            public CellConditionConverter(FormatConditionBase condition) => _condition = condition;

            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => _condition.Matches(values[0], values[1]);

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
                => throw new NotSupportedException();
        }

        /// <summary>Lets handlers set a row's Background/Foreground.</summary>
        public event CustomRowAppearanceEventHandler CustomRowAppearance;

        /// <summary>Raised before a column header menu opens; customizations change its items.</summary>
        public event GridMenuEventHandler ShowGridMenu;

        public bool IsEditing { get; private set; }

        public FrameworkElement ActiveEditor { get; private set; }

        /// <summary>Commits the open editor; false when the row's value did not take it.</summary>
        public bool CommitEditing()
        {
            if (!IsEditing) return true;
            return _table.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>What is under point (in the view's coordinates).</summary>
        public GridViewHitInfoBase CalcHitInfo(Point point) => CalcHitInfo(InputHitTest(point) as DependencyObject);

        /// <summary>What element d (inside the view) belongs to: row, cell, header or data area.</summary>
        public GridViewHitInfoBase CalcHitInfo(DependencyObject d)
        {
            DataGridRow row = null;
            DataGridCell cell = null;
            System.Windows.Controls.Primitives.DataGridColumnHeader header = null;
            bool expandButton = false;
            for (var current = d; current != null && current != this; current = VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current))
            {
                expandButton |= current is FrameworkElement { Name: ExpandButtonName };
                cell ??= current as DataGridCell;
                row ??= current as DataGridRow;
                header ??= current as System.Windows.Controls.Primitives.DataGridColumnHeader;
            }
            var column = ColumnOf(cell?.Column ?? header?.Column);
            int rowHandle = row == null ? DataControlBase.InvalidRowHandle : row.GetIndex();
            var hit = header != null ? HitArea.ColumnHeader : expandButton && row != null ? HitArea.ExpandButton : cell != null && column != null ? HitArea.RowCell : row != null ? HitArea.Row : d != null ? HitArea.DataArea : HitArea.None;
            return CreateHitInfo(rowHandle, column, hit);
        }

        internal enum HitArea { None, DataArea, Row, RowCell, ColumnHeader, ExpandButton }

        /// <summary>The name of the expand button a tree view puts in front of each row.</summary>
        internal const string ExpandButtonName = "PART_ExpandButton";

        /// <summary>Columns a view shows before the grid's columns (the tree's expand column).</summary>
        protected virtual IEnumerable<DataGridColumn> LeadingColumns() => Enumerable.Empty<DataGridColumn>();

        internal abstract GridViewHitInfoBase CreateHitInfo(int rowHandle, GridColumn column, HitArea area);

        private void OnLoadingRow(DataGridRow row)
        {
            int handle = row.GetIndex();
            object data = handle >= 0 && handle < _visibleRows.Count ? RowOf(_visibleRows[handle]) : null;
            // A row the DataRowTemplateSelector picks a template for shows that template over its RowData instead of its cells.
            var rowData = new RowData(data, handle);
            var rowTemplate = DataRowTemplateSelector?.SelectTemplate(rowData, row);
            if (rowTemplate == null)
                row.ClearValue(Control.TemplateProperty);
            else
            {
                var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
                presenter.SetValue(ContentPresenter.ContentProperty, rowData);
                presenter.SetValue(ContentPresenter.ContentTemplateProperty, rowTemplate);
                row.Template = new ControlTemplate(typeof(DataGridRow)) { VisualTree = presenter };
            }
            row.ClearValue(Control.BackgroundProperty);
            row.ClearValue(Control.ForegroundProperty);
            foreach (var condition in FormatConditions)
            {
                if (!condition.ApplyToRow || condition.Format == null) continue;
                if (!condition.Matches(DataControlBase.ReadField(data, condition.FieldName), data)) continue;
                if (condition.Format.Background != null) row.Background = condition.Format.Background;
                if (condition.Format.Foreground != null) row.Foreground = condition.Format.Foreground;
            }
            if (CustomRowAppearance == null) return;
            foreach (var property in new[] { Control.BackgroundProperty, Control.ForegroundProperty })
            {
                var args = new CustomRowAppearanceEventArgs(handle, data, property, row.GetValue(property));
                CustomRowAppearance(this, args);
                if (args.Handled) row.SetValue(property, args.Result);
            }
        }

        /// <summary>The column header menu: sort items, changed by ShowGridMenu handlers.</summary>
        private void OnHeaderMenu(System.Windows.Controls.Primitives.DataGridColumnHeader header, ContextMenuEventArgs e)
        {
            var column = ColumnOf(header.Column);
            if (column == null || Grid == null) return;
            var menu = new DevExpress.Xpf.Bars.PopupMenu();
            void Add(string name, string caption, Action click)
            {
                var item = new DevExpress.Xpf.Bars.BarButtonItem { Name = name, Content = caption };
                item.ItemClick += (_, _) => click();
                menu.ItemLinks.Add(item.CreateLink());
            }
            // Only these three sort items are built. DevExpress's column header menu also holds
            // other items, such as grouping, the column chooser and best fit.
            Add("ItemSortAscending", "Sort Ascending", () => { Grid.ClearSorting(); Grid.SortBy(column, ColumnSortOrder.Ascending); });
            Add("ItemSortDescending", "Sort Descending", () => { Grid.ClearSorting(); Grid.SortBy(column, ColumnSortOrder.Descending); });
            Add("ItemClearSorting", "Clear Sorting", () => { Grid.ClearSorting(); Grid.RaiseStartSorting(); Grid.RaiseEndSorting(); });
            var args = new GridMenuEventArgs(GridMenuType.Column, new ColumnMenuInfoBase(column));
            ShowGridMenu?.Invoke(this, args);
            foreach (var action in args.Customizations) action.Apply(menu);
            if (menu.ItemLinks.Count == 0) return;
            e.Handled = true;
            menu.ShowPopup(header);
        }

        public int FocusedRowHandle
        {
            get => (int)GetValue(FocusedRowHandleProperty);
            set => SetValue(FocusedRowHandleProperty, value);
        }

        public bool AllowEditing
        {
            get => (bool)GetValue(AllowEditingProperty);
            set => SetValue(AllowEditingProperty, value);
        }

        public bool ShowColumnHeaders
        {
            get => (bool)GetValue(ShowColumnHeadersProperty);
            set => SetValue(ShowColumnHeadersProperty, value);
        }

        /// <summary>The rows as shown: sorted by the sorted columns.</summary>
        internal IList<object> VisibleRows => _visibleRows;

        internal DataGrid Table => _table;

        public void ScrollIntoView(object row)
        {
            if (row != null) _table.ScrollIntoView(row);
        }

        public void ScrollIntoView(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < _visibleRows.Count) _table.ScrollIntoView(_visibleRows[rowHandle]);
        }

        public void CloseEditor() => _table.CommitEdit();

        public void PostEditor() => _table.CommitEdit(DataGridEditingUnit.Cell, true);

        /// <summary>Opens the editor of the selected row's cell in the grid's CurrentColumn (without one, of the table's current cell).</summary>
        public void ShowEditor()
        {
            var shown = _columnMap.FirstOrDefault(c => c.Value == Grid?.CurrentColumn).Key;
            if (shown != null && _table.SelectedItem != null)
            {
                _table.UpdateLayout();
                _table.CurrentCell = new DataGridCellInfo(_table.SelectedItem, shown);
            }
            _table.BeginEdit();
        }

        public void HideEditor() => _table.CancelEdit();

        private void OnFocusedRowHandleChanged(int rowHandle)
        {
            if (_syncingSelection) return;
            if (rowHandle >= 0 && rowHandle < _visibleRows.Count)
                SyncSelection(_visibleRows[rowHandle]);
        }

        internal void SyncSelection(object row)
        {
            if (_syncingSelection) return;
            _syncingSelection = true;
            try { _table.SelectedItem = row; }
            finally { _syncingSelection = false; }
        }

        protected virtual IEnumerable<object> ShapeRows(IList<object> rows) => rows;

        /// <summary>Shows an item's values again: its shown row, unless being edited, is bound anew and takes its row colours again (one not shown yet is bound when shown); an item shown through a tree node reshows the rows.</summary>
        internal void RefreshItem(object item)
        {
            if (!_visibleRows.Contains(item)) RefreshRows();
            else if (_table.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow { IsEditing: false } row)
            {
                row.DataContext = null;
                row.DataContext = item;
                // Each cell holds the item as its own DataContext (its row's cells presenter sets it), so the cells' contents are bound anew too.
                foreach (var content in _table.Columns.Select(c => c.GetCellContent(row)).OfType<FrameworkElement>())
                {
                    content.DataContext = null;
                    content.ClearValue(DataContextProperty);
                }
                OnLoadingRow(row);
            }
        }

        internal void RefreshRows()
        {
            if (Grid == null) return;
            IEnumerable<object> rows = ShapeRows(Grid.Rows);
            if (Grid.FilterCriteria != null) rows = rows.Where(r => Grid.FilterCriteria.Fit(RowOf(r))).ToList();
            var sorted = Grid.AllColumns()
                .Where(c => SortsFlat && c.SortOrder != ColumnSortOrder.None)
                .OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex)
                .ToList();
            IOrderedEnumerable<object> ordered = null;
            if (sorted.Count > 0) Grid.RaiseStartSorting();
            foreach (var column in sorted)
            {
                Func<object, object> key = r => DataControlBase.ReadField(RowOf(r), column.FieldName);
                var comparer = Comparer<object>.Create(CompareValues);
                ordered = ordered == null
                    ? (column.SortOrder == ColumnSortOrder.Descending ? rows.OrderByDescending(key, comparer) : rows.OrderBy(key, comparer))
                    : (column.SortOrder == ColumnSortOrder.Descending ? ordered.ThenByDescending(key, comparer) : ordered.ThenBy(key, comparer));
            }
            _visibleRows = (ordered ?? rows).ToList();
            if (sorted.Count > 0) Grid.RaiseEndSorting();
            var selected = Grid.SelectedItem;
            // The table drops a selection its new rows do not hold; a selected row they hold (a replaced row's replacement, handed on before) stays the grid's.
            var syncing = _syncingSelection;
            _syncingSelection |= _visibleRows.Contains(selected);
            try { _table.ItemsSource = _visibleRows; }
            finally { _syncingSelection = syncing; }
            foreach (var shown in _table.Columns)
                shown.SortDirection = ColumnOf(shown)?.SortOrder switch { ColumnSortOrder.Ascending => ListSortDirection.Ascending, ColumnSortOrder.Descending => ListSortDirection.Descending, _ => null };
            SyncSelection(selected);
        }

        /// <summary>Whether the shown rows are sorted as one list (a tree sorts its nodes itself).</summary>
        protected virtual bool SortsFlat => true;

        /// <summary>The data row behind a shown row (the node's content for a tree).</summary>
        protected virtual object RowOf(object shownRow) => shownRow;

        internal static int CompareValues(object a, object b)
        {
            if (a == null) return b == null ? 0 : -1;
            if (b == null) return 1;
            if (a is IComparable comparable && a.GetType() == b.GetType()) return comparable.CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        internal IEnumerable<GridColumn> ShownColumns()
        {
            if (Grid == null) return Enumerable.Empty<GridColumn>();
            // Band columns join the grid's own columns in one flat row of headers, and a band's
            // Header and Width are never shown. DevExpress draws each band's header above its
            // columns.
            var bands = Grid is GridControl grid ? grid.Bands.Where(b => b.Visible).OrderBy(b => b.VisibleIndex) : Enumerable.Empty<GridControlBand>();
            // Fixed only moves a column to the front or the back of the shown columns here, and it
            // still scrolls sideways with the others. DevExpress keeps fixed columns in place
            // while the rest of the columns scroll.
            return Grid.Columns.Concat(bands.SelectMany(b => b.AllBandColumns()))
                .Where(c => c.Visible)
                .Select((c, i) => (c, i))
                .OrderBy(t => t.c.Fixed == FixedStyle.Left ? 0 : t.c.Fixed == FixedStyle.Right ? 2 : 1)
                .ThenBy(t => t.c.VisibleIndex < 0 ? int.MaxValue : t.c.VisibleIndex)
                .ThenBy(t => t.i)
                .Select(t => t.c);
        }

        private readonly Dictionary<DataGridColumn, GridColumn> _columnMap = new Dictionary<DataGridColumn, GridColumn>();

        private GridColumn ColumnOf(DataGridColumn column) => column != null && _columnMap.TryGetValue(column, out var c) ? c : null;

        protected virtual string BindingPathOf(GridColumn column) => column.FieldName;

        internal void RefreshColumns()
        {
            _table.Columns.Clear();
            _columnMap.Clear();
            _table.IsReadOnly = !AllowEditing;
            foreach (var leading in LeadingColumns()) _table.Columns.Add(leading);
            foreach (var column in ShownColumns())
            {
                DataGridColumn shown;
                var path = BindingPathOf(column);
                var display = column.CellDisplayTemplate ?? column.CellTemplate;
                var displaySelector = column.CellDisplayTemplateSelector ?? column.CellTemplateSelector;
                if (display != null || displaySelector != null || column.CellEditTemplate != null)
                {
                    shown = new DataGridTemplateColumn
                    {
                        CellTemplate = CellDataTemplate(column, display, displaySelector),
                        CellEditingTemplate = column.CellEditTemplate == null ? null : CellDataTemplate(column, column.CellEditTemplate, null),
                        SortMemberPath = column.FieldName,
                    };
                }
                else
                {
                    // An editable column binds in the cell's own mode: one way in its text, two way in its editor (a read-only field bound two way throws).
                    var binding = new Binding(path) { Mode = column.ReadOnly || !AllowEditing || column.AllowEditing == DevExpress.Utils.DefaultBoolean.False ? BindingMode.OneWay : BindingMode.Default };
                    if (column.EditSettings?.DisplayFormat is string format && format.Length > 0) binding.StringFormat = format;
                    shown = column.EditSettings == null ? new DataGridTextColumn { Binding = binding } : new EditSettingsColumn(column.EditSettings) { Binding = binding };
                }
                shown.Header = column.Header ?? column.FieldName;
                if (FormatConditions.Any(c => !c.ApplyToRow && c.FieldName == column.FieldName)) shown.CellStyle = CellStyleFor(column);
                shown.IsReadOnly = column.ReadOnly;
                shown.Width = column.Width.ToDataGridLength();
                shown.MinWidth = column.MinWidth;
                BindingOperations.SetBinding(column, BaseColumn.ActualWidthProperty, new Binding(nameof(DataGridColumn.ActualWidth)) { Source = shown, Mode = BindingMode.OneWay });
                shown.CanUserResize = !column.FixedWidth && column.AllowResizing != DevExpress.Utils.DefaultBoolean.False;
                shown.CanUserReorder = column.AllowMoving != DevExpress.Utils.DefaultBoolean.False;
                shown.CanUserSort = column.AllowSorting != DevExpress.Utils.DefaultBoolean.False;
                if (column.AllowEditing == DevExpress.Utils.DefaultBoolean.False) shown.IsReadOnly = true;
                if (column.AllowEditing == DevExpress.Utils.DefaultBoolean.True) shown.IsReadOnly = false;
                _columnMap[shown] = column;
                _table.Columns.Add(shown);
            }
        }

        /// <summary>A templated cell shows its template over the cell's data (row, column and value).</summary>
        private DataTemplate CellDataTemplate(GridColumn column, DataTemplate template, DataTemplateSelector selector)
        {
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding { Converter = new CellDataConverter(this, column) });
            presenter.SetValue(ContentPresenter.ContentTemplateProperty, template);
            presenter.SetValue(ContentPresenter.ContentTemplateSelectorProperty, selector);
            return new DataTemplate { VisualTree = presenter };
        }

        /// <summary>A column whose editor its edit settings create (a TextEdit for text); a check or combo box also shows its value, taking no clicks.</summary>
        private sealed class EditSettingsColumn : DataGridTextColumn
        {
            private readonly BaseEditSettings _settings;

            public EditSettingsColumn(BaseEditSettings settings) => _settings = settings;

            protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
            {
                if (_settings is TextEditSettings) return base.GenerateElement(cell, dataItem);
                var shown = _settings.CreateEditor();
                shown.IsHitTestVisible = false;
                shown.Focusable = false;
                BindingOperations.SetBinding(shown, _settings.ValueProperty(shown), new Binding(((Binding)Binding).Path.Path) { Mode = BindingMode.OneWay });
                return shown;
            }

            protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
            {
                var editor = _settings.CreateEditor();
                BindingOperations.SetBinding(editor, _settings.ValueProperty(editor), Binding);
                return editor;
            }
        }

        /// <summary>The cell data of a shown row in one column.</summary>
        private sealed class CellDataConverter : IValueConverter
        {
            private readonly DataViewBase _view;
            private readonly GridColumn _column;

            public CellDataConverter(DataViewBase view, GridColumn column)
            {
                _view = view;
                _column = column;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => new EditGridCellData(new RowData(value, _view._visibleRows.IndexOf(value)), _column);

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => throw new NotSupportedException();
        }

        protected virtual bool RaiseShowingEditor(int rowHandle, GridColumn column) => true;

        protected virtual void RaiseShownEditor(int rowHandle, GridColumn column, FrameworkElement editor) { }

        protected virtual void OnRowDoubleClick(MouseButtonEventArgs e) { }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => _table;

        protected override IEnumerator LogicalChildren => new object[] { _table }.GetEnumerator();

        protected override Size MeasureOverride(Size constraint)
        {
            _table.Measure(constraint);
            return _table.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _table.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }

    /// <summary>Base of the flat (table) views.</summary>
    public abstract class GridViewBase : DataViewBase
    {
    }

    /// <summary>Shows the grid's rows as a table.</summary>
    public class TableView : GridViewBase
    {
        public event ShowingEditorEventHandler ShowingEditor;
        public event EditorEventHandler ShownEditor;
        public event RowDoubleClickEventHandler RowDoubleClick;
        public event CustomFilterDisplayTextEventHandler CustomFilterDisplayText;

        protected override bool RaiseShowingEditor(int rowHandle, GridColumn column)
        {
            var args = new ShowingEditorEventArgs(this, rowHandle, column);
            ShowingEditor?.Invoke(this, args);
            return !args.Cancel;
        }

        protected override void RaiseShownEditor(int rowHandle, GridColumn column, FrameworkElement editor)
            => ShownEditor?.Invoke(this, new EditorEventArgs(this, rowHandle, column, editor));

        protected override void OnRowDoubleClick(MouseButtonEventArgs e)
        {
            var hit = CalcHitInfo(e.OriginalSource as DependencyObject);
            if (!hit.InRow) return;
            var args = new RowDoubleClickEventArgs(this, hit.RowHandle, e);
            RowDoubleClick?.Invoke(this, args);
            if (args.Handled) e.Handled = true;
        }

        internal override GridViewHitInfoBase CreateHitInfo(int rowHandle, GridColumn column, HitArea area)
            => new TableViewHitInfo(rowHandle, column, area switch
            {
                HitArea.RowCell => TableViewHitTest.RowCell,
                HitArea.Row or HitArea.ExpandButton => TableViewHitTest.Row,
                HitArea.ColumnHeader => TableViewHitTest.ColumnHeader,
                HitArea.DataArea => TableViewHitTest.DataArea,
                _ => TableViewHitTest.None,
            });

        public new TableViewHitInfo CalcHitInfo(Point point) => (TableViewHitInfo)base.CalcHitInfo(point);

        public new TableViewHitInfo CalcHitInfo(DependencyObject d) => (TableViewHitInfo)base.CalcHitInfo(d);

        internal string RaiseCustomFilterDisplayText(object filter, string text)
        {
            var args = new CustomFilterDisplayTextEventArgs(filter, text);
            CustomFilterDisplayText?.Invoke(this, args);
            return args.Value as string ?? text;
        }
    }

    public enum FixedStyle
    {
        None,
        Left,
        Right,
    }

    public enum ColumnSortMode
    {
        Default,
        Value,
        DisplayText,
        Custom,
    }

    public enum GridColumnUnitType
    {
        Auto,
        Pixel,
        Star,
    }

    /// <summary>A column width: pixels, a star share of the free width, or automatic.</summary>
    [TypeConverter(typeof(GridColumnWidthConverter))]
    public readonly struct GridColumnWidth : IEquatable<GridColumnWidth>
    {
        public static readonly GridColumnWidth Auto = new GridColumnWidth(1, GridColumnUnitType.Auto);

        public GridColumnWidth(double value, GridColumnUnitType unitType = GridColumnUnitType.Pixel)
        {
            Value = value;
            UnitType = unitType;
        }

        public double Value { get; }
        public GridColumnUnitType UnitType { get; }

        public static implicit operator GridColumnWidth(double pixels) => new GridColumnWidth(pixels);

        internal DataGridLength ToDataGridLength() => UnitType switch
        {
            GridColumnUnitType.Pixel => new DataGridLength(Value),
            GridColumnUnitType.Star => new DataGridLength(Value, DataGridLengthUnitType.Star),
            _ => DataGridLength.Auto,
        };

        public bool Equals(GridColumnWidth other) => Value.Equals(other.Value) && UnitType == other.UnitType;
        public override bool Equals(object obj) => obj is GridColumnWidth other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(Value, UnitType);
    }

    /// <summary>Reads a width in pixels from a number (a bound int or double).</summary>
    public class GridColumnWidthConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(int) || sourceType == typeof(double) || base.CanConvertFrom(context, sourceType);
        /// <summary>
        /// Only an int or a double converts here. A string such as "Auto" or "2*", which DevExpress
        /// reads as an automatic or star width, goes to the base TypeConverter, which does not read
        /// it.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) => value is int or double ? new GridColumnWidth(Convert.ToDouble(value)) : base.ConvertFrom(context, culture, value);
    }

    /// <summary>One sorted field of a grid.</summary>
    public sealed class GridSortInfo : IEquatable<GridSortInfo>
    {
        public GridSortInfo(string fieldName, ColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; }
        public ColumnSortOrder SortOrder { get; }

        public bool Equals(GridSortInfo other) => other != null && other.FieldName == FieldName && other.SortOrder == SortOrder;
        public override bool Equals(object obj) => Equals(obj as GridSortInfo);
        public override int GetHashCode() => HashCode.Combine(FieldName, SortOrder);
    }

    /// <summary>What a row element is bound to: the row of the grid behind it.</summary>
    public class RowData : DependencyObject
    {
        public RowData(object row, int rowHandle)
        {
            Row = row;
            RowHandle = rowHandle;
        }

        public object Row { get; }
        public int RowHandle { get; }
    }

    /// <summary>What a cell element is bound to: its row, column and value.</summary>
    public class EditGridCellData : DependencyObject
    {
        private object _value;

        public EditGridCellData(RowData rowData, GridColumn column)
        {
            RowData = rowData;
            Column = column;
            _value = DataControlBase.ReadField(rowData?.Row, column?.FieldName);
        }

        public RowData RowData { get; }
        public object Row => RowData?.Row;
        public GridColumn Column { get; }

        /// <summary>The cell's value; an editor's value is written to the row's field.</summary>
        public object Value
        {
            get => _value;
            set
            {
                _value = value;
                var property = Row == null || string.IsNullOrEmpty(Column?.FieldName) ? null : TypeDescriptor.GetProperties(Row)[Column.FieldName];
                if (property == null || property.IsReadOnly) return;
                var converter = TypeDescriptor.GetConverter(property.PropertyType);
                property.SetValue(Row, value == null || property.PropertyType.IsInstanceOfType(value) ? value
                    : value is string text && text.Length == 0 ? null : converter.ConvertFrom(value));
            }
        }
    }

    public enum EditorShowMode
    {
        Default,
        MouseDown,
        MouseDownFocused,
        MouseUp,
        MouseUpFocused,
    }

    public enum GridViewNavigationStyle
    {
        None,
        Row,
        Cell,
    }

    public enum TableViewHitTest
    {
        None,
        DataArea,
        Row,
        RowCell,
        ColumnHeader,
    }

    public enum TreeListViewHitTest
    {
        None,
        ExpandButton,
        DataArea,
        Row,
        RowCell,
        ColumnHeader,
    }

    /// <summary>What a point of a view is over.</summary>
    public abstract class GridViewHitInfoBase
    {
        protected GridViewHitInfoBase(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }

        public virtual bool InNodeExpandButton => false;
        public abstract bool InRowCell { get; }
        public abstract bool InRow { get; }
    }

    public class TableViewHitInfo : GridViewHitInfoBase
    {
        public TableViewHitInfo(int rowHandle, GridColumn column, TableViewHitTest hitTest) : base(rowHandle, column) { HitTest = hitTest; }

        public TableViewHitTest HitTest { get; }
        public override bool InRowCell => HitTest == TableViewHitTest.RowCell;
        public override bool InRow => HitTest == TableViewHitTest.Row || InRowCell;
    }

    public class TreeListViewHitInfo : GridViewHitInfoBase
    {
        public TreeListViewHitInfo(int rowHandle, GridColumn column, TreeListViewHitTest hitTest) : base(rowHandle, column) { HitTest = hitTest; }

        public TreeListViewHitTest HitTest { get; }
        public override bool InNodeExpandButton => HitTest == TreeListViewHitTest.ExpandButton;
        public override bool InRowCell => HitTest == TreeListViewHitTest.RowCell;
        public override bool InRow => HitTest == TreeListViewHitTest.Row || InRowCell;
    }

    /// <summary>The filter about to be applied; a handler may replace it.</summary>
    public class SubstituteFilterEventArgs : EventArgs
    {
        public SubstituteFilterEventArgs(CriteriaOperator filter) { Filter = filter; }

        public CriteriaOperator Filter { get; set; }
    }

    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(DataViewBase source, int rowHandle)
        {
            Source = source;
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
    }

    public class ShowingEditorEventArgs : RowEventArgs
    {
        public ShowingEditorEventArgs(DataViewBase source, int rowHandle, GridColumn column) : base(source, rowHandle)
        {
            Column = column;
            Row = source.Grid?.GetRow(rowHandle);
        }

        public GridColumn Column { get; }
        public object Row { get; }
        public bool Cancel { get; set; }
    }

    public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);

    public class EditorEventArgs : RowEventArgs
    {
        public EditorEventArgs(DataViewBase source, int rowHandle, GridColumn column, FrameworkElement editor) : base(source, rowHandle)
        {
            Column = column;
            Editor = editor;
            Row = source.Grid?.GetRow(rowHandle);
        }

        public GridColumn Column { get; }
        public FrameworkElement Editor { get; }
        public object Row { get; }
    }

    public delegate void EditorEventHandler(object sender, EditorEventArgs e);

    public class RowDoubleClickEventArgs : RowEventArgs
    {
        public RowDoubleClickEventArgs(DataViewBase source, int rowHandle, MouseButtonEventArgs mouse) : base(source, rowHandle)
        {
            ChangedButton = mouse?.ChangedButton ?? MouseButton.Left;
            MouseArgs = mouse;
            HitInfo = mouse == null ? null : source.CalcHitInfo(mouse.OriginalSource as DependencyObject);
        }

        public GridViewHitInfoBase HitInfo { get; }

        public MouseButton ChangedButton { get; }
        public MouseButtonEventArgs MouseArgs { get; }
    }

    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);

    public class CustomFilterDisplayTextEventArgs : RoutedEventArgs
    {
        public CustomFilterDisplayTextEventArgs(object filter, object value)
        {
            Filter = filter;
            Value = value;
        }

        public object Filter { get; }
        public object Value { get; set; }
    }

    public delegate void CustomFilterDisplayTextEventHandler(object sender, CustomFilterDisplayTextEventArgs e);
}
