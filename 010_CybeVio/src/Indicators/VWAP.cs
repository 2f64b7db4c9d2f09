using System.Drawing;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;

namespace CybeVio.Indicators
{
    /// <summary>
    /// The volume-weighted average price, drawn on the price band: the running sum of price times
    /// volume over the running sum of volume, started again at each session (as the bars' session
    /// calculator finds it) unless the bars' VWAPAll runs it over all of them. The chart toolbar's
    /// VWAP choices and the default VWAP preference add it by its id.
    /// </summary>
    [StrategyExtensible(ExtensibleType.Custom, VWAPObjectID, VWAPName, VWAPName, "General", true)]
    class VWAP : IndicatorValuesSet
    {
        private const int VWAPHelpID = 0;
        private const string VWAPName = "VWAP";
        private const string VWAPObjectID = "EB61E6D6-1905-44a9-B2FE-64742B79D6D1";
        public VWAP(IStrategy strategy)
            : base(strategy, IndicatorSourceType.MainDate, VWAPName, VWAPObjectID, VWAPHelpID)
        {
            VolumeValues = new ChartValuesList(VWAPName);
        }

        private ChartValuesList m_Values;

        private ChartValuesList VolumeValues { get; }

        protected override void DoInitialize()
        {
            BandType = ChartBandType.Price;
            m_Values = CreateValues(VWAPName);
            AddObject(VWAPName, true, ChartColor.Colors[(int)KnownColor.DarkOrange], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Price, m_Values, true, SeriesMinMaxContribution.TrueRange);
        }

        protected override void ResetSources()
        {
            base.ResetSources();
            VolumeValues.Assign(GetSources(IndicatorSourceType.MainVolume));
        }

        /// <summary>
        /// Always runs from the first bar, since a bar's value rests on the bars of its session
        /// before it.
        /// </summary>
        protected override int DoCalculate(int securityIndex, int fromIndex)
        {
            var dates = SourceValues[securityIndex];
            var closes = CloseValues[securityIndex];
            var volumes = VolumeValues[securityIndex];
            var values = m_Values[securityIndex];
            var bars = Strategy.GetValuesSet(securityIndex);
            var sessions = bars?.ChartCalculator;
            bool all = bars?.VWAPAll ?? true;
            double priceVolume = 0, volume = 0, session = double.NaN;
            for (int i = dates.FirstBarIndex; i <= dates.LastBarIndex; i++)
            {
                double start = sessions?.CalcCurrentSessionOld(dates[i]) ?? System.Math.Floor(dates[i]);
                if (!all && start != session)
                    priceVolume = volume = 0;
                session = start;
                priceVolume += closes[i] * volumes[i];
                volume += volumes[i];
                values[i] = volume == 0 ? double.NaN : priceVolume / volume;
            }
            return values.LastBarIndex;
        }
    }
}
