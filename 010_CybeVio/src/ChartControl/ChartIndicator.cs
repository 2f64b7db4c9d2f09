using System;
using System.Collections.Generic;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;
using CybeVio.Indicators;
using CybeVio.Interfaces;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// An indicator placed in a band: it draws the series of its study (or, for a security, the
    /// bars) against an axis, reports the range of its values over the visible bars, and gives the
    /// values the titles, the cursor and the side labels read.
    /// </summary>
    public class ChartIndicator : ChartObject
    {
        private readonly List<ChartSeriesItem> _series = new List<ChartSeriesItem>();
        private ChartAxis _chartAxis;

        public ChartIndicator(ChartModel owner, ChartBand band, Indicator indicator)
            : base(owner)
        {
            Indicator = indicator;
            BandOwner = band;
            band?.Indicators.Add(this);
            Active = true;

            if (indicator != null)
            {
                foreach (var obj in indicator.Objects)
                    _series.Add(new ChartSeriesItem(obj));
            }

            SetAxisValues();
        }

        /// <summary>
        /// A band's axis scales only with values behind it: the price band's has the closes, a
        /// study's own band takes the study's first line.
        /// </summary>
        private void SetAxisValues()
        {
            if (ChartAxis != null)
                ChartAxis.Values ??= _series.FirstOrDefault()?.ValuesList?[0];
        }

        public override string DefaultName => Indicator?.Name ?? ObjectTypeName;

        public override string ObjectTypeName => "Indicator";

        public override ChartPart ChartPart => ChartPart.Indicator;

        /// <summary>
        /// The study's settings, which the properties dialog edits; none for a security's bars.
        /// </summary>
        public override Attribute.Attributes Attributes => Indicator?.Attributes;

        /// <summary>
        /// The study drawn; null for a security's bars.
        /// </summary>
        public Indicator Indicator { get; }

        public string ObjectID => Indicator?.ObjectID ?? string.Empty;

        public virtual bool IsSecurityIndicator => false;

        /// <summary>
        /// The axis the values are drawn against: the band's, unless one of its own is given.
        /// </summary>
        public ChartAxis ChartAxis
        {
            get => _chartAxis ?? BandOwner?.Axis;
            set => _chartAxis = value;
        }

        /// <summary>
        /// The indicator whose range this one shares (a study drawn over another study).
        /// </summary>
        public ChartIndicator OwnerIndicator { get; set; }

        /// <summary>
        /// The volume axis drawn under a security's bars; studies have none.
        /// </summary>
        public virtual ChartAxis LightVolumeAxis => null;

        /// <summary>
        /// The security whose bars the values follow: the band's security, or the chart's main one.
        /// </summary>
        public virtual SecurityIndicator Security => BandOwner?.SecurityIndicator ?? Owner?.MainSecurity;

        /// <summary>
        /// The last bar index of the values.
        /// </summary>
        public int LastIndex => Security?.ValuesSet?.LastBarIndex ?? -1;

        public int SeriesCnt => _series.Count;

        public ChartSeriesItem Series(int index) => _series[index];

        /// <summary>
        /// The values of one series for the chart's main security.
        /// </summary>
        public IInternalChartValues SeriesValues(int index) => _series[index].ValuesList?[0];

        public int StaticLinesCount => Indicator?.StaticLines.Count ?? 0;

        public IndicatorStaticLine StaticLines(int index) => Indicator.StaticLines[index];

        /// <summary>
        /// The first and last visible bar, read once per layout pass.
        /// </summary>
        public int FirstRelativeIndex { get; private set; }

        public int LastRelativeIndex { get; private set; }

        public virtual double OpenValue(int index) => FirstSeriesValue(index);

        public virtual double HighValue(int index) => FirstSeriesValue(index);

        public virtual double LowValue(int index) => FirstSeriesValue(index);

        public virtual double CloseValue(int index) => FirstSeriesValue(index);

        public virtual double BidValue(int index) => double.NaN;

        public virtual double AskValue(int index) => double.NaN;

        /// <summary>
        /// A bar is up when it closes at or above its open.
        /// </summary>
        public bool IsUpColorBar(int index) => CloseValue(index) >= OpenValue(index);

        /// <summary>
        /// Points the study at a new set of bars and computes it again.
        /// </summary>
        public virtual void SetValuesSet(ValuesSet valuesSet)
        {
            if (Indicator == null)
                return;

            Indicator.Calculate();
            for (int i = 0; i < _series.Count; i++)
                _series[i].Refresh();
            SetAxisValues();
        }

        /// <summary>
        /// Computes the study again and repaints.
        /// </summary>
        public void Refresh()
        {
            if (Indicator != null)
            {
                Indicator.Calculate();
                for (int i = 0; i < _series.Count; i++)
                    _series[i].Refresh();
            }

            Owner?.Invalidate();
        }

        public void GetRelativeFirstAndLast()
        {
            FirstRelativeIndex = Owner.FirstVisibleIndex;
            LastRelativeIndex = Owner.LastVisibleIndex;
        }

        /// <summary>
        /// Widens min and max by the visible values of every shown series, from its first valid
        /// bar (starting afresh with reset); values marked missing (-999999, NaN) are skipped. A
        /// study drawn on its band's security axis (an average on the price band) takes the bars'
        /// range too, as the model sets that axis from each indicator in turn; so do the lines of
        /// the shown studies sharing the axis (several studies in one band). A hidden study (not
        /// Active) adds nothing of its own, as it is not drawn.
        /// </summary>
        public virtual void GetMinMax(int first, int last, ref double min, ref double max, bool reset)
        {
            bool any = !reset;
            if (Security != null && ReferenceEquals(ChartAxis, Security.ChartAxis))
            {
                Security.GetMinMax(first, last, ref min, ref max, reset);
                any = true;
            }
            var sharing = BandOwner?.Indicators.Where(i => i.Active && ReferenceEquals(i.ChartAxis, ChartAxis)).ToList() ?? (Active ? [this] : []);
            foreach (var series in sharing.SelectMany(i => i._series))
            {
                if (!series.Visible)
                    continue;

                var values = series.ValuesList?[0];
                if (values == null)
                    continue;

                int from = Math.Max(first, values.FirstBarIndex + values.BeginValidOffset);
                int to = Math.Min(last, values.LastBarIndex);
                for (int i = from; i <= to; i++)
                {
                    double v = values[i];
                    if (double.IsNaN(v) || v == -999999)
                        continue;

                    if (!any)
                    {
                        min = max = v;
                        any = true;
                        continue;
                    }

                    if (v < min) min = v;
                    if (v > max) max = v;
                }
            }

            foreach (var study in sharing.Where(i => i.Indicator != null))
            {
                foreach (var line in study.Indicator.StaticLines)
                {
                    if (!line.Visible)
                        continue;
                    if (!any)
                    {
                        min = max = line.Value;
                        any = true;
                        continue;
                    }
                    min = Math.Min(min, line.Value);
                    max = Math.Max(max, line.Value);
                }
            }
        }

        public void SetMinMax(double min, double max)
        {
            ChartAxis?.SetAxisMinMax(min, max);
        }

        /// <summary>
        /// Scales the indicator's own axis to its visible values.
        /// </summary>
        public void UpdateAxis(int first, int last)
        {
            double min = 0, max = 0;
            GetMinMax(first, last, ref min, ref max, true);
            SetMinMax(min, max);
            ChartAxis?.InternalCalcRange();
        }

        /// <summary>
        /// Draws each shown series as a line from bar to bar over the visible range, from its first
        /// valid bar.
        /// </summary>
        protected override void InternalDraw()
        {
            var canvas = Owner?.Canvas;
            var axis = ChartAxis;
            var bottom = Owner?.BottomAxis;
            if (canvas == null || axis == null || bottom == null)
                return;

            int bandTop = BandOwner?.ChartBounds.Top ?? 0;
            foreach (var series in _series)
            {
                var values = series.ValuesList?[0];
                if (!series.Visible || values == null)
                    continue;

                int from = Math.Max(Owner.FirstVisibleIndex, values.FirstBarIndex + values.BeginValidOffset);
                int to = Math.Min(Owner.LastVisibleIndex, values.LastBarIndex);
                Owner.TryConstrainSeriesDrawRange(ref from, ref to);
                int? lastX = null, lastY = null;
                for (int i = from; i <= to; i++)
                {
                    double v = values[i];
                    if (double.IsNaN(v) || v == -999999)
                    {
                        lastX = lastY = null;
                        continue;
                    }

                    int x = bottom.CalcXPosIndex(i) - Left;
                    int y = axis.CalcChartYPosValue(v) - bandTop;
                    if (lastX.HasValue)
                        canvas.DrawLine(lastX.Value, lastY.Value, x, y, series.Color, (int)series.PenWeight + 1, series.PenStyle);
                    lastX = x;
                    lastY = y;
                }
            }

            // The study's static lines (MACD's zero line) run across the band at their values.
            foreach (var line in Indicator?.StaticLines ?? [])
            {
                if (!line.Visible)
                    continue;
                int y = axis.CalcChartYPosValue(line.Value) - bandTop;
                canvas.DrawLine(0, y, Width, y, line.Color, (int)line.PenWeight + 1, line.PenStyle);
            }
        }

        /// <summary>
        /// A shown study is hit on one of its shown lines at the bar under the point (chart
        /// coordinates), within tolerance pixels; a press there selects it, as StartManipulation
        /// takes an Indicator hit.
        /// </summary>
        protected internal override bool HitTest(ChartPoint pos, int tolerance, ref ChartPartHit hitPart)
        {
            base.HitTest(pos, tolerance, ref hitPart);
            if (!Active || IsSecurityIndicator || ChartAxis == null || BandOwner?.ChartBounds.Contains(pos) != true)
                return false;

            int index = Owner.BottomAxis.CalcIndexByPos(pos.X);
            foreach (var series in _series)
            {
                var values = series.ValuesList?[0];
                if (!series.Visible || values == null || index < values.FirstBarIndex + values.BeginValidOffset || index > values.LastBarIndex)
                    continue;
                double v = values[index];
                if (double.IsNaN(v) || v == -999999 || Math.Abs(ChartAxis.CalcChartYPosValue(v) - pos.Y) > tolerance)
                    continue;
                FillHitPart(ChartPartType.Body, ChartCursor.HoverLine, ref hitPart);
                return true;
            }

            return false;
        }

        private double FirstSeriesValue(int index)
        {
            var values = _series.Count > 0 ? _series[0].ValuesList?[0] : null;
            if (values == null || index < values.FirstBarIndex || index > values.LastBarIndex)
                return double.NaN;
            return values[index];
        }
    }

    /// <summary>
    /// One drawn series of an indicator: its look (set on the indicator's series) and its values.
    /// </summary>
    public class ChartSeriesItem : IChartLine
    {
        private readonly IndicatorObject _source;

        public ChartSeriesItem(IndicatorObject source)
        {
            _source = source;
            Refresh();
        }

        public ChartValuesList ValuesList { get; private set; }

        public string DisplayName { get => _source.Name; set => _source.Name = value; }

        public bool Visible { get => _source.Visible; set => _source.Visible = value; }

        public bool TitleVisible => _source.ShowValue;

        public bool ShowLastIndicator { get => _source.ShowValue; set => _source.ShowValue = value; }

        public ChartColor Color { get => _source.Color; set => _source.Color = value; }

        public PenStyle PenStyle { get => _source.PenStyle; set => _source.PenStyle = value; }

        public IndicatorPenWeight PenWeight { get => _source.PenWeight; set => _source.PenWeight = value; }

        public CandleWidth CandleWidth { get; set; }

        public double this[int securityIndex, int barIndex] => ValuesList[securityIndex, barIndex];

        internal void Refresh()
        {
            ValuesList = _source.Values;
        }
    }
}
