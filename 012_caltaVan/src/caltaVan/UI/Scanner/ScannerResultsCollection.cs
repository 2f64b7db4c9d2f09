/*
 * Observable list of scanner response elements that merges each snapshot into the existing items
 * by Symbol. Each MoveItem, SetItem, InsertItem and RemoveAt raises its own CollectionChanged
 * event, so bound views can update rows in place rather than reload. The symbol map is maintained
 * by the insert, remove and clear overrides and by ApplyRows after each replace.
 */
#region using directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BaseUtils.Extensions;
using caltaVan.UI.Scanner.Service;
#endregion

namespace caltaVan.UI.Scanner; 

public class ScannerResultsCollection : ObservableCollection<ScannerResponseElement> {

	private static readonly IEqualityComparer<ScannerResponseElement> BySymbolComparer = new ElementBySymbolComparer();

	private readonly IDictionary<string, ( ScannerResponseElement element, int index )> _elementBySymbol 
		= new Dictionary<string, ( ScannerResponseElement element, int index )>();

	/// <summary>
	/// A null snapshot throws; an empty one leaves index at 0, so the trailing loop removes every
	/// item.
	/// </summary>
	public void ApplyRows(IReadOnlyCollection<ScannerResponseElement> rows) {
		
		ArgumentNullException.ThrowIfNull(rows);

        var index = 0;
        foreach (var row in rows) {
            if (_elementBySymbol.TryGetValue(row.Symbol, out var result)) {
                // Stored indexes go stale as earlier rows move, so the row's current place is looked up.
                var from = IndexOf(result.element);
                if (index != from) {
                    MoveItem(from, index);
                }

                this.SetItem(index, row);
            } else {
                InsertItem(index, row);
            }

            _elementBySymbol[row.Symbol] = ( row, index );
            index++;
        }

        // Walking backward keeps lower indexes valid while the trailing items, whose symbols were
        // not in rows, are removed.
        for (var i = Count - 1; i >= index; i--) {
			var element = this[i];
			_elementBySymbol.Remove(element.Symbol);
			RemoveAt(i);
		}
	}

	protected override void ClearItems() {
		base.ClearItems();
		_elementBySymbol.Clear();
	}

	protected override void InsertItem(int index, ScannerResponseElement item) {
		ArgumentNullException.ThrowIfNull(item);
		base.InsertItem(index, item);
		_elementBySymbol[item.Symbol] = ( item, index );
	}
	
	protected override void RemoveItem(int index) {
		var element = this[index];
		base.RemoveItem(index);
		_elementBySymbol.Remove(element.Symbol);
	}

	/// <summary>
	/// Elements match when they share the same runtime type and Symbol; a null Symbol hashes to 0,
	/// consistent with that equality.
	/// </summary>
	private class ElementBySymbolComparer : IEqualityComparer<ScannerResponseElement> {
		public bool Equals(ScannerResponseElement? x, ScannerResponseElement? y) {
			if (ReferenceEquals(x, y)) return true;
			if (ReferenceEquals(x, null)) return false;
			if (ReferenceEquals(y, null)) return false;
			if (x.GetType() != y.GetType()) return false;
			return x.Symbol == y.Symbol;
		}

		public int GetHashCode(ScannerResponseElement element) {
			if (element.Symbol == null) {
				return 0;
			}
			return element.Symbol.GetHashCode();
		}
	}
}
