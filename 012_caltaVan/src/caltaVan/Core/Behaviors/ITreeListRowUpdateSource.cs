namespace caltaVan.Core.Behaviors;

/// <summary>
/// A view model whose tree rows change in place: it reports each batch of changed row objects so
/// the tree list redraws only those rows.
/// </summary>
public interface ITreeListRowUpdateSource
{
    IObservable<IReadOnlyList<object>> RowUpdates { get; }
}
