/*
 * Plots a triangular moving average of the work source. IndicatorUtils.MATriangular receives half
 * of Period, rounded, along with an unplotted intermediate series and the output series.
 * AfterReset derives the output's valid offset from Period.
 */
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;
using CybeVio.Attribute;
using BaseUtils;

namespace CybeVio.Indicators.UsingMA
{
    [StrategyExtensible(ExtensibleType.Custom, "A35A4C09-E395-4636-90D4-78A182242B1C", MATriangularName, MATriangularName, "Moving Average Based", false)]
    class MATriangular : Indicator
    {
        private const int MATriangularHelpID = 150000120;
        private const string MATriangularName = "Mov Avg Triangular";
        private const string MATriangularObjectID = "A35A4C09-E395-4636-90D4-78A182242B1C";
        public MATriangular(IStrategy strategy)
            : base(strategy, IndicatorSourceType.MainWork, MATriangularName,
                                MATriangularObjectID, MATriangularHelpID)
        { }

        private const string CONST_MA_OTHER_FRIENDLY_NAME = "MA Triangular";

        private ChartValuesList m_Values;
        /// <summary>
        /// Working series passed to the helper with the output; it is never drawn.
        /// </summary>
        private ChartValuesList m_MiddleValues;
        private IntegerAttribute m_Period;

        protected override void DoInitialize()
        {
            BandType = ChartBandType.Secondary;

            m_Period = new IntegerAttribute(Attributes, null, "Period", "592EEB94-CBB2-4F25-8BEA-EE5D8701EE8E", HelpID, 14, 1, int.MaxValue);

            m_Values = CreateValues(CONST_MA_OTHER_FRIENDLY_NAME);
            m_MiddleValues = CreateValues("Middle Values");
            AddObject(CONST_MA_OTHER_FRIENDLY_NAME, true, ChartColor.Colors[109], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Price, m_Values, true, SeriesMinMaxContribution.TrueRange);
        }

        protected override int DoCalculate(int securityIndex, int fromIndex)
        {
            // The helper receives Round((Period + 1) / 2), not Period: Period 13 gives 7 and
            // Period 9 gives 5. Dividing by 2d keeps the half for even periods instead of
            // truncating before rounding.
            IndicatorUtils.MATriangular(MathUtils.Round((m_Period[securityIndex] + 1)/2d), SourceValues[securityIndex], m_MiddleValues[securityIndex], m_Values[securityIndex], fromIndex);
            return m_Values[securityIndex].LastBarIndex;
        }

        protected override void AfterReset()
        {
            for (int k = 0; k < m_Values.Count; ++k)
            {
                int firstBarIndex = m_Values[k].FirstBarIndex;
                // For example, Period 14, source offset 0 and firstBarIndex 0 give 2 * 12 = 24.
                m_Values[k].BeginValidOffset = 2 * (m_Period[k] - 2) + SourceValues[k].BeginValidOffset - firstBarIndex;
            }
        }
    }
}
