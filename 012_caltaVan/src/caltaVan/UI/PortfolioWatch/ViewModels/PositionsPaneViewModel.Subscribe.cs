using System;
using System.Reactive.Linq;
using DynamicData;
using RalvoLio.DataClient.Portfolio;
using RalvoLio.DataClient.Portfolio.Interfaces;

namespace caltaVan.UI.PortfolioWatch.ViewModels
{
    public sealed partial class PositionsPaneViewModel
    {
        /// <summary>
        /// Projects the open (or closed) positions of one dataset into <see cref="Rows"/> on the
        /// pane's scheduler; updated positions refresh their row in place and every batch of
        /// changed rows is reported through <see cref="RowUpdates"/>.
        /// </summary>
        private IDisposable Subscribe<TKey>(IObservableCache<IPortfolioPosition, TKey> positions, bool open, bool includeLegs)
            where TKey : notnull
        {
            return positions
                .Connect()
                .Filter(position => position.IsOpen() == open)
                .ObserveOn(_scheduler)
                .TransformWithInlineUpdate(
                    position => CreateRow(position, includeLegs),
                    (row, position) => row.Apply(position, null, includeLegs, false))
                .Do(changes => _rowUpdates.OnNext(CollectDirtyRows(changes, includeLegs)))
                .Bind(Rows, 50)
                .Subscribe();
        }
    }
}
