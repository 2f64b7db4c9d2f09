/*
 * Defines the filter rows of the news feed query editor. Each filter can load its state from a
 * NewsFeedPagedQuery, write it back, reset, and describe itself as text fragments for a request
 * summary. The range variant keeps optional minimum and maximum bounds and moves them through the
 * Getter and Setter delegates given at creation. Changes to IsActive or to either bound are
 * reported through OnFilterChanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using caltaVan.UI.Scanner.Records;
using System.Windows.Input;
using RalvoLio.Models.News.NewsFeed;

namespace caltaVan.UI.NewsFeed.ViewModels;

public abstract partial class FilterViewModel : ObservableObject
{
    [ObservableProperty]
    private bool _isActive;

    public required string DisplayName { get; init; }

    /// <summary>
    /// Command to enable the filter. Called by ToggleCommand.
    /// </summary>
    public ICommand? EnableCommand { get; set; }

    /// <summary>
    /// Command to disable the filter. Called by ToggleCommand.
    /// </summary>
    public ICommand? DisableCommand { get; set; }

    public abstract void Reset();

    public abstract IEnumerable<FormattedText> ToRequestText();

    public abstract void Load(NewsFeedPagedQuery query);

    /// <summary>
    /// Derived classes return whether they changed the query.
    /// </summary>
    public abstract bool Save(NewsFeedPagedQuery query);

    /// <summary>
    /// Takes a bool parameter: true runs EnableCommand and false runs DisableCommand, each with
    /// this filter as the argument. An unset command makes the toggle do nothing.
    /// </summary>
    [RelayCommand]
    private void Toggle(bool enable) => (enable ? EnableCommand : DisableCommand)?.Execute(this);

    public Action<FilterViewModel>? OnFilterChanged { get; set; }

    /// <summary>
    /// Runs only on an actual change, because the generated setter skips equal values.
    /// </summary>
    partial void OnIsActiveChanged(bool value) => OnFilterChanged?.Invoke(this);
}

public partial class FilterViewModel<T> : FilterViewModel
    where T : struct
{
    [ObservableProperty]
    private T? _minimum;

    [ObservableProperty]
    private T? _maximum;

    /// <summary>
    /// Function to get value of a single number as string. Called by ToRequestString.
    /// </summary>
    public Func<T?, string>? ValueToDisplay { get; init; }

    /// <summary>
    /// Function to get value from the query. Called by Load.
    /// </summary>
    public required Func<NewsFeedPagedQuery, RangeFilter<T>?> Getter { get; init; }

    /// <summary>
    /// Function to set value in the query. Called by Save.
    /// </summary>
    public required Action<NewsFeedPagedQuery, RangeFilter<T>?> Setter { get; init; }

    public override void Reset()
    {
        Minimum = null;
        Maximum = null;
    }

    public override IEnumerable<FormattedText> ToRequestText()
    {
        // An inactive filter, or one with neither bound, yields nothing. Otherwise the name comes
        // first flagged false, then one range fragment flagged true.
        if (!IsActive)
        {
            yield break;
        }

        var min = Minimum;
        var max = Maximum;
        if (min == null && max == null)
        {
            yield break;
        }

        yield return new(DisplayName, false);

        // For example, Minimum 5 and Maximum 10 give " 5 to 10", only Minimum 5 gives " > 5", and
        // only Maximum 10 gives " < 10".
        if (min is { } minValue && max is { } maxValue)
        {
            yield return new(" " + GetTextForValue(minValue) + " to " + GetTextForValue(maxValue), true);
        }
        else if (min is { } onlyMinValue)
        {
            yield return new(" > " + GetTextForValue(onlyMinValue), true);
        }
        else if (max is { } onlyMaxValue)
        {
            yield return new(" < " + GetTextForValue(onlyMaxValue), true);
        }
    }

    /// <summary>
    /// Each property that changes here raises OnFilterChanged, so one Load can raise it up to three
    /// times.
    /// </summary>
    public override void Load(NewsFeedPagedQuery query)
    {
        var getter = Getter;
        var range = getter(query);
        // A query with no range turns the filter off and clears both bounds.
        if (range == null)
        {
            IsActive = false;
            Reset();
            return;
        }

        IsActive = true;
        Minimum = range.Min;
        Maximum = range.Max;
    }

    /// <summary>
    /// The previous range is read before writing so the return value can tell whether the query
    /// changed.
    /// </summary>
    public override bool Save(NewsFeedPagedQuery query)
    {
        var getter = Getter;
        var range = getter(query);

        if (IsActive)
        {

            // When active with at least one bound, a new range is stored and the result of
            // comparing it with the old one by != is returned.
            if (Minimum != null || Maximum != null)
            {
                var newRange = new RangeFilter<T>
                {
                    Min = Minimum,
                    Max = Maximum,
                };
                Setter(query, newRange);
                return newRange != range;
            }
        }

        // An inactive filter, or an active one with both bounds empty, clears the query's range.
        // This reports a change only if a range was there before; for example, an inactive filter
        // over a query with no range returns false.
        Setter(query, null);
        return range != null;
    }

    /// <summary>
    /// Uses ValueToDisplay when it is set, otherwise the value's ToString, with null mapped to an
    /// empty string.
    /// </summary>
    private string GetTextForValue(T value) => ValueToDisplay is { } func ? func(value) : value.ToString() ?? string.Empty;

    partial void OnMinimumChanged(T? value) => OnFilterChanged?.Invoke(this);

    partial void OnMaximumChanged(T? value) => OnFilterChanged?.Invoke(this);
}

[Obsolete("Use generic FilterViewModel<T> with type parameter instead. This is only for XAML type.")]
public class FilterViewModelDecimal: FilterViewModel<decimal>;
