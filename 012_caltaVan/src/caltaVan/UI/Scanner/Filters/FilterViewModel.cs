using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.UI.Scanner.Records;
using caltaVan.UI.Scanner.Service;

namespace caltaVan.UI.Scanner.Filters;

/// <summary>
/// One filter of the scanner's editor, over one field of the scan. Switching it on or off, or
/// changing its values, reports the change through OnFilterChanged.
/// </summary>
public abstract partial class FilterViewModel : ObservableObject
{
    [ObservableProperty]
    private bool _isActive;

    public required string DisplayName { get; init; }

    /// <summary>
    /// The scanner field the filter's request items are about.
    /// </summary>
    public required ScannerField FieldName { get; init; }

    /// <summary>
    /// Adds the filter to the active filters; run by ToggleCommand.
    /// </summary>
    public ICommand? EnableCommand { get; set; }

    /// <summary>
    /// Removes the filter from the active filters; run by ToggleCommand.
    /// </summary>
    public ICommand? DisableCommand { get; set; }

    public Action<FilterViewModel>? OnFilterChanged { get; set; }

    /// <summary>
    /// Back to no values.
    /// </summary>
    public abstract void Reset();

    /// <summary>
    /// The request items this filter asks for (none while it has no values).
    /// </summary>
    public abstract IEnumerable<ScannerFilterItem> ToRequests();

    /// <summary>
    /// Takes the value of one request item of this filter's field.
    /// </summary>
    public abstract void Apply(ScannerFilterItem item);

    /// <summary>
    /// The filter's part of the request summary: its name, then its values in italics.
    /// </summary>
    public abstract IEnumerable<FormattedText> ToRequestText();

    [RelayCommand]
    private void Toggle(bool enable) => (enable ? EnableCommand : DisableCommand)?.Execute(this);

    partial void OnIsActiveChanged(bool value) => OnFilterChanged?.Invoke(this);
}
