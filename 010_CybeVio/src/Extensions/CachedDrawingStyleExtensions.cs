/*
 * Reports whether a chart drawing style draws candle bodies by checking a fixed set of three
 * styles, built once and shared by every call.
 */
using System.Collections.Generic;

namespace CybeVio.Extensions
{
    public static class CachedDrawingStyleExtensions
    {
        private static readonly HashSet<ChartDrawingStyle> StylesToDrawCandleSticks = new HashSet<ChartDrawingStyle>() { ChartDrawingStyle.Candle, ChartDrawingStyle.CandleWicksColored, ChartDrawingStyle.HeikinAshi };

        public static bool CanDrawCandles(this ChartDrawingStyle chartDrawingStyle)
        {
            return StylesToDrawCandleSticks.Contains(chartDrawingStyle);
        }
    }
}
