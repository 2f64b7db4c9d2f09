/*
 * Keeps a list of Column definitions and a GridControl in two-way agreement about sorting. A
 * change to a definition's SortOrder or SortIndex, or to the list itself, rebuilds the grid's
 * sort. Grid-side changes, signalled by EndSorting on the grid or a TreeListView and by the
 * SortInfo collection, are written back into the definitions. The _updatingSort flag stays set
 * during either copy, so events raised by that copy do not start the opposite one. Subscriptions
 * are tracked so they can be released when the list changes or the behavior detaches.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using Microsoft.Xaml.Behaviors;
using caltaVan.Core.Columns;

namespace caltaVan.Core.DevExpress.Behaviors {
	public class ColumnSortSynchronizationBehavior : Behavior<GridControl> {
		private readonly List<Column> _subscribedColumns = new();
		private INotifyCollectionChanged _columnsCollection;
		private TreeListView _treeListView;
		/// <summary>
		/// Reentrancy guard shared by both copy directions.
		/// </summary>
		private bool _updatingSort;
		/// <summary>
		/// SortInfo is hooked only on Loaded; this flag keeps a repeated Loaded from adding the
		/// handler twice and tells detach whether there is anything to remove.
		/// </summary>
		private bool _sortInfoHooked;

		public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(nameof(Columns), typeof(IEnumerable<Column>), typeof(ColumnSortSynchronizationBehavior), new PropertyMetadata(null, OnColumnsChanged) );
		public IEnumerable<Column> Columns {
			get { return (IEnumerable<Column>)GetValue(ColumnsProperty); }
			set { SetValue(ColumnsProperty, value); }
		}

		protected override void OnAttached() {
			base.OnAttached();
			AssociatedObject.Loaded += OnLoaded;
			AssociatedObject.EndSorting += OnEndSorting;
			AttachColumns(Columns);
			HookView();
			// Deferred to idle because the grid may have no columns yet; ApplyColumnSortToGrid
			// returns early while the count is zero, and Loaded tries again.
			AssociatedObject.Dispatcher.BeginInvoke(new Action(ApplyColumnSortToGrid), System.Windows.Threading.DispatcherPriority.ApplicationIdle);
		}

		protected override void OnDetaching() {
			AssociatedObject.Loaded -= OnLoaded;
			AssociatedObject.EndSorting -= OnEndSorting;
			UnhookView();
			UnhookSortInfo();
			DetachColumns();
			base.OnDetaching();
		}

		private static void OnColumnsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (d is not ColumnSortSynchronizationBehavior behavior || behavior.AssociatedObject == null)
				return;

			behavior.AttachColumns(e.NewValue as IEnumerable<Column>);
			behavior.ApplyColumnSortToGrid();
		}

		private void OnLoaded(object sender, RoutedEventArgs e) {
			HookView();
			HookSortInfo();
			ApplyColumnSortToGrid();
		}

		private void HookView() {
			// The view can be replaced after attachment, so Loaded checks it again and moves the
			// EndSorting handler; views other than TreeListView get no handler here.
			if (ReferenceEquals(_treeListView, AssociatedObject.View))
				return;

			UnhookView();
			_treeListView = AssociatedObject.View as TreeListView;
			if (_treeListView != null)
				_treeListView.EndSorting += OnEndSorting;
		}

		private void UnhookView() {
			if (_treeListView != null) {
				_treeListView.EndSorting -= OnEndSorting;
				_treeListView = null;
			}
		}

		private void HookSortInfo() {
			if (_sortInfoHooked)
				return;

			AssociatedObject.SortInfo.CollectionChanged += OnSortInfoChanged;
			_sortInfoHooked = true;
		}

		private void UnhookSortInfo() {
			if (!_sortInfoHooked)
				return;

			AssociatedObject.SortInfo.CollectionChanged -= OnSortInfoChanged;
			_sortInfoHooked = false;
		}

		private void AttachColumns(IEnumerable<Column> columns) {
			// Earlier subscriptions are always dropped first, so calling again with the same list
			// never subscribes a column twice.
			DetachColumns();
			if (columns == null)
				return;

			foreach (Column column in columns) {
				column.PropertyChanged += OnColumnPropertyChanged;
				_subscribedColumns.Add(column);
			}

			if (columns is INotifyCollectionChanged collection) {
				collection.CollectionChanged += OnColumnsCollectionChanged;
				_columnsCollection = collection;
			}
		}

		private void DetachColumns() {
			if (_columnsCollection != null) {
				_columnsCollection.CollectionChanged -= OnColumnsCollectionChanged;
				_columnsCollection = null;
			}

			foreach (Column column in _subscribedColumns)
				column.PropertyChanged -= OnColumnPropertyChanged;
			_subscribedColumns.Clear();
		}

		private void OnColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Any add, remove or reset resubscribes the whole list instead of handling changed
			// items one by one.
			AttachColumns(Columns);
			ApplyColumnSortToGrid();
		}

		private void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName is not (nameof(Column.SortOrder) or nameof(Column.SortIndex)))
				return;
			ApplyColumnSortToGrid();
		}

		private void OnSortInfoChanged(object sender, NotifyCollectionChangedEventArgs e) {
			CopyGridSortToColumns();
		}

		private void OnEndSorting(object sender, RoutedEventArgs e) {
			CopyGridSortToColumns();
		}

		private void CopyGridSortToColumns() {
			if (_updatingSort || AssociatedObject == null || Columns == null)
				return;

			_updatingSort = true;
			try {
				foreach (Column column in Columns) {
					// Definitions are matched to grid columns by Binding; a definition with no
					// grid column is reset to unsorted.
					GridColumn gridColumn = AssociatedObject.Columns[column.Binding];
					if (gridColumn == null) {
						column.SortOrder = SortOrder.None;
						column.SortIndex = -1;
						continue;
					}

					SortOrder sortOrder = ToSortOrder(gridColumn.SortOrder);
					column.SortOrder = sortOrder;
					// Unsorted definitions store -1 whatever the grid reports; a grid column with
					// SortIndex 2 but no sort order becomes None and -1.
					column.SortIndex = sortOrder == SortOrder.None ? -1 : gridColumn.SortIndex;
				}
			} finally {
				_updatingSort = false;
			}
		}

		private void ApplyColumnSortToGrid() {
			if (_updatingSort || AssociatedObject == null || Columns == null || AssociatedObject.Columns.Count == 0)
				return;

			_updatingSort = true;
			try {
				// The grid's sort is cleared, then added back one column at a time in the order
				// SortedColumns yields, skipping definitions that are unsorted or have no grid
				// column.
				AssociatedObject.ClearSorting();
				foreach (Column column in Columns.SortedColumns()) {
					GridColumn gridColumn = AssociatedObject.Columns[column.Binding];
					if (gridColumn != null && column.SortOrder != SortOrder.None)
						AssociatedObject.SortBy(gridColumn, ToColumnSortOrder(column.SortOrder));
				}
			} finally {
				_updatingSort = false;
			}
		}

		private static SortOrder ToSortOrder(ColumnSortOrder sortOrder) {
			return sortOrder switch {
				ColumnSortOrder.Ascending => SortOrder.Asc,
				ColumnSortOrder.Descending => SortOrder.Desc,
				_ => SortOrder.None
			};
		}

		private static ColumnSortOrder ToColumnSortOrder(SortOrder sortOrder) {
			return sortOrder switch {
				SortOrder.Asc => ColumnSortOrder.Ascending,
				SortOrder.Desc => ColumnSortOrder.Descending,
				_ => ColumnSortOrder.None
			};
		}
	}
}
