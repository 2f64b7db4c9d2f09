/*
 * Keeps a DevExpress GridControl's call and put bands in step with an option chain view model's
 * column lists, and keeps widths in step in both directions. Once a view model is bound and the
 * grid is loaded, it finishes the view model's preset load, queues a band rebuild at DataBind
 * priority and queues a width push at ContextIdle priority. The rebuild reuses or creates grid
 * columns from two data templates, matching them by field name, and drops columns whose models are
 * gone. It then rewrites Visible and VisibleIndex from each model while the band collections are
 * inside BeginUpdate/EndUpdate. Grid widths are copied back into the models after a left mouse
 * release or when the view model asks, and two flags stop each direction from feeding the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using BaseUtils;
using BaseUtils.Extensions;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using caltaVan.Core.Behaviors;
using caltaVan.Core.Columns;
using caltaVan.Core.DevExpress.Behaviors;

namespace caltaVan.UI.OptionChain.Behaviors
{
	public sealed class OptionChainColumnLayoutBehavior : AbstractDisposableBehavior<GridControl>
	{
		private const string CallsBandName = "CallsBand";
		private const string PutsBandName = "PutsBand";
		private const string CallTemplateKey = "OptionChain.Gen.Call";
		private const string PutTemplateKey = "OptionChain.Gen.Put";

		/// <summary>
		/// Stored in a field so that OnDispose can remove the same delegate instance it added.
		/// </summary>
		private readonly MouseButtonEventHandler _previewMouseUpHandler;
		private OptionChainMontageViewModel _vm;
		/// <summary>
		/// Set while model widths are written into the grid, so CopyVisibleGridWidthsToViewModel
		/// does not copy those widths straight back into the models.
		/// </summary>
		private bool _applyingColumnWidths;
		/// <summary>
		/// Set while ApplyVisibleOrder runs, so change notifications raised during the rewrite
		/// cannot queue another layout pass.
		/// </summary>
		private bool _applyingVisibleOrder;
		/// <summary>
		/// Coalesces layout requests, so at most one ApplyBandLayout is pending on the dispatcher
		/// at a time.
		/// </summary>
		private bool _bandLayoutQueued;

		public OptionChainColumnLayoutBehavior()
		{
			_previewMouseUpHandler = new MouseButtonEventHandler(OnPreviewMouseLeftButtonUp);
		}

		protected override void OnAttach()
		{
			AssociatedObject.DataContextChanged += OnDataContextChanged;
			AssociatedObject.Loaded += OnLoaded;
			// Registered with handledEventsToo set to true, so the width copy runs even when an
			// inner element has already handled the mouse-up.
			AssociatedObject.AddHandler(UIElement.PreviewMouseLeftButtonUpEvent, _previewMouseUpHandler, true);

			BindViewModel(AssociatedObject.DataContext as OptionChainMontageViewModel);
			// Loaded does not fire again for a grid that is already loaded, so the load step has
			// to run here.
			if (AssociatedObject.IsLoaded)
			{
				CompleteLoad();
			}
		}

		protected override void OnDispose()
		{
			// Handlers on the view model are removed before those on the grid; the null check
			// covers disposal after the grid has been released.
			UnbindViewModel();

			if (AssociatedObject != null)
			{
				AssociatedObject.DataContextChanged -= OnDataContextChanged;
				AssociatedObject.Loaded -= OnLoaded;
				AssociatedObject.RemoveHandler(UIElement.PreviewMouseLeftButtonUpEvent, _previewMouseUpHandler);
			}

			base.OnDispose();
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			BindViewModel(e.NewValue as OptionChainMontageViewModel);
		}

		private void BindViewModel(OptionChainMontageViewModel vm)
		{
			// Detaching first means a DataContext switch never leaves handlers on the previous
			// view model; a null or foreign DataContext leaves the behavior unbound.
			UnbindViewModel();

			if (vm == null)
			{
				return;
			}

			_vm = vm;
			vm.RequestSyncColumnWidths += OnRequestSyncColumnWidths;
			vm.PropertyChanged += OnViewModelPropertyChanged;
			vm.CallColumns.ListChanged += OnBandColumnsChanged;
			vm.PutColumns.ListChanged += OnBandColumnsChanged;
			vm.StrikeLayoutColumn.PropertyChanged += OnStrikeLayoutPropertyChanged;

			// A view model that arrives after Loaded has fired would otherwise never get its load
			// step.
			if (AssociatedObject.IsLoaded)
			{
				CompleteLoad();
			}
		}

		private void UnbindViewModel()
		{
			if (_vm == null)
			{
				return;
			}

			_vm.RequestSyncColumnWidths -= OnRequestSyncColumnWidths;
			_vm.PropertyChanged -= OnViewModelPropertyChanged;
			_vm.CallColumns.ListChanged -= OnBandColumnsChanged;
			_vm.PutColumns.ListChanged -= OnBandColumnsChanged;
			_vm.StrikeLayoutColumn.PropertyChanged -= OnStrikeLayoutPropertyChanged;
			_vm = null;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			CompleteLoad();
		}

		private void CompleteLoad()
		{
			if (_vm == null)
			{
				return;
			}

			// Layout is queued before widths so the columns exist when the widths are applied.
			_vm.CompleteColumnPresetLoad();
			QueueApplyBandLayout();
			ScheduleApplyColumnWidths();
			DisableTrimmedTooltips();
		}

		private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			CopyVisibleGridWidthsToViewModel();
		}

		private void OnRequestSyncColumnWidths(object sender, EventArgs e)
		{
			CopyVisibleGridWidthsToViewModel();
		}

		private void OnBandColumnsChanged(object sender, ListChangedEventArgs e)
		{
			// Added, removed and reset events always queue a layout, but ItemChanged only does so
			// for Index or Visible. An ItemChanged event with no PropertyDescriptor is ignored,
			// because null is not either of those names.
			if (e.ListChangedType == ListChangedType.ItemChanged &&
				e.PropertyDescriptor?.Name is not ("Index" or "Visible"))
			{
				return;
			}

			QueueApplyBandLayout();
		}

		private void OnStrikeLayoutPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName is "Index" or "Visible")
			{
				QueueApplyBandLayout();
			}
		}

		private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Switching display mode only changes widths, so no band rebuild is queued.
			if (e.PropertyName is "DisplayMode" or "IsFlatStrikeView" or "IsClassicView")
			{
				ScheduleApplyColumnWidths();
			}
		}

		private void QueueApplyBandLayout()
		{
			// Requests made before load are dropped, which is acceptable because CompleteLoad
			// queues a layout once the grid loads.
			if (_applyingVisibleOrder ||
			    !AssociatedObject.IsLoaded ||
			    _bandLayoutQueued)
			{
				return;
			}

			_bandLayoutQueued = true;
			// DataBind outranks ContextIdle, so this pass runs before any width pass scheduled in
			// the same turn.
			Dispatcher.BeginInvoke(new Action(ApplyBandLayout), System.Windows.Threading.DispatcherPriority.DataBind);
		}

		private void ApplyBandLayout()
		{
			// Cleared first so that a later request can queue again even when this pass exits
			// early because a band or template is missing.
			_bandLayoutQueued = false;

			if (_vm == null)
			{
				return;
			}

			GridControlBand callsBand = FindBand(CallsBandName);
			GridControlBand putsBand = FindBand(PutsBandName);
			if (callsBand == null || putsBand == null)
			{
				return;
			}

			// A missing template aborts the whole pass, leaving both bands untouched.
			DataTemplate callTemplate = AssociatedObject.TryFindResource(CallTemplateKey) as DataTemplate;
			if (callTemplate == null)
			{
				return;
			}

			DataTemplate putTemplate = AssociatedObject.TryFindResource(PutTemplateKey) as DataTemplate;
			if (putTemplate == null)
			{
				return;
			}

			EnsureBandColumns(callsBand, callTemplate, _vm.CallColumns);
			EnsureBandColumns(putsBand, putTemplate, _vm.PutColumns);
			ApplyVisibleOrder(callsBand, putsBand);
			ScheduleApplyColumnWidths();
			DisableTrimmedTooltips();
		}

		private GridControlBand FindBand(string name)
		{
			foreach (GridControlBand band in AssociatedObject.Bands)
			{
				if (string.Equals(band.Name, name, StringComparison.Ordinal))
				{
					return band;
				}
			}

			// Fallback when the bands are not named: with at least three bands, the first is taken
			// as calls and the last as puts, so with three bands these are Bands[0] and Bands[2].
			if (AssociatedObject.Bands.Count >= 3)
			{
				if (string.Equals(name, CallsBandName, StringComparison.Ordinal))
				{
					return AssociatedObject.Bands[0];
				}

				if (string.Equals(name, PutsBandName, StringComparison.Ordinal))
				{
					return AssociatedObject.Bands[AssociatedObject.Bands.Count - 1];
				}
			}

			return null;
		}

		private static void EnsureBandColumns(GridControlBand band, DataTemplate template, IList<Column> source)
		{
			// Existing columns are indexed by FieldName. If two columns share a name, the later
			// one wins, and columns with no FieldName are never matched or removed.
			var existing = new Dictionary<string, GridColumn>(StringComparer.Ordinal);
			foreach (GridColumn column in EnumerateBandColumns(band))
			{
				if (!string.IsNullOrEmpty(column.FieldName))
				{
					existing[column.FieldName] = column;
				}
			}

			var matched = new HashSet<string>(StringComparer.Ordinal);
			foreach (Column model in source)
			{
				string binding = model.Binding;
				if (string.IsNullOrEmpty(binding))
				{
					continue;
				}

				// Only models with a binding count as matched; a model with an empty binding
				// neither creates nor keeps a column.
				matched.Add(binding);

				if (existing.TryGetValue(binding, out GridColumn current))
				{
					// A reused column is re-pointed at the current model, so a replaced model
					// instance takes over the existing grid column.
					current.DataContext = model;
					DataUpdateConditionsBehavior.SetEnableFlash(current, model.IsFlashEnabled);
					continue;
				}

				// Each call builds a fresh column from the template; content that is not a
				// GridColumn is skipped.
				var created = template.LoadContent() as GridColumn;
				if (created == null)
				{
					continue;
				}

				created.DataContext = model;
				created.FieldName = binding;
				created.Header = model.Header;
				DataUpdateConditionsBehavior.SetEnableFlash(created, model.IsFlashEnabled);
				band.Columns.Add(created);
				existing[binding] = created;
			}

			// Columns whose model is no longer in the source are taken out of the band; the strike
			// column and columns without a Column model are left in place.
			foreach (KeyValuePair<string, GridColumn> pair in existing)
			{
				if (!matched.Contains(pair.Key) &&
					pair.Value.DataContext is Column &&
					!string.Equals(pair.Key, "Strike", StringComparison.Ordinal) &&
					band.Columns.Contains(pair.Value))
				{
					band.Columns.Remove(pair.Value);
				}
			}
		}

		private void ApplyVisibleOrder(GridControlBand callsBand, GridControlBand putsBand)
		{
			_applyingVisibleOrder = true;
			try
			{
				ApplyVisibleOrderCore(callsBand, putsBand);
			}
			finally
			{
				_applyingVisibleOrder = false;
			}
		}

		// BeginUpdate/Visible=false stops transient rendering; one EndUpdate commits the full layout.
		private void ApplyVisibleOrderCore(GridControlBand callsBand, GridControlBand putsBand)
		{
			// The strike column is managed as well, even though it may sit in a third band.
			List<GridColumn> managedColumns = EnumerateBandColumns(callsBand)
				.Concat(EnumerateBandColumns(putsBand))
				.ToList();
			GridColumn strikeColumn = FindStrikeColumn();
			if (strikeColumn != null)
			{
				managedColumns.Add(strikeColumn);
			}

			foreach (GridColumn column in managedColumns)
			{
				// Bindings on these two properties are cleared so the local values set below are
				// the only source of visibility and order.
				BindingOperations.ClearBinding(column, BaseColumn.VisibleIndexProperty);
				BindingOperations.ClearBinding(column, BaseColumn.VisibleProperty);
			}

			// LockBand skips a collection that is already locked, so a strike column inside the
			// calls or puts band does not call BeginUpdate twice.
			List<ObservableCollectionCore<GridColumn>> locked = new List<ObservableCollectionCore<GridColumn>>();
			LockBand(callsBand, locked);
			LockBand(putsBand, locked);
			if (strikeColumn != null)
			{
				LockBand(FindBandContaining(strikeColumn), locked);
			}

			try
			{
				foreach (GridColumn column in managedColumns)
				{
					// Every column is first hidden with index -1, so stale positions cannot
					// collide with the indexes assigned next.
					column.Visible = false;
					column.VisibleIndex = -1;
				}

				// Columns are revealed in ascending model Index. Given models with indexes 2, 0
				// and 5, the columns get VisibleIndex 0, 2 and 5 in that order. Columns with no
				// Column model sort last and stay hidden.
				foreach (GridColumn column in managedColumns.OrderBy(LayoutIndex))
				{
					Column model = column.DataContext as Column;
					if (model == null || !model.Visible)
					{
						column.Visible = false;
						continue;
					}

					column.VisibleIndex = model.Index;
					column.Visible = true;
				}
			}
			finally
			{
				// Collections are unlocked in reverse order of locking, inside finally, so an
				// exception cannot leave a band locked.
				for (int i = locked.Count - 1; i >= 0; i--)
				{
					locked[i].EndUpdate();
				}
			}
		}

		private static void LockBand(GridControlBand band, List<ObservableCollectionCore<GridColumn>> locked)
		{
			if (band == null || locked.Contains(band.Columns))
			{
				return;
			}

			band.Columns.BeginUpdate();
			locked.Add(band.Columns);
		}

		private GridControlBand FindBandContaining(GridColumn column)
		{
			foreach (GridControlBand band in AssociatedObject.Bands)
			{
				foreach (GridColumn bandColumn in EnumerateBandColumns(band))
				{
					if (ReferenceEquals(bandColumn, column))
					{
						return band;
					}
				}
			}

			return null;
		}

		private GridColumn FindStrikeColumn()
		{
			foreach (GridControlBand band in AssociatedObject.Bands)
			{
				foreach (GridColumn column in EnumerateBandColumns(band))
				{
					if (string.Equals(column.FieldName, "Strike", StringComparison.Ordinal))
					{
						return column;
					}
				}
			}

			return null;
		}

		private static int LayoutIndex(GridColumn column)
		{
			return column.DataContext is Column model ? model.Index : int.MaxValue;
		}

		private void ScheduleApplyColumnWidths()
		{
			if (!AssociatedObject.IsLoaded)
			{
				return;
			}

			// ContextIdle lets pending layout and binding work finish before widths are pushed.
			Dispatcher.BeginInvoke(new Action(ApplyColumnWidthsToGrid), System.Windows.Threading.DispatcherPriority.ContextIdle);
		}

		private void ApplyColumnWidthsToGrid()
		{
			if (!AssociatedObject.IsLoaded || _vm == null)
			{
				return;
			}

			_applyingColumnWidths = true;
			try
			{
				ApplyColumnWidths(AssociatedObject, _vm);
			}
			catch (Exception ex)
			{
				// A failure is logged and not rethrown; the flag is still reset in finally.
				Logging.LogException(ex, "OptionChain apply column widths");
			}
			finally
			{
				_applyingColumnWidths = false;
			}
		}

		private static void ApplyColumnWidths(GridControl grid, OptionChainMontageViewModel vm)
		{
			foreach (GridColumn column in EnumerateColumns(grid))
			{
				Column model = FindLayoutColumn(vm, column);
				// A width of zero or less means no stored width, so the grid keeps its current
				// width.
				if (model == null || model.Width <= 0)
				{
					continue;
				}

				column.Width = new GridColumnWidth(model.Width, GridColumnUnitType.Pixel);
			}
		}

		private void CopyVisibleGridWidthsToViewModel()
		{
			if (_applyingColumnWidths || _vm == null)
			{
				return;
			}

			foreach (GridColumn column in EnumerateColumns(AssociatedObject))
			{
				Column model = FindLayoutColumn(_vm, column);
				if (model == null)
				{
					continue;
				}

				// Only positive widths are copied, so a column with no usable width keeps its
				// model value.
				int width = GetPixelWidth(column);
				if (width > 0)
				{
					model.Width = width;
				}
			}
		}

		private void DisableTrimmedTooltips()
		{
			foreach (GridColumn column in EnumerateColumns(AssociatedObject))
			{
				// A column whose EditSettings is some other type fails the cast and has it
				// replaced by plain TextEditSettings.
				DevExpress.Xpf.Editors.Settings.TextEditSettings settings =
					column.EditSettings as DevExpress.Xpf.Editors.Settings.TextEditSettings;
				if (settings == null)
				{
					settings = new DevExpress.Xpf.Editors.Settings.TextEditSettings();
					column.EditSettings = settings;
				}

				settings.ShowTooltipForTrimmedText = false;
			}
		}

		/// <summary>
		/// Columns come from three sources: visible columns first, then grid.Columns, then every
		/// band recursively. The set yields each column only once even when it appears in several
		/// sources.
		/// </summary>
		private static IEnumerable<GridColumn> EnumerateColumns(GridControl grid)
		{
			var seen = new HashSet<GridColumn>();
			foreach (GridColumn column in GetVisibleColumns(grid.View))
			{
				if (seen.Add(column))
				{
					yield return column;
				}
			}

			foreach (GridColumn column in grid.Columns)
			{
				if (seen.Add(column))
				{
					yield return column;
				}
			}

			foreach (GridControlBand band in grid.Bands)
			{
				foreach (GridColumn column in EnumerateBandColumns(band))
				{
					if (seen.Add(column))
					{
						yield return column;
					}
				}
			}
		}

		private static IEnumerable<GridColumn> GetVisibleColumns(DataViewBase view)
		{
			// For a TreeListView, entries that are not GridColumn are skipped; any other view that
			// is not a GridViewBase yields nothing.
			if (view is TreeListView treeView)
			{
				foreach (DevExpress.Xpf.Grid.ColumnBase column in treeView.VisibleColumns)
				{
					if (column is GridColumn gridColumn)
					{
						yield return gridColumn;
					}
				}

				yield break;
			}

			if (view is not GridViewBase gridView)
			{
				yield break;
			}

			foreach (GridColumn column in gridView.VisibleColumns.WhereNotNull())
			{
				yield return column;
			}
		}

		/// <summary>
		/// Walks depth-first, yielding a band's own columns before those of its nested bands.
		/// </summary>
		private static IEnumerable<GridColumn> EnumerateBandColumns(GridControlBand band)
		{
			foreach (GridColumn column in band.Columns.WhereNotNull())
			{
				yield return column;
			}

			foreach (GridControlBand child in band.Bands.WhereNotNull())
			{
				foreach (GridColumn column in EnumerateBandColumns(child))
				{
					yield return column;
				}
			}
		}

		/// <summary>
		/// FieldName is preferred, and the model's Binding is used only when FieldName is empty. If
		/// both are empty, the column has no layout model.
		/// </summary>
		private static Column FindLayoutColumn(OptionChainMontageViewModel vm, GridColumn gridColumn)
		{
			string binding = gridColumn.FieldName;
			if (string.IsNullOrEmpty(binding) && gridColumn.DataContext is Column dc)
			{
				binding = dc.Binding;
			}

			return string.IsNullOrEmpty(binding) ? null : vm.ColumnDefinition.ColumnByField(binding);
		}

		/// <summary>
		/// Uses the rendered width when it exceeds one pixel, rounded so that 87.6 becomes 88.
		/// Otherwise it uses a positive pixel Width, and any other unit returns 0, which callers
		/// treat as no width.
		/// </summary>
		private static int GetPixelWidth(GridColumn column)
		{
			if (column.ActualWidth > 1)
			{
				return (int)Math.Round(column.ActualWidth);
			}

			GridColumnWidth width = column.Width;
			if (width.UnitType == GridColumnUnitType.Pixel && width.Value > 0)
			{
				return (int)Math.Round(width.Value);
			}

			return 0;
		}
	}
}
