/*
 * Computes MACD on a secondary pane. The fast and slow moving averages of the work source give the
 * MACD line as their difference. The trigger line is a moving average of MACD, and the histogram
 * is MACD minus trigger. DoCalculate runs these steps in that order because each reads the series
 * before it, and AfterReset gives them matching valid offsets. All five series are created, but
 * only Histogram, MACD and Trigger Line are plotted, above a static zero line.
 */
using System;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;
using CybeVio.Attribute;

namespace CybeVio.Indicators.UsingMA
{
    [StrategyExtensible(ExtensibleType.Custom, "E28F4FDB-FE36-4721-8A5E-836CC280FAFD", "MACD", "MACD", "Moving Average Based", false)]
    class MACD : Indicator
    {
        private const string MACDName = "MACD";
        private const string MACDObjectID = "E28F4FDB-FE36-4721-8A5E-836CC280FAFD";
        private const int MACDHelpID = 150000040;
        private const string Histogram = "Histogram";
        private const string Triggerline = "Trigger Line";

        public MACD(IStrategy strategy)
            : base(strategy, IndicatorSourceType.MainWork, MACDName,
                                MACDObjectID, MACDHelpID)
        { }

        #region Track Attributes

        private IntegerAttribute _triggerLineLength, _slowLength, _fastLength;
        private PickEnumAttribute<MovingAverageStyle> _maStyle;

        /// <summary>
        /// Returns the attribute's Value rather than a per-security entry, so DoCalculate and
        /// AfterReset use the same periods for every security.
        /// </summary>
        public int TriggerLinePeriod
        {
            get { return _triggerLineLength.Value; }
        }

        public int SlowPeriod
        {
            get { return _slowLength.Value; }
        }

        public int FastPeriod
        {
            get { return _fastLength.Value; }
        }

        public MovingAverageStyle MovingAverageStyle
        {
            get { return _maStyle.Value; }
        }

        #endregion

        #region track chart values

        /// <summary>
        /// _fastValues and _slowValues hold intermediate averages that are never drawn; the other
        /// three are the plotted output.
        /// </summary>
        private ChartValuesList _fastValues, _slowValues, _histoValues, _macdValues, _triggerLineValues;

        #endregion

        protected override void DoInitialize()
        {
            BandType = ChartBandType.Secondary;

            _triggerLineLength = new IntegerAttribute(Attributes, null, "Trigger Line Period", "C797BC1B-D77B-4A45-AD02-AC2687FDB8AF", MACDHelpID, 9, 1, int.MaxValue);
            _slowLength = new IntegerAttribute(Attributes, null, "Slow Period", "447AC029-9A08-4ADB-9687-F4F1C9B76804", MACDHelpID, 26, 1, int.MaxValue);
            _fastLength = new IntegerAttribute(Attributes, null, "Fast Period", "D05A8A50-8283-410A-B752-28B6CE2BAA26", MACDHelpID, 12, 1, int.MaxValue);

            _maStyle = CreateMAStyle(MovingAverageStyle.Exponential);

            // Horizontal reference at 0, where the MACD line and the histogram change sign.
            AddStaticLine(0, true, ChartColor.Colors[107], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, false);

            AbsoluteScale = true;

            _histoValues = CreateValues(Histogram);
            _macdValues = CreateValues(MACDName);
            _triggerLineValues = CreateValues(Triggerline);
            _fastValues = CreateValues("Fast");
            _slowValues = CreateValues("Slow");
            AddObject(Histogram, true, ChartColor.Colors[103], IndicatorDrawStyle.LineWithSign, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Secondary, _histoValues, true, SeriesMinMaxContribution.TrueRange);
            AddObject(MACDName, true, ChartColor.Colors[111], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Secondary, _macdValues, true, SeriesMinMaxContribution.TrueRange);
            AddObject(Triggerline, true, ChartColor.Colors[117], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Secondary, _triggerLineValues, true, SeriesMinMaxContribution.TrueRange);
        }

        protected override int DoCalculate(int securityIndex, int fromIndex)
        {
            // Both averages are written from fromIndex before the difference loop, which reads
            // them.
            IndicatorUtils.ComputeMovingAverage(FastPeriod, MovingAverageStyle, SourceValues[securityIndex], _fastValues[securityIndex], fromIndex);

            IndicatorUtils.ComputeMovingAverage(SlowPeriod, MovingAverageStyle, SourceValues[securityIndex], _slowValues[securityIndex], fromIndex);

            IInternalChartValues macd = _macdValues[securityIndex];
            // Without a MACD series for this security, nothing past the two averages is computed
            // and fromIndex is returned.
            if (macd == null)
                return fromIndex;

            int firstBarIndex = macd.FirstBarIndex;
            int lastBarIndex = macd.LastBarIndex;

            int m = fromIndex;
            // Non-exponential styles skip ahead until the longer period is available. With fast
            // 12, slow 26 and firstBarIndex 0, a fromIndex of 5 becomes m = 26, while a fromIndex
            // of 40 stays 40. The Exponential style starts at fromIndex directly.
            if (_maStyle.Value != MovingAverageStyle.Exponential)
                m = (firstBarIndex + System.Math.Max(FastPeriod, SlowPeriod)) < fromIndex ? fromIndex : (firstBarIndex + System.Math.Max(FastPeriod, SlowPeriod));

            for (int i = m; i <= lastBarIndex; ++i)
                _macdValues[securityIndex, i] = _fastValues[securityIndex, i] - _slowValues[securityIndex, i];

            // The trigger line averages the MACD series itself with the same style, starting at m.
            // It must therefore run after the MACD loop has filled those bars.
            IndicatorUtils.ComputeMovingAverage(TriggerLinePeriod, _maStyle.Value, macd, _triggerLineValues[securityIndex], m);

            // The histogram needs both the MACD and trigger values at each bar, so it is filled
            // last.
            for (int i = m; i <= lastBarIndex; ++i)
                _histoValues[securityIndex, i] = _macdValues[securityIndex, i] - _triggerLineValues[securityIndex, i];

            // When all five series are exactly zero at the last bar, the method returns fromIndex
            // instead of lastBarIndex, the same result as the missing-series case.
            if ((_fastValues[securityIndex, lastBarIndex] == 0)
                && (_slowValues[securityIndex, lastBarIndex] == 0)
                && (_histoValues[securityIndex, lastBarIndex] == 0)
                && (_macdValues[securityIndex, lastBarIndex] == 0)
                && (_triggerLineValues[securityIndex, lastBarIndex] == 0))
                return fromIndex;

            return lastBarIndex;
        }

        /// <summary>
        /// The series share one valid offset, set by the longer of the fast and slow periods unless
        /// the style is exponential; with a simple average the trigger line (and histogram) waits
        /// Trigger Line Period - 1 bars more, until its window holds MACD values only.
        /// </summary>
        protected override void AfterReset()
        {
            for (int s = 0; s < _fastValues.Count; s++)
            {
                int firstBarIndex = _fastValues[s].FirstBarIndex;

                // For example, with the Simple style, fast 12, slow 26, source offset 0 and
                // firstBarIndex 0, this gives 26 for fast, slow and MACD. With Trigger Line Period
                // 9, the trigger line and histogram get 26 + 8 = 34. The Exponential style gives
                // source offset minus firstBarIndex for all five.
                int nBeginValidOffset = ((_maStyle.Value == MovingAverageStyle.Exponential) ? 0 : (System.Math.Max(FastPeriod, SlowPeriod))) + SourceValues[s].BeginValidOffset - firstBarIndex;

                _fastValues[s].BeginValidOffset = nBeginValidOffset;
                _slowValues[s].BeginValidOffset = nBeginValidOffset;
                _macdValues[s].BeginValidOffset = nBeginValidOffset;
                if (_maStyle.Value != MovingAverageStyle.Exponential)
                    nBeginValidOffset += TriggerLinePeriod - 1;
                _histoValues[s].BeginValidOffset = nBeginValidOffset;
                _triggerLineValues[s].BeginValidOffset = nBeginValidOffset;
            }
        }
    }
}
