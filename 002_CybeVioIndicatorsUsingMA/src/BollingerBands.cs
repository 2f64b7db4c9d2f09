/*
 * Draws three price-band lines for each security. One is a moving average of the work source,
 * exponential by default with a selectable style. The other two sit above and below it by
 * Deviation times the standard deviation of the source over the last Period bars. DoInitialize
 * creates the attributes and series. DoCalculate fills the mean first and then derives both bands
 * from it bar by bar. AfterReset sets where each series becomes valid. Period and Deviation are
 * read per security index.
 */
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;
using CybeVio.Attribute;

namespace CybeVio.Indicators.UsingMA
{
    /// <summary>
    /// Registers the indicator under the same GUID as BollingerBandsID, with the display name used
    /// for both name fields.
    /// </summary>
    [StrategyExtensible(ExtensibleType.Custom, "28E8282A-92AE-4AFB-B054-9D62CA960AF0", BollingerBandsName, BollingerBandsName, "Moving Average Based",false)]
    public class BollingerBands : Indicator
    {
        private const string BollingerBandsName = "Bollinger Bands";

        private const string BollingerBandsID = "28E8282A-92AE-4AFB-B054-9D62CA960AF0";
        private const int BollingerBandsHelpID = 150000010;
        public BollingerBands(IStrategy strategy)
            : base(strategy, IndicatorSourceType.MainWork, BollingerBandsName, BollingerBandsID, BollingerBandsHelpID)
        {
        }

        #region track attributes

        private IntegerAttribute m_Period;
        private FloatAttribute m_Deviation;
        private PickEnumAttribute<MovingAverageStyleEx> m_MAStyle;

        #endregion

        #region track series

        private ChartValuesList m_MeanValues;
        private ChartValuesList m_UpperValues;
        private ChartValuesList m_LowerValues;

        #endregion

        protected override void DoInitialize()
        {
            BandType = ChartBandType.Price;

            m_Period = new IntegerAttribute(Attributes, null, "Period", "592EEB94-CBB2-4F25-8BEA-EE5D8701EE8E", HelpID, 20, 1, int.MaxValue);
            // Deviation defaults to 2.0, and its range admits negative values; a negative
            // multiplier puts the Upper line below the Lower one.
            m_Deviation = new FloatAttribute(Attributes, null, "Deviation", "DAEA6497-9E68-4B1D-AF3D-477F8E2DAFCD", HelpID, 2.0, -2147483648, 2147483647);

            // The mean style defaults to Exponential; the standard-deviation window used for the
            // bands does not depend on this choice.
            m_MAStyle = CreateMAStyleEx(MovingAverageStyleEx.Exponential);

            m_UpperValues = CreateValues("Upper");
            m_MeanValues = CreateValues("Mean");
            m_LowerValues = CreateValues("Lower");

            AddObject("Upper", true, ChartColor.Colors[103], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, BandType, m_UpperValues, true, SeriesMinMaxContribution.TrueRange);
            AddObject("Mean", true, ChartColor.Colors[107], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, BandType, m_MeanValues, true, SeriesMinMaxContribution.TrueRange);
            AddObject("Lower", true, ChartColor.Colors[117], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, BandType, m_LowerValues, true, SeriesMinMaxContribution.TrueRange);
        }

        protected override int DoCalculate(int securityIndex, int fromIndex)
        {
            // The mean must be written first, because the band loop below reads m_MeanValues at
            // each bar and takes its bar range from the mean series' FirstBarIndex and
            // LastBarIndex.
            IndicatorUtils.ComputeMovingAverageEx(m_Period[securityIndex], m_MAStyle.Value, SourceValues[securityIndex], m_MeanValues[securityIndex],
                fromIndex);

            int firstBarIndex = m_MeanValues[securityIndex].FirstBarIndex;
            int lastBarIndex = m_MeanValues[securityIndex].LastBarIndex;

            // Bands start no earlier than the first bar whose window holds a full Period of bars.
            // With Period 20 and firstBarIndex 0, a fromIndex of 5 is raised to 19, while a
            // fromIndex of 30 is kept for an incremental update.
            int startIndex = (fromIndex < (firstBarIndex + m_Period[securityIndex] - 1)) ? (firstBarIndex + m_Period[securityIndex] - 1) : fromIndex;

            // n is the look-back that makes the window startIndex - n .. startIndex span exactly
            // Period bars (19 back for Period 20). Together with the clamp above, this keeps the
            // window from reaching before firstBarIndex.
            int n = m_Period[securityIndex] - 1;
            while (startIndex <= lastBarIndex)
            {
                // For example, mean 100, standard deviation 1.5 and Deviation 2 give a deviation
                // of 3, so Upper is 103 and Lower is 97.
                double deviation = m_Deviation[securityIndex] * SourceValues[securityIndex].InternalRangeStdDev(startIndex - n, startIndex);

                m_UpperValues[securityIndex, startIndex] = (m_MeanValues[securityIndex, startIndex] + deviation);
                m_LowerValues[securityIndex, startIndex] = (m_MeanValues[securityIndex, startIndex] - deviation);

                ++startIndex;
            }
            // Reports the mean series' last bar, which is also the last band bar written.
            return lastBarIndex;
        }

        /// <summary>
        /// Marks where each plotted series becomes valid: every style waits Period bars past the
        /// source's own valid offset (the bands are computed from bar Period - 1 only, and a
        /// triangular mean is not valid sooner).
        /// </summary>
        protected override void AfterReset()
        {
            // Done per security. m, the mean's first bar, is subtracted from Period plus the
            // source offset. For example, Period 20, source offset 0 and m 0 give 20 for all three
            // series.
            for (int i = 0; i < SecurityCount; i++)
            {
                int m = m_MeanValues[i].FirstBarIndex;
                m_MeanValues[i].BeginValidOffset =
                    m_Period[i]
                    + SourceValues[i].BeginValidOffset - m;

                m_UpperValues[i].BeginValidOffset =
                    m_Period[i]
                    + SourceValues[i].BeginValidOffset - m;

                m_LowerValues[i].BeginValidOffset =
                    m_Period[i]
                    + SourceValues[i].BeginValidOffset - m;
            }
        }
    }
}
