/*
 * Moving averages and related smoothers, each written from one bar series into another.
 * ComputeMovingAverage and ComputeMovingAverageEx pick a method by style: the private Simple and
 * Exponential helpers, or MATriangular, which runs Simple twice through a middle series. Each
 * routine writes target up to source.LastBarIndex. The exponential and adaptive forms read
 * target[i - 1], so when fromIndex is past the first bar, the bar before it must already hold its
 * result.
 */
using System;
using CybeVio.Interfaces;

namespace CybeVio.Indicators
{
    /// <summary>
    /// The moving averages the indicators are built on. Each fills the target from fromIndex to the
    /// source's last bar; bars before a full window are left as they are.
    /// </summary>
    public static class IndicatorUtils
    {
        /// <summary>
        /// Any style other than Exponential falls through to the simple average.
        /// </summary>
        public static void ComputeMovingAverage(int period, MovingAverageStyle style, IInternalChartValues source, IInternalChartValues target, int fromIndex)
        {
            if (source == null || target == null)
                return;

            switch (style)
            {
                case MovingAverageStyle.Exponential:
                    Exponential(period, source, target, fromIndex);
                    break;
                default:
                    // Passing source.FirstBarIndex as validFrom puts the first output at
                    // FirstBarIndex + period - 1.
                    Simple(period, source, target, fromIndex, source.FirstBarIndex);
                    break;
            }
        }

        public static void ComputeMovingAverageEx(int period, MovingAverageStyleEx style, IInternalChartValues source, IInternalChartValues target, int fromIndex)
        {
            if (source == null || target == null)
                return;

            switch (style)
            {
                case MovingAverageStyleEx.Exponential:
                    Exponential(period, source, target, fromIndex);
                    break;
                case MovingAverageStyleEx.Triangular:
                    // Triangular ignores fromIndex. It builds a fresh middle series over the whole
                    // source range and recomputes both passes from the first bar.
                    var middle = new ChartValues(source.FirstBarIndex, source.LastBarIndex - source.FirstBarIndex + 1);
                    // Each pass uses half the period, rounded away from zero. Period 10 gives 5.5,
                    // rounded to 6; period 9 gives exactly 5.
                    MATriangular((int)Math.Round((period + 1) / 2d, MidpointRounding.AwayFromZero), source, middle, target, source.FirstBarIndex);
                    break;
                default:
                    Simple(period, source, target, fromIndex, source.FirstBarIndex);
                    break;
            }
        }

        /// <summary>
        /// A simple average of the simple average, both over period bars.
        /// </summary>
        public static void MATriangular(int period, IInternalChartValues source, IInternalChartValues middle, IInternalChartValues target, int fromIndex)
        {
            if (source == null || middle == null || target == null || period < 1)
                return;

            Simple(period, source, middle, fromIndex, source.FirstBarIndex);
            // The second pass starts only where middle has values. With first bar 0 and period 6,
            // middle starts at bar 5 and target at bar 10.
            Simple(period, middle, target, fromIndex, source.FirstBarIndex + period - 1);
        }

        /// <summary>
        /// The end value of the least-squares line through the last period bars.
        /// </summary>
        public static void MATimeSeries(int period, IInternalChartValues source, IInternalChartValues target, int fromIndex)
        {
            if (source == null || target == null || period < 1)
                return;

            // Only bars with a full window get a value, so the reads below never go before
            // FirstBarIndex.
            int start = Math.Max(fromIndex, source.FirstBarIndex + period - 1);
            // The window's x positions run from 0 to period - 1, so these are closed-form sums of
            // x and of x squared.
            double sumX = period * (period - 1) / 2d;
            double sumXX = (period - 1) * period * (2d * period - 1) / 6d;
            double denominator = period * sumXX - sumX * sumX;

            for (int i = start; i <= source.LastBarIndex; i++)
            {
                double sumY = 0, sumXY = 0;
                for (int x = 0; x < period; x++)
                {
                    double y = source[i - period + 1 + x];
                    sumY += y;
                    sumXY += x * y;
                }

                // The denominator is zero only when period is 1, which gives slope 0 and makes the
                // result the bar's own value.
                double slope = denominator == 0 ? 0 : (period * sumXY - sumX * sumY) / denominator;
                double intercept = (sumY - slope * sumX) / period;
                // The fitted line is evaluated at the window's last x. For values 1, 2, 4: slope =
                // (30 - 21) / 6 = 1.5, intercept = 0.833, result = 3.833.
                target[i] = intercept + slope * (period - 1);
            }
        }

        /// <summary>
        /// Kaufman's adaptive average: the efficiency ratio over effRatioPeriod bars (net change
        /// over the sum of absolute bar changes, kept in absValues) moves the smoothing between the
        /// fast and the slow exponential constants, squared.
        /// </summary>
        public static void MAAdaptive(int fastPeriod, int slowPeriod, int effRatioPeriod, IInternalChartValues source, IInternalChartValues absValues, IInternalChartValues target, int fromIndex)
        {
            if (source == null || absValues == null || target == null)
                return;

            int first = source.FirstBarIndex;
            int start = Math.Max(fromIndex, first);
            double fast = 2d / (fastPeriod + 1);
            double slow = 2d / (slowPeriod + 1);

            // The first bar has no previous bar, so its absolute change is never set.
            for (int i = Math.Max(start, first + 1); i <= source.LastBarIndex; i++)
                absValues[i] = Math.Abs(source[i] - source[i - 1]);

            for (int i = start; i <= source.LastBarIndex; i++)
            {
                // Bars before a full efficiency window copy the source, which seeds the target[i -
                // 1] that the smoothing reads.
                if (i < first + effRatioPeriod)
                {
                    target[i] = source[i];
                    continue;
                }

                double change = Math.Abs(source[i] - source[i - effRatioPeriod]);
                double volatility = 0;
                // This window can reach before fromIndex, so earlier absValues must still hold
                // their results.
                for (int j = i - effRatioPeriod + 1; j <= i; j++)
                    volatility += absValues[j];

                double ratio = volatility == 0 ? 0 : change / volatility;
                // The ratio runs from 0 to 1, moving the constant between slow squared and fast
                // squared. Fast 2 and slow 30 give about 0.444 at ratio 1 and 0.0042 at ratio 0.
                double constant = Math.Pow(ratio * (fast - slow) + slow, 2);
                target[i] = target[i - 1] + constant * (source[i] - target[i - 1]);
            }
        }

        private static void Simple(int period, IInternalChartValues source, IInternalChartValues target, int fromIndex, int validFrom)
        {
            // Guards the division by period below.
            if (period < 1)
                return;

            int start = Math.Max(fromIndex, validFrom + period - 1);
            for (int i = start; i <= source.LastBarIndex; i++)
            {
                double sum = 0;
                // The window is summed afresh for each bar, so the cost is period additions per
                // bar.
                for (int j = i - period + 1; j <= i; j++)
                    sum += source[j];
                target[i] = sum / period;
            }
        }

        /// <summary>
        /// Starts at the first bar with its own value, then moves by 2 / (period + 1) of each new
        /// difference.
        /// </summary>
        private static void Exponential(int period, IInternalChartValues source, IInternalChartValues target, int fromIndex)
        {
            // Period 9 gives k = 0.2: each bar moves the average a fifth of the way toward the new
            // value.
            double k = 2d / (period + 1);
            int first = source.FirstBarIndex;
            for (int i = Math.Max(fromIndex, first); i <= source.LastBarIndex; i++)
                target[i] = i == first ? source[i] : target[i - 1] + k * (source[i] - target[i - 1]);
        }
    }
}
