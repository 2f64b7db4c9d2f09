/*
 * Draws a simple moving average of closing prices with an upper and a lower envelope a fixed
 * fraction above and below it. DoCalculate fills the mean over CloseValues, then scales it by 1 +
 * Deviance and 1 - Deviance from the first bar with a full window. AfterReset sets the same valid
 * offset, equal to Period, on all three series. The base class setup runs before this class adds
 * its own attributes and series.
 */
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;
using CybeVio.Attribute;

namespace CybeVio.Indicators.UsingMA
{
    [StrategyExtensible(ExtensibleType.Custom, "F49BA9F6-A51D-4989-AB02-F4798C10AB35", MAEnvelopesName, MAEnvelopesName, "Moving Average Based", false)]
    class MAEnvelopes : IndicatorValuesSet
    {
        private const string MAEnvelopesName = "Mov Avg Envelopes";
        private const string MAEnvelopesObjectID = "F49BA9F6-A51D-4989-AB02-F4798C10AB35";
        private const int MAEnvelopesHelpID = 150000050;

        private const string CONST_MA_BAND = "MA Band";

        public MAEnvelopes(IStrategy strategy)
            : base(strategy, IndicatorSourceType.MainClose, MAEnvelopesName,
                                MAEnvelopesObjectID, MAEnvelopesHelpID)
        { }

        #region track series

        private ChartValuesList m_MAValues;
        private ChartValuesList m_UpperValues;
        private ChartValuesList m_LowerValues;

        #endregion

        #region track attributes

        private IntegerAttribute m_Period;
        private FloatAttribute m_Deviance;
        #endregion

        protected override void DoInitialize()
        {
            // Runs the IndicatorValuesSet setup before the attributes and series below are
            // created.
            base.DoInitialize();

            BandType = ChartBandType.Price;

            m_Period = new IntegerAttribute(Attributes, null, "Period", "592EEB94-CBB2-4F25-8BEA-EE5D8701EE8E", MAEnvelopesHelpID, 20, 1, int.MaxValue);
            // Deviance is a fraction, not a percent: the default 0.02 means 2 percent, and the
            // lowest allowed value is 0.01.
            m_Deviance = new FloatAttribute(Attributes, null, "Deviance", "FB8662EB-89F4-400E-AC2D-7C205279E31E", MAEnvelopesHelpID, 0.020, 0.010, 2147483647.0);

            m_MAValues = CreateValues("Mean");
            m_UpperValues = CreateValues("Upper");
            m_LowerValues = CreateValues("Lower");

            AddObject("Upper", true, ChartColor.Colors[109], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Price, m_UpperValues, true, SeriesMinMaxContribution.TrueRange);
            AddObject("Mean", true, ChartColor.Colors[102], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Price, m_MAValues, true, SeriesMinMaxContribution.TrueRange);
            AddObject("Lower", true, ChartColor.Colors[103], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Price, m_LowerValues, true, SeriesMinMaxContribution.TrueRange);
        }

        protected override int DoCalculate(int securityIndex, int fromIndex)
        {
            // The average type is fixed at Simple, since this class creates no style attribute. It
            // reads CloseValues rather than SourceValues.
            IndicatorUtils.ComputeMovingAverage(m_Period[securityIndex], MovingAverageStyle.Simple, CloseValues[securityIndex], m_MAValues[securityIndex],
                fromIndex);

            int firstBarIndex = m_MAValues[securityIndex].FirstBarIndex;
            int lastBarIndex = m_MAValues[securityIndex].LastBarIndex;

            // Starts at the first bar with a full window. With Period 20 and firstBarIndex 0, any
            // fromIndex below 19 is raised to 19.
            fromIndex = (fromIndex < (firstBarIndex + m_Period[securityIndex] - 1)) ? (firstBarIndex + m_Period[securityIndex] - 1) : fromIndex;
            int i = fromIndex;

            while (i <= lastBarIndex)
            {
                // For example, a mean of 100 and Deviance 0.02 give Upper 102 and Lower 98.
                m_UpperValues[securityIndex, i] = m_MAValues[securityIndex, i] * (1 + (m_Deviance[securityIndex]));
                m_LowerValues[securityIndex, i] = m_MAValues[securityIndex, i] * (1 - (m_Deviance[securityIndex]));

                ++i;
            }
            return lastBarIndex;
        }

        protected override void AfterReset()
        {
            for (int i = 0; i < m_MAValues.Count; i++)
            {
                // The offset is Period itself, with no source-offset or first-bar term; it is 20
                // with the default Period.
                m_MAValues[i].BeginValidOffset = m_Period[i];
                m_UpperValues[i].BeginValidOffset = m_Period[i];
                m_LowerValues[i].BeginValidOffset = m_Period[i];
            }
        }
    }
}
