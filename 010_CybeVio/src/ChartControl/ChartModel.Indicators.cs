using System.IO;
using System.Linq;
using CybeVio.Data;
using CybeVio.Indicators;
using CybeVio.Interfaces;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// The studies on the chart: adding one by its object id (computed over the chart's
    /// securities, drawn on the price band or in a band of its own), removing it, and clearing
    /// the drawings of one chart or of all.
    /// </summary>
    public partial class ChartModel
    {
        /// <summary>
        /// The percent a new study band gets of the chart's height (the price band has 100).
        /// </summary>
        private const double StudyBandPercent = 35;

        private ChartStrategy _strategy;

        /// <summary>
        /// Pen of the next drawing.
        /// </summary>
        public DrawingPersistenceProperties DrawingPersistenceProperties { get; } = new DrawingPersistenceProperties();

        /// <summary>
        /// The position of a band from the top (0 for the price band).
        /// </summary>
        public int BandOrder(ChartBand band) => ChartBands.IndexOf(band);

        /// <summary>
        /// Adds the study registered under the object id, computed over the chart's bars with the
        /// saved settings when given. Studies whose lines are drawn on the price band go there
        /// (a triangular average too, whose own band type says Secondary), others in a new band
        /// below unless a band is given. Null for an unknown id.
        /// </summary>
        public ChartIndicator AddIndicator(string objectId, ChartBand band = null, BaseClasses.XmlPersistNode settings = null)
        {
            _strategy ??= new ChartStrategy(this);
            var indicator = IndicatorFactory.Create(objectId, _strategy);
            if (indicator == null)
                return null;

            indicator.Initialize();
            if (settings != null)
                indicator.Attributes.ReadAttributes(settings);
            indicator.Calculate();

            if (band == null)
            {
                if (indicator.Objects.Any(o => o.BandType == ChartBandType.Price))
                {
                    band = BandPrice;
                }
                else
                {
                    band = new ChartBand(this) { Percent = StudyBandPercent };
                    ChartBands.Add(band);
                }
            }

            var chartIndicator = new ChartIndicator(this, band, indicator);
            RecalculateBandHeights();
            // A new chart takes its default studies before its first symbol makes its main
            // security; there are no bars to lay out then.
            if (MainSecurity != null)
                AdjustChart(false);
            Invalidate();
            return chartIndicator;
        }

        /// <summary>
        /// The studies compute again when the main security's bars ask for it
        /// (ValuesSet.RecalcAllIndicators: bars loaded, a new position price, each draw). Within a
        /// draw this asks for no further repaint.
        /// </summary>
        internal void OnIndicatorsRecalcNeeded(object sender, System.EventArgs e)
        {
            if (!ReferenceEquals(sender, MainSecurity?.ValuesSet))
                return;

            using (SuspendInvalidation(!IsDrawing))
            {
                foreach (var indicator in Indicators)
                    indicator.Refresh();
            }
        }

        /// <summary>
        /// Removes a study; a study band left empty goes with it.
        /// </summary>
        public void RemoveIndicator(ChartIndicator indicator)
        {
            if (indicator == null)
                return;

            var band = indicator.BandOwner;
            RemoveObject(indicator);

            if (band != null && band != BandPrice && band.Indicators.Count == 0)
            {
                ChartBands.Remove(band);
                // The band above no longer splits with it (a draw relinks only the shown bands).
                if (band.Previous != null)
                    band.Previous.Next = band.Next;
                RemoveObject(band.Axis);
                RemoveObject(band);
            }

            RecalculateBandHeights();
            AdjustChart(false);
            Invalidate();
        }

        /// <summary>
        /// Removes the drawings of this chart; with save the symbol's kept drawings are emptied
        /// too.
        /// </summary>
        public void ClearAllDrawingObjects(bool save = false)
        {
            foreach (var drawing in Objects.OfType<ChartDrawingObject>().ToList())
                RemoveObject(drawing);

            UnselectDrawingObject();
            if (save)
                SaveDrawingObjects();
            Invalidate();
        }

        /// <summary>
        /// Removes the drawings of every open chart and the drawings kept for every symbol.
        /// </summary>
        public static void ClearAllDrawingObjectsOnAllChartsAndSymbols()
        {
            ChartModel[] charts;
            lock (AllChartControls)
            {
                charts = AllChartControls.ToArray();
            }

            foreach (var chart in charts)
                chart.ClearAllDrawingObjects();

            lock (_drawObjectsFileLock)
            {
                SymbolsDrawObjectNodes.Clear();
                DrawingObjectsXmlFile = null;
                if (File.Exists(DrawingObjectsFile))
                    File.Delete(DrawingObjectsFile);
            }
        }

        /// <summary>
        /// The chart's securities as the studies see them: their closes are both the work price
        /// and the close; volume and dates are their own.
        /// </summary>
        private sealed class ChartStrategy : IStrategy
        {
            private readonly ChartModel _model;

            public ChartStrategy(ChartModel model)
            {
                _model = model;
            }

            public int SecurityCount => _model.Securities.Count;

            public IInternalChartValues GetSourceValues(int securityIndex, IndicatorSourceType sourceType)
            {
                var values = GetValuesSet(securityIndex);
                return sourceType switch
                {
                    IndicatorSourceType.MainVolume => values?.VolumeValues,
                    IndicatorSourceType.MainDate => values?.DateValues,
                    _ => values?.CloseValues,
                };
            }

            public ValuesSet GetValuesSet(int securityIndex) =>
                securityIndex >= 0 && securityIndex < _model.Securities.Count ? _model.Securities[securityIndex].ValuesSet : null;
        }
    }
}
