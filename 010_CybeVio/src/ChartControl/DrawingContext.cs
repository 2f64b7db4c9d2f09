using System;
using System.Collections.Generic;
using BaseUtils.Sessions2.Interfaces;
using CybeVio.Data;
using Sessions;

namespace CybeVio.ChartControl
{
    /// <summary>
    /// A label of the date axis in a drawing context: the slot it stands at, its row (1 is the
    /// main row) and its text.
    /// </summary>
    public struct DrawingContextLabel
    {
        public DrawingContextLabel(int contextIndex, int row, string text)
        {
            ContextIndex = contextIndex;
            Row = row;
            Text = text;
        }

        public int ContextIndex { get; }

        public int Row { get; }

        public string Text { get; }
    }

    /// <summary>
    /// The visible bar slots laid out for drawing with the session calculator: for each slot the
    /// period it covers, its x coordinates, its session and session kind, and the bar it shows.
    /// It is recalculated for a date range and drops its layout when the bars or the axis change.
    /// </summary>
    public class DrawingContext
    {
        private readonly ChartModel _model;
        private int _barsCount = -1;
        private double _axisMin = double.NaN;
        private double _axisMax = double.NaN;
        private int _width = -1;

        public DrawingContext(ChartModel model)
        {
            _model = model;
        }

        public DateTime From { get; private set; }

        public DateTime Till { get; private set; }

        public int ItemsCount { get; private set; }

        public DateTime[] PeriodsFrom { get; private set; } = Array.Empty<DateTime>();

        public DateTime[] PeriodsTill { get; private set; } = Array.Empty<DateTime>();

        public double[] CoordinatesLeft { get; private set; } = Array.Empty<double>();

        public double[] CoordinatesRight { get; private set; } = Array.Empty<double>();

        public double[] CoordinatesCenter { get; private set; } = Array.Empty<double>();

        public SessionType[] SessionTypes { get; private set; } = Array.Empty<SessionType>();

        public ISessionInfo[] Sessions { get; private set; } = Array.Empty<ISessionInfo>();

        public int[] ValueSetIndexes { get; private set; } = Array.Empty<int>();

        public List<DrawingContextLabel> Labels { get; } = new List<DrawingContextLabel>();

        /// <summary>
        /// Lays the bars from one date to another out in slots; the context returned is this one.
        /// </summary>
        public DrawingContext CalculateViaDates(DateTime from, DateTime till)
        {
            From = from;
            Till = till;
            Calculate();
            return this;
        }

        /// <summary>
        /// Lays the slots out again when the bars, the visible range or the chart's width changed.
        /// </summary>
        public void CheckForChanges()
        {
            var values = _model.MainSecurity?.ValuesSet;
            var axis = _model.BottomAxis;
            if ((values?.Count ?? 0) != _barsCount || axis.AxisMinValue != _axisMin || axis.AxisMaxValue != _axisMax || _model.Width != _width)
            {
                Calculate();
            }
        }

        private void Calculate()
        {
            var values = _model.MainSecurity?.ValuesSet;
            var axis = _model.BottomAxis;
            _barsCount = values?.Count ?? 0;
            _axisMin = axis.AxisMinValue;
            _axisMax = axis.AxisMaxValue;
            _width = _model.Width;

            var indexes = new List<int>();
            if (values != null)
            {
                double from = From.ToOADate();
                double till = Till.ToOADate();
                for (int i = 0; i < values.Count; i++)
                {
                    double date = values.DateValues[i];
                    if (date >= from && date <= till)
                        indexes.Add(i);
                }
            }

            int n = indexes.Count;
            ItemsCount = n;
            PeriodsFrom = new DateTime[n];
            PeriodsTill = new DateTime[n];
            CoordinatesLeft = new double[n];
            CoordinatesRight = new double[n];
            CoordinatesCenter = new double[n];
            SessionTypes = new SessionType[n];
            Sessions = new ISessionInfo[n];
            ValueSetIndexes = indexes.ToArray();
            Labels.Clear();

            var calculator = values?.ChartCalculator;
            SessionInfo current = null;
            for (int k = 0; k < n; k++)
            {
                int i = indexes[k];
                double date = values.DateValues[i];
                PeriodsFrom[k] = DateTime.FromOADate(date);
                PeriodsTill[k] = i < values.LastBarIndex ? DateTime.FromOADate(values.DateValues[i + 1]) : DateTime.FromOADate(axis.CalcDateFromPeriods(date, 1));

                double center = axis.CalcXPosIndex(i);
                double half = Math.Max(1, _model.BarWidth) / 2.0;
                CoordinatesCenter[k] = center;
                CoordinatesLeft[k] = center - half;
                CoordinatesRight[k] = center + half;

                if (calculator != null)
                {
                    var type = calculator.GetSessionTypeOld(date);
                    var start = DateTime.FromOADate(calculator.CalcCurrentSessionOld(date));
                    if (current == null || current.Start != start)
                        current = new SessionInfo(start, DateTime.FromOADate(calculator.CalcCurrentSessionEndDateOld(date)), type);
                    SessionTypes[k] = type;
                    Sessions[k] = current;
                }

                if (k == 0 || PeriodsFrom[k].Date != PeriodsFrom[k - 1].Date)
                    Labels.Add(new DrawingContextLabel(k, 1, _model.IsIntraday ? PeriodsFrom[k].ToString("MM/dd") : PeriodsFrom[k].ToString("MMM dd")));
            }
        }

        private sealed class SessionInfo : ISessionInfo
        {
            public SessionInfo(DateTime start, DateTime end, SessionType type)
            {
                Start = start;
                End = end;
                Type = type;
            }

            public DateTime Start { get; }

            public DateTime End { get; }

            public SessionType Type { get; }
        }
    }
}
