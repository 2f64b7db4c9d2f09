/*
 * Plots one time-series moving average of the work source on the price band, computed by
 * IndicatorUtils.MATimeSeries over Period bars (default 9). AfterReset makes the series valid
 * Period - 1 bars after the source's own valid start, less the series' first bar index.
 */
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;
using CybeVio.Attribute;

namespace CybeVio.Indicators.UsingMA
{
    [StrategyExtensible(ExtensibleType.Custom, "6E8D66F8-9309-4010-959C-7D06D02589FF", MATimeSeriesName, MATimeSeriesName, "Moving Average Based", false)]
    class MATimeSeries : Indicator
    {
        private const int MATimesSeriesHelpID = 150000160;
        private const string MATimeSeriesName = "Mov Avg Time Series";
        private const string MATimeSeriesObjectID = "6E8D66F8-9309-4010-959C-7D06D02589FF";
        public MATimeSeries(IStrategy strategy)
            : base(strategy, IndicatorSourceType.MainWork, MATimeSeriesName,
                                MATimeSeriesObjectID, MATimesSeriesHelpID)
        { }

        private const string CONST_MA_OTHER_FRIENDLY_NAME = "MA Time Series";

        private ChartValuesList m_Values;
        private IntegerAttribute m_Period;


        protected override void DoInitialize()
        {
            BandType = ChartBandType.Price;

            m_Period = new IntegerAttribute(Attributes, null, "Period", "592EEB94-CBB2-4F25-8BEA-EE5D8701EE8E", HelpID, 9, 1, int.MaxValue);

            m_Values = CreateValues(CONST_MA_OTHER_FRIENDLY_NAME);
            AddObject(CONST_MA_OTHER_FRIENDLY_NAME, true, ChartColor.Colors[109], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Price, m_Values, true, SeriesMinMaxContribution.TrueRange);
        }

        protected override int DoCalculate(int securityIndex, int fromIndex)
        {
            // The helper writes m_Values from fromIndex, and the series' last bar is returned as
            // the last bar calculated.
            IndicatorUtils.MATimeSeries(m_Period[securityIndex], SourceValues[securityIndex], m_Values[securityIndex], fromIndex);
            return m_Values[securityIndex].LastBarIndex;
        }

        protected override void AfterReset()
        {
            for (int i = 0; i < m_Values.Count; ++i)
            {
                int firstBarIndex = m_Values[i].FirstBarIndex;
                // For example, Period 9, source offset 0 and firstBarIndex 0 give 8. Period 1
                // gives just the source offset minus firstBarIndex.
                m_Values[i].BeginValidOffset = (m_Period[i] - 1) + SourceValues[i].BeginValidOffset - firstBarIndex;
            }
        }
    }
}
