using System;

namespace BaseUtils
{
    /// <summary>
    /// How many bars a chart asks for: the bars that cover a fixed look-back for the period (five
    /// full sessions of 04:00-20:00 for intraday bars, a trading year of days, five years of weeks,
    /// twenty years of months), divided by the interval. Ticks have no length, so they take a fixed
    /// count.
    /// </summary>
    public static class BarsCalculator
    {
        private const int SessionMinutes = 16 * 60;
        private const int IntradaySessions = 5;
        private const int TickBars = 500;
        private const int MaxBars = 5000;

        public static int ChartBarsToLoad(Sessions.Period period, int interval)
        {
            int units = period switch
            {
                Sessions.Period.Tick => TickBars * Math.Max(interval, 1),
                Sessions.Period.Second => SessionMinutes * 60 * IntradaySessions,
                Sessions.Period.Minute => SessionMinutes * IntradaySessions,
                Sessions.Period.Hour => SessionMinutes / 60 * IntradaySessions,
                Sessions.Period.Day => 252,
                Sessions.Period.Week => 5 * 52,
                Sessions.Period.Month => 20 * 12,
                _ => TickBars
            };
            return Math.Clamp(units / Math.Max(interval, 1), 1, MaxBars);
        }
    }
}
