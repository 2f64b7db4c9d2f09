using CybeVio.ChartControl;
using CybeVio.Data;
using Sessions;

namespace CybeVio.Interfaces
{
    /// <summary>
    /// Where a chart gets the bars of a symbol: a values set for the symbol, exchange and bar size,
    /// holding at most the given number of bars, which the source keeps filling.
    /// </summary>
    public interface IChartDataController
    {
        ValuesSet ChartBySymbol(string symbol, string exchange, Period period, int interval, int barsToLoad, ChartBufferType bufferType, double shift, bool isLive, int sessionsVisible);
    }
}
