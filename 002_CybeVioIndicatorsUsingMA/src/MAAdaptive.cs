/*
 * Plots one adaptive moving average of the work source on the price band, delegating the
 * calculation to IndicatorUtils.MAAdaptive with the efficiency-ratio, fast and slow periods. A
 * second, unplotted series, m_AbsValues, exists only to be passed to that routine as working
 * storage alongside the output series.
 */
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;
using CybeVio.Attribute;

namespace CybeVio.Indicators.UsingMA
{
    class MAAdaptive : Indicator
    {
        private const int MAAdaptiveHelpID = 150000130;
        private const string MAAdaptiveName = "Mov Avg Adaptive";
        private const string MAAdaptiveObjectID = "B79A58EB-C146-42FB-8D9D-34E6DF0AB147";
        public MAAdaptive(IStrategy strategy)
            : base(strategy, IndicatorSourceType.MainWork, MAAdaptiveName,
                                MAAdaptiveObjectID, MAAdaptiveHelpID)
        { }
        private const string MAAdaptiveSeriesName = "MA Adaptive";

        private ChartValuesList m_Values;
        private ChartValuesList m_AbsValues;
        private IntegerAttribute m_EffRatioPeriod;
        private IntegerAttribute m_FastAvgPeriod;
        private IntegerAttribute m_SlowAvgPeriod;
        protected override void DoInitialize()
        {
            BandType = ChartBandType.Price;

            m_EffRatioPeriod = new IntegerAttribute(Attributes, null, "Eff. Ratio Period", "1C228768-E62D-4014-A630-89F702B2DE9B", HelpID, 10, 1, int.MaxValue);
            m_FastAvgPeriod = new IntegerAttribute(Attributes, null, "Fast Avg Period", "378076F6-7373-4DA5-8CC3-3F0B6DEF185C", HelpID, 2, 1, int.MaxValue);
            m_SlowAvgPeriod = new IntegerAttribute(Attributes, null, "Slow Avg Period", "3231ACD2-AFC0-42D3-AE01-87F6C62FFDED", HelpID, 30, 1, int.MaxValue);

            m_Values = CreateValues(MAAdaptiveSeriesName);
            // This series is never given an AddObject, so it is not drawn. DoCalculate passes it
            // to IndicatorUtils.MAAdaptive together with m_Values.
            m_AbsValues = CreateValues("ABS VALUE");
            AddObject(MAAdaptiveSeriesName, true, ChartColor.Colors[130], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Price, m_Values, true, SeriesMinMaxContribution.TrueRange);
        }

        protected override int DoCalculate(int securityIndex, int FromIndex)
        {
            // The arguments are fast period, slow period, efficiency-ratio period, then source,
            // helper series and output, in that order. All three periods are read for this
            // security.
            IndicatorUtils.MAAdaptive(m_FastAvgPeriod[securityIndex], m_SlowAvgPeriod[securityIndex], m_EffRatioPeriod[securityIndex], SourceValues[securityIndex], m_AbsValues[securityIndex], m_Values[securityIndex], FromIndex);
            return m_Values[securityIndex].LastBarIndex;
        }

        protected override void AfterReset()
        {
            for (int i = 0; i < m_Values.Count; i++)
            {
                int firstBarIndex = m_Values[i].FirstBarIndex;
                // Only the plotted series gets an offset. For example, Eff. Ratio Period 10,
                // source offset 2 and firstBarIndex 0 give 12. The fast and slow periods do not
                // enter this value.
                m_Values[i].BeginValidOffset = m_EffRatioPeriod[i] + SourceValues[i].BeginValidOffset - firstBarIndex;
            }
        }
    }
}
