/*
 * Holds scanner result rows keyed by Symbol so a new snapshot can be merged into the existing
 * rows. UpdateAll replaces everything, while ApplyRows reorders, replaces, inserts and trims rows
 * to match the snapshot, both inside SuppressNotifications. The insert, remove and clear overrides
 * keep the symbol map in step with the list.
 */
#region using directives
using System;
using System.Collections.Generic;
using BaseUtils.Extensions;
using caltaVan.Binding;
using RalvoLio.Models.Scanner.Results;
#endregion

namespace caltaVan.UI.Scanner; 

public class ScannerResultsBindingList : SimpleBindingList<ScannerItemDto> {
	private readonly IDictionary<string, ( ScannerItemDto element, int index )> _elementBySymbol 
		= new Dictionary<string, ( ScannerItemDto element, int index )>();

	public ScannerResultsBindingList() {
		RaisesItemChangedEvents = false;
	}

	public void UpdateAll(IReadOnlyCollection<ScannerItemDto> rows) {

		using (SuppressNotifications()) {
			Clear();
			AddRange(rows);
		}
	}

	/// <summary>
	/// Example: with list [A,B,C] and rows [C,A], C moves from 2 to 0 giving [C,A,B], both rows are
	/// replaced in place, then B is trimmed.
	/// </summary>
	public void ApplyRows(IReadOnlyCollection<ScannerItemDto> rows) {

		using (SuppressNotifications()) {
			if (rows.IsNullOrEmpty()) {
				ClearItems();
				return;
			}

			ArgumentNullException.ThrowIfNull(rows);
			
			var index = 0;
			foreach (var row in rows) {
				if (_elementBySymbol.TryGetValue(row.Symbol, out var result)) {
					// Stored indexes go stale as earlier rows move, so the row's current place is looked up.
					var from = IndexOf(result.element);
					if (index != from) {
						MoveItem(from, index);
					}

					if (index < Count) {
						SetItem(index, row);
					} else {
						InsertItem(index, row);
					}
				} else {
					InsertItem(index, row);
				}

				_elementBySymbol[row.Symbol] = ( row, index );
				index++;
			}

			// Rows past the last placed index have symbols absent from the snapshot;
			// Items.RemoveAt skips the RemoveItem override, so the map entry is dropped here.
			for (var index1 = Count - 1; index1 >= index; index1--) {
				var element = this[index1];
				_elementBySymbol.Remove(element.Symbol);
				Items.RemoveAt(index1);
			}
			
		}
	}

	protected override void InsertItem(int index, ScannerItemDto item) {
		ArgumentNullException.ThrowIfNull(item);
		base.InsertItem(index, item);
		_elementBySymbol[item.Symbol] = ( item, index );
	}

	protected override void RemoveItem(int index) {
		var element = this[index];
		base.RemoveItem(index);
		_elementBySymbol.Remove(element.Symbol);
	}

	protected override void ClearItems() {
		base.ClearItems();
		_elementBySymbol.Clear();
	}
}
