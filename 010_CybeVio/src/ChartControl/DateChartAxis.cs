using System;
using System.Collections.Generic;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Data;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// The chart's bottom (time) axis, by default a Ticks axis. On a CandleDate axis the values are bar indexes; on a Ticks
    /// axis they are the bars' dates (OLE automation dates), stepped bar by bar through the date
    /// values so that gaps between sessions take no room. Either way each bar takes one slot of
    /// equal width across the plot area.
    /// </summary>
    public class DateChartAxis : ChartAxis
    {
        public DateChartAxis(ChartModel owner)
            : base(owner, false)
        {
            AxisType = ChartAxisType.Custom;
        }

        public override string ObjectTypeName => "Date Axis";

        public DTAxisType DTAxisType { get; set; } = DTAxisType.Ticks;

        /// <summary>
        /// The slots of the chart's drawing context, whose labels the cursor reuses.
        /// </summary>
        public DrawingContext Context => Owner.Context;

        /// <summary>
        /// The date values of the main security (read on Ticks axes).
        /// </summary>
        public ChartDateValues DateValues => Values as ChartDateValues;

        private ChartRectangle PlotBounds => Owner.ChartBands.Count > 0 ? Owner.ChartBands[0].ChartBounds : Owner.ChartBounds;

        /// <summary>
        /// The axis range as a count of bar slots.
        /// </summary>
        private double Slots => Math.Max(1, ValueToSlot(AxisMaxValue) - ValueToSlot(AxisMinValue) + 1);

        private double SlotWidth => PlotBounds.Width / Slots;

        /// <summary>
        /// One unit along this axis is one bar slot: AxisUnitSize is its width in pixels (the
        /// in-position shading reaches one unit past its entry and exit).
        /// </summary>
        public override void InternalCalcRange()
        {
            base.InternalCalcRange();
            AxisUnitSize = SlotWidth;
        }

        /// <summary>
        /// The x of the centre of the bar slot holding the value.
        /// </summary>
        public int CalcXPosValue(double value)
        {
            var bounds = PlotBounds;
            return (int)Math.Round(bounds.Left + ((ValueToSlot(value) - ValueToSlot(AxisMinValue) + 0.5) * SlotWidth));
        }

        /// <summary>
        /// The x of the centre of a bar given by its index.
        /// </summary>
        public int CalcXPosIndex(int index)
        {
            return CalcXPosValue(DTAxisType == DTAxisType.Ticks ? IndexToDate(index) : index);
        }

        /// <summary>
        /// The axis value (index or date) at an x.
        /// </summary>
        public double CalcXPosPoint(int x)
        {
            int slot = CalcIndexByPos(x);
            return DTAxisType == DTAxisType.Ticks ? IndexToDate(slot) : slot;
        }

        /// <summary>
        /// The index of the bar at an x (it may lie outside the data).
        /// </summary>
        public int CalcIndexByPos(int x)
        {
            return (int)Math.Floor(ValueToSlot(AxisMinValue) + ((x - PlotBounds.Left) / SlotWidth));
        }

        /// <summary>
        /// The value the given number of bars after (or, negative, before) a value; with no bars
        /// the date goes on from the value by the bars' usual spacing.
        /// </summary>
        public double CalcDateFromPeriods(double value, int periods)
        {
            if (DTAxisType != DTAxisType.Ticks)
                return value + periods;

            if (DateValues == null || DateValues.Count == 0)
                return value + (periods * BarDuration());

            return IndexToDate((int)Math.Round(ValueToSlot(value)) + periods);
        }

        /// <summary>
        /// The number of bars from min to max: both counted under the old session calculator (the
        /// callers take one off for the bars between them), the bars between them under Sessions2,
        /// as the chart model's callers branch on the calculator.
        /// </summary>
        public int GetPeriodsInRange(double min, double max)
        {
            return (int)Math.Round(ValueToSlot(max) - ValueToSlot(min)) + BothEnds;
        }

        /// <summary>1 where a count of bars takes both ends (the old session calculator), else 0.</summary>
        internal static int BothEnds => Sessions.SessionCalculator.UseNewCalculator ? 0 : 1;

        /// <summary>
        /// The axis range in bars, counted as GetPeriodsInRange counts (the model's Range and its snap to the right
        /// count periods, not days), counted when the range was set: once a new bar comes in after
        /// a gap, the dates of the right margin before it lie inside the gap and would count short.
        /// </summary>
        public override double GetRange()
        {
            return _periods;
        }

        private int _periods;

        public override void SetAxisMinMax(double min, double max, bool force = false)
        {
            base.SetAxisMinMax(min, max, force);
            _periods = GetPeriodsInRange(AxisMinValue, AxisMaxValue);
        }

        /// <summary>
        /// The label of a value: the bar's date and time on Ticks axes (to the second on seconds
        /// charts, as their band title times them), the bar's date otherwise.
        /// </summary>
        public string GetAxisLabel(double value)
        {
            double date = DTAxisType == DTAxisType.Ticks ? value : IndexToDate((int)Math.Round(value));
            if (date <= 0)
                return string.Empty;

            var dateTime = DateTime.FromOADate(date);
            return Owner.IsIntraday ? dateTime.ToString(Owner.Period == Sessions.Period.Second ? "MM/dd HH:mm:ss" : "MM/dd HH:mm") : dateTime.ToString("MM/dd/yyyy");
        }

        /// <summary>
        /// Draws the vertical grid lines of the band at the labelled bars.
        /// </summary>
        public void DrawInChartBand(ChartBand band)
        {
            var canvas = Owner.Canvas;
            if (canvas == null || !Owner.Profile.GridLinesVisibility.HasFlag(GridLinesVisibility.Vertical))
                return;

            var bounds = band.ChartBounds;
            foreach (double value in LabelledValues())
            {
                int x = CalcXPosValue(value);
                canvas.DrawLine(x, bounds.Top, x, bounds.Bottom, ChartColor.ChartMinorGridLines, 1, PenStyle.Dot);
            }
        }

        /// <summary>
        /// Draws the labels of the labelled bars along the axis (not the base axis' number labels),
        /// each centred on its bar in the axis font and colour; a label that would overlap the one
        /// before it or run past the axis is left out.
        /// </summary>
        protected override void InternalDraw()
        {
            var canvas = Owner.Canvas;
            int top = (MinHeight - TextHeight) / 2;
            if (canvas == null || top + TextHeight > Height)
                return;

            int previousRight = int.MinValue;
            foreach (double value in LabelledValues())
            {
                string text = GetAxisLabel(value);
                int width = LabelWidth(text);
                int left = CalcXPosValue(value) - (width / 2);
                if (text.Length == 0 || left <= previousRight || left < Bounds.Left || left + width > Bounds.Right)
                    continue;

                canvas.DrawString(text, LabelFont, ChartColor.ChartAxisText, new ChartRectangleF(left, top, width, TextHeight), ChartStringFormat.TitleFormatCenterVertical);
                previousRight = left + width;
            }
        }

        /// <summary>
        /// The values (dates on Ticks axes, indexes otherwise) of the bars that get a grid line and
        /// a label: every step-th bar, the step giving about one per 80 px of the plot's width.
        /// </summary>
        private IEnumerable<double> LabelledValues()
        {
            int step = Math.Max(1, (int)Math.Ceiling(Slots / Math.Max(1, PlotBounds.Width / 80.0)));
            for (double v = Math.Ceiling(ValueToSlot(AxisMinValue) / step) * step; v <= ValueToSlot(AxisMaxValue); v += step)
                yield return DTAxisType == DTAxisType.Ticks ? IndexToDate((int)v) : v;
        }

        /// <summary>
        /// A value as a (fractional) bar index.
        /// </summary>
        private double ValueToSlot(double value)
        {
            if (DTAxisType != DTAxisType.Ticks)
                return value;

            var dates = DateValues;
            if (dates == null || dates.Count == 0)
                return 0;

            int last = dates.LastBarIndex;
            if (value <= dates[0])
                return 0 - ((dates[0] - value) / Math.Max(BarDuration(), double.Epsilon));
            if (value >= dates[last])
                return last + ((value - dates[last]) / Math.Max(BarDuration(), double.Epsilon));

            return dates.IndexOf(value, true);
        }

        /// <summary>
        /// The date of a bar index; before the first and after the last bar the dates go on by the
        /// bars' usual spacing. With no bars there is no date (0, as the labels read it).
        /// </summary>
        private double IndexToDate(int index)
        {
            var dates = DateValues;
            if (dates == null || dates.Count == 0)
                return 0;

            if (index < 0)
                return dates[0] + (index * BarDuration());
            if (index > dates.LastBarIndex)
                return dates[dates.LastBarIndex] + ((index - dates.LastBarIndex) * BarDuration());

            return dates[index];
        }

        /// <summary>
        /// The length of one bar of the chart's bar size (not the spacing of the last two bars,
        /// which is the gap at a session's first bar); for bars without a fixed length (ticks,
        /// weeks, months, days with no interval) that spacing (one day with fewer than two bars).
        /// </summary>
        private double BarDuration()
        {
            var values = Owner.MainSecurity?.ValuesSet;
            double length = values == null ? 0 : ValuesSet.PeriodLength(values.Period, values.Interval);
            if (length > 0)
                return length;

            var dates = DateValues;
            if (dates == null || dates.Count < 2)
                return 1;

            return dates[dates.LastBarIndex] - dates[dates.LastBarIndex - 1];
        }
    }
}
