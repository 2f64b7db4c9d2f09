using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using caltaVan.UI.Scanner.Records;
using caltaVan.UI.Scanner.Service;

namespace caltaVan.UI.Scanner.Filters;

/// <summary>
/// A range filter: values from Minimum and up to Maximum, either bound optional. Named ranges
/// offer set bounds by name; the one matching the bounds is selected.
/// </summary>
public partial class MinMaxFilterViewModel : FilterViewModel
{
    [ObservableProperty]
    private decimal? _minimum;

    [ObservableProperty]
    private decimal? _maximum;

    [ObservableProperty]
    private NamedItem<(decimal? Min, decimal? Max)>? _selectedNamed;

    private bool _selectingNamed;

    /// <summary>
    /// Starts with "Any" (no bounds).
    /// </summary>
    public IReadOnlyList<NamedItem<(decimal? Min, decimal? Max)>> NamedRanges { get; init; } = [new("Any", (null, null))];

    public override void Reset()
    {
        Minimum = null;
        Maximum = null;
    }

    /// <summary>
    /// Selects the named range whose bounds are the filter's (none when no name fits).
    /// </summary>
    public void UpdateSelectedNamed()
    {
        _selectingNamed = true;
        try
        {
            SelectedNamed = NamedRanges.FirstOrDefault(named => named.Value == (Minimum, Maximum));
        }
        finally
        {
            _selectingNamed = false;
        }
    }

    public override IEnumerable<ScannerFilterItem> ToRequests()
    {
        if (Minimum is { } min)
            yield return new ScannerFilterItem(FieldName, FilterOperator.GreaterOrEqual, min.ToString(CultureInfo.InvariantCulture));
        if (Maximum is { } max)
            yield return new ScannerFilterItem(FieldName, FilterOperator.LessOrEqual, max.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// An item of another operator, or a value that is no number, changes nothing.
    /// </summary>
    public override void Apply(ScannerFilterItem item)
    {
        if (!decimal.TryParse(item.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
            return;
        if (item.Operator == FilterOperator.GreaterOrEqual)
            Minimum = value;
        else if (item.Operator == FilterOperator.LessOrEqual)
            Maximum = value;
    }

    /// <summary>
    /// Nothing while inactive or without bounds; else the name and " 5 to 10", " > 5" or " < 10".
    /// </summary>
    public override IEnumerable<FormattedText> ToRequestText()
    {
        if (!IsActive || (Minimum is null && Maximum is null))
            yield break;

        yield return new FormattedText(DisplayName);
        if (Minimum is { } min && Maximum is { } max)
            yield return new FormattedText(" " + Show(min) + " to " + Show(max), true);
        else if (Minimum is { } onlyMin)
            yield return new FormattedText(" > " + Show(onlyMin), true);
        else
            yield return new FormattedText(" < " + Show(Maximum!.Value), true);
    }

    private static string Show(decimal value) => value.ToString("#,##0.##", CultureInfo.CurrentCulture);

    partial void OnMinimumChanged(decimal? value) => OnBoundChanged();

    partial void OnMaximumChanged(decimal? value) => OnBoundChanged();

    private void OnBoundChanged()
    {
        if (!_selectingNamed)
            UpdateSelectedNamed();
        OnFilterChanged?.Invoke(this);
    }

    /// <summary>
    /// Picking a named range sets both bounds to it.
    /// </summary>
    partial void OnSelectedNamedChanged(NamedItem<(decimal? Min, decimal? Max)>? value)
    {
        if (_selectingNamed || value is null)
            return;
        _selectingNamed = true;
        try
        {
            Minimum = value.Value.Min;
            Maximum = value.Value.Max;
        }
        finally
        {
            _selectingNamed = false;
        }
    }
}
