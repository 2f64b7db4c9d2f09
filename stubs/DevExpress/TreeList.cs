// Stands in for the DevExpress WPF library (the tree list of DevExpress.Xpf.Grid and its data layer in
// DevExpress.Data.TreeList): the tree view of the grid, its nodes, and the data provider, controller,
// nodes info and data helpers a derived view can replace. Written from the project's calls only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Point = System.Windows.Point;
using DragEventArgs = System.Windows.DragEventArgs;
using DragDropEffects = System.Windows.DragDropEffects;
using DevExpress.Data;
using DevExpress.Data.TreeList;
using DevExpress.Xpf.Grid.TreeList;

namespace DevExpress.Xpf.Grid
{
    public enum TreeDerivationMode
    {
        Selfreference,
        ChildNodesSelector,
        HierarchicalDataTemplate,
    }

    /// <summary>A node of the tree: one row of the source and the nodes below it.</summary>
    public abstract class TreeListNodeBase
    {
        public object Content { get; set; }
        public int Id { get; internal set; }
        public int Level { get; internal set; }
        public int RowHandle { get; internal set; } = DataControlBase.InvalidRowHandle;

        /// <summary>Whether the node's children show; set on a node of a view, the view expands or collapses it.</summary>
        public bool IsExpanded
        {
            get => Expanded;
            set { if (View != null && this is TreeListNode node) View.SetExpanded(node, value); else Expanded = value; }
        }

        internal bool Expanded { get; set; }

        /// <summary>The view whose controller made the node.</summary>
        internal TreeListView View { get; set; }
    }

    public class TreeListNode : TreeListNodeBase
    {
        public TreeListNode() { Nodes = new TreeListNodeCollection(this); }

        public TreeListNode(object content) : this() { Content = content; }

        public TreeListNodeCollection Nodes { get; }

        internal TreeListNode ParentNode { get; set; }

        internal bool HasChildren => Nodes.Count > 0;

        /// <summary>Whether the expand button shows: Default shows it for nodes with children.</summary>
        public DevExpress.Utils.DefaultBoolean IsExpandButtonVisible { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
    }

    public class TreeListNodeCollection : System.Collections.ObjectModel.Collection<TreeListNode>
    {
        private readonly TreeListNode _owner;

        public TreeListNodeCollection(TreeListNode owner) { _owner = owner; }

        protected override void InsertItem(int index, TreeListNode item)
        {
            item.ParentNode = _owner;
            item.Level = _owner == null ? 0 : _owner.Level + 1;
            base.InsertItem(index, item);
        }
    }

    /// <summary>Walks nodes depth first; with visibleOnly, it does not enter collapsed nodes.</summary>
    public class TreeListNodeIterator : IEnumerable<TreeListNode>
    {
        private readonly IEnumerable<TreeListNode> _roots;
        private readonly bool _visibleOnly;

        public TreeListNodeIterator(TreeListNodeCollection nodes, bool visibleOnly)
        {
            _roots = nodes;
            _visibleOnly = visibleOnly;
        }

        public TreeListNodeIterator(TreeListNode node, bool visibleOnly = false)
        {
            _roots = new[] { node };
            _visibleOnly = visibleOnly;
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            var stack = new Stack<TreeListNode>(_roots.Reverse());
            while (stack.Count > 0)
            {
                var node = stack.Pop();
                yield return node;
                if (_visibleOnly && !node.IsExpanded) continue;
                for (int i = node.Nodes.Count - 1; i >= 0; i--) stack.Push(node.Nodes[i]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Shows the grid's rows as a tree of nodes.</summary>
    public class TreeListView : DataViewBase
    {
        private TreeListDataProvider _provider;
        private List<TreeListNode> _shownNodes = new List<TreeListNode>();

        public static readonly DependencyProperty TreeDerivationModeProperty = DependencyProperty.Register(
            nameof(TreeDerivationMode), typeof(TreeDerivationMode), typeof(TreeListView),
            new PropertyMetadata(TreeDerivationMode.Selfreference, (d, e) => ((TreeListView)d).RefreshRows()));

        public static readonly DependencyProperty KeyFieldNameProperty = DependencyProperty.Register(
            nameof(KeyFieldName), typeof(string), typeof(TreeListView), new PropertyMetadata(null, (d, e) => ((TreeListView)d).RefreshRows()));

        public static readonly DependencyProperty ParentFieldNameProperty = DependencyProperty.Register(
            nameof(ParentFieldName), typeof(string), typeof(TreeListView), new PropertyMetadata(null, (d, e) => ((TreeListView)d).RefreshRows()));

        public static readonly DependencyProperty ChildNodesPathProperty = DependencyProperty.Register(
            nameof(ChildNodesPath), typeof(string), typeof(TreeListView), new PropertyMetadata(null, (d, e) => ((TreeListView)d).RefreshRows()));

        public static readonly DependencyProperty ExpandStateFieldNameProperty = DependencyProperty.Register(
            nameof(ExpandStateFieldName), typeof(string), typeof(TreeListView), new PropertyMetadata(null, (d, e) => ((TreeListView)d).RefreshRows()));

        public TreeDerivationMode TreeDerivationMode
        {
            get => (TreeDerivationMode)GetValue(TreeDerivationModeProperty);
            set => SetValue(TreeDerivationModeProperty, value);
        }

        public string KeyFieldName
        {
            get => (string)GetValue(KeyFieldNameProperty);
            set => SetValue(KeyFieldNameProperty, value);
        }

        public string ParentFieldName
        {
            get => (string)GetValue(ParentFieldNameProperty);
            set => SetValue(ParentFieldNameProperty, value);
        }

        public string ChildNodesPath
        {
            get => (string)GetValue(ChildNodesPathProperty);
            set => SetValue(ChildNodesPathProperty, value);
        }

        /// <summary>The row's field that holds whether its node is expanded (read on each rebuild, written on expand/collapse).</summary>
        public string ExpandStateFieldName
        {
            get => (string)GetValue(ExpandStateFieldNameProperty);
            set => SetValue(ExpandStateFieldNameProperty, value);
        }

        public event TreeListShowingEditorEventHandler ShowingEditor;
        public event TreeListEditorEventHandler ShownEditor;
        public event RowDoubleClickEventHandler RowDoubleClick;
        public event TreeListNodeEventHandler NodeExpanded;
        public event TreeListNodeEventHandler NodeCollapsed;
        public event TreeListNodeAllowEventHandler NodeExpanding;
        public event TreeListNodeAllowEventHandler NodeCollapsing;
        public event TreeListNodeChangedEventHandler NodeChanged;
        public event TreeListCustomColumnSortEventHandler CustomColumnSort;
        public event RoutedEventHandler StartSorting;
        public event RoutedEventHandler EndSorting;
        public event DragRecordOverEventHandler DragRecordOver;

        internal override GridViewHitInfoBase CreateHitInfo(int rowHandle, GridColumn column, HitArea area)
            => new TreeListViewHitInfo(rowHandle, column, area switch
            {
                HitArea.RowCell => TreeListViewHitTest.RowCell,
                HitArea.Row => TreeListViewHitTest.Row,
                HitArea.ExpandButton => TreeListViewHitTest.ExpandButton,
                HitArea.ColumnHeader => TreeListViewHitTest.ColumnHeader,
                HitArea.DataArea => TreeListViewHitTest.DataArea,
                _ => TreeListViewHitTest.None,
            });

        public new TreeListViewHitInfo CalcHitInfo(Point point) => (TreeListViewHitInfo)base.CalcHitInfo(point);

        public new TreeListViewHitInfo CalcHitInfo(DependencyObject d) => (TreeListViewHitInfo)base.CalcHitInfo(d);

        /// <summary>Raises DragRecordOver for a record dragged over target; returns the effects handlers allow.</summary>
        internal DragDropEffects RaiseDragRecordOver(object target, DropPosition position, DragEventArgs e)
        {
            var args = new DragRecordOverEventArgs(target, position, e);
            DragRecordOver?.Invoke(this, args);
            return args.Effects;
        }

        public static readonly DependencyProperty AllowDragDropProperty = DependencyProperty.Register(
            nameof(AllowDragDrop), typeof(bool), typeof(TreeListView), new PropertyMetadata(false, (d, e) => ((TreeListView)d).Table.AllowDrop = (bool)e.NewValue));

        /// <summary>
        /// A row can be dragged onto another (Inside: it takes that row as its parent) or beside it
        /// (Before/After: it takes that row's parent); DragRecordOver handlers may refuse the drop.
        /// </summary>
        public bool AllowDragDrop
        {
            get => (bool)GetValue(AllowDragDropProperty);
            set => SetValue(AllowDragDropProperty, value);
        }

        private Point? _dragStart;
        private object _dragged;

        public TreeListView()
        {
            Table.PreviewMouseLeftButtonDown += (_, e) =>
            {
                _dragged = AllowDragDrop ? DropTarget(e.OriginalSource, e.GetPosition).Row : null;
                _dragStart = _dragged == null ? null : e.GetPosition(Table);
            };
            Table.MouseMove += (_, e) =>
            {
                if (_dragStart is not { } start || e.LeftButton != MouseButtonState.Pressed
                    || (e.GetPosition(Table) - start).Length < SystemParameters.MinimumHorizontalDragDistance)
                    return;
                _dragStart = null;
                DragDrop.DoDragDrop(Table, new DataObject(typeof(object), _dragged), DragDropEffects.Move);
            };
            Table.DragOver += (_, e) =>
            {
                e.Effects = DropEffects(e);
                e.Handled = true;
            };
            Table.Drop += (_, e) =>
            {
                var (target, position) = DropTarget(e.OriginalSource, e.GetPosition);
                if (DropEffects(e) == DragDropEffects.None || string.IsNullOrEmpty(ParentFieldName))
                    return;
                // This stub moves a dropped row only by rewriting its ParentFieldName value. It
                // never moves the row within the source list, so Before and After change the
                // parent but not the order. DevExpress, by contrast, places the dropped record at
                // the drop position.
                var parent = DataControlBase.ReadField(target, position == DropPosition.Inside ? KeyFieldName : ParentFieldName);
                TypeDescriptor.GetProperties(_dragged)[ParentFieldName]?.SetValue(_dragged, parent);
                RefreshRows();
            };
        }

        /// <summary>The row under a point of the table, and whether the point is in its upper, middle or lower part.</summary>
        private static (object Row, DropPosition Position) DropTarget(object source, Func<IInputElement, Point> position)
        {
            for (var d = source as DependencyObject; d != null; d = System.Windows.Media.VisualTreeHelper.GetParent(d))
                if (d is System.Windows.Controls.DataGridRow row)
                {
                    double y = position(row).Y / Math.Max(1, row.ActualHeight);
                    return (row.Item, y < 0.25 ? DropPosition.Before : y > 0.75 ? DropPosition.After : DropPosition.Inside);
                }
            return (null, DropPosition.Append);
        }

        /// <summary>Only this view's own row drag, and no drop on the dragged row or below it; otherwise what DragRecordOver handlers allow.</summary>
        private DragDropEffects DropEffects(DragEventArgs e)
        {
            var (target, position) = DropTarget(e.OriginalSource, e.GetPosition);
            if (_dragged == null || target == null || !ReferenceEquals(e.Data.GetData(typeof(object)), _dragged))
                return DragDropEffects.None;
            for (var node = GetNodeByContent(target); node != null; node = node.ParentNode)
                if (Equals(node.Content, _dragged))
                    return DragDropEffects.None;
            return RaiseDragRecordOver(target, position, e);
        }

        /// <summary>The data provider, created on first use through CreateDataProvider.</summary>
        internal TreeListDataProvider DataProvider => _provider ??= CreateDataProvider();

        protected virtual TreeListDataProvider CreateDataProvider() => new TreeListDataProvider(this);

        public TreeListNodeCollection Nodes => DataProvider.Controller.Nodes;

        public TreeListNode GetNodeByRowHandle(int rowHandle)
            => rowHandle >= 0 && rowHandle < _shownNodes.Count ? _shownNodes[rowHandle] : null;

        public TreeListNode GetNodeByContent(object content)
        {
            if (content == null) return null;
            if (_shownByContent.TryGetValue(content, out var shown)) return shown;
            return new TreeListNodeIterator(Nodes, false).FirstOrDefault(n => Equals(n.Content, content));
        }

        private Dictionary<object, TreeListNode> _shownByContent = new Dictionary<object, TreeListNode>();

        public void ExpandNode(int rowHandle) => SetExpanded(GetNodeByRowHandle(rowHandle), true);

        public void CollapseNode(int rowHandle) => SetExpanded(GetNodeByRowHandle(rowHandle), false);

        internal void SetExpanded(TreeListNode node, bool expanded)
        {
            if (node == null || node.IsExpanded == expanded) return;
            var allow = new TreeListNodeAllowEventArgs(node);
            (expanded ? NodeExpanding : NodeCollapsing)?.Invoke(this, allow);
            if (!allow.Allow) return;
            node.Expanded = expanded;
            if (!string.IsNullOrEmpty(ExpandStateFieldName) && node.Content != null)
                TypeDescriptor.GetProperties(node.Content)[ExpandStateFieldName]?.SetValue(node.Content, expanded);
            RefreshRows();
            (expanded ? NodeExpanded : NodeCollapsed)?.Invoke(this, new TreeListNodeEventArgs(node));
        }

        /// <summary>Orders sibling nodes by the sorted columns, asking CustomColumnSort first.</summary>
        private void SortNodes(TreeListNodeCollection nodes, List<GridColumn> sorted)
        {
            if (nodes.Count > 1)
            {
                var ordered = nodes.ToList();
                ordered.Sort((a, b) =>
                {
                    foreach (var column in sorted)
                    {
                        object v1 = DataControlBase.ReadField(a.Content, column.FieldName), v2 = DataControlBase.ReadField(b.Content, column.FieldName);
                        var args = new TreeListCustomColumnSortEventArgs(column, a, b, v1, v2, column.SortOrder);
                        CustomColumnSort?.Invoke(this, args);
                        int result = args.Handled ? args.Result : CompareValues(v1, v2);
                        if (column.SortOrder == ColumnSortOrder.Descending) result = -result;
                        if (result != 0) return result;
                    }
                    return a.Id.CompareTo(b.Id);
                });
                nodes.Clear();
                foreach (var node in ordered) nodes.Add(node);
            }
            foreach (var node in nodes) SortNodes(node.Nodes, sorted);
        }

        protected override bool SortsFlat => false;

        /// <summary>A column with each row's expand button, indented by the node's level.</summary>
        protected override IEnumerable<System.Windows.Controls.DataGridColumn> LeadingColumns()
        {
            var button = new FrameworkElementFactory(typeof(System.Windows.Controls.Primitives.ToggleButton));
            button.Name = ExpandButtonName;
            button.SetValue(FrameworkElement.WidthProperty, 16d);
            button.SetValue(FrameworkElement.HeightProperty, 16d);
            button.SetBinding(FrameworkElement.MarginProperty, new System.Windows.Data.Binding { Converter = new NodeConverter(this, n => new Thickness(n.Level * 12, 0, 0, 0)) });
            button.SetBinding(UIElement.VisibilityProperty, new System.Windows.Data.Binding { Converter = new NodeConverter(this, n =>
                n.IsExpandButtonVisible == DevExpress.Utils.DefaultBoolean.True || (n.IsExpandButtonVisible == DevExpress.Utils.DefaultBoolean.Default && n.HasChildren)
                    ? Visibility.Visible : Visibility.Hidden) });
            button.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new System.Windows.Data.Binding { Mode = System.Windows.Data.BindingMode.OneWay, Converter = new NodeConverter(this, n => n.IsExpanded) });
            button.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler((sender, _) =>
            {
                var node = GetNodeByContent(((FrameworkElement)sender).DataContext);
                if (node != null) SetExpanded(node, !node.IsExpanded);
            }));
            yield return new System.Windows.Controls.DataGridTemplateColumn
            {
                CellTemplate = new DataTemplate { VisualTree = button },
                CanUserResize = false,
                CanUserReorder = false,
                CanUserSort = false,
            };
        }

        /// <summary>Reads a value of the node behind a shown row.</summary>
        private sealed class NodeConverter : System.Windows.Data.IValueConverter
        {
            private readonly TreeListView _view;
            private readonly Func<TreeListNode, object> _read;

            public NodeConverter(TreeListView view, Func<TreeListNode, object> read)
            {
                _view = view;
                _read = read;
            }

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                var node = _view.GetNodeByContent(value);
                return node == null ? DependencyProperty.UnsetValue : _read(node);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
                => throw new NotSupportedException();
        }

        protected override IEnumerable<object> ShapeRows(IList<object> rows)
        {
            DataProvider.Controller.Rebuild(Grid?.ItemsSource);
            var sorted = Grid == null ? new List<GridColumn>() : Grid.AllColumns()
                .Where(c => c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex < 0 ? int.MaxValue : c.SortIndex).ToList();
            if (sorted.Count > 0)
            {
                StartSorting?.Invoke(this, new RoutedEventArgs());
                SortNodes(Nodes, sorted);
                EndSorting?.Invoke(this, new RoutedEventArgs());
            }
            // This stub raises NodeChanged only with Add, once for every node on every rebuild.
            // DevExpress also raises it with other change types, such as Expand and Collapse, when
            // a single node changes.
            foreach (var node in new TreeListNodeIterator(Nodes, false)) NodeChanged?.Invoke(this, new TreeListNodeChangedEventArgs(node, NodeChangeType.Add));
            _shownNodes = new TreeListNodeIterator(Nodes, true).ToList();
            _shownByContent = new Dictionary<object, TreeListNode>();
            for (int i = 0; i < _shownNodes.Count; i++)
            {
                _shownNodes[i].RowHandle = i;
                if (_shownNodes[i].Content != null) _shownByContent.TryAdd(_shownNodes[i].Content, _shownNodes[i]);
            }
            return _shownNodes.Select(n => n.Content);
        }

        protected override bool RaiseShowingEditor(int rowHandle, GridColumn column)
        {
            var args = new TreeListShowingEditorEventArgs(this, rowHandle, column, GetNodeByRowHandle(rowHandle));
            ShowingEditor?.Invoke(this, args);
            return !args.Cancel;
        }

        protected override void RaiseShownEditor(int rowHandle, GridColumn column, FrameworkElement editor)
            => ShownEditor?.Invoke(this, new TreeListEditorEventArgs(this, rowHandle, column, editor, GetNodeByRowHandle(rowHandle)));

        protected override void OnRowDoubleClick(MouseButtonEventArgs e)
        {
            var hit = CalcHitInfo(e.OriginalSource as DependencyObject);
            if (!hit.InRow) return;
            var args = new RowDoubleClickEventArgs(this, hit.RowHandle, e);
            RowDoubleClick?.Invoke(this, args);
            if (args.Handled) e.Handled = true;
        }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    public class TreeListShowingEditorEventArgs : ShowingEditorEventArgs
    {
        public TreeListShowingEditorEventArgs(DataViewBase source, int rowHandle, GridColumn column, TreeListNode node)
            : base(source, rowHandle, column) { Node = node; }

        public TreeListNode Node { get; }
    }

    public delegate void TreeListShowingEditorEventHandler(object sender, TreeListShowingEditorEventArgs e);

    public class TreeListEditorEventArgs : EditorEventArgs
    {
        public TreeListEditorEventArgs(DataViewBase source, int rowHandle, GridColumn column, FrameworkElement editor, TreeListNode node)
            : base(source, rowHandle, column, editor) { Node = node; }

        public TreeListNode Node { get; }
    }

    public delegate void TreeListEditorEventHandler(object sender, TreeListEditorEventArgs e);

    /// <summary>Connects a tree view with the controller that builds its nodes.</summary>
    public class TreeListDataProvider
    {
        private TreeListDataController _controller;

        public TreeListDataProvider(TreeListView view) { View = view; }

        public TreeListView View { get; }

        public TreeListDataController Controller => _controller ??= CreateDataController();

        protected virtual TreeListDataController CreateDataController() => new TreeListDataController(this);
    }

    /// <summary>Builds the nodes from a data source through a data helper, and keeps the nodes info.</summary>
    public abstract class TreeListDataControllerBase
    {
        private TreeListNodesInfo _nodesInfo;
        private int _nextId;

        protected TreeListDataControllerBase()
        {
            Nodes = new TreeListNodeCollection(null);
        }

        public object DataSource { get; private set; }

        public TreeListNodeCollection Nodes { get; }

        internal TreeListNodesInfo NodesInfo => _nodesInfo ??= CreateNodesInfo();

        protected abstract TreeListNodesInfo CreateNodesInfo();

        protected abstract TreeListDataHelperBase CreateDataHelper();

        internal TreeListNode NewNode(object content) => new TreeListNode(content) { Id = _nextId++, View = (this as TreeListDataController)?.DataProvider.View };

        internal void Rebuild(object dataSource)
        {
            var expanded = new HashSet<object>(new TreeListNodeIterator(Nodes, false).Where(n => n.IsExpanded && n.Content != null).Select(n => n.Content));
            DataSource = dataSource;
            var helper = CreateDataHelper();
            if (helper is TreeListUnboundDataHelper)
            {
                // Unbound: the nodes are the ones the code added; they are kept as they are.
                NodesInfo.CreateCache();
                return;
            }
            Nodes.Clear();
            _nextId = 0;
            helper.BuildNodes(Nodes);
            var expandField = (this as TreeListDataController)?.DataProvider.View.ExpandStateFieldName;
            foreach (var node in new TreeListNodeIterator(Nodes, false))
                node.Expanded = string.IsNullOrEmpty(expandField)
                    ? node.Content != null && expanded.Contains(node.Content)
                    : DataControlBase.ReadField(node.Content, expandField) is true;
            NodesInfo.CreateCache();
        }
    }

    public class TreeListDataController : TreeListDataControllerBase
    {
        public TreeListDataController(TreeListDataProvider dataProvider) { DataProvider = dataProvider; }

        public TreeListDataProvider DataProvider { get; }

        protected override TreeListNodesInfo CreateNodesInfo() => new TreeListNodesInfo(this);

        protected override TreeListDataHelperBase CreateDataHelper()
        {
            if (DataSource == null) return new TreeListUnboundDataHelper(this);
            switch (DataProvider.View.TreeDerivationMode)
            {
                case TreeDerivationMode.ChildNodesSelector:
                    return new TreeListHierarchicalDataHelper(this, DataSource);
                case TreeDerivationMode.HierarchicalDataTemplate:
                    return new TreeListHierarchicalDataTemplateHelper(this, DataSource);
                default:
                    return new TreeListSelfReferenceDataHelper(this, DataSource);
            }
        }
    }

    /// <summary>The shown nodes of a controller, recreated after each rebuild.</summary>
    public class TreeListNodesInfo
    {
        public TreeListNodesInfo(TreeListDataController controller) { Controller = controller; }

        public TreeListDataController Controller { get; }

        public IReadOnlyList<TreeListNode> ShownNodes { get; private set; } = Array.Empty<TreeListNode>();

        internal void CreateCache()
        {
            ShownNodes = CollectNodes();
            OnCacheCreated();
        }

        protected virtual IReadOnlyList<TreeListNode> CollectNodes() => new TreeListNodeIterator(Controller.Nodes, true).ToList();

        protected virtual void OnCacheCreated() { }
    }

    /// <summary>Nodes info of a scrolled view; with allNodes it keeps collapsed nodes too.</summary>
    public class TreeListScrollNodesInfo : TreeListNodesInfo
    {
        private readonly bool _allNodes;

        public TreeListScrollNodesInfo(TreeListDataController controller, bool allNodes) : base(controller) { _allNodes = allNodes; }

        protected override IReadOnlyList<TreeListNode> CollectNodes() => new TreeListNodeIterator(Controller.Nodes, !_allNodes).ToList();
    }

    /// <summary>Turns a data source into nodes.</summary>
    public abstract class TreeListDataHelperBase
    {
        protected TreeListDataHelperBase(TreeListDataControllerBase controller) { Controller = controller; }

        public TreeListDataControllerBase Controller { get; }

        internal abstract void BuildNodes(TreeListNodeCollection roots);

        protected virtual TreeListUnboundPropertyDescriptor CreateUnboundPropertyDescriptor(UnboundColumnInfo info)
            => new TreeListUnboundPropertyDescriptor(Controller, info);

        protected static IEnumerable<object> Items(object dataSource)
            => dataSource is IEnumerable items ? items.Cast<object>() : Enumerable.Empty<object>();
    }

    /// <summary>No data source: the nodes are whatever the code adds to the view's Nodes.</summary>
    public class TreeListUnboundDataHelper : TreeListDataHelperBase
    {
        public TreeListUnboundDataHelper(TreeListDataControllerBase controller) : base(controller) { }

        internal override void BuildNodes(TreeListNodeCollection roots) { }
    }

    /// <summary>Rows name their parent by key (KeyFieldName/ParentFieldName); without keys every row is a root.</summary>
    public class TreeListSelfReferenceDataHelper : TreeListDataHelperBase
    {
        private readonly object _dataSource;

        public TreeListSelfReferenceDataHelper(TreeListDataControllerBase controller, object dataSource) : base(controller) { _dataSource = dataSource; }

        internal override void BuildNodes(TreeListNodeCollection roots)
        {
            var view = (Controller as TreeListDataController)?.DataProvider.View;
            string keyField = view?.KeyFieldName, parentField = view?.ParentFieldName;
            var nodes = Items(_dataSource).Select(item => Controller.NewNode(item)).ToList();
            if (string.IsNullOrEmpty(keyField) || string.IsNullOrEmpty(parentField))
            {
                foreach (var node in nodes) roots.Add(node);
                return;
            }
            var byKey = new Dictionary<object, TreeListNode>();
            foreach (var node in nodes)
            {
                var key = DataControlBase.ReadField(node.Content, keyField);
                if (key != null) byKey[key] = node;
            }
            foreach (var node in nodes)
            {
                var parentKey = DataControlBase.ReadField(node.Content, parentField);
                if (parentKey != null && byKey.TryGetValue(parentKey, out var parent) && parent != node) parent.Nodes.Add(node);
                else roots.Add(node);
            }
        }
    }

    /// <summary>Each row lists its children in the property ChildNodesPath names; a binding list of children is followed.</summary>
    public class TreeListHierarchicalDataHelper : TreeListDataHelperBase
    {
        private readonly object _dataSource;

        public TreeListHierarchicalDataHelper(TreeListDataControllerBase controller, object dataSource) : base(controller) { _dataSource = dataSource; }

        internal override void BuildNodes(TreeListNodeCollection roots)
        {
            var path = (Controller as TreeListDataController)?.DataProvider.View.ChildNodesPath;
            foreach (var item in Items(_dataSource)) roots.Add(Build(item, path));
        }

        private TreeListNode Build(object item, string path)
        {
            var node = Controller.NewNode(item);
            var children = string.IsNullOrEmpty(path) ? null : DataControlBase.ReadField(item, path);
            // A child list that changes (a leg added, removed or reset in place) reshows its rows, as the grid's own list does.
            if (children is IBindingList list && (Controller as TreeListDataController)?.DataProvider.View.Grid is { } grid)
            {
                list.ListChanged -= grid.OnSourceListChanged;
                list.ListChanged += grid.OnSourceListChanged;
            }
            foreach (var child in Items(children)) node.Nodes.Add(Build(child, path));
            return node;
        }
    }

    /// <summary>Children come from the items source of the row's hierarchical data template, else from ChildNodesPath.</summary>
    public class TreeListHierarchicalDataTemplateHelper : TreeListHierarchicalDataHelper
    {
        /// <summary>
        /// This stub adds nothing to its base, so it takes children through ChildNodesPath only and
        /// never reads a hierarchical data template. In DevExpress, this mode takes each row's
        /// children from the ItemsSource of the HierarchicalDataTemplate applied to it.
        /// </summary>
        public TreeListHierarchicalDataTemplateHelper(TreeListDataControllerBase controller, object dataSource) : base(controller, dataSource) { }
    }

    /// <summary>Reads an unbound column's value for a node through its evaluator.</summary>
    public class TreeListUnboundPropertyDescriptor : PropertyDescriptor
    {
        protected internal TreeListUnboundPropertyDescriptor(TreeListDataControllerBase controller, UnboundColumnInfo unboundInfo)
            : base(unboundInfo.Name, null)
        {
            Controller = controller;
            UnboundInfo = unboundInfo;
            if (!string.IsNullOrEmpty(unboundInfo.Expression)) Evaluator = new ExpressionEvaluator(unboundInfo.Expression);
        }

        public TreeListDataControllerBase Controller { get; }

        public UnboundColumnInfo UnboundInfo { get; }

        protected ExpressionEvaluator Evaluator { get; }

        protected object GetEvaluatorValue(TreeListNodeBase node) => Evaluator?.Evaluate(node?.Content);

        public override object GetValue(object component)
            => Evaluator == null ? null : GetEvaluatorValue(component as TreeListNodeBase) ?? UnboundErrorObject.Value;

        public override Type ComponentType => typeof(TreeListNodeBase);
        public override bool IsReadOnly => true;
        public override Type PropertyType => UnboundInfo.DataType ?? typeof(object);
        public override bool CanResetValue(object component) => false;
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) => throw new NotSupportedException();
        public override bool ShouldSerializeValue(object component) => false;
    }
}
