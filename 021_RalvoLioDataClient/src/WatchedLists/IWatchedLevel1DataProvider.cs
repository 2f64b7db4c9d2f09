/*
 * Disposable provider of watched Level1 data, cached under a (category, string) key.
 */
using DynamicData;

namespace RalvoLio.DataClient.WatchedLists;

public interface IWatchedLevel1DataProvider<TCategory> : IDisposable
{
    IObservableCache<WatchedLevel1Data<TCategory>, (TCategory, string)> WatchedL1Data { get; }
}
