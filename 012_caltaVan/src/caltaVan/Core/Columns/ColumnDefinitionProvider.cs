/*
 * Builds the column model for T from its type, then sets which columns start visible and in what
 * order, and records that state as the baseline. Preferences move two ways. SaveColumnSettings and
 * LoadColumnSettings copy a flat ColumnSettings list. ApplyColumnSettings overlays a settings node
 * onto the columns and then writes each later column change back to that node, storing only values
 * that differ from the baseline. The returned lease detaches that write-through.
 */
using System.ComponentModel;

using caltaVan.Core.FormatConditions;
using caltaVan.Core.Settings;

namespace caltaVan.Core.Columns;

/// <summary>
/// Owns a ColumnDefinitionViewModel and persists column preferences
/// (width, order, visibility, format, sort) via settings nodes.
/// </summary>
public class ColumnDefinitionProvider<T>
{
	/// <summary>
	/// A null array becomes empty, so every column starts hidden and the hidden columns are
	/// renumbered from zero in their existing order.
	/// </summary>
	public ColumnDefinitionProvider(params string[] defaultVisibleBindings)
		: this((IReadOnlyList<string>)(defaultVisibleBindings ?? Array.Empty<string>()))
	{
	}

	public ColumnDefinitionProvider(IReadOnlyList<string> defaultVisibleBindings)
	{
		ColumnDefinition = typeof(T).GetColumnDefinition();
		FormatConditions = typeof(T).GetFormatConditions();
		// Visibility and order must be set before CaptureDefaults, so the baseline that
		// write-through compares against is this default layout rather than the raw type
		// definition.
		ApplyDefaultVisibility(defaultVisibleBindings ?? Array.Empty<string>());

		CaptureDefaults();
	}

	public ColumnDefinitionViewModel ColumnDefinition { get; }
	public IReadOnlyList<FormatConditionDefinition> FormatConditions { get; }
	public BindingList<Column> Columns => ColumnDefinition.Columns;

	public IReadOnlyList<ColumnSettings> SaveColumnSettings()
	{
		// Format and ShowHumanized are saved as null when they match the column's default, and
		// LoadColumnSettings skips nulls. For example, a Humanize column with ShowHumanized true
		// saves null, so it keeps following its default.
		return Columns
			.Select(column => new ColumnSettings
			{
				Binding = column.Binding,
				Index = column.Index,
				Width = column.Width,
				Visible = column.Visible,
				Format = string.Equals(column.Format, column.DefaultFormat, StringComparison.Ordinal)
					? null
					: column.Format,
				ShowHumanized = column.ShowHumanized == (column.Type == ColumnType.Humanize)
					? null
					: column.ShowHumanized,
				SortOrder = column.SortOrder,
				SortIndex = column.SortIndex
			})
			.ToList();
	}

	public void LoadColumnSettings(IReadOnlyCollection<ColumnSettings> columns)
	{
		// A null or empty list leaves every column unchanged.
		if (columns == null || columns.Count == 0)
			return;

		foreach (var column in ColumnDefinition.Columns)
		{
			// Saved entries are matched by ordinal binding and the first match wins. Columns with
			// no entry keep their current values, and entries naming no column are ignored.
			var savedColumn = columns.FirstOrDefault(c => string.Equals(c.Binding, column.Binding, StringComparison.Ordinal));

			if (savedColumn == null)
				continue;

			column.Index = savedColumn.Index;
			column.Width = savedColumn.Width;
			column.Visible = savedColumn.Visible;

			if (!string.IsNullOrEmpty(savedColumn.Format))
				column.Format = savedColumn.Format;

			if (savedColumn.ShowHumanized.HasValue)
				column.ShowHumanized = savedColumn.ShowHumanized.Value;

			column.SortOrder = savedColumn.SortOrder;
			column.SortIndex = savedColumn.SortIndex;
		}
	}

	/// <summary>
	/// Loads the saved column layout into this provider and keeps it persisted for as long as the
	/// returned lease is alive. Idempotent: a previously applied lease is released first.
	/// </summary>
	public IDisposable ApplyColumnSettings(IComponentSettings columnsNode)
	{
		ArgumentNullException.ThrowIfNull(columnsNode, nameof(columnsNode));

		// Removes any earlier subscription so handlers are not attached twice to the same columns.
		DetachWriteThrough();

		_columnsNode = columnsNode;
		// While this flag is set, OnColumnChanged returns without writing anything.
		_applying = true;
		try
		{
			OverlayAll(columnsNode, ColumnDefinition.Columns);
		}
		finally
		{
			_applying = false;
		}

		// The handler is kept in a field so the same delegate instance can later be unsubscribed.
		_columnChanged = OnColumnChanged;
		foreach (var column in Columns)
			column.PropertyChanged += _columnChanged;

		return new WriteThroughLease(this);
	}

	/// <summary>
	/// Lifts per-column values from a map node (one value per column binding) into the columns
	/// node (one child per column binding, one value per setting), storing each under
	/// <paramref name="propertyName"/>. A no-op when there is no map to lift from.
	/// </summary>
	public static void LiftPropertyMap(IComponentSettings mapNode, IComponentSettings columnsNode, string propertyName)
	{
		if (mapNode == null)
			return;

		foreach (var column in mapNode.Children)
		{
			// Each key of mapNode that holds a value is copied as an untyped object into that
			// binding's child of columnsNode, under propertyName.
			if (!mapNode.HasValue(column.Key))
				continue;

			columnsNode.Child(column.Key).Set(propertyName, mapNode.ValueOf<object>(column.Key, defaultValue: null));
		}
	}

	/// <summary>
	/// Overlays persisted column preferences (one settings node per binding, with width/order/
	/// visibility/format/sort) onto <paramref name="columns"/>.
	/// </summary>
	public static void OverlayAll(IComponentSettings columnsNode, IEnumerable<Column> columns)
	{
		foreach (var column in columns)
		{
			// Columns whose binding has no saved node are left untouched.
			var saved = columnsNode.Find(column.Binding);
			if (saved != null)
				Overlay(column, saved);
		}
	}
	#region Private Methods

	private static void Overlay(Column column, IComponentSettings saved)
	{
		// Only keys present in the node are applied. The current value is passed as the fallback,
		// so a missing or unreadable value keeps it.
		if (saved.HasValue(nameof(Column.Index)))
			column.Index = saved.ValueOf(nameof(Column.Index), column.Index);

		if (saved.HasValue(nameof(Column.Width)))
			column.Width = saved.ValueOf(nameof(Column.Width), column.Width);

		if (saved.HasValue(nameof(Column.Visible)))
			column.Visible = saved.ValueOf(nameof(Column.Visible), column.Visible);

		if (saved.HasValue(nameof(Column.Format)))
		{
			// An empty saved format is ignored and the current format stays.
			string format = saved.ValueOf(nameof(Column.Format), defaultValue: (string)null);
			if (!string.IsNullOrEmpty(format))
				column.Format = format;
		}

		if (saved.HasValue(nameof(Column.ShowHumanized)))
			column.ShowHumanized = saved.ValueOf(nameof(Column.ShowHumanized), column.ShowHumanized);

		if (saved.HasValue(nameof(Column.SortOrder)))
			column.SortOrder = saved.ValueOf(nameof(Column.SortOrder), column.SortOrder);

		if (saved.HasValue(nameof(Column.SortIndex)))
			column.SortIndex = saved.ValueOf(nameof(Column.SortIndex), column.SortIndex);
	}

	private void OnColumnChanged(object sender, PropertyChangedEventArgs e)
	{
		// Changes are ignored during an overlay, when no node is attached, for senders that are
		// not a Column, and for an empty property name.
		if (_applying || _columnsNode == null || sender is not Column column || string.IsNullOrEmpty(e.PropertyName))
			return;

		// Columns without a captured baseline are never persisted.
		if (!_defaults.TryGetValue(column.Binding, out var defaults))
			return;

		var node = _columnsNode.Child(column.Binding);
		switch (e.PropertyName)
		{
			case nameof(Column.Width):
				WriteOrClear(node, nameof(Column.Width), column.Width, defaults.Width);
				break;
			case nameof(Column.Visible):
				WriteOrClear(node, nameof(Column.Visible), column.Visible, defaults.Visible);

				break;
			case nameof(Column.Index):
				WriteOrClear(node, nameof(Column.Index), column.Index, defaults.Index);

				break;
			case nameof(Column.Format):
				// Format is compared with the column's own DefaultFormat, not with the captured
				// baseline.
				if (string.Equals(column.Format, column.DefaultFormat, StringComparison.Ordinal))
					node.Remove(nameof(Column.Format));
				else
					node.Set(nameof(Column.Format), column.Format);

				break;
			case nameof(Column.ShowHumanized):
				// The default for ShowHumanized comes from the column type: it is true only for
				// Humanize columns.
				bool defaultHumanized = column.Type == ColumnType.Humanize;
				WriteOrClear(node, nameof(Column.ShowHumanized), column.ShowHumanized, defaultHumanized);

				break;
			case nameof(Column.SortOrder):
				WriteOrClear(node, nameof(Column.SortOrder), column.SortOrder, defaults.SortOrder);
				break;
			case nameof(Column.SortIndex):
				WriteOrClear(node, nameof(Column.SortIndex), column.SortIndex, defaults.SortIndex);
				break;
		}
	}

	private static void WriteOrClear<T0>(IComponentSettings node, string key, T0 value, T0 defaultValue)
	{
		// The node keeps only values that differ from the default. With a default width of 120, a
		// width of 120 removes the key and a width of 150 stores 150.
		if (EqualityComparer<T0>.Default.Equals(value, defaultValue))
			node.Remove(key);
		else
			node.Set(key, value);
	}

	private void CaptureDefaults()
	{
		// Entries are keyed by binding, so a later column with a duplicate binding overwrites an
		// earlier one.
		_defaults.Clear();

		foreach (var column in Columns)
		{
			_defaults[column.Binding] = new ColumnDefaults(column.Width, column.Visible, column.Index, column.SortOrder, column.SortIndex);
		}
	}

	private void DetachWriteThrough()
	{
		if (_columnChanged == null)
			return;

		foreach (var column in Columns)
			column.PropertyChanged -= _columnChanged;

		_columnChanged = null;
		_columnsNode = null;
	}

	private void ApplyDefaultVisibility(IReadOnlyList<string> defaultVisibleBindings)
	{
		// Visible columns get the leading indexes in their given order; everything else keeps its
		// relative order after them. Indexes end up fully sequential either way.
		var visibleOrder = new Dictionary<string, int>(StringComparer.Ordinal);
		// Blank bindings are skipped. The dictionary is only used to test whether a column is
		// listed.
		for (int i = 0; i < defaultVisibleBindings.Count; i++)
		{
			string binding = defaultVisibleBindings[i];
			if (!string.IsNullOrWhiteSpace(binding))
				visibleOrder[binding] = i;
		}

		foreach (var column in Columns)
			column.Visible = visibleOrder.ContainsKey(column.Binding);

		int nextIndex = 0;
		// With columns A0, B1, C2, D3 and defaults [C, A], the result is C0 and A1, and then the
		// hidden columns B2 and D3.
		foreach (string binding in defaultVisibleBindings)
		{
			var column = Columns.FirstOrDefault(c => string.Equals(c.Binding, binding, StringComparison.Ordinal));
			if (column != null)
				column.Index = nextIndex++;
		}

		// Ordering by the current index is stable, so the hidden columns keep their relative
		// order.
		foreach (var column in Columns.Where(c => !c.Visible).OrderBy(c => c.Index))
			column.Index = nextIndex++;
	}

	/// <summary>
	/// A snapshot of each column's default layout. Format and ShowHumanized are absent because
	/// their defaults come from the column itself.
	/// </summary>
	private readonly record struct ColumnDefaults(int Width, bool Visible, int Index, SortOrder SortOrder, int SortIndex);
	private sealed class WriteThroughLease : IDisposable
	{
		public WriteThroughLease(ColumnDefinitionProvider<T> owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Disposing more than once is harmless, because DetachWriteThrough returns early once the
		/// handler is cleared.
		/// </summary>
		public void Dispose() => _owner.DetachWriteThrough();
		private ColumnDefinitionProvider<T> _owner;
	}
	#endregion

	private readonly Dictionary<string, ColumnDefaults> _defaults = new(StringComparer.Ordinal);
	private bool _applying;
	/// <summary>
	/// This field and _columnChanged are non-null only while write-through is attached.
	/// </summary>
	private IComponentSettings _columnsNode;
	private PropertyChangedEventHandler _columnChanged;
}
