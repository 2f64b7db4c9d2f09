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

        /// <summary>A trade of the symbol, at its market time.</summary>
        void AddTrade(System.DateTime time, double price, long size);

        /// <summary>The symbol's bid and ask, as a quote or the feed's current state gave them.</summary>
        void UpdateQuote(double bid, double ask);

        /// <summary>The data server's update of the symbol's current bar, of the given length in minutes.</summary>
        void UpdateBar(System.DateTime time, int minutes, double open, double high, double low, double close, double volume);
    }
}
