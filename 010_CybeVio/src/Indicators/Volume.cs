/*
 * Copies each bar's volume unchanged into the indicator's own series, drawn in the secondary band.
 * The constructor selects MainVolume as the source type, so SourceValues holds the volumes.
 * DoCalculate copies from fromIndex to the volume series' last bar.
 */
using System.Drawing;
using CybeVio.ChartControl.ChartRenderer;
using CybeVio.Interfaces;

namespace CybeVio.Indicators
{
    /// <summary>
    /// The volume of each bar, drawn in a band of its own below the price (the default set's
    /// "Volume" band).
    /// </summary>
    [StrategyExtensible(ExtensibleType.Custom, VolumeObjectID, VolumeName, VolumeName, "General", true)]
    class Volume : Indicator
    {
        private const int VolumeHelpID = 0;
        private const string VolumeName = "Volume";
        /// <summary>
        /// This is the id the StrategyExtensible attribute registers the indicator under.
        /// </summary>
        private const string VolumeObjectID = "00000003-0000-0000-0000-000000000000";
        public Volume(IStrategy strategy)
            : base(strategy, IndicatorSourceType.MainVolume, VolumeName, VolumeObjectID, VolumeHelpID)
        { }

        private ChartValuesList m_Values;

        protected override void DoInitialize()
        {
            BandType = ChartBandType.Secondary;
            m_Values = CreateValues(VolumeName);
            AddObject(VolumeName, true, ChartColor.Colors[(int)KnownColor.SteelBlue], IndicatorDrawStyle.Line, PenStyle.Solid, IndicatorPenWeight.VeryThin, true, ChartBandType.Secondary, m_Values, true, SeriesMinMaxContribution.TrueRange);
        }

        protected override int DoCalculate(int securityIndex, int fromIndex)
        {
            var volume = SourceValues[securityIndex];
            var values = m_Values[securityIndex];
            // Only bars from fromIndex onward are copied; earlier bars keep the values they
            // already hold.
            for (int i = fromIndex; i <= volume.LastBarIndex; i++)
                values[i] = volume[i];
            // Returns the output series' last bar index.
            return values.LastBarIndex;
        }
    }
}
