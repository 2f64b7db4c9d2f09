namespace caltaVan.Core.Behaviors;

/// <summary>
/// A list view model whose rows change in place: it reports each batch of changed row indexes so
/// the tree list redraws only those rows.
/// </summary>
public interface ITreeListIndexUpdateSource
{
    IObservable<IReadOnlyList<int>> RowUpdates { get; }
}
