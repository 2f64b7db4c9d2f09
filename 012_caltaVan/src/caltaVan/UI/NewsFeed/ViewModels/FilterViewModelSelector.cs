/*
 * A filter that picks one value from a fixed list of named items and reads and writes it in a
 * NewsFeedPagedQuery through the Getter and Setter delegates. It counts as active when the loaded
 * value differs from DefaultValue, and each real change of Value is reported through
 * OnFilterChanged.
 */
using caltaVan.UI.NewsFeed.ViewModels;
using caltaVan.UI.Scanner.Records;
using RalvoLio.Models.News.NewsFeed;

namespace caltaVan.UI.NewsFeed.ViewModels;

public partial class FilterViewModelSelector<T> : FilterViewModel
{
    private T _value = default!;

    public required IReadOnlyList<NamedItem<T>> Items { get; init; }

    /// <summary>
    /// Function to get value from the query. Called by Load.
    /// </summary>
    public required Func<NewsFeedPagedQuery, T?> Getter { get; init; }

    /// <summary>
    /// Function to set value in the query. Called by Save.
    /// </summary>
    public required Action<NewsFeedPagedQuery, T> Setter { get; init; }

    public required T DefaultValue { get; init; }

    public T Value
    {
        get => _value;
        set
        {
            // SetProperty returns false for an equal value, so no callback fires in that case.
            if (SetProperty(ref _value, value))
            {
                OnFilterChanged?.Invoke(this);
            }
        }
    }

    public override void Reset() => Value = DefaultValue;

    public override IEnumerable<FormattedText> ToRequestText()
    {
        if (!IsActive)
        {
            yield break;
        }

        yield return new(DisplayName + " = ", false);

        // Shows the display text of the first item whose value equals Value. If no item matches,
        // only the label fragment is yielded.
        if (Items.FirstOrDefault(x => Equals(x.Value, Value)) is { } item)
        {
            yield return new(item.DisplayValue, true);
        }
    }

    public override void Load(NewsFeedPagedQuery query)
    {
        var value = Getter(query);
        IsActive = !Equals(value, DefaultValue);
        // Value takes the query's value as it is, including null.
        Value = value!;
    }

    /// <summary>
    /// Compares only Value with the query, not IsActive. It writes to the query and returns true
    /// only when the two differ.
    /// </summary>
    public override bool Save(NewsFeedPagedQuery query)
    {
        if (Equals(Getter(query), Value))
        {
            return false;
        }

        Setter(query, Value);
        return true;
    }
}

[Obsolete("Use generic FilterViewModelSelector<> with type parameter instead. This is only for XAML type.")]
public class FilterViewModelSelectorString : FilterViewModelSelector<string>;
