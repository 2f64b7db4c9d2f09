using System.Reactive.Concurrency;
using caltaVan.UI.MicrostructureFeed;

namespace caltaVan.Services;

/// <summary>
/// The level 2 book of a symbol as snapshots at most once per interval (300 ms by default), one
/// shared feed per symbol and interval, and as a price ladder of the best levels on each side.
/// </summary>
public interface ILevel2BookService
{
    IObservable<L2BookSnapshot> ObserveBook(string symbol, TimeSpan? interval = null);

    IObservable<L2BookSnapshot> ObserveBook(string symbol, SynchronizationContextScheduler scheduler, TimeSpan? interval = null);

    IObservable<BookLadderSnapshot> ObserveBookLadder(string symbol, Func<int> levelsProvider, SynchronizationContextScheduler scheduler, TimeSpan? interval = null);
}
