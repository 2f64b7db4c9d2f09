/*
 * Derives facts from a chart model: the length of one bar as a TimeSpan, whether it has any active
 * or inactive indicators, and the session calculator of its main security when it has one.
 */
using System;
using System.Linq;
using BaseUtils.Sessions2.Temp;
using CybeVio.ChartControl;
using Period = Sessions.Period;

namespace CybeVio.Extensions
{
    public static class ChartModelExtensions
    {
        public static TimeSpan GetIntervalAsTimeSpan(this ChartModel chartModel)
        {
            // A null model gives zero length, so CalculateAxisPointForInfinityLine never adjusts a
            // point, since no delta is below zero.
            if (chartModel == null)
                return TimeSpan.Zero;

            switch (chartModel.Period)
            {
                // Months count as a flat 30 days, whatever the calendar month.
                case Period.Month:
                    return TimeSpan.FromDays(30);
                case Period.Week:
                    return TimeSpan.FromDays(7);
                case Period.Day:
                    return TimeSpan.FromDays(1);
                case Period.Minute:
                    // Only minute, second and tick periods scale by Interval; Minute with Interval
                    // 5 gives five minutes.
                    return TimeSpan.FromMinutes(chartModel.Interval);
                case Period.Second:
                    return TimeSpan.FromSeconds(chartModel.Interval);
                case Period.Tick:
                    // These are TimeSpan ticks of 100 nanoseconds each, as TimeSpan.FromTicks
                    // reads them.
                    return TimeSpan.FromTicks(chartModel.Interval);
                default:
                    // Any other period throws rather than returning a length.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static bool HasVisibleIndicators(this ChartModel chartModel)
        {
            if (chartModel.Indicators.Count > 0)
                return chartModel.Indicators.Any(x => x.Active);

            return false;
        }

        public static bool HasHiddenIndicators(this ChartModel chartModel)
        {
            if (chartModel.Indicators.Count > 0)
                return chartModel.Indicators.Any(x => x.Active == false);

            return false;
        }

        public static SessionCalculator2? TryGetSessionCalculator2(this ChartModel? chartModel)
        {
            // Yields null when there is no model, no main security, or a bar calculator of another
            // type.
            return chartModel?.MainSecurity?.BarCalc as SessionCalculator2;
        }
    }
}
