using System;
using System.Drawing;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;

namespace CybeVio.Indicators
{
    /// <summary>
    /// The previous day's close, drawn on the price band: each bar takes the close of the last bar
    /// dated before its own day (on a daily chart, the bar before), post-market bars left out, so
    /// the regular session's close. Bars of the first day have none (NaN, not drawn).
    /// </summary>
    [StrategyExtensible(ExtensibleType.Custom, PreviousCloseObjectID, PreviousCloseName, PreviousCloseName, "General", true)]
    class PreviousClose : IndicatorValuesSet
    {
        private const int PreviousCloseHelpID = 0;
        private const string PreviousCloseName = "Previous Close";
        private const string PreviousCloseObjectID = "00000004-0000-0000-0000-000000000000";
        public PreviousClose(IStrategy strategy)
            : base(strategy, IndicatorSourceType.MainDate, PreviousCloseName, PreviousCloseObjectID, PreviousCloseHelpID)
        { }

        private ChartValuesList m_Values;

        protected override void DoInitialize()
        {
            BandType = ChartBandType.Price;
            m_Values = CreateValues(PreviousCloseName);
            AddObject(PreviousCloseName, true, ChartColor.Colors[(int)KnownColor.Gray], IndicatorDrawStyle.Line, PenStyle.Dash, IndicatorPenWeight.VeryThin, true, ChartBandType.Price, m_Values, true, SeriesMinMaxContribution.TrueRange);
        }

        /// <summary>
        /// Always runs from the first bar, since a bar's value rests on the days before it.
        /// </summary>
        protected override int DoCalculate(int securityIndex, int fromIndex)
        {
            var dates = SourceValues[securityIndex];
            var closes = CloseValues[securityIndex];
            var values = m_Values[securityIndex];
            var bars = Strategy.GetValuesSet(securityIndex);
            double previous = double.NaN, close = double.NaN;
            for (int i = dates.FirstBarIndex; i <= dates.LastBarIndex; i++)
            {
                if (i > dates.FirstBarIndex && Math.Floor(dates[i]) != Math.Floor(dates[i - 1]))
                    previous = close;
                if (bars?.IsPostMarket(dates[i]) != true)
                    close = closes[i];
                values[i] = previous;
            }
            return values.LastBarIndex;
        }
    }
}
