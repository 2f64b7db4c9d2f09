using BaseUtils.Interfaces;
using RalvoLio.DataClient.Charts;
using RalvoLio.Models.DataClient.Interfaces;

namespace CybeVio.Data
{
    /// <summary>
    /// The chart data provider loads a symbol's history bars into the set it subscribes.
    /// </summary>
    public partial class ValuesSet : IChartData
    {
        /// <summary>
        /// Whether the VWAP study runs over all sessions; set by the chart window from its VWAP type.
        /// </summary>
        public bool VWAPAll { get; set; } = true;

        /// <summary>
        /// Replaces the bars with the history bars given (dates as OLE automation dates, in the
        /// order given), then asks the indicators to compute again.
        /// </summary>
        public void LoadData(string symbol, IChartBar[] bars, ILevel1DataEx level1Data)
        {
            Symbol = symbol;
            using (SuspendIndicatorsRecalc())
            {
                Clear();
                foreach (var bar in bars ?? System.Array.Empty<IChartBar>())
                {
                    AddBar(bar.DateTime.ToOADate(), bar.Open, bar.High, bar.Low, bar.Close, bar.Volume);
                }

                RecalcAllIndicators();
            }
        }
    }
}
