using System;
using System.Threading.Tasks;
using CybeVio.ChartControl;
using CybeVio.Data;
using RalvoLio.DataClient.Subscriptions;
using Sessions;

namespace caltaVan.UI.CybeVio.Component
{
    /// <summary>
    /// The load both chart hosts (the toolbar's CybeVioWpfComponent and the shell's
    /// CybeVioViewModel) run, and the step they take once a load's bars are in: the range is
    /// applied so the bottom axis ends at the last bar, the chart's orders and trades are drawn
    /// again, and the chart then follows the subscribed bars. Trades and bar
    /// updates change the bars on the feed's thread; each change is taken on the chart's
    /// dispatcher. Dispose unhooks the bars.
    /// </summary>
    public sealed class CybeVioLiveRange : IDisposable
    {
        private readonly ChartModel _model;
        private ValuesSet? _values;
        private int _barCount;

        public CybeVioLiveRange(ChartModel model)
        {
            _model = model;
        }

        /// <summary>
        /// A load of the symbol's bars: the model's update is closed for the symbol and bar size
        /// with the host's own steps inside it (keeping the view while a saved range waits), and
        /// the chart paints so while the bars are awaited. The bars are subscribed into the main
        /// set and the id handed to the host, which answers whether it is still open; then an id
        /// marks the chart ready and the range step runs. Answers whether the host goes on.
        /// </summary>
        public async Task<bool> Load(IChartDataProvider charts, string symbol, Period period, int interval, bool vwapAll, bool allSessions,
            int initialRange, Action inside, Func<Guid, bool> subscribed)
        {
            _model.BeginDataUpdate();
            try
            {
                _model.Period = period;
                _model.Interval = interval;
                _model.ChartType = ChartType.Candlestick;
                _model.Symbol = symbol;
                // Positions are cleared before the symbol's data loads so markers from the
                // previous symbol never appear on the new one.
                _model.Positions = null;
                _model.ChartChanged();
                inside();
            }
            finally
            {
                _model.EndDataUpdate(preserveViewport: initialRange != 0);
            }

            var valuesSet = _model.MainSecurity?.ValuesSet;
            if (valuesSet == null)
                return false;

            valuesSet.VWAPAll = vwapAll;
            // The host's All Sessions goes to the new set's own calculator before its bars come
            // (the set it replaced may have had none, as a new chart's first): off keeps only the
            // regular session.
            if (valuesSet.ChartCalculator != null)
                valuesSet.ChartCalculator.SessionsVisible = allSessions ? (int)SessionTypes.All : (int)SessionTypes.RegularOnly;
            // ConfigureAwait(true) resumes on the captured context so the model and the host's
            // steps after the load stay on the UI thread.
            var id = await charts.Subscribe(symbol, period, interval, valuesSet).ConfigureAwait(true);
            // A later load (another symbol or bar size) has put its own set in the chart while
            // this one's bars were awaited: their subscription is let go, not handed to the host.
            if (!ReferenceEquals(_model.MainSecurity?.ValuesSet, valuesSet))
            {
                charts.Unsubscribe(id);
                return false;
            }
            // A host that closed while the bars were awaited lets its subscription go here too.
            if (!subscribed(id))
            {
                charts.Unsubscribe(id);
                return false;
            }

            // An empty id means no data is coming, so the chart is not marked ready.
            _model.IsSubscriptionDataReady = id != Guid.Empty;
            if (_model.IsSubscriptionDataReady)
                Apply(valuesSet, initialRange);
            return true;
        }

        /// <summary>
        /// A range restored from settings is used once (the host then clears it to 0), so later
        /// reloads keep whatever range the user has zoomed to; a chart with no range yet shows the bars
        /// that fit. With AutoScrollInRealTime the view then snaps to the right, so new bars move
        /// it along.
        /// </summary>
        private void Apply(ValuesSet valuesSet, int initialRange)
        {
            if (initialRange > 0)
            {
                _model.Range = initialRange;
                _model.InitialRange = initialRange;
            }
            else if (_model.Range > 0)
            {
                if (_model.InitialRange == 0)
                    _model.InitialRange = _model.Range;
                _model.Range = _model.Range;
            }
            else
            {
                _model.OnCheckBestFitBars(true, out _);
            }

            if (_model.Profile.AutoScrollInRealTime)
                _model.UpdateSnapToRightMode();

            // The load's RefreshData held the orders and trades back from drawing; with the bars
            // in they are let through and placed on them (nothing else lets them through).
            _model.ChartUpdateUnsafe(valuesSet, false, false, true);

            if (_values != null)
                _values.ValueModified -= OnLiveBar;
            _values = valuesSet;
            _barCount = valuesSet.Count;
            valuesSet.ValueModified += OnLiveBar;
        }

        private void OnLiveBar(object? sender, ValuesSet.ValueModifiedEventArgs e)
        {
            _model.Control?.InvokeOnDispatcher(() =>
            {
                // A bar change queued before Dispose or a reload to another set is dropped.
                if (!ReferenceEquals(sender, _values) || _model.IsDisposed)
                    return;

                var valuesSet = (ValuesSet)sender!;
                var newBar = valuesSet.Count != _barCount;
                _barCount = valuesSet.Count;
                _model.ChartUpdate(valuesSet, true, newBar, false);
                _model.PerformUpdates();
                _model.Control?.Invalidate();
            });
        }

        public void Dispose()
        {
            if (_values != null)
                _values.ValueModified -= OnLiveBar;
            _values = null;
        }
    }
}
