/*
 * Sets up the DevExpress grid and tree list that show a watch pane's rows. It copies the pane
 * model's sort onto the grid. For an orders pane with cancel/replace, it inserts a fixed-left
 * actions column, makes only the Shares, LimitPrice and StopPrice columns editable with numeric
 * masks, and colours rows being replaced. Changes to DataContext and to the column collection
 * queue EnsureActionsColumn. AttachPane subscribes to the orders pane so its replace events drive
 * UpdateViewEditing and FocusReplaceEditor. Keys, double-clicks and preview mouse presses are
 * routed to the pane's confirm, discard, cancel and activate commands through the shared
 * _ordersPane reference.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using caltaVan.Core.Columns;
using caltaVan.UI.PortfolioWatch.Models;
using caltaVan.UI.PortfolioWatch.ViewModels;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace caltaVan.UI.PortfolioWatch.Views
{
	public partial class WatchGridView : UserControl
	{
		/// <summary>
		/// Identifies the actions column so the loops over columns can skip it.
		/// </summary>
		private const string ActionsColumnName = "WorkingOrderActions";
		/// <summary>
		/// Order matters: FindReplaceColumn takes the first editable visible field in this order,
		/// so Shares is preferred over LimitPrice, and LimitPrice over StopPrice.
		/// </summary>
		private static readonly string[] ReplaceFields = new[] { "Shares", "LimitPrice", "StopPrice" };

		/// <summary>
		/// Built once and kept, so leaving and re-entering replace mode removes and re-inserts the
		/// same column instead of building a new one.
		/// </summary>
		private GridColumn _actionsColumn;
		/// <summary>
		/// Folds repeated requests, such as a burst of column-collection changes, into one
		/// dispatched EnsureActionsColumn pass.
		/// </summary>
		private bool _actionsQueued;
		/// <summary>
		/// Set only while DataContext is an orders pane with ShowCancelReplace; while it is null,
		/// the replace-key paths in the handlers do nothing.
		/// </summary>
		private OrdersPaneViewModel _ordersPane;
		/// <summary>
		/// Background brush taken from the replacing row style; null outside replace mode, which
		/// turns OnReplaceRowAppearance off.
		/// </summary>
		private Brush _replaceRowBrush;

		public WatchGridView()
		{
			InitializeComponent();

			Loaded += OnLoaded;
			// Removes the pane subscriptions on unload; OnLoaded attaches them again.
			Unloaded += (_, _) => DetachPane();
			DataContextChanged += (_, _) =>
			{
				AttachPane();
				// Queued rather than run at once, so it sees the columns as they stand after the
				// new DataContext has been applied.
				QueueEnsureActionsColumn();
			};

			WatchGrid.Columns.CollectionChanged += OnColumnsChanged;
			WatchGrid.ContextMenuOpening += (_, _) => CommitOpenEditor();

			WatchTree.ShowingEditor += OnShowingEditor;
			WatchTree.ShownEditor += OnShownEditor;
			WatchTree.PreviewKeyDown += OnTreePreviewKeyDown;
			// Joined (again) on each Loaded, after the expand behaviour that attaches again then, so
			// the behaviour sees a double-click first.
			WatchTree.Loaded += (_, _) =>
			{
				WatchTree.RowDoubleClick -= OnRowDoubleClick;
				WatchTree.RowDoubleClick += OnRowDoubleClick;
			};
			WatchTree.CustomRowAppearance += OnReplaceRowAppearance;
			// Passing true for handledEventsToo makes the handler run even when an inner element
			// has already marked the press handled.
			WatchTree.AddHandler(
				UIElement.PreviewMouseLeftButtonDownEvent,
				new MouseButtonEventHandler(OnActionButtonMouseDown),
				true);
		}

		#region Installation

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			DisableTrimmedTextTooltips();
			AttachPane();
			EnsureActionsColumn();
			// Re-apply the model sort once the grid's visuals exist.
			Dispatcher.BeginInvoke(new Action(ApplyModelSortToGrid),
				System.Windows.Threading.DispatcherPriority.ApplicationIdle);
		}

		// SortedColumns is already in priority order.
		private void ApplyModelSortToGrid()
		{
			// Each pane type has its own ColumnDefinition; any other DataContext yields null and
			// the method returns.
			var columns = DataContext switch
			{
				OrdersPaneViewModel orders => orders.ColumnDefinition.Columns,
				PositionsPaneViewModel positions => positions.ColumnDefinition.Columns,
				AggregatorPaneViewModel aggregator => aggregator.ColumnDefinition.Columns,
				_ => null,
			};

			// Also returns when the grid has no columns yet.
			if (columns == null || WatchGrid.Columns.Count == 0) return;

			var sortedColumns = columns.SortedColumns().ToList();
			if (sortedColumns.Count == 0) return; // no model sort: leave the grid as-is

			// Clearing first ensures that only the model's sorted columns stay sorted, in the
			// order the loop adds them.
			WatchGrid.ClearSorting();

			foreach (var column in sortedColumns)
			{
				// Looked up by the model column's Binding; a binding with no matching grid column
				// is skipped, and the remaining columns still sort.
				var gridColumn = WatchGrid.Columns[column.Binding];
				if (gridColumn == null) continue;

				// Any SortOrder other than Asc or Desc maps to None, which leaves that column
				// unsorted.
				var sortOrder = column.SortOrder switch
				{
					caltaVan.Core.Columns.SortOrder.Asc => ColumnSortOrder.Ascending,
					caltaVan.Core.Columns.SortOrder.Desc => ColumnSortOrder.Descending,
					_ => ColumnSortOrder.None,
				};

				if (sortOrder != ColumnSortOrder.None)
					WatchGrid.SortBy(gridColumn, sortOrder);
			}
		}

		private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			DisableTrimmedTextTooltips();
			QueueEnsureActionsColumn();
		}

		private void QueueEnsureActionsColumn()
		{
			if (_actionsQueued) return;
			_actionsQueued = true;
			Dispatcher.BeginInvoke(new Action(() =>
			{
				// The flag is reset before the work runs, so a column change raised during
				// EnsureActionsColumn can queue one more pass.
				_actionsQueued = false;
				EnsureActionsColumn();
			}), System.Windows.Threading.DispatcherPriority.Loaded);
		}

		private void EnsureActionsColumn()
		{
			var replacing = DataContext is OrdersPaneViewModel orders && orders.ShowCancelReplace;

			// Runs on both branches, so leaving replace mode also switches tree editing off.
			UpdateViewEditing();

			if (!replacing)
			{
				// A null brush stops OnReplaceRowAppearance from colouring rows.
				_replaceRowBrush = null;
				WatchTree.ClearValue(TreeListView.RowStyleProperty);
				if (_actionsColumn != null && WatchGrid.Columns.Contains(_actionsColumn))
					WatchGrid.Columns.Remove(_actionsColumn);
				return;
			}

			// FindResource throws if the key cannot be found.
			var rowStyle = (Style)FindResource("WatchGrid.Row.Replacing");
			WatchTree.RowStyle = rowStyle;
			_replaceRowBrush = FindBackgroundSetter(rowStyle);

			if (_actionsColumn == null)
				_actionsColumn = CreateActionsColumn();

			// Inserted only when absent, so repeated passes never duplicate it; its position and
			// pinning are reapplied on every pass.
			if (!WatchGrid.Columns.Contains(_actionsColumn))
				WatchGrid.Columns.Insert(0, _actionsColumn);

			_actionsColumn.VisibleIndex = 0;
			_actionsColumn.Fixed = FixedStyle.Left;

			EnsureReplaceColumns();
		}

		private void EnsureReplaceColumns()
		{
			// If the resource is not a DataTemplate, the columns are left as they are.
			if (!(FindResource("WatchGrid.Cell.ReplaceNumber") is DataTemplate template))
				return;

			foreach (var column in WatchGrid.Columns)
			{
				if (column.Name == ActionsColumnName) continue;
				var replace = Array.IndexOf(ReplaceFields, column.FieldName) >= 0;
				// Every other column is locked, for example a "Symbol" column gets False and
				// "LimitPrice" gets True.
				column.AllowEditing = replace ? DefaultBoolean.True : DefaultBoolean.False;
				if (!replace) continue;

				var shares = column.FieldName == "Shares";
				// The selector is cleared and one display template is set, so all replace columns
				// draw their values the same way.
				column.CellDisplayTemplateSelector = null;
				column.CellDisplayTemplate = template;
				column.CellEditTemplate = (DataTemplate)FindResource(
					shares ? "WatchGrid.Cell.ReplaceSharesEdit" : "WatchGrid.Cell.ReplacePriceEdit");
				column.EditSettings = CreateNumericEditSettings(shares);
			}
		}

		/// <summary>
		/// Shares get three decimals ("n3") and prices four ("n4"); the mask is also used as the
		/// display format, and empty input is refused.
		/// </summary>
		private static TextEditSettings CreateNumericEditSettings(bool shares) =>
			new TextEditSettings
			{
				MaskType = MaskType.Numeric,
				Mask = shares ? "n3" : "n4",
				MaskUseAsDisplayFormat = true,
				AllowNullInput = false,
				HorizontalContentAlignment = EditSettingsHorizontalAlignment.Right,
				ShowTooltipForTrimmedText = false,
			};

		private GridColumn CreateActionsColumn()
		{
			// An unbound column with no field name, so its cells come only from the template.
			// Sorting, moving, editing and resizing are disabled, and it is hidden from the column
			// chooser, which keeps it pinned at the left, 120 wide.
			var column = new GridColumn
			{
				Name = ActionsColumnName,
				Header = "Actions",
				Width = 120,
				MinWidth = 120,
				Fixed = FixedStyle.Left,
				FixedWidth = true,
				AllowSorting = DefaultBoolean.False,
				AllowMoving = DefaultBoolean.False,
				AllowEditing = DefaultBoolean.False,
				AllowResizing = DefaultBoolean.False,
				ShowInColumnChooser = false,
				UnboundDataType = typeof(object),
				CellTemplate = (DataTemplate)FindResource("WatchGrid.Cell.WorkingOrderActions"),
			};

			return column;
		}

		private void DisableTrimmedTextTooltips()
		{
			foreach (var column in WatchGrid.Columns)
			{
				if (column.Name == ActionsColumnName) continue;
				// Columns with their own cell template are left alone.
				if (column.CellTemplate != null) continue; // own visual: tooltip-or-not is its business
				// Columns whose edit settings are missing or of another type are given new plain
				// TextEditSettings, which replace any existing settings.
				if (column.EditSettings is not TextEditSettings settings)
				{
					settings = new TextEditSettings();
					column.EditSettings = settings;
				}
				settings.ShowTooltipForTrimmedText = false;
			}
		}

		#endregion

		#region Replace editing

		private void AttachPane()
		{
			// Skips the work when the pane is already attached, and also when both are null.
			if (ReferenceEquals(_ordersPane, DataContext)) return;

			DetachPane();
			// Panes without cancel/replace are never subscribed, so _ordersPane stays null for
			// them.
			if (DataContext is not OrdersPaneViewModel orders || !orders.ShowCancelReplace)
				return;

			_ordersPane = orders;
			_ordersPane.ReplaceEditStarted += OnReplaceEditStarted;
			_ordersPane.PropertyChanged += OnPanePropertyChanged;
		}

		private void DetachPane()
		{
			if (_ordersPane == null) return;
			_ordersPane.ReplaceEditStarted -= OnReplaceEditStarted;
			_ordersPane.PropertyChanged -= OnPanePropertyChanged;
			_ordersPane = null;
		}

		private void OnPanePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A null PropertyName means every property changed, so it is handled like an
			// IsReplacing change.
			if (e.PropertyName == nameof(OrdersPaneViewModel.IsReplacing)
				|| e.PropertyName == null)
			{
				UpdateViewEditing();
			}
		}

		/// <summary>
		/// Editing in the tree is only allowed while the orders pane is replacing.
		/// </summary>
		private void UpdateViewEditing()
		{
			var replacing = DataContext is OrdersPaneViewModel orders
				&& orders.ShowCancelReplace && orders.IsReplacing;
			WatchTree.AllowEditing = replacing;
			// While replacing, a mouse-up on a focused cell opens its editor, and navigation moves
			// by cell; otherwise navigation moves by row.
			WatchTree.EditorShowMode = replacing ? EditorShowMode.MouseUpFocused : EditorShowMode.Default;
			WatchTree.NavigationStyle = replacing ? GridViewNavigationStyle.Cell : GridViewNavigationStyle.Row;
		}

		// Handles the action buttons in the preview phase, by their Tag.
		private void OnActionButtonMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Only a Button found up the tree, with a string Tag, is handled; any other press
			// passes through untouched.
			if (FindButton(e.OriginalSource as DependencyObject) is not { Tag: string tag } button)
				return;

			// Marked handled even for an unknown tag, so the press does not also reach the
			// button's own handling.
			e.Handled = true;

			switch (tag)
			{
				case "replace":
				case "cancel-order":
					// The command runs only when the button has one and CanExecute allows it.
					if (button.Command?.CanExecute(button.CommandParameter) == true)
						button.Command.Execute(button.CommandParameter);
					break;
				case "apply":
					OnApplyReplaceClick(button, e);
					break;
				case "discard":
					OnDiscardReplaceClick(button, e);
					break;
			}
		}

		/// <summary>Walks the source's visual/logical parent chain looking for a Button.</summary>
		private static Button FindButton(DependencyObject source)
		{
			while (source != null)
			{
				if (source is Button button)
					return button;

				// VisualTreeHelper.GetParent throws for elements that are not visuals, so content
				// elements such as a Run climb the logical tree instead.
				source = source is Visual or System.Windows.Media.Media3D.Visual3D
					? VisualTreeHelper.GetParent(source)
					: LogicalTreeHelper.GetParent(source);
			}

			return null;
		}

		private void OnReplaceEditStarted(PortfolioOrderDataRow row)
		{
			// Focusing is deferred to Loaded priority rather than done inside the pane's event;
			// FocusReplaceEditor checks the state again when it runs.
			Dispatcher.BeginInvoke(new Action(() => FocusReplaceEditor(row)),
				System.Windows.Threading.DispatcherPriority.Loaded);
		}

		private void FocusReplaceEditor(PortfolioOrderDataRow row)
		{
			// By the time this runs, the row may have left replace mode or the DataContext may
			// have switched panes, so those are checked first.
			if (row == null || !row.IsReplacing || !ReferenceEquals(DataContext, _ordersPane))
				return;

			UpdateViewEditing();

			var handle = RowHandle(row);
			// int.MinValue is RowHandle's not-found value.
			if (handle == int.MinValue) return; // row no longer in the view

			// The row is refreshed so it redraws in its replacing state before it takes focus.
			WatchGrid.RefreshRow(handle);
			WatchTree.FocusedRowHandle = handle;

			var column = FindReplaceColumn(row);
			if (column == null) return;

			// The editor opens in the first editable visible replace column; OnShowingEditor can
			// still cancel it.
			WatchGrid.CurrentColumn = column;
			WatchTree.ShowEditor();
		}

		private GridColumn FindReplaceColumn(PortfolioOrderDataRow row)
		{
			foreach (var field in ReplaceFields)
			{
				if (IsFieldEditable(row, field))
				{
					var gridColumn = WatchGrid.Columns
						.FirstOrDefault(c => c.FieldName == field && c.Visible);
					if (gridColumn != null) return gridColumn;
				}
			}
			return null;
		}

		/// <summary>Model row → row handle, by the grid first and the tree's nodes second.</summary>
		private int RowHandle(PortfolioOrderDataRow row)
		{
			// Tries the grid's lookup first, then the tree's node for the row, and returns
			// int.MinValue if neither finds it.
			var handle = WatchGrid.FindRow(row);
			if (handle != int.MinValue) return handle;
			return WatchTree.GetNodeByContent(row)?.RowHandle ?? int.MinValue;
		}

		private PortfolioOrderDataRow RowAt(int handle) =>
			WatchGrid.GetRow(handle) as PortfolioOrderDataRow
			?? WatchTree.GetNodeByRowHandle(handle)?.Content as PortfolioOrderDataRow;

		// A non-editable cell never opens an editor.
		private void OnShowingEditor(object sender, TreeListShowingEditorEventArgs e)
		{
			var row = RowAt(e.RowHandle);
			// A null column gives a null field name, which IsFieldEditable treats as not editable,
			// so the editor is cancelled.
			if (row == null || !row.IsReplacing || !IsFieldEditable(row, e.Column?.FieldName))
				e.Cancel = true;
		}

		private void OnShownEditor(object sender, TreeListEditorEventArgs e)
		{
			// Selecting all the text means typing replaces the whole current value.
			if (e.Editor is TextEdit textEdit)
				textEdit.SelectAll();
		}

		// While replacing: Enter confirms, Escape discards.
		// Otherwise Enter activates the selected row.
		private void OnTreePreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (_ordersPane?.IsReplacing == true)
			{
				HandleReplacePreviewKeyDown(e);
				return;
			}

			// Never through the actions column's own buttons.
			if (e.Key != Key.Enter || Keyboard.Modifiers != ModifierKeys.None
				|| e.OriginalSource is Button)
				return;

			ActivateSelectedRow();
			e.Handled = true;
		}

		// A double-click on a row the expand behaviour left unhandled (a leaf) activates it as Enter
		// does, never while a row is being replaced.
		private void OnRowDoubleClick(object sender, RowDoubleClickEventArgs e)
		{
			// Skips double-clicks that another handler has already handled, and all double-clicks
			// while a replace is in progress.
			if (e.Handled || _ordersPane?.IsReplacing == true) return;
			ActivateSelectedRow();
			e.Handled = true;
		}

		private void HandleReplacePreviewKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				// The editor is closed without committing, and the replace is then discarded.
				if (WatchTree.IsEditing)
					WatchTree.HideEditor();
				_ordersPane.DiscardReplaceCommand.Execute(null);
				e.Handled = true;
				return;
			}

			if (e.Key != Key.Enter || e.OriginalSource is Button)
				return;

			// If the commit fails, the key is swallowed and nothing is confirmed.
			if (!CommitOpenEditor())
			{
				e.Handled = true;
				return;
			}

			if (_ordersPane.ConfirmReplaceCommand.CanExecute(null))
				_ordersPane.ConfirmReplaceCommand.Execute(null);
			e.Handled = true;
		}

		/// <summary>
		/// Runs the bound view-model's activate command on the selected item.
		/// </summary>
		private void ActivateSelectedRow()
		{
			if (DataContext == null) return;

			var command = DataContext switch
			{
				PositionsPaneViewModel positions => positions.ActivateRowCommand,
				OrdersPaneViewModel orders => orders.ActivateRowCommand,
				AggregatorPaneViewModel aggregator => aggregator.ActivateRowCommand,
				_ => null,
			};

			// SelectedItem may be null; CanExecute decides whether the command runs.
			var item = WatchGrid.SelectedItem;
			if (command != null && command.CanExecute(item))
				command.Execute(item);
		}

		// Confirm only once the open editor has committed.
		private void OnApplyReplaceClick(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
			if (!CommitOpenEditor()) return;
			if (_ordersPane?.ConfirmReplaceCommand.CanExecute(null) == true)
				_ordersPane.ConfirmReplaceCommand.Execute(null);
		}

		// Close the editor, then discard the replace.
		private void OnDiscardReplaceClick(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
			if (WatchTree.IsEditing)
				WatchTree.HideEditor();
			if (_ordersPane?.DiscardReplaceCommand.CanExecute(null) == true)
				_ordersPane.DiscardReplaceCommand.Execute(null);
		}

		/// <summary>Commits the open editor; false = it could not commit.</summary>
		private bool CommitOpenEditor()
		{
			// Having no open editor counts as a successful commit, so callers carry on.
			if (!WatchTree.IsEditing || WatchTree.ActiveEditor == null)
				return true;
			return WatchTree.CommitEditing();
		}

		/// <summary>
		/// Gives replace rows the background brush of the replacing row style,
		/// for background properties only.
		/// </summary>
		private void OnReplaceRowAppearance(object sender, CustomRowAppearanceEventArgs e)
		{
			// Only background properties are changed, so text and other appearance stay as they
			// were.
			if (!IsCellBackgroundProperty(e.Property)) return;
			var row = RowAt(e.RowHandle);
			if (row == null || !row.IsReplacing) return;
			if (_replaceRowBrush == null) return;

			e.Result = _replaceRowBrush;
			e.Handled = true;
		}

		/// <summary>
		/// The first Background brush set by a DataTrigger of the style.
		/// </summary>
		private static Brush FindBackgroundSetter(Style style)
		{
			// Only DataTrigger setters are searched; plain setters and property triggers are
			// ignored. The first Background brush found is returned, or null if none is found.
			foreach (var trigger in style.Triggers)
			{
				if (trigger is not DataTrigger dataTrigger) continue;
				foreach (var setter in dataTrigger.Setters)
				{
					if (setter is not Setter { Property: not null } s) continue;
					if (s.Value is Brush brush && s.Property == BackgroundProperty)
						return brush;
				}
			}
			return null;
		}

		private static bool IsCellBackgroundProperty(DependencyProperty property) =>
			property == BackgroundProperty
			|| property == System.Windows.Documents.TextElement.BackgroundProperty
			|| property == DevExpress.Xpf.Grid.LightweightCellEditor.BackgroundProperty;

		/// <summary>
		/// Any other field, including null, is not editable.
		/// </summary>
		private static bool IsFieldEditable(PortfolioOrderDataRow row, string field) => field switch
		{
			"Shares" => row.EditShares,
			"LimitPrice" => row.EditLimit,
			"StopPrice" => row.EditStop,
			_ => false,
		};

		#endregion
	}
}
