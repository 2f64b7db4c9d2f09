/*
 * Keeps Combined, one observable list of the optional Custom preset followed by the user presets
 * in their own order. The constructor subscribes to UserPresets before filling the list, so later
 * adds, removes and resets are mirrored, and setting Custom swaps the head item. Read-only presets
 * stay out of Combined and serve only as a lookup fallback. Dispose detaches the handler.
 */
#region using directives
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using caltaVan.UI.Scanner.Extensions;
using caltaVan.UI.Scanner.ViewModels;
#endregion

namespace caltaVan.UI.Scanner; 

public class ScannerPresetManager : IDisposable {

	private ScannerPresetViewModel? _custom;
	
	public ObservableCollection<ScannerPresetViewModel> Combined { get; } = new();

	public ScannerPresetManager(IReadOnlyList<ScannerPresetViewModel> readOnlyPresets, 
		ObservableCollection<ScannerPresetViewModel> userPresets) {
		ArgumentNullException.ThrowIfNull(readOnlyPresets);
		ArgumentNullException.ThrowIfNull(userPresets);
		ReadOnlyPresets = readOnlyPresets;
		UserPresets = userPresets;
		UserPresets.CollectionChanged += UserPresetsOnCollectionChanged;
		Populate();
	}

	/// <summary>
	/// Custom sits at index 0 of Combined: a new value replaces the old instance at the head, and
	/// null simply removes it.
	/// </summary>
	public ScannerPresetViewModel? Custom {
		get => _custom;
		set {
			if (_custom == value) {
				return;
			}

			Combined.Remove(_custom);

			if (value != null) {
				Combined.Insert(0, value);
			}

			_custom = value;
		}
	}

	public IReadOnlyList<ScannerPresetViewModel> ReadOnlyPresets { get; }
	public ObservableCollection<ScannerPresetViewModel> UserPresets { get; }

	/// <summary>
	/// Combined is searched first, so Custom and user presets take precedence over a read-only
	/// preset with the same name.
	/// </summary>
	public ScannerPresetViewModel? PresetByName(string name) {
		return Combined.ByName(name, StringComparison.CurrentCulture, false) 
			?? ReadOnlyPresets.ByName(name, StringComparison.CurrentCulture, true);
	}

	private void UserPresetsOnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) {
		switch (e.Action) {
			case NotifyCollectionChangedAction.Add: {
				if (e.NewItems == null) {
					break;
				}

				// User indexes shift by one while Custom holds the head: an add at user index 2
				// lands at Combined index 3.
				var insertAt = e.NewStartingIndex + (Custom != null ? 1 : 0);
				foreach (ScannerPresetViewModel preset in e.NewItems) {
					Combined.Insert(insertAt++, preset);
				}

				break;
			}
			case NotifyCollectionChangedAction.Remove: {
				if (e.OldItems == null) {
					break;
				}

				foreach (ScannerPresetViewModel preset in e.OldItems) {
					Combined.Remove(preset);
				}

				break;
			}
			// Reset carries no item lists, so Combined is rebuilt from Custom and the current
			// UserPresets.
			case NotifyCollectionChangedAction.Reset: {
				Populate();
				break;
			}
		}
	}

	private void Populate() {
		Combined.Clear();

		if (Custom != null) {
			Combined.Add(Custom);
		}

		foreach (var preset in UserPresets) {
			Combined.Add(preset);
		}
	}

	public void Dispose() {
		UserPresets.CollectionChanged -= UserPresetsOnCollectionChanged;
	}
}
