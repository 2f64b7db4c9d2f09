using System.Collections.ObjectModel;
using System.Windows.Input;
using BaseClasses.Utils;
using BaseUtils.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.Core.Columns;
using caltaVan.Core.Extensions;
using caltaVan.UI.Scanner.Filters;
using caltaVan.UI.Scanner.Records;
using caltaVan.UI.Scanner.Service;
using ScannerPreset = caltaVan.UI.Scanner.ViewModels.ScannerPresetViewModel;

namespace caltaVan.UI.Scanner;

/// <summary>
/// Represents the view model for managing scanner requests and filters.
/// </summary>
public class ScannerRequestViewModel : ObservableObject, IDisposable {
	/// <summary>
	/// Initializes a new instance of the <see cref="ScannerRequestViewModel" /> class.
	/// </summary>
	/// <param name="scannerVm">The owning scanner view model.</param>
	public ScannerRequestViewModel(ScannerViewModel scannerVm) {
		ScannerVm = scannerVm;
		// The custom slot starts filled, so editing a built-in preset reuses this copy instead of
		// creating one.
		PresetsManager = new ScannerPresetManager(PresetProvider.ReadOnlyPresets, PresetProvider.Presets) {
			Custom = ScannerUtils.CreateDefaultCustomPreset(), 
		};
		PresetSelector = new PresetSelectorViewModel(this);
		ClearFiltersCommand = new RelayCommand(ClearFilters);
		EnableFilterCommand = new RelayCommand<FilterViewModel>(EnableFilter);
		DisableFilterCommand = new RelayCommand<FilterViewModel>(DisableFilter);
		FiltersGroups = CreateFilters();
		// Saved presets win; built-in ones are the fallback. With neither, CurrentPreset stays
		// null and the first request change creates a custom preset.
		CurrentPreset = Presets.FirstOrDefault() ?? PresetsManager.ReadOnlyPresets.FirstOrDefault();
		UpdateTexts();
		PresetSelector.UpdateCommands();
	}

	/// <summary>
	/// Releases the resources held by the preset manager.
	/// </summary>
	public void Dispose() {
		PresetsManager.Dispose();
	}

	/// <summary>
	/// Gets the scanner view model responsible for managing the scanner presets and other related functionalities.
	/// </summary>
	public ScannerViewModel ScannerVm { get; }
	/// <summary>
	/// Gets the instance of ScannerPresetManager responsible for managing scanner presets,
	/// including editable custom presets derived from a combination of read-only and editable presets.
	/// </summary>
	public ScannerPresetManager PresetsManager { get; }
	/// <summary>
	/// Represents the view model for managing the selection of scanner presets.
	/// It facilitates preset selection, including saving and editing operations.
	/// </summary>
	public PresetSelectorViewModel PresetSelector { get; }
	/// <summary>
	/// Gets the provider responsible for managing and retrieving scanner preset configurations.
	/// </summary>
	public IScannerPresetProvider PresetProvider => ScannerVm.PresetProvider;

	/// <summary>
	/// Gets or sets the column definition view model that contains the definition of columns used to sort/filter request results.
	/// </summary>
	public required ColumnDefinitionViewModel ColumnDefinition { get; init; }
	
	#region Properties
	/// <summary>Current scanner request object.</summary>
	private ScannerRequest _currentScannerRequest = new() {
		Filters = new List<ScannerFilterItem>(), 
		OrderBy = ScannerOrderBy.Default, 
		Limit = ScannerLimit.Default, 
		Page = ScannerPage.Empty,
	};
	/// <summary>Set while a preset is being changed.</summary>
	private bool _changingPreset;
	/// <summary>Set while a request is being loaded or the filters are being cleared.</summary>
	private bool _changingRequest;
	/// <summary>
	/// Gets or sets the match result containing the number of matching symbols and the total number of symbols.
	/// </summary>
	public MatchResult MatchResult {
		get => _matchResult;
		set => SetProperty(ref _matchResult, value);
	}
	private MatchResult _matchResult = MatchResult.Default;
	/// <summary>
	/// Gets a collection of frequently used filters grouped for ease of access.
	/// </summary>
	public IReadOnlyList<GroupedFilters> FiltersGroups { get; }
	/// <summary>
	/// Collection of currently active filters.
	/// </summary>
	public ObservableCollection<FilterViewModel> Filters { get; } = [];
	/// <summary>
	/// Callback for preset changes.
	/// </summary>
	public required Action<ScannerPreset> PresetChangeHandler { get; init; }
	/// <summary>
	/// Gets or sets a value indicating whether the scanner request editor is visible.
	/// </summary>
	public bool ShowEditor {
		get => _showEditor;
		set => SetProperty(ref _showEditor, value);
	}
	/// <summary>Default value <c>true</c>.</summary>
	private bool _showEditor = true;
	/// <summary>Gets the combined collection of read-only and editable presets.</summary>
	public ObservableCollection<ScannerPreset> Presets => PresetsManager.Combined;
	/// <summary>
	/// Gets or sets the current scanner preset. Setting this value loads the preset's request.
	/// </summary>
	public ScannerPreset? CurrentPreset {
		get => _currentPreset;
		set {
			// Guards against re-entry: LoadRequest and the handler below can set CurrentPreset
			// again, and switching to a custom copy happens from inside this setter's call chain.
			if (_changingPreset) return;
			try {
				_changingPreset = true;
				// Selecting the same preset again does not reload its request.
				if (!SetProperty(ref _currentPreset, value)) return;
				LoadRequest(value?.Request);
				// Invoked even when the value is null, so the handler receives null in that case.
				PresetChangeHandler?.Invoke(value!);
				PresetSelector.UpdateCommands();
			}
			finally {
				_changingPreset = false;
			}
		}
	}
	/// <summary>Internal backing for <see cref="CurrentPreset" />.</summary>
	private ScannerPreset? _currentPreset;

	/// <summary>
	/// Gets or sets the current scanner request object.
	/// </summary>
	public ScannerRequest CurrentScannerRequest {
		get => _currentScannerRequest;
		set {
			if (!SetProperty(ref _currentScannerRequest, value)) return;
			OnCurrentScannerRequestChange(value);
		}
	}
	/// <summary>
	/// Gets or sets the maximum number of results to return. Setting this to a value that is different from the current
	/// limit will set <see cref="CurrentScannerRequest">CurrentScannerRequest</see>
	/// and set <see cref="NewResultsLimitSet">NewResultsLimitSet</see> to true.
	/// </summary>
	public int ResultsLimit {
		get => _resultsLimit;
		set {
			if (!SetProperty(ref _resultsLimit, value)) return;
			// Only a limit that differs from the request's raises the flag and replaces the
			// request; matching values just update the bound property.
			if (CurrentScannerRequest.Limit.Limit == value) return;
			NewResultsLimitSet = true;
			// Records are replaced, not mutated, so the CurrentScannerRequest setter runs and the
			// preset logic sees the change.
			CurrentScannerRequest = CurrentScannerRequest with { Limit = new ScannerLimit(ResultsLimit), };
		}
	}
	/// <summary>
	/// Internal backing for <see cref="ResultsLimit" />.
	/// Defaults to <see cref="ScannerLimit.Default">ScannerLimit.Default.Limit</see>.
	/// </summary>
	private int _resultsLimit = ScannerLimit.Default.Limit;
	/// <summary>Gets or sets if a new results limit has been set since the last time updating.</summary>
	public bool NewResultsLimitSet {
		get => _newResultsLimitSet;
		set => SetProperty(ref _newResultsLimitSet, value);
	}
	/// <summary>Internal backing for <see cref="NewResultsLimitSet" />.</summary>
	private bool _newResultsLimitSet;
	/// <summary>
	/// Gets the selectable values for the maximum number of results.
	/// </summary>
	public List<NamedItem<int>> ResultsLimitItemSource { get; } = [
		new NamedItem<int>(Name: "25", Value: 25),
		new NamedItem<int>(Name: "50", Value: 50),
		new NamedItem<int>(Name: "100", Value: 100),
		new NamedItem<int>(Name: "200", Value: 200),
		new NamedItem<int>(Name: "500", Value: 500),
	];
	/// <summary>
	/// Gets the formatted text representation of the request. This includes information about the applied filters.
	/// </summary>
	public ObservableCollection<FormattedText> RequestTexts { get; } = [];
	#endregion // Properties

	#region Filtering and Presets
	/// <summary>
	/// Gets the command for clearing all applied filters in the scanner request.
	/// This command removes all active filters from the <see cref="Filters">Filters</see> collection and
	/// updates the scanner request.
	/// </summary>
	public RelayCommand ClearFiltersCommand { get; }
	/// <summary>
	/// Clears all filters and updates the request accordingly.
	/// </summary>
	private void ClearFilters() {
		try {
			_changingRequest = true;
			// Deactivated before clearing, because after Clear the filters are no longer reachable
			// through this collection.
			foreach (var filter in Filters) filter.IsActive = false;
			Filters.Clear();
			CurrentScannerRequest = CurrentScannerRequest with { Filters = Array.Empty<ScannerFilterItem>(), };
			// Clearing counts as an edit even when no filter was active.
			if (CurrentPreset is not null) CurrentPreset.IsDirty = true;
			PresetSelector.UpdateCommands();
		}
		finally {
			_changingRequest = false;
		}
		// The summary follows the cleared filters ("Filters: None").
		UpdateTexts();
	}

	/// <summary>
	/// Gets the command for enabling a filter. This command adds a filter to the <see cref="Filters">Filters</see>
	/// collection,
	/// marking it as active.
	/// </summary>
	public ICommand EnableFilterCommand { get; }
	/// <summary>
	/// Enables a filter by adding it to the <see cref="Filters">Filters</see> collection.
	/// </summary>
	/// <param name="filter">The <see cref="FilterViewModel">FilterViewModel</see> to be enabled.</param>
	/// <remarks>This will add the filter to the list of active filters and mark it as active.</remarks>
	public void EnableFilter(FilterViewModel? filter) {
		// Duplicates are ignored, so the list holds each filter once.
		if (filter == null || Filters.Contains(filter)) return;
		Filters.Add(filter);
		filter.IsActive = true;
	}

	/// <summary>
	/// Gets the command for disabling a filter. This command removes a specific filter from the active filters collection
	/// and deactivates it.
	/// </summary>
	public ICommand DisableFilterCommand { get; }
	/// <summary>
	/// Disables a specific filter by removing it from the list of active filters.
	/// </summary>
	/// <param name="filter">The filter to be disabled, represented as a <see cref="FilterViewModel">FilterViewModel</see>.</param>
	/// <remarks>This method deactivates the filter, removes it from the <see cref="Filters">Filters</see> collection.</remarks>
	private void DisableFilter(FilterViewModel? filter) {
		// Remove returning false means the filter was not active; it is then left untouched.
		if (filter == null || !Filters.Remove(filter)) return;
		filter.IsActive = false;
	}

	/// <summary>
	/// Creates the grouped filters and wires their commands and change callbacks.
	/// </summary>
	/// <returns>A list containing grouped filters with their corresponding filter view models and commands.</returns>
	private IReadOnlyList<GroupedFilters> CreateFilters() {
		var filterGroups = ScannerUtils.CreateGroupedFilters();
		foreach (var group in filterGroups)
			foreach (var filter in group.Filters) {
				filter.EnableCommand = EnableFilterCommand;
				filter.DisableCommand = DisableFilterCommand;
				filter.OnFilterChanged = OnFilterChanged;
				// Syncs the selected named range with the filter's initial values before any
				// preset is loaded.
				if (filter is MinMaxFilterViewModel vm) vm.UpdateSelectedNamed();
			}

		return filterGroups;
	}

	/// <summary>
	/// Handles the event when a filter value is changed. This method updates the scanner request filters, updates the
	/// presets (and
	/// marks as dirty), updates the request UI text and enables the filter(s).
	/// </summary>
	/// <param name="filter">The filter view model that was changed.</param>
	private void OnFilterChanged(FilterViewModel? filter) {
		// Skipped during bulk loads and clears, where each filter change would otherwise rebuild
		// the request one filter at a time.
		if (_changingRequest || filter == null) return;
		// Snapshot taken before the request is replaced, because that can switch presets and
		// reload filters; re-enabling afterwards restores the filters the user had on.
		var prev = Filters.ToList();
		// One filter can yield several request items, for example a min and a max bound.
		var filterItems = Filters.Select(x => x.ToRequests()).SelectMany(x => x).ToList();
		CurrentScannerRequest = CurrentScannerRequest with { Filters = filterItems, };
		if (CurrentPreset is not null) CurrentPreset.IsDirty = true;
		PresetSelector.UpdateCommands();
		UpdateTexts();
		// EnableFilter skips filters already in the list, so this only re-adds those dropped by a
		// preset reload.
		foreach (var p in prev) EnableFilter(p);
	}

	/// <summary>
	/// Synchronizes the formatted text representation with the current state of the scanner request. This method updates
	/// the
	/// string representation of the applied filters.
	/// </summary>
	/// <remarks>
	/// It combines the filter descriptions, joins them with commas, and updates
	/// the <see cref="RequestTexts">RequestTexts</see> collection to reflect the current filter state.
	/// </remarks>
	private void UpdateTexts() {
		// A filter with no values gives no text, and no separator.
		var texts = Filters.Select(x => x.ToRequestText().ToList()).Where(x => x.Count > 0);
		var combined = new List<FormattedText> { new("Filters: ") };
		foreach (var filter in texts) {
			// Count above one means a filter text was already added after the "Filters: " prefix,
			// so a separator is needed.
			if (combined.Count > 1) combined.Add(new FormattedText(", "));
			combined.AddRange(filter);
		}
		// No active filters gives "Filters: None".
		if (combined.Count == 1) combined.Add(new FormattedText(Text: "None", IsItalic: true));
		RequestTexts.Clear();
		RequestTexts.AddRange(combined);
	}

	/// <summary>
	/// Applies the specified scanner request by updating the current filters and their settings.
	/// </summary>
	/// <param name="request">The scanner request to be applied. Null values in the filter list are ignored.</param>
	/// <remarks>
	/// This method clears existing filters, updates the filter settings based on the provided request,
	/// and applies the current results limit. Updates the UI to reflect the applied filter.
	/// </remarks>
	public void LoadRequest(ScannerRequest? request) {
		try {
			_changingRequest = true;
			// Iterates a copy because DisableFilter removes from Filters.
			foreach (var filter in Filters.ToList()) DisableFilter(filter);
			// Resets every filter, not just active ones, so values from the previous preset do not
			// leak into the new one.
			ResetFilters();
			// A null request leaves all filters off and the current request unchanged; the finally
			// block still clears the flag.
			if (request == null) return;
			var requestFilters = request.Filters;
			// Items whose field has no matching filter are dropped without error.
			foreach (var fi in requestFilters) {
				if (fi == null) continue;
				var filterVm = FindFilter(fi.FieldName);
				if (filterVm != null) {
					if (!filterVm.IsActive) EnableFilter(filterVm);
					filterVm.Apply(fi);
				}
			}
			// Mutates the passed request, so the preset's stored request takes the current limit
			// rather than keeping its own.
			request.Limit = new ScannerLimit(ResultsLimit);
			// Setting the request here can enter OnCurrentScannerRequestChange while
			// _changingPreset is set; its CurrentPreset assignments are then ignored by the guard.
			CurrentScannerRequest = request;
			UpdateTexts();
		}
		finally {
			_changingRequest = false;
		}
	}

	/// <summary>
	/// Resets all filters to their initial state.
	/// </summary>
	private void ResetFilters() {
		foreach (var group in FiltersGroups) foreach (var filter in group.Filters) filter.Reset();
	}

	/// <summary>
	/// Searches for a filter that matches the specified field.
	/// </summary>
	/// <param name="field">The field to search for within the filter collections.</param>
	/// <returns>The matching <see cref="FilterViewModel">FilterViewModel</see> if found; otherwise, null.</returns>
	private FilterViewModel? FindFilter(ScannerField field) =>
		FiltersGroups.SelectMany(group => group.Filters).FirstOrDefault(filter =>
			filter.FieldName.FieldName == field.FieldName);
	#endregion

	#region Ordering
	/// <summary>
	/// Updates the ordering of the current scanner request, ensuring that the new ordering is reflected
	/// in the request's properties.
	/// </summary>
	/// <param name="orderBy">
	/// The new ordering to be applied, specifying the order in which results are retrieved and displayed.
	/// </param>
	/// <remarks>
	/// If the specified ordering (<paramref name="orderBy" />) is identical to the current one, no update is performed.
	/// </remarks>
	public void UpdateOrdering(ScannerOrderBy orderBy) {
		// Sort changes raised while a preset loads come from the preset itself and must not count
		// as an edit.
		if (_changingPreset) return;
		if (CurrentScannerRequest.OrderBy == orderBy) return;
		CurrentScannerRequest = CurrentScannerRequest with { OrderBy = orderBy, };
	}
	#endregion // Ordering

	#region Current Scanner Request
	/// <summary>
	/// Handles the event when the current scanner request is changed, updating the relevant properties.
	/// </summary>
	/// <param name="request">The new <see cref="ScannerRequest">ScannerRequest</see> instance.</param>
	/// <remarks>
	/// Exits early if the provided request's filters are identical to the current preset's filters.
	/// </remarks>
	private void OnCurrentScannerRequestChange(ScannerRequest? request) {
		if (request == null) return;
		// Equals on the filter list compares references for ordinary lists, so this mainly catches
		// the preset's own list being set back.
		if (request.Filters.Equals(((ScannerRequest?)CurrentPreset?.Request)?.Filters)) return;
		if (CurrentPreset == null) {
			var preset = CreateCustomPreset(request);
			PresetsManager.Custom = preset;
			CurrentPreset = preset;
			return;
		}
		// Built-in presets are never edited in place; edits go to the single custom preset, which
		// takes the built-in's name and columns.
		if (CurrentPreset.IsReadOnly) {
			var preset = PresetsManager.Custom;
			if (preset is null) {
				preset = CreateCustomPreset(request, CurrentPreset.Name);
				PresetsManager.Custom = preset;
			}
			else {
				preset.Name = CurrentPreset.Name;
				preset.Request = request;
				preset.Columns = CurrentPreset.Columns;
			}
			CurrentPreset = preset;
			return;
		}
		// An editable preset keeps the new request directly.
		CurrentPreset.Request = request;
	}

	/// <summary>
	/// Creates a custom scanner preset with the current filters and settings.
	/// </summary>
	/// <param name="request">The <see cref="ScannerRequest">ScannerRequest</see> to use for the preset.</param>
	/// <param name="name">The name of the preset.</param>
	private ScannerPreset CreateCustomPreset(ScannerRequest request, string? name = null) =>
		new(name ?? "New scan") { IsReadOnly = false, Request = request, Columns = ColumnDefinition.GetVisibleColumnNames(), };

	/// <summary>
	/// Handles changes to the current list of columns displayed in the scanner.
	/// </summary>
	public void UpdateColumns() {
		// Column changes made while a preset applies its own layout are not edits.
		if (_changingPreset) return;
		var preset = CurrentPreset;
		if (preset == null) return;
		var columns = ColumnDefinition.GetVisibleColumnNames();
		// Same names in the same order count as no change, so reordering columns does count.
		if (columns.SequenceEqual(preset.Columns)) return;
		if (preset.IsReadOnly) {
			var custom = PresetsManager.Custom;
			if (custom is null) {
				custom = CreateCustomPreset(preset.Request);
				PresetsManager.Custom = custom;
			}
			else custom.Request = preset.Request;
			custom.Columns = columns;
			custom.IsDirty = true;
			CurrentPreset = custom;
		}
		else {
			preset.Columns = columns;
			preset.IsDirty = true;
		}
		PresetSelector.UpdateCommands();
	}
	#endregion
}
