using System.Collections.Generic;
using BaseUtils.Interfaces;
using RalvoLio.Models.DataClient.Interfaces;

namespace RalvoLio.DataClient.Charts
{
    /// <summary>
    /// A chart's data set: it takes the history bars of its symbol and the live level 1 data it
    /// then follows.
    /// </summary>
    public interface IChartData
    {
        void LoadData(string symbol, IChartBar[] bars, ILevel1DataEx level1Data);
    }
}
