/*
 * A shared base for price oscillators, plus two concrete ones. The base computes short and long
 * moving averages of the work source into unplotted series. It then hands the bar range to the
 * subclass's DoImplementationCalculate, which writes the plotted series named by POSeriesName. The
 * absolute variant plots short minus long; the percentage variant plots that difference as a
 * percentage of the long average. AfterReset also raises the long period above the short one when
 * needed.
 */
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;
using CybeVio.Attribute;
using BaseUtils;

namespace CybeVio.Indicators.UsingMA
{
    abstract class BasePriceOscillator : Indicator
    {
        private const string ShortName = "Short";
        private const string LongName = "LONG_STOCK";
        /// <summary>
        /// Protected so that subclasses can read the two averages and write m_Values directly.
        /// </summary>
        protected ChartValuesList m_ShortValues;
        protected ChartValuesList m_LongValues;
        protected ChartValuesList m_Values;
        private PickEnumAttribute<MovingAverageStyle> m_Style;
        private IntegerAttribute m_ShortPeriod;
        private IntegerAttribute m_LongPeriod;

        public BasePriceOscillator(IStrategy strategy, string name, string objectID, int helpID)
            : base(strategy, IndicatorSourceType.MainWork,
                    name,
                    objectID,
                    helpID)
        { }

        protected override void DoInitialize()
        {
            BandType = ChartBandType.Secondary;
            AbsoluteScale = true;

            m_ShortPeriod = new IntegerAttribute(Attributes, null, "Short Period", "73A071FE-449F-4D25-B3DE-D42BA210694A", HelpID, 10, 1, int.MaxValue);
            m_LongPeriod = new IntegerAttribute(Attributes, null, "Long Period", "B2BE889C-8CAA-4A4F-81F5-6971099EF562", HelpID, 20, 1, int.MaxValue);
            m_Style = CreateMAStyle(MovingAverageStyle.Simple);

            AddStaticLine(0, true, ChartColor.Colors[107], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, false);

            m_ShortValues = CreateValues(ShortName);
            m_LongValues = CreateValues(LongName);
            // POSeriesName is abstract, so here it resolves to the subclass's series name during
            // initialization.
            m_Values = CreateValues(POSeriesName);
            AddObject(POSeriesName, true, ChartColor.Colors[109], IndicatorDrawStyle.LineWithSign, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Secondary, m_Values, true, SeriesMinMaxContribution.TrueRange);
        }

        protected override int DoCalculate(int securityIndex, int fromIndex)
        {
            IndicatorUtils.ComputeMovingAverage(m_ShortPeriod[securityIndex], m_Style.Value, SourceValues[securityIndex], m_ShortValues[securityIndex], fromIndex);
            IndicatorUtils.ComputeMovingAverage(m_LongPeriod[securityIndex], m_Style.Value, SourceValues[securityIndex], m_LongValues[securityIndex], fromIndex);
            // The bar range comes from the source series, not from the averages, and the same
            // range is passed on to the subclass.
            int lastBarIndex = SourceValues[securityIndex].LastBarIndex;
            DoImplementationCalculate(securityIndex, fromIndex, lastBarIndex);
            return lastBarIndex;
        }

        protected override void AfterReset()
        {
            for (int i = 0; i < m_Values.Count; i++)
            {
                int firstBarIndex = m_Values[i].FirstBarIndex;
                // This writes back into the attribute, per security. For example, Short 10 with
                // Long 8 or 10 changes Long to 11.
                if (m_LongPeriod[i] <= m_ShortPeriod[i])
                    m_LongPeriod[i] = m_ShortPeriod[i] + 1;
                // For example, the Simple style with Long 20, source offset 0 and firstBarIndex 0
                // gives 20. The Exponential style gives only the source offset minus
                // firstBarIndex.
                m_Values[i].BeginValidOffset = ((m_Style.Value == MovingAverageStyle.Exponential) ? 0 : m_LongPeriod[i])
                                        + SourceValues[i].BeginValidOffset - firstBarIndex;
            }
        }

        /// <summary>
        /// Called by DoCalculate after both averages are written; implementations fill m_Values for
        /// bars fromIndex through lastBarIndex inclusive.
        /// </summary>
        protected abstract void DoImplementationCalculate(int securityIndex, int fromIndex, int lastBarIndex);
        protected abstract string POSeriesName { get;}

    }
    #region AbsolutePriceOscillator

    [StrategyExtensible(ExtensibleType.Custom, "06C48274-7C66-481E-A08D-3170634F1207", AbsolutePriceOscillator.APOName, AbsolutePriceOscillator.APOName, "Moving Average Based", false)]
    class AbsolutePriceOscillator : BasePriceOscillator
    {
        private const string APOName = "Absolute Price Oscillator";
        private const string APOObjectName = "APO";
        private const string APOObjectID = "06C48274-7C66-481E-A08D-3170634F1207";
        private const int APOHelpID = 150000020;
        public AbsolutePriceOscillator(IStrategy strategy)
            : base(strategy, APOName, APOObjectID, APOHelpID)
        { }

        protected override string POSeriesName
        {
            get { return APOObjectName; }
        }

        protected override void DoImplementationCalculate(int securityIndex, int fromIndex, int lastBarIndex)
        {
            // For example, a short average of 105 and a long average of 100 give 5.
            for (int i = fromIndex; i <= lastBarIndex; ++i)
                m_Values[securityIndex, i] = m_ShortValues[securityIndex, i] - m_LongValues[securityIndex, i];
        }

    }
    #endregion

    #region PercentagePriceOscillator

    [StrategyExtensible(ExtensibleType.Custom, "D2EBBCAC-F92A-46A2-A560-1FB9311E8E68", PercentPriceOscillator.PPOName, PercentPriceOscillator.PPOName, "Moving Average Based", false)]
    class PercentPriceOscillator : BasePriceOscillator
    {
        private const string PPOName = "Percentage Price Oscillator";
        private const string PPOObjectName = "PPO";
        private const string PPOObjectID = "D2EBBCAC-F92A-46A2-A560-1FB9311E8E68";
        private const int PPOHelpID = 150000030;
        public PercentPriceOscillator(IStrategy strategy)
            : base(strategy, PPOName, PPOObjectID, PPOHelpID)
        { }

        protected override string POSeriesName
        {
            get { return PPOObjectName; }
        }

        protected override void DoImplementationCalculate(int securityIndex, int fromIndex, int lastBarIndex)
        {
            // For example, a short average of 105 and a long average of 100 give 5 / 100 * 100 = 5
            // percent. The division by the long average goes through MathUtils.SafeDiv.
            for (int i = fromIndex; i <= lastBarIndex; ++i)
                m_Values[securityIndex, i] = MathUtils.SafeDiv(m_ShortValues[securityIndex, i] - m_LongValues[securityIndex, i], m_LongValues[securityIndex, i])*100;
        }

    }


    #endregion
}
